using System;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace LIMS.Tests;

/// <summary>Run alone, so that the database's connections are the page's and these tests' own.</summary>
[CollectionDefinition(nameof(PrintTests), DisableParallelization = true)]
[Collection(nameof(PrintTests))]
public class PrintTests
{
    /// <summary>
    /// The markup is matched exactly, so the button's onclick and attribute order are checked too.
    /// </summary>
    const string PrintButton = "<input type=\"submit\" name=\"btnPrint\" value=\"Print\" onclick=\"PrintReport();\" id=\"btnPrint\" />";

    /// <summary>
    /// This posts the internal report with btnPrint's name and value, as pressing the button does.
    /// </summary>
    static Task<string> Print(HttpClient client, Item item, string html) =>
        Lims.PostBack(client, Lims.Page + "?ItemID=" + item.ItemID, html, "ReportType", "rdbtninternalReport", "btnPrint", "Print");

    /// <summary>Signs in as the role on a new released item and presses Print.</summary>
    static async Task<(Item item, HttpClient client, string html)> PrintAs(string role)
    {
        var item = Lims.AddItem("Released");
        var client = new HttpClient();
        string html = await Lims.SignIn(client, item.UserID, role, item.ItemID);
        return (item, client, await Print(client, item, html));
    }

    static string Status(Item item) => (string)Lims.Sql("select Status from tbChallanItem where ItemID = @p0", item.ItemID);

    static long PrintedTestMethods(Item item) =>
        (long)Lims.Sql("select count(*) from tbTestMethod where TestID = @p0 and TestTypeStatus = 'ReleasedAndPrinted'", item.TestID);

    static long AuditRows(Item item) => (long)Lims.Sql("select count(*) from tbAuditData where ItemID = @p0", item.ItemID);

    /// <summary>
    /// This counts connections across the whole server, which is why this class runs alone.
    /// </summary>
    static long Connections() =>
        Convert.ToInt64(Lims.Sql("select variable_value from information_schema.global_status where variable_name = 'THREADS_CONNECTED'"));

    [Theory]
    [InlineData("Office Staff", false)]
    [InlineData("Testing Personnel", false)]
    [InlineData("Reviewing Officer", true)]
    public async Task ControlsShowByRoleAndStatus(string role, bool customReportWhenTested)
    {
        var released = Lims.AddItem("Released");
        var tested = Lims.AddItem("Tested");
        var client = new HttpClient();

        string html = await Lims.SignIn(client, released.UserID, role, released.ItemID);
        Assert.Contains(PrintButton, html);
        Assert.Contains("id=\"rdbtnCustomReport\"", html);

        // The sign-in cookie carries over to the Tested item. Print never shows for it, and only
        // the Reviewing Officer sees the custom report.
        html = await client.GetStringAsync(Lims.Page + "?ItemID=" + tested.ItemID);
        Assert.DoesNotContain("btnPrint", html);
        Assert.Equal(customReportWhenTested, html.Contains("id=\"rdbtnCustomReport\""));
    }

    [Fact]
    public async Task OfficeStaffPrintingAReleasedReportMarksItPrintedOnce()
    {
        var (item, client, html) = await PrintAs("Office Staff");

        Assert.Contains(PrintButton, html);
        Assert.Equal("ReleasedAndPrinted", Status(item));
        Assert.Equal(2, PrintedTestMethods(item));
        // Here 1 and 1 are eActionCategory.ChangingItemStatus and
        // eActionComment.ReleasedandPrinted.
        Assert.Equal(1L, Lims.Sql("select count(*) from tbAuditData where ItemID = @p0 and UserID = @p1 and ItemRef = @p2"
            + " and ActionCategory = 1 and ActionComment = 1 and ActionCommentText = 'ReleasedandPrinted'",
            item.ItemID, item.UserID, item.ItemNm));
        // ActionDate is text to the minute, so the check allows two minutes against local time.
        var actionDate = DateTime.ParseExact((string)Lims.Sql("select ActionDate from tbAuditData where ItemID = @p0", item.ItemID),
            "MM/dd/yy HH:mm", CultureInfo.InvariantCulture);
        Assert.InRange(DateTime.Now - actionDate, TimeSpan.Zero, TimeSpan.FromMinutes(2));

        // The baseline is taken after one reprint, so it already includes any connection a print
        // keeps.
        await Print(client, item, html);
        long connections = Connections();
        await Print(client, item, html);
        await Print(client, item, html);

        // Reprints of an item that is already ReleasedAndPrinted add no audit row.
        Assert.Equal(1, AuditRows(item));
        Assert.True(Connections() <= connections, "a print left its connection open");
    }

    [Fact]
    public async Task AnotherRolesPrintChangesNothing()
    {
        // Only Office Staff's print changes the status, but the page still renders for other
        // roles.
        var (item, _, html) = await PrintAs("Reviewing Officer");

        Assert.Contains("QUAVIBEX TECHNOLOGISTS", html);
        Assert.Equal("Released", Status(item));
        Assert.Equal(0, PrintedTestMethods(item));
        Assert.Equal(0, AuditRows(item));
    }
}
