<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="IBatisWeb.Default" %>
<!DOCTYPE html>
<html>
<head><title>Person search</title></head>
<body>
    <form id="form1" runat="server">
        First name: <asp:TextBox ID="txtFirstName" runat="server" />
        Last name: <asp:TextBox ID="txtLastName" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
        <asp:GridView ID="gvModel" runat="server" />
    </form>
</body>
</html>
