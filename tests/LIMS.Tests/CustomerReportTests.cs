using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace LIMS.Tests;

public class CustomerReportTests
{
    /// <summary>
    /// This switches the report as the radio button's postback would. __EVENTTARGET names the
    /// control and ReportType carries its value.
    /// </summary>
    static async Task<string> CustomerReport(HttpClient client, string url) =>
        await Lims.PostBack(client, url, await client.GetStringAsync(url),
            "__EVENTTARGET", "rdbtnCustomReport", "ReportType", "rdbtnCustomReport");

    static async Task<(HttpClient client, string url)> SignIn(Item item)
    {
        var client = new HttpClient();
        await Lims.SignIn(client, item.UserID, "Reviewing Officer", item.ItemID);
        return (client, Lims.Page + "?ItemID=" + item.ItemID);
    }

    [Fact]
    public async Task CustomerReportShowsTheCertificateAndTheInternalReportComesBack()
    {
        var item = Lims.AddItem("Released");
        var (client, url) = await SignIn(item);

        // A client that has not signed in gets the custom report's div empty.
        Assert.Contains("<div id=\"divCustom\"></div>", await CustomerReport(new HttpClient(), url));

        string html = await CustomerReport(client, url);
        var rows = Lims.Rows(html);

        // The certificate date comes from the item's Released log entry, 2026-11-04 10:00.
        Assert.Contains(new[] { "Certificate No:", item.ItemNm, "Date:", "04-Nov-2026" }, rows);
        Assert.Contains(new[] { "Party's Name & Add.", "Acme Steels , 12 Mill Road, Pune" }, rows);
        // This is the challan's first date, 2026-11-01, not its second.
        Assert.Contains(new[] { "Reference Challan No:", "CH-" + item.ChallanID, "Date :", "01-Nov-2026" }, rows);
        Assert.Contains(new[] { "Sample Described as :", "MS plate 10mm" }, rows);
        Assert.Contains(new[] { "Specification:", "IS 2062  Gr. E250" }, rows);
        Assert.Contains(new[] { "Chemical Analysis" }, rows);
        Assert.Contains(new[] { "Test Method", "IS 228" }, rows);
        Assert.Contains(new[] { "Lab Ref : ->", "", item.ItemNm + "-1", item.ItemNm + "-2", "R/V" }, rows);
        // Manganese has only a minimum, 0.5, which shows as "0.500 Min.". Its empty second result
        // shows "-NA-".
        Assert.Contains(new[] { "Manganese", "%", "0.8", "-NA-", "0.500 Min." }, rows);
        Assert.Contains(new[] { "Visual Inspection" }, rows);
        Assert.Contains(new[] { "Surface", "--", "Smooth", "Pitted", "" }, rows);
        Assert.Contains(new[] { "Remark:", "Satisfactory" }, rows);
        // There are two spaces after "Gr." here, unlike in the specification row above.
        Assert.Contains(new[] { "Remark :", "The material conforms to IS 2062  Gr.  E250 with respect to test carried out." }, rows);
        Assert.DoesNotContain("Lab Ref.:", html);

        html = await Lims.PostBack(client, url, html, "__EVENTTARGET", "rdbtninternalReport", "ReportType", "rdbtninternalReport");

        // The internal report is dated from the Tested log entry, 2026-11-03.
        Assert.Contains(new[] { "Lab Ref.:", item.ItemNm, "Date :", "03-Nov-2026" }, Lims.Rows(html));
        Assert.DoesNotContain("Certificate No:", html);
    }

    [Fact]
    public async Task CertificateSaysTheMaterialDoesNotConformWhenATestIsUnsatisfactory()
    {
        var item = Lims.AddItem("Released", "Unsatisfactory");
        var (client, url) = await SignIn(item);

        var rows = Lims.Rows(await CustomerReport(client, url));

        Assert.Contains(new[] { "Remark:", "Unsatisfactory" }, rows);
        Assert.Contains(new[] { "Remark :", "The material doesnot conforms to IS 2062  Gr.  E250 with respect to test carried out." }, rows);
    }

    [Fact]
    public async Task CertificateCoversMoreThanEightTestTypes()
    {
        var item = Lims.AddItem("Released");
        // Types 3 to 9 are added to the two that AddItem makes, nine in all. Only the last one is
        // Unsatisfactory, and that alone turns the remark.
        for (int i = 3; i <= 9; i++)
        {
            int type = Lims.NewId();
            Lims.Sql("insert into tbTestType values (@p0, @p1)", type, "Test type " + i);
            Lims.Sql("insert into tbSampleTestType values (@p0, @p1, 2)", item.TestID, type);
            Lims.Sql("insert into tbTestMethod (TestID, TestTypeID, TestMethodNm, Remark, UserID, TestTypeStatus)"
                + " values (@p0, @p1, 'IS 228', @p2, @p3, 'Released')", item.TestID, type, i == 9 ? "Unsatisfactory" : "Satisfactory", item.UserID);
        }
        var (client, url) = await SignIn(item);

        var rows = Lims.Rows(await CustomerReport(client, url));

        Assert.Contains(new[] { "Test type 9" }, rows);
        Assert.Contains(new[] { "Remark :", "The material doesnot conforms to IS 2062  Gr.  E250 with respect to test carried out." }, rows);
    }

    [Fact]
    public async Task CertificateFailsWhenAResultCannotBeRead()
    {
        var item = Lims.AddItem("Released");
        var (client, url) = await SignIn(item);
        string html = await client.GetStringAsync(url);

        // The page is fetched before this change, so only the postback reads '0.1.8'. Because that
        // result is not a number, the server returns a failure status and EnsureSuccessStatusCode
        // throws.
        Lims.Sql("update tbSampleTestDetails set Result = '0.1.8' where TestID = @p0 and Result = '0.18'", item.TestID);

        await Assert.ThrowsAsync<HttpRequestException>(() =>
            Lims.PostBack(client, url, html, "__EVENTTARGET", "rdbtnCustomReport", "ReportType", "rdbtnCustomReport"));
    }
}
