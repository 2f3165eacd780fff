<%@ Page Language="C#" %>
<%@ Import Namespace="Nsfg_helpers" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        fgPop pop = new fgPop();
        pop.JQDocReady = false;
        pop.FunctionName = "closePop";
        pop.JsClosePop(this);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Alert</title>
    <script src="../node_modules/jquery/dist/jquery.min.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="scriptManager" runat="server" />
        <p><%= Server.HtmlEncode(Request.QueryString["message"]) %></p>
        <input type="button" value="OK" onclick="closePop()" />
    </form>
</body>
</html>
