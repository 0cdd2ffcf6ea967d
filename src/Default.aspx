<%@ Page Language="C#" AutoEventWireup="true" Inherits="database1.Default" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>database1</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>database1: ADO.NET with SQL Server and Access</h1>
        <ul>
            <li><a href="pages/Read.aspx">Read</a></li>
            <li><a href="pages/ReadFilter.aspx">ReadFilter</a></li>
            <li><a href="pages/Filtering.aspx">Filtering</a></li>
            <li><a href="pages/Joins.aspx">Joins</a></li>
            <li><a href="pages/ActionQueries.aspx">ActionQueries</a></li>
        </ul>
    </form>
</body>
</html>
