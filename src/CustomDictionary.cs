/// <summary>
/// Holds a key paired with a control name and the kind of control it refers to, as a plain mutable
/// record.
/// </summary>
public class CustomDictionary
{
    private string key;
    private string controlName;
    private ControlType typeOfControl;

    public CustomDictionary() { }
    public string Key { get => key; set => key = value; }
    public string ControlName { get => controlName; set => controlName = value; }
    public ControlType TypeOfControl { get => typeOfControl; set => typeOfControl = value; }

    public enum ControlType
    {
        /// <summary>
        /// Pinning nullo at -1 makes the rest count from zero: TextBox 0, DropDownList 1, ListBox
        /// 2, Label 3.
        /// </summary>
        nullo = -1,
        TextBox,
        DropDownList,
        ListBox,
        Label
    }

}
