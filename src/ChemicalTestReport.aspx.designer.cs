//------------------------------------------------------------------------------
// The controls of ChemicalTestReport.aspx
//------------------------------------------------------------------------------

public partial class MasterForms_ChemicalTestReport
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.RadioButton rdbtninternalReport;
    protected global::System.Web.UI.WebControls.RadioButton rdbtnCustomReport;
    protected global::System.Web.UI.WebControls.Button btnPrint;
    protected global::System.Web.UI.WebControls.Label lblMsg;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divid;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divCustom;
}
