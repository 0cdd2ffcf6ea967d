/*
 * Checks the Filtering and Joins pages against the seeded data. Choosing a team in ddTeams narrows
 * gvPlayers to that team, Joins pairs each player with the team's name and coach, and choosing
 * Access on either page reads the same rows from the Access file.
 */
using Xunit;

namespace database1.Tests
{
    [Collection("Site")]
    public class FilteringTests
    {
        [Fact]
        public void Filtering_shows_only_the_chosen_teams_players()
        {
            Form filtering = Form.Get("pages/Filtering.aspx");
            Form hawks = filtering.Post("ddTeams", "2", "__EVENTTARGET", "ddTeams");
            Assert.Contains(hawks.Rows("gvPlayers"), r => r.StartsWith("4 2 Davis Ann 4 "));
            // The second cell is the TeamID, so every row must belong to team 2.
            Assert.All(hawks.Rows("gvPlayers"), r => Assert.Equal("2", r.Split(' ')[1]));

            Form owls = filtering.Post("ddTeams", "3", "__EVENTTARGET", "ddTeams");
            // Team 3 has no seeded players, so the grid is empty.
            Assert.Empty(owls.Rows("gvPlayers"));
        }

        [Fact]
        public void Joins_shows_each_player_with_the_team()
        {
            Form joins = Form.Get("pages/Joins.aspx");
            Assert.Contains(joins.Rows("gvPlayers_Join"), r => r.StartsWith("1 1 Adams Tom 7 ") && r.EndsWith(" Eagles Smith John"));
            Assert.Contains(joins.Rows("gvPlayers_Join"), r => r.StartsWith("4 2 Davis Ann 4 ") && r.EndsWith(" Hawks Jones Mary"));
        }

        [Theory]
        [InlineData("pages/Filtering.aspx", "gvPlayers")]
        [InlineData("pages/Joins.aspx", "gvPlayers_Join")]
        public void Choosing_Access_shows_Accesss_data(string page, string grid)
        {
            Form access = Form.Get(page).Post("rblDB", "Access", "__EVENTTARGET", "rblDB$1");
            Assert.Contains("from: Access database", access.Text("txtMsg"));
            Assert.Contains(access.Rows(grid), r => r.StartsWith("1 1 Adams Tom 7 "));
        }
    }
}
