/*
 * Checks the JavaScript text that fgPop builds. JsPop builds the opener side: it opens a page in a
 * modal dialog or a window and writes the result back into controls. JsClosePop builds the popup
 * side, which fills window.returnValue from a control. JsAlert opens one of the stock popup pages.
 * Each test sets properties, calls one generator and looks for fragments in the returned string.
 * Invalid property combinations must yield an alert('...') script in place of popup code. Calls
 * repeated on one object show that generating a script resets the properties it used.
 */
using System;
using System.Collections.Generic;
using Nsfg_helpers;
using Xunit;

public class FgPopTests
{
    [Fact]
    public void JsPopOpensAModalDialogAndHandsBackValueAndText()
    {
        fgPop pop = new fgPop();
        pop.PageToLoad = "Choose.aspx";
        pop.Width = 400;
        pop.Height = 300;
        pop.QueryString = "id=5";
        pop.ControlToValorize = "txtValue";
        // The second assignment does not replace the first. The first control receives the value
        // with .change() and the second receives the text.
        pop.ControlToValorize = "txtText";
        pop.RefreshParent = true;
        pop.ControlToClick = "btnRefresh";
        string js = pop.JsPop();

        Assert.Contains("var url = 'Choose.aspx?id=5';", js);
        // Width and Height become dialogwidth and dialogHeight in pixels, here 400 and 300.
        Assert.Contains("var pop = 'scroll:no;addressbar:no;resizable:0;unadorned:no;status=no;edge:sunken;center=no;maximize:no;minimize:no;dialogHeight:300px;dialogwidth:400px';", js);
        Assert.Contains("var oReturnValue = window.showModalDialog(url, '', pop);", js);
        Assert.Contains("$('#txtValue').val(oReturnValue.selectedValue).change();", js);
        Assert.Contains("$('#txtText').val(oReturnValue.selectedText);", js);
        Assert.Contains("document.all('btnRefresh').click();", js);
        Assert.Contains("JsPop", pop.MethodNameList);

        // The same object is called again with no size set and must give the size alert. So JsPop
        // leaves Width and Height unset after a call.
        Assert.Contains("A popup must have a size", pop.JsPop());
    }

    [Fact]
    public void JsPopWithAPercentSizeAndNoModalOpensAWindow()
    {
        fgPop pop = new fgPop();
        pop.PercentWidth = 50;
        pop.PercentHeight = 40;
        pop.Modal = false;
        string js = pop.JsPop();

        // Percent sizes are worked out in the browser from the window size. For example, 40
        // against a winH of 500 gives 200px.
        Assert.Contains("var percentH = (winH * 40) / 100;", js);
        Assert.Contains("dialogHeight:' + percentH + 'px;dialogwidth:' + percentW + 'px';", js);
        Assert.Contains("window.open(url, '', pop);", js);
        Assert.DoesNotContain("showModalDialog", js);
    }

    [Fact]
    public void JsPopWithAFunctionNameWrapsTheScriptInThatFunction()
    {
        fgPop pop = new fgPop();
        pop.Width = 400;
        pop.Height = 300;
        pop.JQDocReady = false;
        pop.FunctionName = "openChoice";
        string js = pop.JsPop();

        // With JQDocReady off, the script sits in the named function, to be called later, rather
        // than running on document ready.
        Assert.Contains("function openChoice(){", js);
        Assert.DoesNotContain("$(document).ready", js);
    }

    /// <summary>
    /// Each case pairs the expected alert text with an action that puts a fresh fgPop into one
    /// invalid state. The spelling 'comflict' matches the generated text.
    /// </summary>
    public static IEnumerable<object[]> BrokenPops()
    {
        yield return Case("A popup must have a size", p => { });
        yield return Case("Width or Height are not set properly", p => p.Width = 400);
        yield return Case("PercentWidth or PercentHeight are in comflict", p => { p.Width = 400; p.Height = 300; p.PercentWidth = 50; });
        yield return Case("Top or Left are in comflict with Center", p => { p.Width = 400; p.Height = 300; p.Top = 10; p.Center = true; });
        yield return Case("AlertReturnValue comflict with Modal", p => { p.Width = 400; p.Height = 300; p.Modal = false; p.AlertReturnValue = true; });
        yield return Case("ControlToValorize comflict with Modal", p => { p.Width = 400; p.Height = 300; p.Modal = false; p.ControlToValorize = "txtValue"; });
        yield return Case("RefreshParent comflict with Modal", p => { p.Width = 400; p.Height = 300; p.Modal = false; p.RefreshParent = true; });
        // JQDocReady keeps its default here, so a FunctionName alone conflicts. The earlier test
        // turns JQDocReady off first.
        yield return Case("JQDocReady comflict with FunctionName", p => { p.Width = 400; p.Height = 300; p.FunctionName = "openChoice"; });
    }

    static object[] Case(string message, Action<fgPop> set)
    {
        return new object[] { message, set };
    }

    [Theory]
    [MemberData(nameof(BrokenPops))]
    public void JsPopAnswersBrokenPropertiesWithAnAlert(string message, Action<fgPop> set)
    {
        fgPop pop = new fgPop();
        set(pop);
        string js = pop.JsPop();

        Assert.Contains("alert('", js);
        Assert.Contains(message, js);
        // The missing url line shows that validation stops generation before any popup code is
        // written.
        Assert.DoesNotContain("var url", js);
    }

