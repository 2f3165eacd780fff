<%@ Page Language="C#" %>
<%@ Import Namespace="Nsfg_helpers" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        lblUrlHacking.Text = Nsfg_helpers.fgWeb.IsUrlHacking(Request).ToString();
    }

    void Alert(fgPop.PopPageType pageType)
    {
        fgPop pop = new fgPop();
        pop.ControlToValorize = txtValue.ClientID;
        if (pageType != fgPop.PopPageType.BaseNote)
        {
            pop.ControlToValorize = txtText.ClientID;
        }
        ScriptManager.RegisterStartupScript(this, GetType(), pop.jsKey(), pop.JsAlert(txtMessage.Text, pageType), false);
    }

    protected void btnAlert_Click(object sender, EventArgs e) { Alert(fgPop.PopPageType.BaseAlert); }
    protected void btnConferma_Click(object sender, EventArgs e) { Alert(fgPop.PopPageType.BaseConferma); }
    protected void btnNote_Click(object sender, EventArgs e) { Alert(fgPop.PopPageType.BaseNote); }

    protected void btnPop_Click(object sender, EventArgs e)
    {
        fgPop pop = new fgPop();
        pop.PageToLoad = "popups/BaseConferma.aspx";
        pop.Width = 400;
        pop.Height = 200;
        pop.QueryString = "message=" + Server.UrlEncode(txtMessage.Text);
        pop.ControlToValorize = txtValue.ClientID;
        pop.ControlToValorize = txtText.ClientID;
        pop.JsPop(this);
    }

    protected void btnSetClipBoard_Click(object sender, EventArgs e) { new fgPop().SetClipBoard(this, txtValue.Text); }
    protected void btnGetClipBoard_Click(object sender, EventArgs e) { new fgPop().GetClipBoard(this, txtValue.ClientID); }
    protected void btnClearClipBoard_Click(object sender, EventArgs e) { new fgPop().ClearClipBoard(this); }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Nsfg_helpers example</title>
    <script src="node_modules/jquery/dist/jquery.min.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="scriptManager" runat="server" />
        <p>IsUrlHacking: <asp:Label ID="lblUrlHacking" runat="server" /></p>
        <p>Message: <asp:TextBox ID="txtMessage" runat="server" /></p>
        <p>Value: <asp:TextBox ID="txtValue" runat="server" /> Text: <asp:TextBox ID="txtText" runat="server" /></p>
        <p>
            <asp:Button ID="btnAlert" runat="server" Text="Alert" OnClick="btnAlert_Click" />
            <asp:Button ID="btnConferma" runat="server" Text="Confirm" OnClick="btnConferma_Click" />
            <asp:Button ID="btnNote" runat="server" Text="Note" OnClick="btnNote_Click" />
            <asp:Button ID="btnPop" runat="server" Text="Popup" OnClick="btnPop_Click" />
        </p>
        <p>
            <asp:Button ID="btnSetClipBoard" runat="server" Text="Copy value" OnClick="btnSetClipBoard_Click" />
            <asp:Button ID="btnGetClipBoard" runat="server" Text="Paste into value" OnClick="btnGetClipBoard_Click" />
            <asp:Button ID="btnClearClipBoard" runat="server" Text="Clear clipboard" OnClick="btnClearClipBoard_Click" />
        </p>
    </form>
</body>
</html>
