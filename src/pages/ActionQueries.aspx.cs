/*
 * Lets a user insert teams and players, update and delete players, and delete teams in either the
 * SQL Server or the Access database picked in rblDB, and shows both tables in GridViews. Every
 * button handler follows one path: ConnectionFactory hands back an unopened command, a
 * Generate...SQL method fills its text and parameters from the page's text boxes through
 * addParameter, the handler opens, runs ExecuteNonQuery and closes, and on success DisplayGridView
 * rebinds the affected grid on its own fresh connection. Results go to a label made visible for
 * this request and to the txtMsg log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

namespace database1.pages
{
    public partial class ActionQueries : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            //The if structure takes care or the first time this page is loaded.
            //Radio Button List rblDB is set to show SQLServer first and the
            //   SelectedIndexChanged handler is called to fill the GridViews
            if (!Page.IsPostBack)
            {
                //Set the database radio button list to SQLServer, and simulate the index
                //  changed event
                this.rblDB.Items[0].Selected = true; //SQLServer
                // Passing the load's own sender and e is enough because the handler ignores both
                // and only reads rblDB.SelectedValue, now set by the line above.
                rblDB_SelectedIndexChanged(sender, e);
            }

            //Assure the result labels are hidden on each posting
            this.lblPlayerInsert.Visible = false;
            // Button Click events fire after Page_Load in the page lifecycle, so a handler that
            // shows its label does so after this reset, and only that one label stays visible.
            this.lblTeamInsert.Visible = false;
            this.lblPlayerUpdate.Visible = false;
            this.lblPlayerDelete.Visible = false;
            this.lblTeamDelete.Visible = false;
        }

        //event handler when the database rblDB.SelectedIndexChanged fires
        protected void rblDB_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Update the table GridView
            DisplayGridView( this.gvPlayers, "Players", this.rblDB.SelectedValue );
            // Both grids are rebound because switching database changes every row shown; each call
            // opens and closes its own connection.
            DisplayGridView( this.gvTeams, "Teams", this.rblDB.SelectedValue );
        }

        //Inserting a Team
        protected void btnInsertTeam_Click(object sender, EventArgs e)
        {
            // The command comes back with an unopened connection; the same SelectedValue also
            // drives DisplayGridView below, so the refreshed grid shows the database just written.
            IDbCommand cmd = ConnectionFactory.GetCommand(rblDB.SelectedValue);

            this.GenerateInsertTeamSQL( cmd );

            try
            {
                // Open sits inside the try so a bad connection string or an unreachable server
                // lands in the catch below instead of escaping the handler.
                cmd.Connection.Open();

                this.txtMsg.Text += "\r\n***Attempting to insert Team into: " + this.rblDB.SelectedValue + " database\r\n";
                this.txtMsg.Text += "IDbConnection.State: " + cmd.Connection.State.ToString() + "\r\n";

                // ExecuteNonQuery returns the number of rows affected, 1 for a successful
                // single-row insert.
                int rows = cmd.ExecuteNonQuery();

                // The connection is closed before DisplayGridView, which opens a second connection
                // of its own rather than reusing this one.
                cmd.Connection.Close();

                DisplayGridView(gvTeams, "Teams", rblDB.SelectedValue);
                this.lblTeamInsert.Text = "Insert Successful";
                this.lblTeamInsert.Visible = true;
                // Plain assignment here replaces the attempt lines appended above, so after
                // success txtMsg holds only the count.
                this.txtMsg.Text = "Teams added: " + rows.ToString() + "\r\n";
            }
            catch (Exception ex)
            {
                // Close on a connection that is not open does nothing, so this line serves whether
                // Open or ExecuteNonQuery threw.
                cmd.Connection.Close();
                this.lblTeamInsert.Text = "Insert Failed";
                this.lblTeamInsert.Visible = true;
                this.txtMsg.Text += "\r\nTeam insertion error\r\n";
                this.txtMsg.Text += ex.ToString();
            }
        }
            protected void btnInsertPlayer_Click(object sender, EventArgs e)
            {
                IDbCommand cmd = ConnectionFactory.GetCommand(rblDB.SelectedValue);

                // TeamID, jersey number and birth date go in as raw text for the database to
                // convert, so a non-numeric TeamID or an unparseable date makes ExecuteNonQuery
                // throw into the catch.
                this.GenerateInsertPlayerSQL( cmd );

                try
                {
                    cmd.Connection.Open();

                    // Unlike the team insert, this assignment starts a fresh log rather than
                    // appending to earlier text.
                    this.txtMsg.Text = "Attempting to insert into: " + this.rblDB.SelectedValue + " database\r\n";
                    this.txtMsg.Text += "IDbConnection.State: " + cmd.Connection.State.ToString() + "\r\n";

                    int rows = cmd.ExecuteNonQuery();

                    cmd.Connection.Close();

                    DisplayGridView(gvPlayers, "Players", rblDB.SelectedValue);
                    this.lblPlayerInsert.Text = "Insert Successful";
                    this.lblPlayerInsert.Visible = true;
                    this.txtMsg.Text = "Players added: " + rows.ToString() + "\r\n";
                }
                catch (Exception ex)
                {
                    cmd.Connection.Close();
                    this.lblPlayerInsert.Text = "Insert Failed";
                    this.lblPlayerInsert.Visible = true;
                    this.txtMsg.Text = "Error adding player, TeamID probably incorrect\r\n";
                    this.txtMsg.Text += ex.ToString();
                }
            }

        //Updating a Player
        protected void btnUpdatePlayer_Click(object sender, EventArgs e)
        {
            IDbCommand cmd = ConnectionFactory.GetCommand(rblDB.SelectedValue);

            this.GenerateUpdatePlayerSQL(cmd);

            try
            {
                cmd.Connection.Open();

                txtMsg.Text = "Attempting to update in: " + rblDB.SelectedValue + " database\r\n";
                txtMsg.Text += "IDbConnection.State: " + cmd.Connection.State.ToString() + "\r\n";

                // The UPDATE matches on PlayerID, so rows is 1 for an existing ID and 0 when no
                // player has it; 0 raises no exception, which is why it is checked afterwards
                // rather than in the catch.
                int rows = cmd.ExecuteNonQuery();

                cmd.Connection.Close();

                DisplayGridView(gvPlayers, "Players", rblDB.SelectedValue);
                // Example: PlayerID 9999 with no such row gives rows 0, so the label shows the
                // invalid-ID text while the grid is still refreshed.
                this.lblPlayerUpdate.Text = rows == 0 ? "Update Failed. Invalid PlayerID" : "Update Successful";
                this.lblPlayerUpdate.Visible = true;
                this.txtMsg.Text += "Players updated: " + rows.ToString() + "\r\n";
            }
            catch (Exception ex)
            {
                cmd.Connection.Close();
                this.lblPlayerUpdate.Text = "Update Failed";
                this.lblPlayerUpdate.Visible = true;
                this.txtMsg.Text += "\r\nPlayer update error\r\n";
                this.txtMsg.Text += ex.ToString();
            }
        }

        //Deleting a Player
        protected void btnDeletePlayer_Click(object sender, EventArgs e)
        {
            IDbCommand cmd = ConnectionFactory.GetCommand(rblDB.SelectedValue);

            this.GenerateDeletePlayerSQL( cmd );

            try
            {
                cmd.Connection.Open();

                this.txtMsg.Text = "Attempting to delete player from: " + this.rblDB.SelectedValue + " database\r\n";
                this.txtMsg.Text += "IDbConnection.State: " + cmd.Connection.State.ToString() + "\r\n";

                int rows = cmd.ExecuteNonQuery();

                cmd.Connection.Close();

                this.txtMsg.Text += "Players deleted: " + rows.ToString() + "\r\n";
                // As with update, an unknown PlayerID deletes nothing and returns 0 without an
                // exception; the grid is only rebound when a row was actually removed.
                if (rows == 0)
                {
                    this.txtMsg.Text += "***Delete Failed. Invalid PlayerID\r\n";
                    this.lblPlayerDelete.Text = "Delete Failed. Invalid PlayerID";
                    this.lblPlayerDelete.Visible = true;
                }
                else
                {
                    DisplayGridView(gvPlayers, "Players", rblDB.SelectedValue);
                    this.lblPlayerDelete.Text = "Delete Successful";
                    this.lblPlayerDelete.Visible = true;
                }
            }
            catch (Exception ex)
            {
                cmd.Connection.Close();
                this.lblPlayerDelete.Text = "Delete Failed. Unknown Error";
                this.lblPlayerDelete.Visible = true;
                this.txtMsg.Text = "Delete Failed. Unknown Error\r\n";
                this.txtMsg.Text += ex.ToString();
            }
        }

        //Deleting a Team
        protected void btnDeleteTeam_Click(object sender, EventArgs e)
        {
            IDbCommand cmd = ConnectionFactory.GetCommand(rblDB.SelectedValue);

            this.GenerateDeleteTeamSQL( cmd );
            try
            {
                cmd.Connection.Open();

                this.txtMsg.Text = "Attempting to delete team from: " + this.rblDB.SelectedValue + " database\r\n";
                this.txtMsg.Text += "IDbConnection.State: " + cmd.Connection.State.ToString() + "\r\n";

                int rows = cmd.ExecuteNonQuery();

                cmd.Connection.Close();

                this.txtMsg.Text += "Teams deleted: " + rows.ToString() + "\r\n";
                if (rows == 0)
                {
                    this.lblTeamDelete.Text = "Delete Failed. Invalid TeamID";
                    this.lblTeamDelete.Visible = true;
                }
                else
                {
                    this.lblTeamDelete.Text = "Delete Successful";
                    this.lblTeamDelete.Visible = true;
                    DisplayGridView(gvTeams, "Teams", rblDB.SelectedValue);
                }
            }
            catch (Exception ex)
            {
                cmd.Connection.Close();
                // Every exception reaching this catch gets the same team-has-players label and
                // message, whatever threw; the ex.ToString() appended below is what shows the real
                // cause.
                this.lblTeamDelete.Text = "Delete Failed. Team has Players";
                this.lblTeamDelete.Visible = true;
                this.txtMsg.Text = "Delete Failed. Players exist on Team\r\n";
                this.txtMsg.Text += ex.ToString();
            }
        }

        //Show or Hide the data display
        protected void btnShowHide_Click(object sender, EventArgs e)
        {
            // The button caption is the only record of the toggle state, so this literal must
            // match the caption exactly; any caption other than "Show Data" sends the click to the
            // hide branch.
            if (btnShowHide.Text.Equals("Show Data"))
            {
                this.btnShowHide.Text = "Hide Data";
                this.Panel4.Visible = true;
            }
            else
            {
                this.btnShowHide.Text = "Show Data";
                this.Panel4.Visible = false;
            }
        }

        //Clear the text fields
        protected void btnClearFields_Click(object sender, EventArgs e)
        {
                // Clears every TextBox on the page, including the txtMsg log and every input box.
                clearTextBoxes();
        }

        //This method generates the appropriate SQL retrieve query string
        private String GetSelectPlayersSQL()
        {
            // Columns are listed in the fixed order DisplayGridView requires for gvPlayers; LName
            // then FName sorts players by surname, breaking ties on first name.
            String sql = 
                    "SELECT Players.PlayerID, " +
                    "Players.TeamID, " +
                    "Players.LName, " +
                    "Players.FName, " +
                    "Players.PNumber, " +
                    "Players.BDate " +
                    "FROM Players " +
                    "ORDER BY Players.LName Asc, Players.FName Asc";
            return sql;
        }
        private String GetSelectTeamsSQL()
        {
            String sql = "SELECT Teams.TeamID, Teams.Name, Teams.CoachLName, Teams.CoachFName FROM Teams ORDER BY Teams.Name ASC";
            return sql;
        }

        private void GenerateInsertTeamSQL( IDbCommand cmd )
        {
            // The placeholders are named, but the OleDb provider used for Access binds parameters
            // by position, so the addParameter calls below must stay in the same order as the
            // placeholders in this text.
            cmd.CommandText = 
                "Insert Into Teams " +
                "( Name, CoachFName, CoachLName ) " +
                "Values " +
                "( @Name, @CoachFName, @CoachLName )";

            // Clearing first means each Generate method starts from an empty parameter collection
            // even if the same command is filled twice.
            cmd.Parameters.Clear();
            this.addParameter("@Name", this.txtTeamName.Text, cmd);
            this.addParameter("@CoachFName", this.txtCoachFName.Text, cmd);
            this.addParameter("@CoachLName", this.txtCoachLName.Text, cmd);
        }
        private void GenerateInsertPlayerSQL( IDbCommand cmd )
        {
            cmd.CommandText = 
                    "Insert Into Players " +
                    "( TeamID, LName, FName, PNumber, BDate ) " +
                    "Values " +
                    "( @TeamID, @LName, @FName, @PNumber, @BDate )";

            cmd.Parameters.Clear();
            this.addParameter("@TeamID", this.txtTeamID_insert.Text, cmd);
            this.addParameter("@LName", this.txtLName_insert.Text, cmd);
            this.addParameter("@FName", this.txtFName_insert.Text, cmd);
            this.addParameter("@PNumber", this.txtJerNum_insert.Text, cmd);
            this.addParameter("@BDate", this.txtBDate_insert.Text, cmd);
        }
        private void GenerateUpdatePlayerSQL(IDbCommand cmd)
        {
            cmd.CommandText = 
                "UPDATE Players " +
                "Set TeamID=@TeamID, " +
                "LName=@LName, " +
                "FName=@FName, " +
                "PNumber=@PNumber, " +
                "BDate=@BDate " +
                "Where PlayerID=@PlayerID";

            cmd.Parameters.Clear();
            this.addParameter("@TeamID", this.txtTeamID_update.Text, cmd);
            this.addParameter("@LName", this.txtLName_update.Text, cmd);
            this.addParameter("@FName", this.txtFName_update.Text, cmd);
            this.addParameter("@PNumber", this.txtJerNum_update.Text, cmd);
            this.addParameter("@BDate", this.txtBDate_update.Text, cmd);
            // @PlayerID is added last because it appears last, in the WHERE clause; with OleDb,
            // moving this call first would bind the player ID text to TeamID.
            this.addParameter("@PlayerID", this.txtPlayerID_update.Text, cmd);
        }
        private void GenerateDeletePlayerSQL( IDbCommand cmd )
        {
            cmd.CommandText = 
                    "Delete From Players " +
                    "Where PlayerID=@PlayerID";
            cmd.Parameters.Clear();
            this.addParameter("@PlayerID", this.txtPlayerIDDelete.Text, cmd);
        }
        private void GenerateDeleteTeamSQL( IDbCommand cmd )
        {
            cmd.CommandText = 
                    "Delete From Teams " +
                    "Where TeamID=@TeamID";
            cmd.Parameters.Clear();
            this.addParameter("@TeamID", this.txtTeamIDDelete.Text, cmd);
        }
        //This method adds parameters to IDbCommand parameters collection
        private void addParameter(String paramName, String paramValue, IDbCommand cmd)
        {
            // CreateParameter yields the provider-specific parameter type for the command, so the
            // same code serves both SqlClient and OleDb.
            System.Data.IDbDataParameter p = cmd.CreateParameter();
            p.ParameterName = paramName;
            // The value is always the string from a text box and no DbType is set, so conversion
            // to the column's type is left to the provider and the database.
            p.Value = paramValue;
            cmd.Parameters.Add(p);
        }

        //This method displays table in compatible GridView
        //The table's name must be sent and its elements must be in the same
        //   order as the GridView's elements
        private void DisplayGridView(GridView gv, String table, String dbType )
        {
            IDbCommand cmd = ConnectionFactory.GetCommand( dbType );
            // Any table name other than these two leaves CommandText unset, so ExecuteReader fails
            // and the error is logged to txtMsg.
            if(table.Equals("Players"))
                cmd.CommandText = this.GetSelectPlayersSQL();
            else if(table.Equals("Teams"))
                cmd.CommandText = this.GetSelectTeamsSQL();
            try
            {
                cmd.Connection.Open();
                IDataReader dr = cmd.ExecuteReader();
                // DataBind reads the whole reader while the connection is still open; the reader
                // is then closed before its connection.
                gv.DataSource = dr;
                gv.DataBind();
                dr.Close();
                cmd.Connection.Close();
            }
            catch(Exception ex)
            {
                this.txtMsg.Text += "\r\n" + table +" GridView Display error\r\n";
                this.txtMsg.Text += ex.ToString();
            }
        }

        //This method clears all text boxes in a form
        private void clearTextBoxes()
        {
            clearTextBoxes(this.Page.Controls);
        }

        //This method loops recursively through a page's controls to find
        //  text boxes and clear their contents
        private void clearTextBoxes(ControlCollection controlCollection)
        {
            // Recursion is needed because TextBoxes can sit inside the form, panels and other
            // containers rather than directly in Page.Controls; every nested control collection is
            // walked.
            foreach (Control c in controlCollection)
            {
                if (c is TextBox)
                {
                    ((TextBox)c).Text = "";
                }
                if (c.Controls != null)
                {
                    clearTextBoxes(c.Controls);
                }
            }
        }
    }
}
