using Nsfg_helpers;
using Xunit;

public class FgPopTests
{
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
        Assert.DoesNotContain("alert(pop);", js);
    }
}
