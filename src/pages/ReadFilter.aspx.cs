using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

namespace database1.pages
{
    public partial class ReadFilter : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// rblDB picks both the provider and its connection string. The custom branch below swaps
        /// only the connection string and keeps the provider type.
        /// </summary>
        protected void btnDisplay_Click(object sender, EventArgs e)
        {
            // Create command object for specific database type
            // Return value of IDbCommand
            IDbCommand cmd = ConnectionFactory.GetCommand(rblDB.SelectedValue);

            //If custom type is used, use the sql string from the textbox
            //Otherwise, set the cmd.CommandText to the select from the radio button list
            if (radCustom.Checked)
            {
                //A typed statement runs on a connection that can only read
                cmd.Connection.ConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings[
                    rblDB.SelectedValue.Equals("SQLServer") ? "ConnectionStringSqlServerReadOnly" : "ConnectionStringAccessReadOnly"].ConnectionString;
                // The typed text runs exactly as entered, with no parameters.
                cmd.CommandText = this.txtSql.Text;
            }
            else
            {
                cmd.CommandText = this.rblSql.SelectedItem.Text;

                //Needed because if using dates in queries with Access,
                //only '#' can be used for cmd.CommandText.
                //Eample:    WHERE PNumber<@PNumber AND BDate=#1/1/1995#
                if ((rblSql.SelectedIndex == 5 || rblSql.SelectedIndex == 6) && rblDB.SelectedValue.Equals("Access"))
                {
                    //Changing cmd.CommandText to use Access date delimiter '#'
                    cmd.CommandText = this.rblSql.SelectedItem.Text.Replace("'", "#");

                    //Displaying the cmd.CommandText string changed for Access
                    this.txtMessage.Text += "Using Access, date delimiter changed:\r\n";
                    this.txtMessage.Text += cmd.CommandText + "\r\n";
                }
            }

            try
            {
                cmd.Connection.Open();
                IDataReader dr = cmd.ExecuteReader();
                this.gvPlayers.DataSource = dr;
                this.gvPlayers.DataBind();
                dr.Close();
                cmd.Connection.Close();
                this.lblError.Visible = false;
            }
            catch (Exception ex)
            {
                // Close on a connection that never opened does not throw.
                cmd.Connection.Close();
                this.lblError.Visible = true;
                this.txtMessage.Text += "\r\nGridView Display error\r\n";
                this.txtMessage.Text += ex.ToString();
            }
        }

        /// <summary>
        /// radCustom and rblSql exclude each other, because each handler clears the other choice.
        /// </summary>
        protected void radCustom_CheckedChanged(object sender, EventArgs e)
        {
            //Setting rblSql index value to -1 is used to clear any radio button selections
            this.rblSql.SelectedIndex = -1;
        }
        protected void rblDB_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        protected void rblSql_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.radCustom.Checked = false;
        }
    }
}