    [Fact]
    public void AlertLinesNeedBothTheAppSettingAndTheProperty()
    {
        fgPop pop = new fgPop();
        pop.Width = 400;
        pop.Height = 300;
        pop.AlertPopupName = true;
        pop.AlertScriptError = true;
        pop.AlertReturnValue = true;
        pop.AlertCompiledScript = true;
        string js = pop.JsPop();

        Assert.Contains("alert('Popup: ", js);
        Assert.Contains("alert('Script error: ", js);
        Assert.Contains("alert('Value from popup:", js);
        // The compiled-script alert stays absent although AlertCompiledScript is set. The test
        // name ties it to an app setting being needed as well.
        Assert.DoesNotContain("alert(pop);", js);

        pop.Width = 400;
        pop.Height = 300;
        // Once a script is generated the Alert flags no longer hold. The next call, with a valid
        // size, emits no alert at all.
        Assert.DoesNotContain("alert(", pop.JsPop());
    }

    [Fact]
    public void JsClosePopFromAListReturnsValueTextAndDictionaryOnChange()
    {
        fgPop pop = new fgPop();
        pop.GetValueFromControlName = "ddlChoice";
        pop.GetValueFromControlType = fgPop.ControlType.DropDownList;
        pop.AddKeyToDictionary("a", "txtA", CustomDictionary.ControlType.TextBox);
        pop.AddKeyToDictionary("b", "lblB", CustomDictionary.ControlType.Label);
        pop.AddKeyToDictionary("c", "lstC", CustomDictionary.ControlType.ListBox);
        string js = pop.JsClosePop();

        // A DropDownList source is read when its selection changes. It is found through an id that
        // contains the given name.
        Assert.Contains("$('select[id*=\"ddlChoice\"]').change(function () {", js);
        Assert.Contains("o.selectedValue = $('select[id*=\"ddlChoice\"]').val();", js);
        Assert.Contains("o.selectedText = $('select[id*=\"ddlChoice\"] option:selected').text();", js);
        // Dictionary entries become key=value pairs joined with 'Ç'. Each is read the way its
        // control type needs: val() for a TextBox, text() for a Label and the selected option for
        // a ListBox.
        Assert.Contains("o.dictionaryValues = 'a=' + $('#txtA').val() + 'Ç' + 'b=' + $('#lblB').text() + 'Ç' + \"c=\" + $('select[id*=\"lstC\"] option:selected').val();", js);
        Assert.Contains("window.returnValue = o;", js);
    }

    [Theory]
    [InlineData(fgPop.ControlType.TextBox, "val")]
    [InlineData(fgPop.ControlType.Label, "text")]
    public void JsClosePopFromATextBoxOrLabelReturnsItsContentAtOnce(fgPop.ControlType type, string read)
    {
        fgPop pop = new fgPop();
        pop.GetValueFromControlName = "source";
        pop.GetValueFromControlType = type;
        string js = pop.JsClosePop();

        Assert.Contains("o.selectedValue = $('#source')." + read + "();", js);
        Assert.Contains("o.selectedText = $('#source')." + read + "();", js);
        Assert.Contains("window.returnValue = o;", js);
        // TextBox and Label sources are read at once, not on a change event.
        Assert.DoesNotContain(".change(", js);
    }

    [Fact]
    public void JsClosePopWithNoSourceOnlyCloses()
    {
        string js = new fgPop().JsClosePop();

        Assert.Contains("window.close();", js);
        // With no source control, nothing is returned to the opener.
        Assert.DoesNotContain("returnValue", js);
    }

    [Fact]
    public void JsClosePopAnswersMissingPropertiesWithAnAlert()
    {
        fgPop pop = new fgPop();
        pop.GetValueFromControlName = "source";
        Assert.Contains("GetValueFromControlName or GetValueFromControlType is missing", pop.JsClosePop());

        pop.JQDocReady = false;
        // Turning JQDocReady off with nothing else set gives a different alert from the
        // missing-type one above.
        Assert.Contains("Please specify how script react", pop.JsClosePop());
    }

    [Theory]
    [InlineData(fgPop.PopPageType.BaseAlert)]
    [InlineData(fgPop.PopPageType.BaseConferma)]
    [InlineData(fgPop.PopPageType.BaseNote)]
    public void JsAlertOpensThePopupPageOfItsType(fgPop.PopPageType type)
    {
        string js = new fgPop().JsAlert("Hi", type);

        // The page name is the enum member's name, so the type formats straight into the path.
        Assert.Contains("var url = 'popups/" + type + ".aspx?message=Hi';", js);
        Assert.Contains("var oReturnValue = window.showModalDialog(url, '', pop);", js);
    }

    [Fact]
    public void JsAlertNoteJoinsValueAndTextIntoOneControl()
    {
        fgPop pop = new fgPop();
        pop.ControlToValorize = "txtNote";
        string js = pop.JsAlert("Hi", fgPop.PopPageType.BaseNote);

        // For BaseNote, value and text go into the one control joined by 'Ç'. The site's btnNote
        // script shows the same.
        Assert.Contains("$('#txtNote').val(oReturnValue.selectedValue + 'Ç' + oReturnValue.selectedText);", js);

        pop.RefreshParent = true;
        js = pop.JsAlert("Hi", fgPop.PopPageType.BaseNote);
        // RefreshParent without a ControlToClick fails validation. As in JsPop, no popup code
        // follows.
        Assert.Contains("RefreshParent or ControlToClick is missing", js);
        Assert.DoesNotContain("var url", js);
    }
}
