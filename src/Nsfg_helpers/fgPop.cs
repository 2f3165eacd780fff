/*
 * Builds client-side JavaScript for ASP.NET Web Forms pages. The script can open a browser popup,
 * close a popup while handing a value back to its opener, show a message popup, or work with the
 * clipboard. A caller sets the instance's properties, calls JsPop on the opening page, and calls
 * JsClosePop on the popup page. The object JsClosePop puts in window.returnValue, with
 * selectedValue, selectedText and optional dictionaryValues, is what JsPop's modal branch reads
 * back as oReturnValue. The three popup generators each emit a block with its own script tags and
 * then call ResetAllProperties, whether they succeed or fail, so settings last for one call only.
 * In JsPop and JsClosePop, four appSettings read in the constructor act as master switches for the
 * alert options.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web;
using System.Web.UI.WebControls;

namespace  Nsfg_helpers
{
    /// <summary>
    /// Holds one popup's settings in mutable fields that the generation methods read and then
    /// restore to defaults. An instance can be reused for several popups. Every call reads and
    /// resets the same fields, so concurrent calls on one instance would mix their settings.
    /// </summary>
    public class fgPop
    {
        #region Property Generation
        /// <summary>
        /// This property instructs the framework to generate and to manage the script with or without 
        /// jQuery dependency option
        /// </summary>
        public bool JQDocReady
        {
            // Defaults to true, and ResetAllProperties sets it back to true. When true, the script
            // body runs in a jQuery document-ready handler. When false, it is wrapped in a named
            // function that the page must call itself. JsPop rejects a FunctionName while this is
            // true, and JsClosePop rejects false without a FunctionName.
            get { return m_JqDocReady; }
            set { m_JqDocReady = value; }
        }
        /// <summary>
        /// Name of the javascript function generated when JQDocReady is false
        /// </summary>
        public string FunctionName
        {
            get { return m_FunctionName; }
            set
            {
                // The emitted declaration is "function " + FunctionName + "{", so the parentheses
                // must be part of the stored name: 'openPop' and 'openPop()' both store
                // 'openPop()'. A null value throws here, because EndsWith is called on it.
                if (value.EndsWith("()"))
                {
                    m_FunctionName = value;
                }
                else
                {
                    m_FunctionName = value + "()";
                }
            }
        }
        #endregion

        #region Property Navigation
        /// <summary>
        /// this property is used to navigate to the url page. Write relative url:
        /// PageToLoad = @"../myPage.aspx"
        /// </summary>
        public string PageToLoad
        {
            // Joined directly with QueryString to form the url in the script, and the query string
            // supplies its own leading '?'. For example, '../myPage.aspx' plus '?id=5' gives
            // '../myPage.aspx?id=5'.
            get { return m_PageToLoad; }
            set { m_PageToLoad = value; }
        }

        public int PercentWidth
        {
            get { return m_PercentWidth; }
            set
            {
                // Only the upper bound is enforced: 150 becomes 100, while zero or negative values
                // are stored as given. The value becomes the percentage of the opener's
                // $(window).width() used for the dialog width, and zero counts as unset when JsPop
                // validates sizes.
                if (value > 100)
                {
                    value = 100;
                }
                m_PercentWidth = value;
            }
        }

        public int PercentHeight
        {
            get { return m_PercentHeight; }
            set
            {
                // Same clamp as PercentWidth; the value becomes the percentage of the opener's
                // $(window).height() used for the dialog height.
                if (value > 100)
                {
                    value = 100;
                }
                m_PercentHeight = value;
            }
        }

        /// <summary>
        /// You can pass a query string just setting the value like this: QueryString = "?mykey01=myvalue01"
        /// You can add more query string giving an ampersand like this: QueryString = "?mykey01=myvalue01&mykey02=myvalue02"
        /// </summary>
        public string QueryString
        {
            get { return m_QueryString; }
            set
            {
                // Normalises the value to a leading '?', then also parses it into
                // m_QueryStringItems by splitting on '&' and then on '='. For '?a=1&b=2' the items
                // are '?a'→'1' and 'b'→'2', because the leading '?' stays on the first key.
                try
                {
                    string[] arr;
                    if (value.StartsWith("?"))
                    {
                        m_QueryString = value;
                    }
                    else
                    {
                        m_QueryString = "?" + value;
                    }
                    arr = m_QueryString.Split('&');
                    m_QueryStringItems = new Dictionary<string, string>();
                    foreach (string s in arr)
                    {
                        // A segment without '=' throws IndexOutOfRangeException, and a repeated
                        // key throws ArgumentException. The empty catch swallows both, leaving
                        // m_QueryString already updated and the dictionary filled only up to the
                        // failing segment. A null value fails at StartsWith and changes nothing.
                        m_QueryStringItems.Add(s.Split('=')[0], s.Split('=')[1]);
                    }
                }
                catch (Exception) { }
            }
        }
        #endregion

        #region Property Window

        public bool AlertCompiledScript
        {
            // In JsPop and JsClosePop this takes effect only when the GlobalAlertCompiledScript
            // appSetting is also true. JsPop and JsAlert alert the assembled feature string;
            // JsClosePop alerts the script text itself.
            get { return m_AlertCompiledScript; }
            set { m_AlertCompiledScript = value; }
        }

        public bool ScrollBar
        {
            // Each window flag maps to one entry of the feature string built in JsPop and JsAlert.
            // False emits the 'no' or '0' form rather than leaving the entry out.
            get { return m_ScrollBar; }
            set { m_ScrollBar = value; }
        }

        public bool AddressBar
        {
            get { return m_AddressBar; }
            set { m_AddressBar = value; }
        }

        public bool Resizable
        {
            get { return m_Resizable; }
            set { m_Resizable = value; }
        }

        public bool Adorned
        {
            // The value goes straight into the unadorned feature: true emits 'unadorned:yes' and
            // false emits 'unadorned:no'.
            get { return m_Adorned; }
            set { m_Adorned = value; }
        }

        public bool Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }

        /// <summary>
        /// Only raised is tested when the feature string is built. Any other value, including
        /// sunken (the field's default), emits 'edge:sunken'.
        /// </summary>
        public enum enEdge { sunken, raised };

        public enEdge Edge
        {
            get { return m_Edge; }
            set { m_Edge = value; }
        }

        public int Top
        {
            // Emitted as dialogTop in pixels only when greater than zero, so 0 means no explicit
            // position.
            get { return m_Top; }
            set { m_Top = value; }
        }

        public int Left
        {
            get { return m_Left; }
            set { m_Left = value; }
        }

        public bool Center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public bool Maximize
        {
            get { return m_Maximize; }
            set { m_Maximize = value; }
        }

        public bool Minimize
        {
            get { return m_Minimize; }
            set { m_Minimize = value; }
        }

        public int Width
        {
            // Pixel width of the dialog. JsPop requires Width and Height to be both positive or
            // both unset, and forbids mixing them with PercentWidth or PercentHeight.
            get { return m_Width; }
            set { m_Width = value; }
        }

        public int Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        /// <summary>
        /// This title will be displayed on the top of the popup
        /// </summary>
        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        /// <summary>
        /// When this is true, will refresh the opening window that opens this popup
        /// </summary>
        public bool RefreshParent
        {
            // Has an effect only together with ControlToClick: after the modal dialog returns, the
            // opener script clicks that element. JsPop requires Modal for it, and JsAlert throws
            // unless RefreshParent and ControlToClick are both set or both left unset.
            get { return m_RefreshParent; }
            set { m_RefreshParent = value; }
        }

        /// <summary>
        /// When RefreshParent is true you can specify what control should be clicked in order to force a postback
        /// </summary>
        public string ControlToClick
        {
            // Inserted as given into a single-quoted document.all('...') call, so the id must not
            // contain a quote.
            get { return m_ControlToClick; }
            set { m_ControlToClick = value; }
        }
        public bool AlertReturnValue
        {
            // After the modal dialog returns (JsPop), or when a selection is made in the popup
            // (JsClosePop), alerts the value and text. It needs the GlobalAlertReturnValue
            // appSetting, and in JsPop it also needs Modal.
            get { return m_AlertReturnValue; }
            set { m_AlertReturnValue = value; }
        }
        /// <summary>
        /// Every assignment to ControlToValorize appends here. The first id set receives the
        /// returned value and the second the returned text. JsPop and JsAlert handle exactly one or
        /// two entries and emit nothing for three or more. ResetAllProperties replaces the list.
        /// </summary>
        List<string> m_ListOfControlToValorize = new List<string>();
        public string ControlToValorize
        {
            get { return m_ControlToValorize; }
            set
            {
                // m_ControlToValorize keeps only the last id and serves as the "anything set" test
                // in the generators, while the list keeps every id in order.
                m_ControlToValorize = value;
                m_ListOfControlToValorize.Add(value);
            }
        }

        /// <summary>
        /// If GetValueFromControlName is specified a valorize Control name is requested
        /// Must be setted GetValueFromControlType property
        /// This property accept ASP controls having runat = "server"
        /// </summary>
        public string GetValueFromControlName
        {
            // Used by JsClosePop. For a TextBox or Label it is an exact element id ('#name'); for
            // a DropDownList or ListBox it matches any select whose id contains it. Must be set
            // together with GetValueFromControlType, or JsClosePop throws.
            get { return m_GetValueFromControlName; }
            set { m_GetValueFromControlName = value; }
        }

        /// <summary>
        /// nullo (-1) is the "not set" value that ResetAllProperties restores. When both this type
        /// and the control name are unset, JsClosePop emits a script that only closes the window.
        /// </summary>
        public enum ControlType
        {
            nullo = -1,
            TextBox = 0,
            DropDownList = 1,
            ListBox = 2,
            Label = 3
        }
        public ControlType GetValueFromControlType
        {
            get { return m_GetValueFromControlType; }
            set { m_GetValueFromControlType = value; }
        }

        public bool ReturnValueAndText
        {
            get { return m_ReturnValueAndText; }
            set { m_ReturnValueAndText = value; }
        }

        /// <summary>
        /// With this property if an error occured in javascript will be showened
        /// An appSetting key is in webconfig file allowed to make global alerting script error
        /// </summary>
        public bool AlertScriptError
        {
            // When effective, the catch block that JsPop emits alerts the browser error; otherwise
            // errors in the opener script are caught silently. It also requires the
            // GlobalAlertScriptError appSetting.
            get { return m_AlertScriptError; }
            set { m_AlertScriptError = value; }
        }

        /// <summary>
        /// With this property an alert will be displayed with the name of the popUp is apening
        /// An appSetting key is in webconfig file allowed to make global alerting popup name
        /// </summary>
        public bool AlertPopupName
        {
            // Alerts the encoded PageToLoad just before the dialog opens. Used by JsPop only, and
            // only when GlobalAlertPopUpName is set.
            get { return m_AlertPopupName; }
            set { m_AlertPopupName = value; }
        }

        public bool Modal
        {
            // Defaults to true and is restored to true by ResetAllProperties. True opens the popup
            // with window.showModalDialog and captures its result in oReturnValue. False uses
            // window.open and declares no oReturnValue, which is why JsPop rejects the
            // return-value options without Modal.
            get { return m_Modal; }
            set { m_Modal = value; }
        }

        /// <summary>
        /// Null until JsPop or JsClosePop succeeds once. Each success replaces it with the method
        /// names on the current call stack, innermost first.
        /// </summary>
        List<string> m_MethodNameList = null;
        public List<string> MethodNameList
        {
            get { return m_MethodNameList; }
        }
        public bool ForceClose
        {
            get { return m_ForceClose; }
            set { m_ForceClose = value; }
        }
        #endregion

        /// <summary>
        /// Field defaults match what ResetAllProperties restores, with these exceptions:
        /// m_QueryString starts null but is reset to empty, and m_Edge, m_ForceClose and
        /// m_QueryStringItems are never reset.
        /// </summary>
        bool m_JqDocReady = true;
        string m_PageToLoad = null;
        int m_PercentWidth = 0;
        int m_PercentHeight = 0;
        string m_QueryString = null;
        bool m_ScrollBar = false;
        bool m_AddressBar = false;
        bool m_Resizable = false;
        bool m_Adorned = false;
        bool m_Status = false;
        int m_Top = 0;
        int m_Left = 0;
        bool m_Center = false;
        bool m_Maximize = false;
        bool m_Minimize = false;
        int m_Width = 0;
        int m_Height = 0;
        string m_Title = null;
        bool m_RefreshParent = false;
        string m_ControlToClick = null;
        string m_ControlToValorize = null;
        string m_GetValueFromControlName = null;
        ControlType m_GetValueFromControlType = ControlType.nullo;
        bool m_ReturnValueAndText = false;
       
        bool m_AlertScriptError = false;
        bool m_AlertPopupName = false;
        bool m_AlertReturnValue = false;
        bool m_AlertCompiledScript = false;
        string m_FunctionName;
        bool m_Modal = true;
        bool m_ForceClose = false;
        /// <summary>
        /// Filled by AddKeyToDictionary and read by JsClosePop, which turns each entry into a
        /// "key=value" piece of o.dictionaryValues.
        /// </summary>
        List<CustomDictionary> m_DictionaryKeyList = new List<CustomDictionary>();
        enEdge m_Edge;
        Dictionary<string, string> m_QueryStringItems;
        /// <summary>
        /// Loaded once per instance in the constructor. JsPop and JsClosePop AND each one with its
        /// local alert flag.
        /// </summary>
        bool GlobalAlertScriptError = false;
        bool GlobalAlertPopUpName = false;
        bool GlobalAlertReturnValue = false;
        bool GlobalAlertCompiledScript = false;
        public fgPop()
        {
            try
            {
                // Convert.ToBoolean returns false for a missing key (null), so an absent setting
                // disables that alert. A value that is not a boolean string throws
                // FormatException; the catch keeps any flags read before the failing one and
                // leaves the rest false.
                GlobalAlertPopUpName = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["GlobalAlertPopUpName"]);
                GlobalAlertScriptError = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["GlobalAlertScriptError"]);
                GlobalAlertReturnValue = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["GlobalAlertReturnValue"]);
                GlobalAlertCompiledScript = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["GlobalAlertCompiledScript"]);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Enum that specify the type of popup requested
        /// </summary>
        public enum PopPageType { BaseConferma = 1, BaseNote = 2, BaseAlert = 3 }

        /// <summary>
        /// This method generate the type of js popup requested
        /// </summary>
        /// <param name="page"></param>
        /// <returns>Generated Javascript</returns>
        public string JsPop(Page page = null)
        {
            // Starts null; string concatenation treats null as empty, so the first += yields just
            // 'scroll:yes;' or 'scroll:no;'.
            string showmodal = null;
            try
            {
                // Writing the combined values back through the setters means a local flag survives
                // only if its global appSetting is also true. For example, AlertReturnValue = true
                // with the global setting false becomes false, so the Modal check below no longer
                // throws for it.
                AlertPopupName = GlobalAlertPopUpName && AlertPopupName;
                AlertScriptError = GlobalAlertScriptError && AlertScriptError;
                AlertReturnValue = GlobalAlertReturnValue && AlertReturnValue;
                AlertCompiledScript = GlobalAlertCompiledScript && AlertCompiledScript;

                #region Control
                // A pixel size must be given as a pair: Width = 400 with Height = 0 throws here.
                if ((Width > 0 && Height <= 0) || (Height > 0 && Width <= 0))
                {
                    throw new Exception("One of the properties: Width or Height are not set properly ! Author:Talrevik");
                }
                // Some size is required: both pixel dimensions positive, or both percentages
                // positive. PercentWidth = 50 with PercentHeight = 0 and no pixel size throws
                // here.
                if (!((Width > 0 && Height > 0) || (Height > 0 && Width > 0)) && !(PercentWidth > 0 && PercentHeight > 0))
                {
                    throw new Exception("A popup must have a size, please specify Width - Height or PercentWidth - PercentHeight! Author:Talrevik");
                }
                // Pixel and percentage sizing exclude each other: any positive value from both
                // groups throws.
                if ((PercentWidth > 0 || PercentHeight > 0) && (Width > 0 || Height > 0))
                {
                    throw new Exception("Properties: PercentWidth or PercentHeight are in comflict with Width or Height ! Author:Talrevik");
                }
                // Explicit positions cannot be combined with Center.
                if ((Top > 0 || Left > 0) && (Center == true))
                {
                    throw new Exception("Properties: Top or Left are in comflict with Center property! Author:Talrevik");
                }
                // oReturnValue is declared only in the showModalDialog branch, so each option that
                // reads the dialog's result or acts after it returns requires Modal.
                if (AlertReturnValue && Modal == false)
                {
                    throw new Exception("Properties: AlertReturnValue comflict with Modal! Author:Talrevik");
                }
                if (ControlToValorize != null && Modal == false)
                {
                    throw new Exception("Properties: ControlToValorize comflict with Modal! Author:Talrevik");
                }
                if (RefreshParent && Modal == false)
                {
                    throw new Exception("Properties: RefreshParent comflict with Modal! Author:Talrevik");
                }
                // A named function is emitted only when JQDocReady is false, so a FunctionName
                // with JQDocReady true throws. JsClosePop checks the opposite case.
                if (JQDocReady == true && FunctionName != null)
                {
                    throw new Exception("Properties: JQDocReady comflict with FunctionName! Author:Talrevik");
                }
                #endregion

                #region Javascript

                StringBuilder jsb = new StringBuilder();

                // The script carries its own script tags, which is why the registration below
                // passes false for addScriptTags.
                jsb.AppendLine("<script language=\"javascript\" type=\"text/javascript\">");

                // The ready handler runs the body once when the document loads; the named function
                // runs it each time the page calls it.
                if (JQDocReady)
                {
                    jsb.AppendLine("$(document).ready(function () {");
                }
                else
                {
                    jsb.AppendLine("function " + FunctionName + "{");
                }
                if (AlertPopupName)
                {
                    jsb.AppendLine("     alert('Popup: " + HttpUtility.JavaScriptStringEncode(PageToLoad) + " will open.');");
                }
                // The body sits in a JavaScript try, so runtime errors reach the catch emitted at
                // the end instead of the browser.
                jsb.AppendLine("     try");
                jsb.AppendLine("     {");
                // The opener's window size is measured in the browser, and percentH and percentW
                // are computed there. With PercentHeight = 40 and a 600px-high window, percentH is
                // 240. Under pixel sizing both percentages are 0, and the feature string does not
                // refer to them.
                jsb.AppendLine("     var winW = $(window).width();");
                jsb.AppendLine("     var winH = $(window).height();");
                jsb.AppendLine("     var percentH = (winH * " + PercentHeight.ToString() + ") / 100;");
                jsb.AppendLine("     var percentW = (winW * " + PercentWidth.ToString() + ") / 100;");
                // PageToLoad and QueryString are joined first and then encoded for a single-quoted
                // JavaScript literal, so a quote in either is escaped instead of ending the
                // literal.
                jsb.AppendLine("     var url = '" + HttpUtility.JavaScriptStringEncode(PageToLoad + QueryString) + "';");

                // showmodal collects the feature string passed to showModalDialog or window.open,
                // one entry per setting in a fixed order. Most entries use ':', but status and
                // center use '='.
                if (ScrollBar)
                {
                    showmodal += "scroll:yes;";
                }
                else
                {
                    showmodal += "scroll:no;";
                }

                if (AddressBar)
                {
                    showmodal += "addressbar:yes;";
                }
                else
                {
                    showmodal += "addressbar:no;";
                }

                if (Resizable)
                {
                    showmodal += "resizable:1;";
                }
                else
                {
                    showmodal += "resizable:0;";
                }

                if (Adorned)
                {
                    showmodal += "unadorned:yes;";
                }
                else
                {
                    showmodal += "unadorned:no;";
                }

                if (Status)
                {
                    showmodal += "status=yes;";
                }
                else
                {
                    showmodal += "status=no;";
                }

                if (Edge == enEdge.raised)
                {
                    showmodal += "edge:raised;";
                }
                else
                {
                    showmodal += "edge:sunken;";
                }

                if (Center)
                {
                    showmodal += "center=yes;";
                }
                else
                {
                    showmodal += "center=no;";
                }

                if (Maximize)
                {
                    showmodal += "maximize:yes;";
                }
                else
                {
                    showmodal += "maximize:no;";
                }

                if (Minimize)
                {
                    showmodal += "minimize:yes;";
                }
                else
                {
                    showmodal += "minimize:no;";
                }

                // Top and Left are added only when positive; zero leaves placement to the browser
                // or to the center entry.
                if (Top > 0)
                {
                    showmodal += "dialogTop:" + Top.ToString() + "px;";
                }
                if (Left > 0)
                {
                    showmodal += "dialogLeft:" + Left.ToString() + "px;";
                }
                // Pixel size is used when either dimension is positive; validation has already
                // ensured both are. Width 400 and Height 300 give
                // 'dialogHeight:300px;dialogwidth:400px'.
                if (Height > 0 | Width > 0)
                {
                    showmodal += "dialogHeight:" + Height.ToString() + "px;" + "dialogwidth:" + Width.ToString() + "px";
                }
                else
                {
                    // This C# string closes and reopens the JavaScript literal. Embedded in var
                    // pop = '...' below, it becomes '...dialogHeight:' + percentH +
                    // 'px;dialogwidth:' + percentW + 'px', so the sizes computed in the browser
                    // are spliced in at run time.
                    showmodal += "dialogHeight:' + percentH + 'px;dialogwidth:' + percentW + 'px";
                }
                // The last entry has no trailing ';', so anything appended to showmodal after this
                // point would need one first.
                jsb.AppendLine("     var pop = '" + showmodal + "';");
                if (AlertCompiledScript)
                {
                    jsb.AppendLine("     alert(pop);");
                }
                if (Modal == true)
                {
                    jsb.AppendLine("     var oReturnValue = window.showModalDialog(url, '', pop);");
                }
                else
                {
                    jsb.AppendLine("      window.open(url, '', pop);");
                }
                if (AlertReturnValue)
                {
                    // Reads the selectedValue and selectedText members that JsClosePop puts on
                    // window.returnValue. If the popup closes without returning an object, this
                    // throws inside the try and goes to the catch.
                    jsb.AppendLine("     alert('Value from popup:' + oReturnValue.selectedValue + ' - Text from popup: ' + oReturnValue.selectedText);");
                }

                #region ControlToValorize
                if (ControlToValorize != null)
                {
                    // With one target id, the value goes to it, and .change() fires its change
                    // handlers. With two, the first gets the value (with change) and the second
                    // gets the text, without a change event.
                    if (m_ListOfControlToValorize.Count == 1)
                    {
                        jsb.AppendLine("         $('#" + m_ListOfControlToValorize[0] + "').val(oReturnValue.selectedValue).change();");
                    }
                    if (m_ListOfControlToValorize.Count == 2)
                    {
                        jsb.AppendLine("         $('#" + m_ListOfControlToValorize[0] + "').val(oReturnValue.selectedValue).change();");
                        jsb.AppendLine("         $('#" + m_ListOfControlToValorize[1] + "').val(oReturnValue.selectedText);");
                    }
                }
                #endregion

                #region RefreshParent option
                // Clicking the given element in the opener after the dialog closes lets a server
                // button post the page back. Without ControlToClick nothing is emitted, even if
                // RefreshParent is true.
                if (RefreshParent && ControlToClick != null)
                {
                    jsb.AppendLine("     document.all('" + ControlToClick + "').click();");
                }
                #endregion

                jsb.AppendLine("     }");
                jsb.AppendLine("     catch (err)");
                jsb.AppendLine("     {");
                if (AlertScriptError)
                {
                    jsb.AppendLine("         alert('Script error: ' + err + ' Author:Talrevik');");
                }
                jsb.AppendLine("     }");

                // The closing must mirror the opening wrapper: ' });' ends the ready handler and '
                // }' ends the named function.
                if (JQDocReady)
                {
                    jsb.AppendLine(" });");
                }
                else
                {
                    jsb.AppendLine(" }");
                }
                jsb.AppendLine("</script>");
                #endregion

                // Reset comes after the script text is complete but before registration. jsb
                // already holds everything, so the returned script is unaffected while the
                // instance is ready for the next popup.
                ResetAllProperties();
                m_MethodNameList = new List<string>();

                #region Debug
                // StackTrace(true) also gathers file and line data, but only method names are
                // kept; frame 0 is JsPop itself, followed by its callers.
                StackTrace stackTrace = new StackTrace(true);
                StackFrame[] stackFrames = stackTrace.GetFrames(); // get method calls (frames)
                foreach (StackFrame stackFrame in stackFrames)
                {
                    m_MethodNameList.Add(stackFrame.GetMethod().Name);
                }
                #endregion

                #region Register Script

                string jsoutput = jsb.ToString();

                // With a page, the script is also registered as a startup script under a new GUID
                // key, so repeated calls in one request each produce their own block. Without a
                // page, the caller must write the returned string out itself.
                if (page != null)
                {
                    ScriptManager.RegisterStartupScript(page, page.GetType(), Guid.NewGuid().ToString(), jsoutput, false);
                }
                #endregion
                return jsoutput;
            }
            catch (Exception ex)
            {
                // Any validation or runtime failure becomes a script that alerts the exception
                // message, encoded for a JavaScript literal. This script is only returned, never
                // registered, even when a page was passed, and the settings are still reset.
                StringBuilder jsb = new StringBuilder();
                jsb.AppendLine("<script language=\"javascript\" type=\"text/javascript\">");
                jsb.AppendLine("     alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');");
                jsb.AppendLine("</script>");
                ResetAllProperties();
                return jsb.ToString();
            }
        }

        /// <summary>
        /// This method generate the javascrip to close a popup
        /// </summary>
        /// <param name="page">The page should have the runat = server option or should be a MasterPage if using MasterPages</param>
        /// <returns>Javascript</returns>
        public string JsClosePop(Page page = null)
        {
            try
            {
                // Same global gating as in JsPop; here only AlertReturnValue and
                // AlertCompiledScript are read afterwards.
                AlertPopupName = GlobalAlertPopUpName && AlertPopupName;
                AlertScriptError = GlobalAlertScriptError && AlertScriptError;
                AlertReturnValue = GlobalAlertReturnValue && AlertReturnValue;
                AlertCompiledScript = GlobalAlertCompiledScript && AlertCompiledScript;

                StringBuilder js = new StringBuilder();
                js.AppendLine("<script language=\"javascript\" type=\"text/javascript\">");

                #region Control
                // The script needs a wrapper to run in: JQDocReady true or a FunctionName. The
                // default state, with JQDocReady true, passes.
                if (!JQDocReady && FunctionName == null)
                {
                    throw new Exception("Please specify how script react: JQDocReady or FunctionName! Author:Talrevik");
                }
                #endregion

                // The first o is declared at the top level of the script, before the wrapper
                // opens.
                if (JQDocReady)
                { js.AppendLine("     var o = new Object();"); js.AppendLine("$(document).ready(function () {"); }
                else { js.AppendLine("     var o = new Object();"); js.AppendLine("function " + FunctionName + "{"); }

                #region Control
                // Name and type must be set together; both unset means "just close", handled
                // further down. The check runs after the opening lines were appended, but a throw
                // discards js anyway.
                if ((GetValueFromControlName == null && GetValueFromControlType != ControlType.nullo) || (GetValueFromControlName != null && GetValueFromControlType == ControlType.nullo))
                {
                    throw new Exception("One of the two properties: GetValueFromControlName or GetValueFromControlType is missing! Author:Talrevik");
                }
                #endregion
                // For selects, the popup waits for the user: a change handler on the matching
                // select fills o and closes the window, so the value returned to the opener is the
                // item picked.
                if (GetValueFromControlType == ControlType.ListBox || GetValueFromControlType == ControlType.DropDownList)
                {

                    // el when change
                    js.AppendLine("     $(function () {");
                    // This inner o shadows the top-level one inside the handler, and it is the
                    // object later assigned to window.returnValue.
                    js.AppendLine("     var o = new Object();");
                    // The [id*="name"] selector matches any select whose id contains
                    // GetValueFromControlName, not only an exact id. If several match, the handler
                    // is bound to all of them, and .val() below reads the first.
                    js.AppendLine("     var obj = $('select[id*=" + '"' + GetValueFromControlName + '"' + "]').change(function () {");

                    // el selected value and selected text                   
                    js.AppendLine("     o.selectedValue = $('select[id*=" + '"' + GetValueFromControlName + '"' + "]').val();");
                    // option:selected gives the visible text of the chosen option, while val()
                    // above gives its value attribute.
                    js.AppendLine("     o.selectedText = $('select[id*=" + '"' + GetValueFromControlName + '"' + "] option:selected').text();");

                    // el dictionary
                    if (m_DictionaryKeyList.Count > 0)
                    {
                        // Each entry adds a JavaScript expression: the key and '=', then the
                        // control's value, then the separator + 'Ç' +. Select values come from the
                        // selected option, text boxes from val() and labels from text().
                        StringBuilder sb = new StringBuilder();
                        foreach (CustomDictionary cd in m_DictionaryKeyList)
                        {
                            if (cd.TypeOfControl == CustomDictionary.ControlType.ListBox || cd.TypeOfControl == CustomDictionary.ControlType.DropDownList)
                            {
                                sb.Append('"' + cd.Key + "=" + '"' + " + $('select[id*=" + '"' + cd.ControlName + '"' + "] option:selected').val()").Append(" + 'Ç' + ");
                            }
                            if (cd.TypeOfControl == CustomDictionary.ControlType.TextBox)
                            {
                                sb.Append("'" + cd.Key + "=' + $('#" + cd.ControlName + "').val()").Append(" + 'Ç' + ");
                            }
                            if (cd.TypeOfControl == CustomDictionary.ControlType.Label)
                            {
                                sb.Append("'" + cd.Key + "=' + $('#" + cd.ControlName + "').text()").Append(" + 'Ç' + ");
                            }
                        }
                        // Remove(length - 9) strips the trailing " + 'Ç' + ", which is exactly
                        // nine characters. For entries a (TextBox txtA) and b (Label lblB) the
                        // result is 'a=' + $('#txtA').val() + 'Ç' + 'b=' + $('#lblB').text(), one
                        // string with the pairs joined by 'Ç'.
                        js.AppendLine("     o.dictionaryValues = " + sb.ToString().Remove((sb.ToString().Length) - 9) + ";");
                        sb = null;
                    }
                    if (AlertReturnValue)
                    {
                        js.AppendLine("     alert('Selected value: ' + o.selectedValue + ' - Selected text: ' + o.selectedText);");
                    }
                    // Setting window.returnValue before window.close() is what makes
                    // showModalDialog in the opening page return o, which JsPop reads as
                    // oReturnValue.
                    js.AppendLine("     window.returnValue = o;");
                    js.AppendLine("     window.close();");
                    // The first ' });' ends the change handler and the second ends the inner
                    // $(function ...).
                    js.AppendLine("     });");
                    js.AppendLine("     });");
                }
                // Text boxes and labels are read immediately when the script runs; selectedText
                // duplicates the value. A label renders a span, read with text().
                if (GetValueFromControlType == ControlType.TextBox || GetValueFromControlType == ControlType.Label)
                {
                    // read carries the closing of the selector and the method call, so each
                    // emitted line is complete, for example $('#txtName').val();
                    string read = GetValueFromControlType == ControlType.Label ? "').text();" : "').val();";
                    js.AppendLine("     o.selectedValue = $('#" + GetValueFromControlName + read);
                    js.AppendLine("     o.selectedText = $('#" + GetValueFromControlName + read);

                    // el dictionary
                    if (m_DictionaryKeyList.Count > 0)
                    {
                        // Same dictionary construction as in the select branch, but evaluated once
                        // when the script runs rather than on a change.
                        StringBuilder sb = new StringBuilder();
                        foreach (CustomDictionary cd in m_DictionaryKeyList)
                        {
                            if (cd.TypeOfControl == CustomDictionary.ControlType.ListBox || cd.TypeOfControl == CustomDictionary.ControlType.DropDownList)
                            {
                                sb.Append('"' + cd.Key + "=" + '"' + " + $('select[id*=" + '"' + cd.ControlName + '"' + "] option:selected').val()").Append(" + 'Ç' + ");
                            }
                            if (cd.TypeOfControl == CustomDictionary.ControlType.TextBox)
                            {
                                sb.Append("'" + cd.Key + "=' + $('#" + cd.ControlName + "').val()").Append(" + 'Ç' + ");
                            }
                            if (cd.TypeOfControl == CustomDictionary.ControlType.Label)
                            {
                                sb.Append("'" + cd.Key + "=' + $('#" + cd.ControlName + "').text()").Append(" + 'Ç' + ");
                            }
                        }
                        js.AppendLine("     o.dictionaryValues = " + sb.ToString().Remove((sb.ToString().Length) - 9) + ";");
                        sb = null;
                    }
                    // No change handler here: the value is returned and the window closed as soon
                    // as the wrapper runs, for example on document ready.
                    js.AppendLine("     window.returnValue = o;");
                    js.AppendLine("     window.close();");
                }
                // With neither name nor type set, the popup only closes and returns nothing, so
                // oReturnValue in the opener is undefined.
                if (GetValueFromControlType == ControlType.nullo && GetValueFromControlName == null)
                {
                    js.AppendLine("     window.close();");
                }

                if (AlertCompiledScript)
                {
                    // Embeds the script text built up to this point, encoded as a JavaScript
                    // literal, and alerts it when the wrapper runs.
                    js.AppendLine("     alert('" + HttpUtility.JavaScriptStringEncode(js.ToString()) + "');");
                }

                if (JQDocReady)
                {
                    js.AppendLine(" });");
                }
                else
                {
                    js.AppendLine(" }");
                }

                js.AppendLine("</script>");

                // As in JsPop, reset follows the finished script and precedes registration;
                // dictionary entries added for this popup are dropped as well.
                ResetAllProperties();
                m_MethodNameList = new List<string>();

                #region Debug
                StackTrace stackTrace = new StackTrace(true);
                StackFrame[] stackFrames = stackTrace.GetFrames(); // get method calls (frames)

                foreach (StackFrame stackFrame in stackFrames)
                {
                    m_MethodNameList.Add(stackFrame.GetMethod().Name);
                }
                #endregion

                #region Register Script

                string jsoutput = js.ToString();

                if (page != null)
                {
                    // Registration mirrors JsPop: a new GUID key, and addScriptTags false because
                    // the block already has its own tags.
                    ScriptManager.RegisterStartupScript(page, page.GetType(), Guid.NewGuid().ToString(), jsoutput, false);
                }
                #endregion
                return jsoutput;
            }
            catch (Exception ex)
            {
                // Failures, including the pairing checks above, return an alert script that is not
                // registered with the page.
                StringBuilder jsb = new StringBuilder();
                jsb.AppendLine("<script language=\"javascript\" type=\"text/javascript\">");
                jsb.AppendLine("     alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');");
                jsb.AppendLine("</script>");
                ResetAllProperties();
                return jsb.ToString();
            }
        }

        /// <summary>
        /// This medthod generate a popup that simulate an alert. The page displayed is "popups/" + pageType + ".aspx".
        /// The message is passed in query string
        /// </summary>
        /// <param name="message"></param>
        /// <param name="pageType"></param>
        /// <returns>Javascrip</returns>
        public string JsAlert(string message, PopPageType pageType)
        {
            try
            {
                // The page is chosen from the enum name, so BaseAlert gives
                // 'popups/BaseAlert.aspx', a URL relative to the current page.
                string baseDirName = "popups/";
                if (pageType == PopPageType.BaseAlert)
                {
                    PageToLoad = baseDirName + PopPageType.BaseAlert + ".aspx";
                }
                if (pageType == PopPageType.BaseConferma)
                {
                    PageToLoad = baseDirName + PopPageType.BaseConferma + ".aspx";
                }
                if (pageType == PopPageType.BaseNote)
                {
                    PageToLoad = baseDirName + PopPageType.BaseNote + ".aspx";
                }

                // JsAlert forces the ready-handler wrapper and a 50% by 40% raised dialog. Other
                // window properties set before the call, such as ScrollBar or Center, still apply.
                JQDocReady = true;
                // The message is URL-encoded, so characters such as '&' or '=' reach the page as
                // they are.
                QueryString = "?message=" + HttpUtility.UrlEncode(message);
                // These values overwrite any percentages the caller set. If the caller also set
                // Width or Height, the pixel branch below takes precedence, because it tests those
                // first and no conflict check runs here.
                PercentWidth = 50;
                PercentHeight = 40;
                Edge = enEdge.raised;
                Title = "Titolo 01";

                // The feature string is built as in JsPop, but without JsPop's size checks, global
                // alert gating or a try/catch around the emitted body.
                string showmodal = null;

                #region Javascript

                StringBuilder jsb = new StringBuilder();

                jsb.AppendLine("<script language=\"javascript\" type=\"text/javascript\">");

                if (JQDocReady)
                {
                    jsb.AppendLine("$(document).ready(function () {");
                }
                else
                {
                    jsb.AppendLine("function " + FunctionName + "() {");
                }
                // The message page's size is again computed in the browser: 50% of an 800px-wide
                // window gives a percentW of 400.
                jsb.AppendLine("     var winW = $(window).width();");
                jsb.AppendLine("     var winH = $(window).height();");
                jsb.AppendLine("     var percentH = (winH * " + PercentHeight.ToString() + ") / 100;");
                jsb.AppendLine("     var percentW = (winW * " + PercentWidth.ToString() + ") / 100;");
                jsb.AppendLine("     var url = '" + HttpUtility.JavaScriptStringEncode(PageToLoad + QueryString) + "';");

                if (ScrollBar)
                {
                    showmodal += "scroll:yes;";
                }
                else
                {
                    showmodal += "scroll:no;";
                }

                if (AddressBar)
                {
                    showmodal += "addressbar:yes;";
                }
                else
                {
                    showmodal += "addressbar:no;";
                }

                if (Resizable)
                {
                    showmodal += "resizable:1;";
                }
                else
                {
                    showmodal += "resizable:0;";
                }

                if (Adorned)
                {
                    showmodal += "unadorned:yes;";
                }
                else
                {
                    showmodal += "unadorned:no;";
                }

                if (Status)
                {
                    showmodal += "status=yes;";
                }
                else
                {
                    showmodal += "status=no;";
                }

                if (Edge == enEdge.raised)
                {
                    showmodal += "edge:raised;";
                }
                else
                {
                    showmodal += "edge:sunken;";
                }

                if (Center)
                {
                    showmodal += "center=yes;";
                }
                else
                {
                    showmodal += "center=no;";
                }

                if (Maximize)
                {
                    showmodal += "maximize:yes;";
                }
                else
                {
                    showmodal += "maximize:no;";
                }

                if (Minimize)
                {
                    showmodal += "minimize:yes;";
                }
                else
                {
                    showmodal += "minimize:no;";
                }

                if (Top > 0)
                {
                    showmodal += "dialogTop:" + Top.ToString() + "px;";
                }
                if (Left > 0)
                {
                    showmodal += "dialogLeft:" + Left.ToString() + "px;";
                }
                if (Height > 0 | Width > 0)
                {
                    showmodal += "dialogHeight:" + Height.ToString() + "px;" + "dialogwidth:" + Width.ToString() + "px";
                }
                else
                {
                    showmodal += "dialogHeight:' + percentH + 'px;dialogwidth:' + percentW + 'px";
                }
                jsb.AppendLine("     var pop = '" + showmodal + "';");
                if (AlertCompiledScript)
                {
                    jsb.AppendLine("     alert(pop);");
                }
                // Always modal, so oReturnValue is available for the ControlToValorize lines
                // below.
                jsb.AppendLine("     var oReturnValue = window.showModalDialog(url, '', pop);");

                #region ControlToValorize
                if (ControlToValorize != null)
                {
                    // With a single target, a BaseNote popup writes the value and text joined by
                    // 'Ç', while other page types write only the value. Two targets get the value
                    // and text separately, without the change event JsPop fires.
                    if (m_ListOfControlToValorize.Count == 1)
                    {
                        if (pageType == PopPageType.BaseNote)
                        {
                            jsb.AppendLine("         $('#" + m_ListOfControlToValorize[0] + "').val(oReturnValue.selectedValue + 'Ç' + oReturnValue.selectedText);");
                        }
                        else
                        {
                            jsb.AppendLine("         $('#" + m_ListOfControlToValorize[0] + "').val(oReturnValue.selectedValue);");
                        }
                    }
                    if (m_ListOfControlToValorize.Count == 2)
                    {
                        jsb.AppendLine("         $('#" + m_ListOfControlToValorize[0] + "').val(oReturnValue.selectedValue);");
                        jsb.AppendLine("         $('#" + m_ListOfControlToValorize[1] + "').val(oReturnValue.selectedText);");
                    }
                }
                #endregion

                #region RefreshParent option
                if (RefreshParent && ControlToClick != null)
                {
                    jsb.AppendLine("     document.all('" + ControlToClick + "').click();");
                }
                // The pairing rule is checked after the click line is emitted. The throw discards
                // jsb, so RefreshParent without ControlToClick, or the reverse, yields only the
                // error alert.
                if (RefreshParent && ControlToClick == null || RefreshParent == false && ControlToClick != null)
                {
                    throw new Exception("One of the two properties: RefreshParent or ControlToClick is missing! Author:Talrevik");
                }
                #endregion

                if (JQDocReady)
                {
                    jsb.AppendLine(" });");
                }
                else
                {
                    jsb.AppendLine(" }");
                }
                jsb.AppendLine("</script>");
                #endregion

                // The reset also clears the page, sizes and query string JsAlert set itself. The
                // script is returned without registration, so the caller must place it on the
                // page.
                ResetAllProperties();
                return jsb.ToString();
            }
            catch (Exception ex)
            {
                StringBuilder jsb = new StringBuilder();
                jsb.AppendLine("<script language=\"javascript\" type=\"text/javascript\">");
                jsb.AppendLine("     alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');");
                jsb.AppendLine("</script>");
                ResetAllProperties();
                return jsb.ToString();
            }
        }

        /// <summary>
        /// This method generate a key wich could be used to add key-value pair inside a collection
        /// </summary>
        /// <returns>string</returns>
        public string jsKey()
        {
            // Returns a new GUID string on each call; the clipboard methods use it so each
            // registered script gets a key of its own.
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Need for internal use, don't use it
        /// </summary>
        private void ResetAllProperties()
        {
            // Writes the fields directly, bypassing the setters, so FunctionName can return to
            // null and the target and dictionary lists start empty. m_Edge, m_ForceClose,
            // m_QueryStringItems and m_MethodNameList are not touched and carry over to the next
            // call.
            m_ListOfControlToValorize = new List<string>();
            m_JqDocReady = true;
            m_FunctionName = null;
            m_PageToLoad = null;
            m_PercentWidth = 0;
            m_PercentHeight = 0;
            m_QueryString = string.Empty;
            m_AlertCompiledScript = false;
            m_ScrollBar = false;
            m_AddressBar = false;
            m_Resizable = false;
            m_Adorned = false;
            m_Status = false;
            m_Top = 0;
            m_Left = 0;
            m_Center = false;
            m_Maximize = false;
            m_Minimize = false;
            m_Width = 0;
            m_Height = 0;
            m_Title = null;
            m_RefreshParent = false;
            m_ControlToClick = null;
            m_AlertReturnValue = false;
            m_ControlToValorize = null;
            m_GetValueFromControlName = null;
            m_GetValueFromControlType = ControlType.nullo;
            m_ReturnValueAndText = false;
            m_AlertScriptError = false;
            m_AlertPopupName = false;
            m_Modal = true;
            m_DictionaryKeyList.Clear();
            m_DictionaryKeyList = new List<CustomDictionary>();
        }

        /// <summary>
        /// Add one element to the internal dictionary
        /// </summary>
        /// <param name="key">A string that represents the key</param>
        /// <param name="controlName">Control ID</param>
        /// <param name="controlType">Control Type (TextBox - Label - DropDownList- ListBox)</param>
        public void AddKeyToDictionary(string key, string controlName, CustomDictionary.ControlType controlType)
        {
            // Entries accumulate in call order until the next generator call resets them, and
            // duplicates are kept. JsClosePop emits them in the same order. The control type
            // decides how each value is read: selects by a contained id, text boxes and labels by
            // an exact id.
            CustomDictionary customDictionary = new CustomDictionary();
            customDictionary.Key = key;
            customDictionary.ControlName = controlName;
            customDictionary.TypeOfControl = controlType;
            m_DictionaryKeyList.Add(customDictionary);
        }

        /// <summary>
        /// Inject a js that copy a string wich is passed to this method in the windows clipboard
        /// </summary>
        public void SetClipBoard(Page page, string content)
        {
            // Needs jQuery and a global clipboardData object in the browser. The content is
            // encoded for a single-quoted literal, so quotes and line breaks in it are escaped. A
            // null page throws at page.GetType().
            StringBuilder js = new StringBuilder();
            js.AppendLine("<script language=\"javascript\" type=\"text/javascript\">");
            js.AppendLine("     $(document).ready(function () {");
            js.AppendLine("         clipboardData.setData('text','" + HttpUtility.JavaScriptStringEncode(content) + "');");
            js.AppendLine("     });");
            js.AppendLine("</script>");

            // Each script registers under a key of its own, so several clipboard calls in one
            // request are all emitted.
            ScriptManager.RegisterStartupScript(page, page.GetType(), jsKey(), js.ToString(), false);
        }

        /// <summary>
        /// Inject a js that copy the content of the windows clipboard to a contol specified by ControlToValorize
        /// </summary>
        public void GetClipBoard(Page page, string controlToValorize)
        {
            // On document ready, reads the clipboard's text and writes it with val() into the
            // element with exactly this id; the id is inserted into the selector as given.
            StringBuilder js = new StringBuilder();
            js.AppendLine("<script language=\"javascript\" type=\"text/javascript\">");
            js.AppendLine("     $(document).ready(function () {");
            js.AppendLine("         var clip = clipboardData.getData('text');");
            js.AppendLine("         $('#" + controlToValorize + "').val(clip);");
            js.AppendLine("     });");
            js.AppendLine("</script>");
            // As in SetClipBoard, the script is registered under a new key and is not returned to
            // the caller.
            ScriptManager.RegisterStartupScript(page, page.GetType(), jsKey(), js.ToString(), false);
        }

        /// <summary>
        /// Clear the windows clipboard
        /// </summary>
        public void ClearClipBoard(Page page)
        {
            // Clears only the 'text' format of clipboardData on document ready; the page must not
            // be null, because its type is read for registration.
            StringBuilder js = new StringBuilder();
            js.AppendLine("<script language=\"javascript\" type=\"text/javascript\">");
            js.AppendLine("     $(document).ready(function () {");
            js.AppendLine("          clipboardData.clearData('text');");
            js.AppendLine("     });");
            js.AppendLine("</script>");

            ScriptManager.RegisterStartupScript(page, page.GetType(), jsKey(), js.ToString(), false);
        }
    }
}
