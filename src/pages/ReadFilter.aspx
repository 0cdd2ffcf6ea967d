<%@ Page Language="C#" AutoEventWireup="true" Inherits="database1.pages.ReadFilter" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>ReadFilter</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <a href="../Default.aspx">Home</a>
        <h2>Read players with a chosen or typed SELECT</h2>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:Button ID="btnDisplay" runat="server" Text="Display" OnClick="btnDisplay_Click" />
                <asp:RadioButtonList ID="rblDB" runat="server" AutoPostBack="True" RepeatDirection="Horizontal" OnSelectedIndexChanged="rblDB_SelectedIndexChanged">
                    <asp:ListItem Selected="True">SQLServer</asp:ListItem>
                    <asp:ListItem>Access</asp:ListItem>
                </asp:RadioButtonList>
                <asp:Panel ID="Panel1" runat="server">
                    <asp:RadioButton ID="radCustom" runat="server" Text="Custom SQL:" AutoPostBack="True" OnCheckedChanged="radCustom_CheckedChanged" />
                    <asp:TextBox ID="txtSql" runat="server" Columns="100" />
                    <asp:Label ID="lblError" runat="server" Text="The statement failed" ForeColor="Red" Visible="False" />
                </asp:Panel>
                <asp:RadioButtonList ID="rblSql" runat="server" AutoPostBack="True" OnSelectedIndexChanged="rblSql_SelectedIndexChanged">
                    <asp:ListItem Selected="True">SELECT * FROM Players</asp:ListItem>
                    <asp:ListItem>SELECT * FROM Players WHERE TeamID = 1</asp:ListItem>
                    <asp:ListItem>SELECT * FROM Players WHERE PNumber < 15</asp:ListItem>
                    <asp:ListItem>SELECT * FROM Players WHERE LName = 'Evans'</asp:ListItem>
                    <asp:ListItem>SELECT * FROM Players WHERE TeamID = 2 AND PNumber > 10</asp:ListItem>
                    <asp:ListItem>SELECT * FROM Players WHERE BDate > '1/1/1995'</asp:ListItem>
                    <asp:ListItem>SELECT * FROM Players WHERE BDate < '1/1/1995' ORDER BY BDate</asp:ListItem>
                </asp:RadioButtonList>
                <asp:GridView ID="gvPlayers" runat="server" />
                <asp:TextBox ID="txtMessage" runat="server" TextMode="MultiLine" Rows="10" Columns="100" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
