/*
 * On every request, including postbacks, Page_Load reads all players from the database chosen in
 * rblDB into Player objects and logs connection details, the average age and one line per player
 * to txtMsg. BuildPlayersList drains the reader before it and its connection are closed; averaging
 * and display then work only on the in-memory list. btnDisplay_Click separately binds the same
 * query to gvPlayers, so a click runs the query twice, once in Page_Load and once in the handler.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace database1.pages
{
    public partial class Read : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                IDbCommand cmd = ConnectionFactory.GetCommand(rblDB.SelectedValue);

                cmd.CommandText = this.getSQL();
                cmd.Connection.Open();
                IDataReader dr = cmd.ExecuteReader();

                this.txtMsg.Text = "Attempting to read from: " + this.rblDB.SelectedValue + " database" + System.Environment.NewLine;
                this.txtMsg.Text += ("IDbConnection.State: " + cmd.Connection.State.ToString() + System.Environment.NewLine);
                // Logged before any row is read, so IsClosed shows False here.
                this.txtMsg.Text += ("IDataReader.IsClosed: " + dr.IsClosed.ToString() + System.Environment.NewLine);
                this.txtMsg.Text += ("cmd.CommandText: " + cmd.CommandText + System.Environment.NewLine + System.Environment.NewLine);
                List<Player> players = this.BuildPlayersList(dr);

                // The list is complete before the reader closes, so nothing after this line
                // touches the database.
                dr.Close();
                cmd.Connection.Close();

                double avg = this.GetAverageAge(players);
                this.txtMsg.Text += string.Format("Average age of players: {0:0.0}", avg) + System.Environment.NewLine;
                this.DisplayPlayersList(players);
            }
            catch (Exception ex)
            {
                this.txtMsg.Text += "\r\nError in SelectedIndexChanged\r\n";
                this.txtMsg.Text += ex.ToString();
            }
        }

        //Sets the sql string
        private string getSQL()
        {
            //Order by to sort results
            string sql = 
                "SELECT Players.PlayerID, Players.TeamID, Players.LName, " +
                "Players.FName, Players.PNumber, Players.BDate " +
                "FROM Players ORDER BY Players.LName Asc, Players.FName Asc";

            return sql;
        }

        //Build players list using information from the data reader
        private List<Player> BuildPlayersList(IDataReader dr)
        {
            List<Player> players = new List<Player>();
            int pid, tid, num;
            string lName, fName;
            DateTime bDate;
            while (dr.Read())
            {
                //Columns are read by their position in the select statement
                pid = dr.GetInt32(0);
                tid = dr.GetInt32(1);
                lName = dr.GetString(2);
                fName = dr.GetString(3);
                num = dr.GetInt32(4);
                bDate = dr.GetDateTime(5);
                Player player = new Player(pid, tid, lName, fName, num, bDate);
                players.Add(player);
            }
            return players;
        }

        //Display list in text area
        private void DisplayPlayersList(List<Player> players)
        {
            foreach (Player p in players)
            {
                this.txtMsg.Text += p.PlayerID.ToString() + " " +
                                    p.TeamID.ToString() + " " +
                                    p.LastName + " " +
                                    p.FirstName + " " +
                                    p.JerseyNum.ToString() + " " +
                                    p.BirthDate.ToShortDateString() + System.Environment.NewLine;
            }
        }

        //Calculate the players average age
        private double GetAverageAge(List<Player> players)
        {
            double sumAge = 0.0;
            foreach (Player p in players)
            {
                DateTime bDate = p.BirthDate;
                TimeSpan span = DateTime.Today.Subtract(bDate);
                // Age in years uses 365.25 days per year to average out leap days; a birth date
                // 7305 days before today gives 7305 / 365.25 = 20.0.
                double age = span.TotalDays / 365.25;
                sumAge += age;
            }
            // With no players, 0.0 is divided by 0, which for doubles gives NaN rather than an
            // exception, and the log then shows NaN as the average.
            return sumAge / players.Count;
        }

        //Bind the GridView with a data reader and the sql from getSQL()
        protected void btnDisplay_Click(object sender, EventArgs e)
        {
            try
            {
                IDbCommand cmd = ConnectionFactory.GetCommand(rblDB.SelectedValue);

                cmd.CommandText = this.getSQL();                
                cmd.Connection.Open();
                IDataReader dr = cmd.ExecuteReader();
                // The reader is bound directly, and DataBind consumes it before the Close calls
                // below.
                this.gvPlayers.DataSource = dr;
                this.gvPlayers.DataBind();
                dr.Close();
                cmd.Connection.Close();
            }
            catch (Exception ex)
            {
                this.txtMsg.Text += "\r\nGridView Display error\r\n";
                this.txtMsg.Text += ex.ToString();
            }
        }
    }
}
