<%@ Page Language="C#" %>
<%@ Import Namespace="Nsfg_helpers" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        fgPop pop = new fgPop();
        pop.GetValueFromControlName = ddlChoice.ClientID;
        pop.GetValueFromControlType = fgPop.ControlType.DropDownList;
        pop.JsClosePop(this);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Confirm</title>
    <script src="../node_modules/jquery/dist/jquery.min.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="scriptManager" runat="server" />
        <p><%= Server.HtmlEncode(Request.QueryString["message"]) %></p>
        <asp:DropDownList ID="ddlChoice" runat="server">
            <asp:ListItem Value="" Text="" />
            <asp:ListItem Value="1" Text="Yes" />
            <asp:ListItem Value="0" Text="No" />
        </asp:DropDownList>
    </form>
</body>
</html>
