/*
 * Drives the running example site over HTTP. Get fetches a page, optionally with a Referer header.
 * PostBack first fetches the page to copy its hidden ASP.NET state fields, then posts them back
 * with the chosen boxes and button. The theories look for expected fragments in the returned HTML.
 */
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// Reaches the example site that tests/run serves, as a browser would.
public class ExampleSiteTests
{
    const string Site = "http://127.0.0.1:8080/";

    static string Get(string path, string referer = null)
    {
        using (WebClient client = new WebClient())
        {
            if (referer != null)
            {
                client.Headers[HttpRequestHeader.Referer] = referer;
            }
            // The response is decoded as UTF-8 whatever charset the server declares, so the 'Ç'
            // separators in the expected scripts compare exactly.
            return Encoding.UTF8.GetString(client.DownloadData(Site + path));
        }
    }

    // Posts the page back through a button, with each box holding "Tom & Jerry".
    static string PostBack(string path, string button, params string[] boxes)
    {
        string page = Get(path);
        NameValueCollection form = new NameValueCollection();
        foreach (string hidden in new[] { "__VIEWSTATE", "__EVENTVALIDATION" })
        {
            // The server needs these values echoed back to accept the postback. If the pattern
            // finds nothing, Groups[1].Value is empty and an empty field is sent.
            form[hidden] = Regex.Match(page, "id=\"" + hidden + "\" value=\"([^\"]*)\"").Groups[1].Value;
        }
        foreach (string box in boxes)
        {
            form[box] = "Tom & Jerry";
        }
        // Posting the button's name as a form key is how the server tells which button was
        // pressed.
        form[button] = button;
        using (WebClient client = new WebClient())
        {
            return Encoding.UTF8.GetString(client.UploadValues(Site + path, form));
        }
    }

    [Theory]
    [InlineData(null, "True")]
    [InlineData(Site + "Default.aspx", "False")]
    public void DefaultShowsIsUrlHacking(string referer, string shown)
    {
        Assert.Contains("<span id=\"lblUrlHacking\">" + shown + "</span>", Get("Default.aspx", referer));
    }

    [Theory]
    [InlineData("btnAlert", "var url = 'popups/BaseAlert.aspx?message=Tom+%26+Jerry';")]
    [InlineData("btnConferma", "var url = 'popups/BaseConferma.aspx?message=Tom+%26+Jerry';")]
    [InlineData("btnNote", "$('#txtValue').val(oReturnValue.selectedValue + 'Ç' + oReturnValue.selectedText);")]
    [InlineData("btnPop", "$('#txtValue').val(oReturnValue.selectedValue).change();")]
    [InlineData("btnSetClipBoard", "clipboardData.setData('text','Tom ")]
    [InlineData("btnGetClipBoard", "$('#txtValue').val(clip);")]
    [InlineData("btnClearClipBoard", "clipboardData.clearData('text');")]
    public void EachButtonReturnsThePageWithItsScript(string button, string script)
    {
        // 'Tom & Jerry' comes back URL-encoded as Tom+%26+Jerry inside popup urls. The clipboard
        // case checks only the prefix 'Tom '.
        Assert.Contains(script, PostBack("Default.aspx", button, "txtMessage", "txtValue"));
    }

    [Theory]
    [InlineData("BaseAlert", null, "function closePop(){")]
    [InlineData("BaseConferma", null, "$('select[id*=\"ddlChoice\"]').change(function () {")]
    [InlineData("BaseNote", "btnOk", "o.selectedValue = $('#txtNote').val();")]
    public void EachPopupShowsItsMessageAndClosesThroughJsClosePop(string popup, string button, string script)
    {
        string path = "popups/" + popup + ".aspx?message=Tom+%26+Jerry";
        string page = button == null ? Get(path) : PostBack(path, button, "txtNote");
        // The popup HTML-encodes the message from the query string, so its ampersand shows as
        // &amp;.
        Assert.Contains("<p>Tom &amp; Jerry</p>", page);
        Assert.Contains(script, page);
    }
}
