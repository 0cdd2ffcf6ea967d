<%@ Page Language="C#" AutoEventWireup="true" Inherits="database1.pages.Read" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>Read</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <a href="../Default.aspx">Home</a>
        <h2>Read players with a data reader</h2>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:RadioButtonList ID="rblDB" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
                    <asp:ListItem Selected="True">SQLServer</asp:ListItem>
                    <asp:ListItem>Access</asp:ListItem>
                </asp:RadioButtonList>
                <asp:TextBox ID="txtMsg" runat="server" TextMode="MultiLine" Rows="20" Columns="100" /><br />
                <asp:Button ID="btnDisplay" runat="server" Text="Display" OnClick="btnDisplay_Click" />
                <asp:GridView ID="gvPlayers" runat="server" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
