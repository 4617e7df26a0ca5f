<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PersonTest.aspx.cs" Inherits="IBatisWeb.PersonTest" %>
<!DOCTYPE html>
<html>
<head><title>Stored procedures</title></head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
