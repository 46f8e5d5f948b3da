<%@ Page Language="C#" AutoEventWireup="true" Inherits="MasterForms_ChemicalTestReport" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>Chemical Test Report</title>
    <style type="text/css">
        .myReportFont { font-family: Arial, Helvetica, sans-serif; font-size: 12px; }
        @media print { .noprint { display: none; } }
    </style>
    <script type="text/javascript">
        function PrintReport() {
            window.print();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div class="noprint">
            <asp:RadioButton ID="rdbtninternalReport" runat="server" GroupName="ReportType" Text="Internal Report" Checked="true" AutoPostBack="true" OnCheckedChanged="rdbtninternalReport_CheckedChanged" />
            <asp:RadioButton ID="rdbtnCustomReport" runat="server" GroupName="ReportType" Text="Customer Report" AutoPostBack="true" OnCheckedChanged="rdbtnCustomReport_CheckedChanged" />
            <asp:Button ID="btnPrint" runat="server" Text="Print" Visible="false" OnClick="btnPrint_Click" />
            <asp:Label ID="lblMsg" runat="server" />
        </div>
        <div id="divid" runat="server"></div>
        <div id="divCustom" runat="server"></div>
    </form>
</body>
</html>
