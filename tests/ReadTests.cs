/*
 * Checks the Read and ReadFilter pages. Read reports the players' average age and lists them,
 * while ReadFilter runs a chosen or typed statement on SQL Server or Access. Each ReadFilter
 * theory runs once per database, so the same rows must come back from both.
 */
using System.Linq;
using Xunit;

namespace database1.Tests
{
    [Collection("Site")]
    public class ReadTests
    {
        [Fact]
        public void Read_lists_the_players_with_their_average_age_and_Display_fills_the_grid()
        {
            Form read = Form.Get("pages/Read.aspx");
            Assert.Contains("Attempting to read from: SQLServer database", read.Text("txtMsg"));
            // The message holds the average with one decimal, followed on the next line by the
            // first player row.
            Assert.Matches(@"Average age of players: \d+\.\d\r?\n1 1 Adams Tom 7 ", read.Text("txtMsg"));

            Form shown = read.Post("btnDisplay", "Display");
            Assert.StartsWith("1 1 Adams Tom 7 ", shown.Rows("gvPlayers")[0]);
        }

        [Theory]
        [InlineData("SQLServer")]
        [InlineData("Access")]
        public void ReadFilter_date_item_returns_the_players_born_after_the_date(string db)
        {
            Form filter = Form.Get("pages/ReadFilter.aspx");
            // The rblSql item's value is the statement itself; its '1/1/1995' literal must find
            // the same players on both databases.
            Form shown = filter.Post("rblDB", db, "rblSql", "SELECT * FROM Players WHERE BDate > '1/1/1995'", "btnDisplay", "Display");
            string[] names = shown.Rows("gvPlayers").Select(r => r.Split(' ')[2]).ToArray();
            // The set of last names must contain all four players born after 1995, and neither
            // Adams nor Green may appear.
            Assert.Subset(names.ToHashSet(), new[] { "Clark", "Evans", "Foster", "Hill" }.ToHashSet());
            Assert.DoesNotContain("Adams", names);
            Assert.DoesNotContain("Green", names);
            // Only the Access run shows the statement rewritten with a #1/1/1995# date literal.
            Assert.Equal(db == "Access", shown.Text("txtMessage").Contains("BDate > #1/1/1995#"));
        }

        [Theory]
        [InlineData("SQLServer")]
        [InlineData("Access")]
        public void ReadFilter_runs_a_custom_statement_and_reports_a_failing_or_changing_one(string db)
        {
            Form custom = Form.Get("pages/ReadFilter.aspx").Post("rblDB", db, "radCustom", "radCustom", "__EVENTTARGET", "radCustom");
            Form shown = custom.Post("txtSql", "SELECT LName, PNumber FROM Players WHERE TeamID = 2", "btnDisplay", "Display");
            Assert.Contains("Davis 4", shown.Rows("gvPlayers"));
            Assert.Null(shown.Text("lblError"));

            Form failed = custom.Post("txtSql", "SELECT * FROM Playerz", "btnDisplay", "Display");
            Assert.NotNull(failed.Text("lblError"));
            // SQLite's error text reaches txtMessage on both databases.
            Assert.Contains("no such table: Playerz", failed.Text("txtMessage"));
            Assert.Empty(failed.Rows("gvPlayers"));
            // The failed read must leave no handle open on the Access file.
            Assert.Equal(0, Site.OpenHandles("database1.accdb"));

            Form refused = custom.Post("txtSql", "DELETE FROM Players WHERE LName = 'Hill'", "btnDisplay", "Display");
            Assert.NotNull(refused.Text("lblError"));
            // Posting from the custom page again shows that Hill's row survived the refused
            // DELETE.
            Assert.Contains("Hill", custom.Post("txtSql", "SELECT LName FROM Players", "btnDisplay", "Display").Rows("gvPlayers"));
        }
    }
}
