using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace LIMS.Tests;

public class ReportTests
{
    [Fact]
    public async Task InternalReportShowsTheItemsTestsFromItsOwnRowsToSignedInUsersOnly()
    {
        var item = Lims.AddItem("Tested");
        var client = new HttpClient();

        // Without a sign-in, the internal report's div is empty.
        Assert.Contains("<div id=\"divid\"></div>", await client.GetStringAsync(Lims.Page + "?ItemID=" + item.ItemID));

        string html = await Lims.SignIn(client, item.UserID, "Testing Personnel", item.ItemID);
        var rows = Lims.Rows(html);
        string text = Lims.Text(html);

        Assert.Contains("QUAVIBEX TECHNOLOGISTS", text);
        Assert.Contains(new[] { "Lab Ref.:", item.ItemNm, "Date :", "03-Nov-2026" }, rows);
        // The name and address run together here, unlike the custom report's " , ".
        Assert.Contains(new[] { "Party's Name & Address :", "Acme Steels12 Mill Road, Pune" }, rows);
        Assert.Contains(new[] { "Sample Description :", "MS plate 10mm" }, rows);
        Assert.Contains(new[] { "Ref :", "CH-" + item.ChallanID }, rows);
        Assert.Contains(new[] { "Test Method", "IS 228" }, rows);
        // The chemical header ends in R/V and a blank cell, while the visual one has blanks in
        // both places.
        Assert.Contains(new[] { "Lab Ref :", "", item.ItemNm + "-1", item.ItemNm + "-2", "R/V", "" }, rows);
        Assert.Contains(new[] { "Carbon", "%", "0.18", "0.19", "0.100   To   0.250" }, rows);
        Assert.Contains(new[] { "Manganese", "%", "0.8", "-NA-", "0.500 Min." }, rows);
        Assert.Contains(new[] { "Sulphur", "%", "0.03", "0.02", "0.045 Max." }, rows);
        // Silicon has no results and null limits.
        Assert.Contains(new[] { "Silicon", "%", "-NA-", "-NA-", "--" }, rows);
        Assert.Contains(new[] { "Visual Inspection" }, rows);
        Assert.Contains(new[] { "Lab Ref :", "", item.ItemNm + "-1", item.ItemNm + "-2", "", "" }, rows);
        Assert.Contains(new[] { "Surface", "", "Smooth", "Pitted", "" }, rows);
        Assert.Contains(new[] { "Remark :", "Satisfactory" }, rows);
        // The tester's name comes from tbUser, looked up by the test method's UserID.
        Assert.Contains(new[] { "Testing Personnel:", "Tester " + item.UserID }, rows);
    }

    /// <summary>
    /// A missing or unknown ItemID still returns 200 with both report divs empty.
    /// </summary>
    [Theory]
    [InlineData("")]
    [InlineData("?ItemID=-1")]
    public async Task PageWithoutAnItemIsEmpty(string query)
    {
        var response = await new HttpClient().GetAsync(Lims.Page + query);
        string html = await response.Content.ReadAsStringAsync();

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Contains("<div id=\"divid\"></div>", html);
        Assert.Contains("<div id=\"divCustom\"></div>", html);
    }
}
