<%@ Page Language="C#" %>
<%@ Import Namespace="Nsfg_helpers" %>
<script runat="server">
    protected void btnOk_Click(object sender, EventArgs e)
    {
        fgPop pop = new fgPop();
        pop.GetValueFromControlName = txtNote.ClientID;
        pop.GetValueFromControlType = fgPop.ControlType.TextBox;
        pop.JsClosePop(this);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Note</title>
    <script src="../node_modules/jquery/dist/jquery.min.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="scriptManager" runat="server" />
        <p><%= Server.HtmlEncode(Request.QueryString["message"]) %></p>
        <asp:TextBox ID="txtNote" runat="server" />
        <asp:Button ID="btnOk" runat="server" Text="OK" OnClick="btnOk_Click" />
    </form>
</body>
</html>
