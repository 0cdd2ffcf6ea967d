/*
 * Drives the ActionQueries page through posted forms: it inserts, updates and deletes teams and
 * players, then checks the status labels and the rows of gvTeams and gvPlayers, in both the SQL
 * Server and the Access modes. Most tests build their own rows through InsertTeamAndPlayer, each
 * under a team name no other test uses, so they find those rows by name rather than by position
 * while sharing one database. The Site collection keeps xUnit from running these tests alongside
 * the others in it.
 */
using System.Linq;
using Xunit;

namespace database1.Tests
{
    [Collection("Site")]
    public class ActionQueriesTests
    {
        //Inserts a team and one player of it; returns the page, the TeamID and the PlayerID
        static Form InsertTeamAndPlayer(Form page, string team, out string teamID, out string playerID)
        {
            page = page.Post("txtTeamName", team, "txtCoachFName", "Ann", "txtCoachLName", "Coach", "btnInsertTeam", "Insert Team");
            Assert.Equal("Insert Successful", page.Text("lblTeamInsert"));
            // Grid rows read as space-separated cells: ID, team name, then the coach's last and
            // first name. Single fails unless exactly one row ends with this team, and that row's
            // first cell is the TeamID.
            teamID = page.Rows("gvTeams").Single(r => r.EndsWith(" " + team + " Coach Ann")).Split(' ')[0];

            page = page.Post("txtTeamID_insert", teamID, "txtLName_insert", team + "Player", "txtFName_insert", "Al",
                "txtJerNum_insert", "44", "txtBDate_insert", "2/14/1990", "btnInsertPlayer", "Insert Player");
            Assert.Equal("Insert Successful", page.Text("lblPlayerInsert"));
            // Contains is used rather than EndsWith because the birth date cell is followed by its
            // time of day; the first cell is the PlayerID.
            playerID = page.Rows("gvPlayers").Single(r => r.Contains(" " + team + "Player Al 44 02/14/1990")).Split(' ')[0];
            return page;
        }

        [Fact]
        public void Inserted_team_and_player_show_in_the_grids()
        {
            string teamID, playerID;
            Form page = InsertTeamAndPlayer(Form.Get("pages/ActionQueries.aspx"), "Wolves", out teamID, out playerID);
            // The whole row is PlayerID, TeamID, last and first name, jersey number, then the
            // birth date at midnight.
            Assert.Contains(playerID + " " + teamID + " WolvesPlayer Al 44 02/14/1990 00:00:00", page.Rows("gvPlayers"));
        }

        [Fact]
        public void Update_changes_the_players_row()
        {
            string teamID, playerID;
            Form page = InsertTeamAndPlayer(Form.Get("pages/ActionQueries.aspx"), "Bulls", out teamID, out playerID);
            page = page.Post("txtPlayerID_update", playerID, "txtTeamID_update", teamID, "txtLName_update", "Moved", "txtFName_update", "Bo",
                "txtJerNum_update", "45", "txtBDate_update", "1991-03-04", "btnUpdate", "Update Player");
            Assert.Equal("Update Successful", page.Text("lblPlayerUpdate"));
            Assert.Contains(playerID + " " + teamID + " Moved Bo 45 03/04/1991 00:00:00", page.Rows("gvPlayers"));

            // A PlayerID with no row must give a failure that names the ID, not a success.
            page = page.Post("txtPlayerID_update", "999", "btnUpdate", "Update Player");
            Assert.Equal("Update Failed. Invalid PlayerID", page.Text("lblPlayerUpdate"));
        }

        [Fact]
        public void Deletes_remove_rows_and_refuse_a_team_with_players_or_a_missing_player()
        {
            string teamID, playerID;
            Form page = InsertTeamAndPlayer(Form.Get("pages/ActionQueries.aspx"), "Foxes", out teamID, out playerID);

            // The order matters. The team delete is refused while its player exists, and the
            // player delete succeeds once and is refused the second time. Only after that may the
            // team go.
            page = page.Post("txtTeamIDDelete", teamID, "btnDeleteTeam", "Delete Team");
            Assert.Equal("Delete Failed. Team has Players", page.Text("lblTeamDelete"));

            page = page.Post("txtPlayerIDDelete", playerID, "btnDeletePlayer", "Delete Player");
            Assert.Equal("Delete Successful", page.Text("lblPlayerDelete"));
            Assert.DoesNotContain(page.Rows("gvPlayers"), r => r.StartsWith(playerID + " "));

            page = page.Post("txtPlayerIDDelete", playerID, "btnDeletePlayer", "Delete Player");
            Assert.Equal("Delete Failed. Invalid PlayerID", page.Text("lblPlayerDelete"));

            page = page.Post("txtTeamIDDelete", teamID, "btnDeleteTeam", "Delete Team");
            Assert.Equal("Delete Successful", page.Text("lblTeamDelete"));
            Assert.DoesNotContain(page.Rows("gvTeams"), r => r.StartsWith(teamID + " "));
        }

