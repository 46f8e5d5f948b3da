using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using MySqlConnector;

namespace LIMS.Tests;

/// <summary>The running page and its database, as README's start command serves them.</summary>
public static class Lims
{
    public const string Site = "http://127.0.0.1:8080/";
    public const string Page = Site + "ChemicalTestReport.aspx";
    const string ConnString = "Server=127.0.0.1;Port=3306;Database=LIMS;User ID=root;Password=;";
    /// <summary>
    /// Ids start at the current second mod 1,000,000 times 1000. For example, second ...123456
    /// gives ids from 123,456,001 onward. Runs started a second apart get ranges 1000 apart, and
    /// the largest start, 999,999,000, stays under int.MaxValue.
    /// </summary>
    static int lastId = (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() % 1000000) * 1000;

    /// <summary>
    /// Interlocked is used because test classes run in parallel.
    /// </summary>
    public static int NewId() => Interlocked.Increment(ref lastId);

    public static object Sql(string sql, params object[] values)
    {
        using var connection = new MySqlConnection(ConnString);
        connection.Open();
        using var command = new MySqlCommand(sql, connection);
        for (int i = 0; i < values.Length; i++)
            command.Parameters.AddWithValue("@p" + i, values[i]);
        return command.ExecuteScalar();
    }

    /// <summary>
    /// Adds an item with two test types, each of two sample iterations: a chemical analysis with one
    /// parameter for each requirement form, and a visual inspection with a text parameter.
    /// </summary>
    public static Item AddItem(string status, string visualRemark = "Satisfactory")
    {
        var item = new Item { ItemID = NewId(), ChallanID = NewId(), TestID = NewId(), UserID = NewId(),
            Chemical = NewId(), Visual = NewId() };
        item.ItemNm = "LR-" + item.ItemID;
        int spec = NewId();
        Sql("insert into tbUser values (@p0, @p1)", item.UserID, "Tester " + item.UserID);
        Sql("insert into tbSpecification values (@p0, 'IS 2062')", spec);
        Sql("insert into tbChallan values (@p0, 'Acme Steels', '12 Mill Road, Pune', @p1, '2026-11-01', '2026-11-02')",
            item.ChallanID, "CH-" + item.ChallanID);
        Sql("insert into tbChallanItem values (@p0, @p1, @p2, 'MS plate 10mm', @p3, 'E250', @p4)",
            item.ItemID, item.ChallanID, item.ItemNm, spec, status);
        // The reports take their dates from these entries: Tested on 03-Nov and Released on
        // 04-Nov.
        Sql("insert into tbItemStatusLog values (@p0, 'Tested', '2026-11-03 10:00'), (@p0, 'Released', '2026-11-04 10:00')", item.ItemID);
        Sql("insert into tbTestType values (@p0, 'Chemical Analysis'), (@p1, 'Visual Inspection')", item.Chemical, item.Visual);
        int carbon = NewId(), manganese = NewId(), sulphur = NewId(), silicon = NewId(), surface = NewId();
        // The limits cover each requirement form. Limits of 0.1 and 0.25 read "0.100   To
        // 0.250", a max of 0 reads "Min.", a min of 0 reads "Max.", and nulls read "--".
        Sql("insert into tbTestParaMaster values (@p0, 'Carbon', @p5, '%', 1, 0.1, 0.25), (@p1, 'Manganese', @p5, '%', 1, 0.5, 0),"
            + " (@p2, 'Sulphur', @p5, '%', 1, 0, 0.045), (@p3, 'Silicon', @p5, '%', 1, null, null), (@p4, 'Surface', @p6, '', 2, null, null)",
            carbon, manganese, sulphur, silicon, surface, item.Chemical, item.Visual);
        Sql("insert into tbSampleTest values (@p0, @p1)", item.TestID, item.ItemID);
        Sql("insert into tbSampleTestType values (@p0, @p1, 2), (@p0, @p2, 2)", item.TestID, item.Chemical, item.Visual);
        // Manganese's second result is empty and Silicon has none, so both show "-NA-".
        Sql("insert into tbSampleTestDetails values (@p0, @p1, 1, '0.18'), (@p0, @p1, 2, '0.19'), (@p0, @p2, 1, '0.8'),"
            + " (@p0, @p2, 2, ''), (@p0, @p3, 1, '0.03'), (@p0, @p3, 2, '0.02'), (@p0, @p4, 1, 'Smooth'), (@p0, @p4, 2, 'Pitted')",
            item.TestID, carbon, manganese, sulphur, surface);
        // The chemical remark is always Satisfactory, so visualRemark alone decides conformity.
        // Both rows take the item's status.
        Sql("insert into tbTestMethod (TestID, TestTypeID, TestMethodNm, Remark, UserID, TestTypeStatus) values"
            + " (@p0, @p1, 'IS 228', 'Satisfactory', @p3, @p4), (@p0, @p2, 'Visual', @p5, @p3, @p4)",
            item.TestID, item.Chemical, item.Visual, item.UserID, status, visualRemark);
        return item;
    }

    /// <summary>Signs in through the sign-in stand-in and returns the item's page that it goes on to.</summary>
    public static async Task<string> SignIn(HttpClient client, int userId, string role, int itemId) =>
        await client.GetStringAsync(Site + "SignIn.axd?UserId=" + userId + "&UserRole=" + Uri.EscapeDataString(role)
            + "&ReturnUrl=" + Uri.EscapeDataString("ChemicalTestReport.aspx?ItemID=" + itemId));

    /// <summary>Posts the page's form back as a browser does: its hidden fields, and the given names and values.</summary>
    public static async Task<string> PostBack(HttpClient client, string url, string html, params string[] fields)
    {
        // This matches only hidden inputs written as type, name, id, value in that order. A
        // repeated name makes ToDictionary throw.
        var form = Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]+\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        // The fields come in name/value pairs, and an odd count throws on the last name.
        for (int i = 0; i < fields.Length; i += 2)
            form[fields[i]] = fields[i + 1];
        var response = await client.PostAsync(url, new FormUrlEncodedContent(form));
        return await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync();
    }

    /// <summary>The rows of the innermost tables of a page, each as its cells' text.</summary>
    public static List<string[]> Rows(string html) =>
        Regex.Matches(html, "<tr[^>]*>((?:(?!<tr|</tr>).)*)</tr>", RegexOptions.Singleline)
            .Select(row => Regex.Matches(row.Groups[1].Value, "<td[^>]*>(.*?)</td>", RegexOptions.Singleline)
                .Select(cell => WebUtility.HtmlDecode(Regex.Replace(cell.Groups[1].Value, "<[^>]*>", "")).Trim())
                .ToArray())
            .ToList();

    /// <summary>
    /// Tags become spaces and runs of whitespace become one space, so text split across elements
    /// still matches.
    /// </summary>
    public static string Text(string html) =>
        Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", " ")), @"\s+", " ");
}

public class Item
{
    public int ItemID, ChallanID, TestID, UserID, Chemical, Visual;
    public string ItemNm;
}
