<%@ Page Language="C#" AutoEventWireup="true" Inherits="database1.pages.Joins" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>Joins</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <a href="../Default.aspx">Home</a>
        <h2>Players inner joined with their teams</h2>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:RadioButtonList ID="rblDB" runat="server" AutoPostBack="True" RepeatDirection="Horizontal" OnSelectedIndexChanged="rblDB_SelectedIndexChanged">
                    <asp:ListItem Selected="True">SQLServer</asp:ListItem>
                    <asp:ListItem>Access</asp:ListItem>
                </asp:RadioButtonList>
                <asp:GridView ID="gvPlayers_Join" runat="server" />
                <asp:TextBox ID="txtMsg" runat="server" TextMode="MultiLine" Rows="10" Columns="100" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