        /// <summary>
        /// 999 names no team and seven is not a number; either way, no Nobody row may be inserted.
        /// </summary>
        [Theory]
        [InlineData("999", "7")]
        [InlineData("1", "seven")]
        public void Insert_refuses_a_missing_team_or_a_text_jersey_number(string teamID, string number)
        {
            Form page = Form.Get("pages/ActionQueries.aspx").Post("txtTeamID_insert", teamID, "txtLName_insert", "Nobody", "txtFName_insert", "No",
                "txtJerNum_insert", number, "txtBDate_insert", "1/1/1990", "btnInsertPlayer", "Insert Player");
            Assert.Equal("Insert Failed", page.Text("lblPlayerInsert"));
            Assert.DoesNotContain(page.Rows("gvPlayers"), r => r.Contains(" Nobody "));
        }

        [Fact]
        public void Access_failures_close_their_connection()
        {
            // Posting __EVENTTARGET as rblDB$1, the radio list's second item, raises its postback
            // and switches the page to Access before the insert.
            Form page = Form.Get("pages/ActionQueries.aspx").Post("rblDB", "Access", "__EVENTTARGET", "rblDB$1");
            page = page.Post("txtTeamID_insert", "999", "txtLName_insert", "Nobody", "txtJerNum_insert", "1", "btnInsertPlayer", "Insert Player");
            Assert.Equal("Insert Failed", page.Text("lblPlayerInsert"));
            // Site.OpenHandles counts the handles open on the Access file; zero shows that the
            // failed command still closed its connection.
            Assert.Equal(0, Site.OpenHandles("database1.accdb"));

            page = page.Post("txtPlayerID_update", "1", "txtTeamID_update", "999", "txtLName_update", "Adams", "txtJerNum_update", "7", "btnUpdate", "Update Player");
            Assert.Equal("Update Failed", page.Text("lblPlayerUpdate"));
            Assert.Equal(0, Site.OpenHandles("database1.accdb"));

            // Team 1 holds seeded players, so this delete fails as well, and the handle count is
            // checked again.
            page = page.Post("txtTeamIDDelete", "1", "btnDeleteTeam", "Delete Team");
            Assert.Equal("Delete Failed. Team has Players", page.Text("lblTeamDelete"));
            Assert.Equal(0, Site.OpenHandles("database1.accdb"));
        }

        [Fact]
        public void Show_Hide_Data_toggles_the_grids()
        {
            // Hiding removes gvTeams from the markup entirely and turns the button's text into
            // Show Data.
            Form hidden = Form.Get("pages/ActionQueries.aspx").Post("btnShowHide", "Hide Data");
            Assert.DoesNotContain("id=\"gvTeams\"", hidden.Html);
            Assert.Contains("value=\"Show Data\"", hidden.Html);

            Form shown = hidden.Post("btnShowHide", "Show Data");
            // Showing again binds the grid anew, with seeded team 1, Eagles, as a row.
            Assert.Contains(shown.Rows("gvTeams"), r => r.StartsWith("1 Eagles "));
        }

        [Fact]
        public void Clear_Fields_empties_the_boxes()
        {
            // Two boxes in different sections are filled, so the clearing is checked in both
            // places.
            Form page = Form.Get("pages/ActionQueries.aspx").Post("txtTeamName", "Typed", "txtPlayerIDDelete", "12", "btnClearFields", "Clear Fields");
            Assert.DoesNotContain("value=\"Typed\"", page.Html);
            Assert.DoesNotContain("value=\"12\"", page.Html);
        }

        [Fact]
        public void Access_insert_shows_the_team()
        {
            Form access = Form.Get("pages/ActionQueries.aspx").Post("rblDB", "Access", "__EVENTTARGET", "rblDB$1");
            Form page = access.Post("txtTeamName", "Lions", "txtCoachFName", "Bo", "txtCoachLName", "Ray", "btnInsertTeam", "Insert Team");
            Assert.Equal("Insert Successful", page.Text("lblTeamInsert"));
            // Beside the label, txtMsg reports how many teams were inserted.
            Assert.Contains("Teams added: 1", page.Text("txtMsg"));
            // The coach's last name precedes the first in the row, as in the SQL Server grid.
            Assert.Contains(page.Rows("gvTeams"), r => r.EndsWith(" Lions Ray Bo"));
        }
    }
}
