<%@ Page Language="C#" AutoEventWireup="true" Inherits="database1.pages.ActionQueries" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>ActionQueries</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <a href="../Default.aspx">Home</a>
        <h2>Insert, update and delete</h2>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:RadioButtonList ID="rblDB" runat="server" AutoPostBack="True" RepeatDirection="Horizontal" OnSelectedIndexChanged="rblDB_SelectedIndexChanged">
                    <asp:ListItem>SQLServer</asp:ListItem>
                    <asp:ListItem>Access</asp:ListItem>
                </asp:RadioButtonList>
                <asp:Panel ID="Panel5" runat="server">
                    <asp:Button ID="btnClearFields" runat="server" Text="Clear Fields" OnClick="btnClearFields_Click" />
                </asp:Panel>
                <asp:Panel ID="Panel2" runat="server" GroupingText="Insert">
                    Team name: <asp:TextBox ID="txtTeamName" runat="server" />
                    Coach first name: <asp:TextBox ID="txtCoachFName" runat="server" />
                    Coach last name: <asp:TextBox ID="txtCoachLName" runat="server" />
                    <asp:Button ID="btnInsertTeam" runat="server" Text="Insert Team" OnClick="btnInsertTeam_Click" />
                    <asp:Label ID="lblTeamInsert" runat="server" /><br />
                    TeamID: <asp:TextBox ID="txtTeamID_insert" runat="server" />
                    Last name: <asp:TextBox ID="txtLName_insert" runat="server" />
                    First name: <asp:TextBox ID="txtFName_insert" runat="server" />
                    Jersey number: <asp:TextBox ID="txtJerNum_insert" runat="server" />
                    Birth date: <asp:TextBox ID="txtBDate_insert" runat="server" />
                    <asp:Button ID="btnInsertPlayer" runat="server" Text="Insert Player" OnClick="btnInsertPlayer_Click" />
                    <asp:Label ID="lblPlayerInsert" runat="server" />
                </asp:Panel>
                <asp:Panel ID="Panel3" runat="server" GroupingText="Update">
                    PlayerID: <asp:TextBox ID="txtPlayerID_update" runat="server" />
                    TeamID: <asp:TextBox ID="txtTeamID_update" runat="server" />
                    Last name: <asp:TextBox ID="txtLName_update" runat="server" />
                    First name: <asp:TextBox ID="txtFName_update" runat="server" />
                    Jersey number: <asp:TextBox ID="txtJerNum_update" runat="server" />
                    Birth date: <asp:TextBox ID="txtBDate_update" runat="server" />
                    <asp:Button ID="btnUpdate" runat="server" Text="Update Player" OnClick="btnUpdatePlayer_Click" />
                    <asp:Label ID="lblPlayerUpdate" runat="server" />
                </asp:Panel>
                <asp:Panel ID="Panel1" runat="server" GroupingText="Delete">
                    PlayerID: <asp:TextBox ID="txtPlayerIDDelete" runat="server" />
                    <asp:Button ID="btnDeletePlayer" runat="server" Text="Delete Player" OnClick="btnDeletePlayer_Click" />
                    <asp:Label ID="lblPlayerDelete" runat="server" /><br />
                    TeamID: <asp:TextBox ID="txtTeamIDDelete" runat="server" />
                    <asp:Button ID="btnDeleteTeam" runat="server" Text="Delete Team" OnClick="btnDeleteTeam_Click" />
                    <asp:Label ID="lblTeamDelete" runat="server" />
                </asp:Panel>
                <asp:Button ID="btnShowHide" runat="server" Text="Hide Data" OnClick="btnShowHide_Click" />
                <asp:Panel ID="Panel4" runat="server">
                    <asp:GridView ID="gvPlayers" runat="server" />
                    <asp:GridView ID="gvTeams" runat="server" />
                </asp:Panel>
                <asp:TextBox ID="txtMsg" runat="server" TextMode="MultiLine" Rows="10" Columns="100" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
