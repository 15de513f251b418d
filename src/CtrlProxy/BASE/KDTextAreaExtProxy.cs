/*
 * Extends the multi-line text proxy with a live hint line built from a configurable template. Its
 * placeholders are filled with the maximum length, the current text length, a segment count and
 * the caret's position. The class registers itself under the kdtextareaext type, and InitControl
 * hooks value changes, key releases and both mouse buttons, each of which rebuilds the hint
 * through SetTextTemplateValue from the editor's current state. LoadConfig reads the template, the
 * segment size and the style key from the configuration, and Release unhooks the same handlers.
 */
using Kingdee.BOS.Client.Core;
using Kingdee.BOS.JSON;
using Kingdee.BOS.XPF.Component;
using Kingdee.BOS.XPF.Component.CtrlProxy;
using System;
using DevExpress.Xpf.Editors;
using System.Windows.Input;

namespace Kingdee.BOS.XPF.K3.Component.CtrlProxy.BASE
{
    /// <summary>
    /// 多行文本的控件代理(扩展KD_TEXTAREAEXT类型的控件）
    /// </summary>
    public class KDTextAreaExtProxy : KDTextAreaProxy
    {
        internal static void SelfRegister()
        {
            // Called by the helper's reflection scan; the registered factory builds a proxy that
            // creates its own control.
            K3ControlProxyHelper.RegisteControlType("kdtextareaext", () =>
            {
                return new KDTextAreaExtProxy(true);
            });
        }
        public KDTextAreaExtProxy(bool initControl = true)
            : base(initControl, true)
        {
        }
        /// <summary>
        /// 操作对像副本生成
        /// </summary>
        /// <returns>返回一个操作对像实例</returns>
        public override IKDControlProxy NewInstance()
        {
            return new KDTextAreaExtProxy(true);
        }
        #region 自定义成员
        protected override DevExpress.Xpf.Editors.ButtonEdit InitControl()
        {
            ButtonEdit control = base.InitControl();
            // Value changes pass the incoming new value in directly, while the editor text still
            // holds the old value during the change.
            control.EditValueChanging += new EditValueChangingEventHandler(editor_EditValueChanging);
            control.KeyUp += new KeyEventHandler(editor_KeyUp);
            control.MouseRightButtonDown += new MouseButtonEventHandler(editor_MouseRightButtonDown);
            // Registered with handledEventsToo set to true, so left clicks that the editor itself
            // marks handled still refresh the caret position in the hint.
            control.AddHandler(System.Windows.UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(editor__MouseLeftButtonDown), true);
            return control;
        }
        /// <summary>
        /// 提示模板
        /// </summary>
        private String _tipwordtemplate = "";
        /// <summary>
        /// 自定义属性：提示模板
        /// </summary>
        public String TipWordTemplate
        {
            get
            {
                return _tipwordtemplate;
            }
            set
            {
                _tipwordtemplate = value;
                if (this.Control != null)
                {
                    // An empty template clears the hint; otherwise the hint is rebuilt at once
                    // from the current text. If the template is set before the control exists, it
                    // takes effect only at the next edit, key or click event.
                    if (string.IsNullOrEmpty(_tipwordtemplate))
                        this.Control.SetTextTemplate("");
                    else editor_EditValueChanging(this.Control, new EditValueChangingEventArgs(this.Control.Text, this.Control.Text));
                }
            }
        }
        /// <summary>
        /// 分隔号设置
        /// </summary>
        public Int32 SplitWordNumber
        {
            get;
            set;
        }
        /// <summary>
        /// 从HTML中获取配置属性值
        /// </summary>
        /// <param name="config">配置集</param>
        public override void LoadConfig(JSONObject config)
        {
            //  计算控件其它属性
            base.LoadConfig(config);
            // Assigning through the property refreshes the hint at once when the control already
            // exists.
            TipWordTemplate = config.GetValue<String>("TipWordTemplate", "");
            // The default of 0 disables segmenting, and {SPLITNUMBER} then always reads 1.
            SplitWordNumber = config.GetValue<Int32>("SplitWordNumber", 0);
            // A style key missing from the configuration falls back to
            // KDButtonEditExtDefaultStyle.
            this.StyleKey = config.GetValue<String>("stylekey", "KDButtonEditExtDefaultStyle");
        }
        private void editor_EditValueChanging(object sender, EditValueChangingEventArgs e)
        {
            SetTextTemplateValue(e.NewValue);
        }
        private void editor_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Mouse and key handlers read the editor's current text, so the caret and line
            // placeholders follow cursor moves that leave the value unchanged.
            SetTextTemplateValue(this.Control.Text);
        }
        private void editor__MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SetTextTemplateValue(this.Control.Text);
        }
        private void editor_KeyUp(object sender, KeyEventArgs e)
        {
            SetTextTemplateValue(this.Control.Text);
        }

        private void SetTextTemplateValue(object editvalue)
        {
            // With an empty template the hint is left as it is.
            if (!string.IsNullOrEmpty(TipWordTemplate))
            {
                string temp = TipWordTemplate.Replace("{TOTALNUME}", this.Control.MaxLength.ToString());
                // A null value counts as empty text, with length 0.
                string str = editvalue == null ? "" : editvalue.ToString();
                temp = temp.Replace("{EDITEDNUMBER}", str.Length.ToString());
                if (SplitWordNumber > 0 && str.Length > 0)
                {
                    // The segment count is rounded up; for example, 150 characters with
                    // SplitWordNumber 70 gives ceil(2.14) = 3.
                    double split = Math.Ceiling(str.Length * 1.0 / SplitWordNumber);
                    temp = temp.Replace("{SPLITNUMBER}", split.ToString());
                }
                else
                {
                    // Empty text or a non-positive segment size reports one segment.
                    temp = temp.Replace("{SPLITNUMBER}", "1");
                }
                // {CHARTSELECTION} becomes the raw caret offset within the whole text.
                if (temp.IndexOf("{CHARTSELECTION}") >= 0)
                {
                    temp = temp.Replace("{CHARTSELECTION}", this.Control.SelectionStart.ToString());
                }
                // Line and column are computed only when the template asks for them, because they
                // query the editor's line layout.
                if (temp.IndexOf("{LINESELECTION}") >= 0 || temp.IndexOf("{LINECHARTSELECTION}") >= 0)
                {
                    try
                    {
                        // The caret offset is clamped to the text length before it is used for
                        // substring and line lookups.
                        int nstart = this.Control.SelectionStart > this.Control.Text.Length ? this.Control.Text.Length : this.Control.SelectionStart;
                        int lineindex = this.Control.GetLineIndexFromCharacterIndex(nstart);
                        // A negative line index is treated as the first line, and the reported
                        // line number is 1-based.
                        if (lineindex < 0) lineindex = 0;
                        int lineChart = 0;
                        if (nstart > 0)
                        {
                            // A line break just before the caret means the caret starts a new
                            // line, so its column is 0.
                            if (this.Control.Text.Substring(nstart - 1, 1) == "\r" || this.Control.Text.Substring(nstart - 1, 1) == "\n")
                            {
                                lineChart = 0;
                            }
                            else
                            {
                                int linecount = this.Control.LineCount;
                                int nbl = 0;
                                int linelen;
                                for (int iline = 0; iline < linecount; iline++, nbl += linelen)
                                {
                                    linelen = this.Control.GetLineLength(iline);
                                    // On the first line the column is the caret offset itself.
                                    if (iline == 0 && nstart <= linelen)
                                    {
                                        lineChart = nstart;
                                        break;
                                    }
                                    if (iline > 0 && nstart > nbl)
                                    {
                                        lineChart = (nstart - nbl);
                                        // A column past this line's length means the caret lies on
                                        // a later line, so the scan moves on.
                                        if (lineChart > linelen) continue;
                                        break;
                                    }
                                    else
                                    {
                                        // A caret exactly at a later line's start offset, with no
                                        // line break before it, is reported as the end of the
                                        // previous line.
                                        if (iline > 0 && nstart == nbl)
                                        {
                                            lineChart = this.Control.GetLineLength(iline - 1);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        temp = temp.Replace("{LINECHARTSELECTION}", lineChart.ToString());
                        temp = temp.Replace("{LINESELECTION}", (lineindex + 1).ToString());
                    }
                    catch (Exception ex)
                    {
                        // Any failure in the line lookup is logged and both line placeholders
                        // become 0, so the hint is still shown.
                        ClientAppProxy.WriteClientLog(ex);
                        temp = temp.Replace("{LINESELECTION}", "0");
                        temp = temp.Replace("{LINECHARTSELECTION}", "0");
                    }
                }
                // Placeholders not handled above are left in the text as written.
                this.Control.SetTextTemplate(temp);
            }
        }
        #endregion

        /// <summary>
        /// 释放控件资源
        /// </summary>
        public override void Release()
        {
            // The base release runs first, and the handlers are then unhooked only if the control
            // still exists.
            base.Release();
            if (this.Control != null)
            {
                this.Control.EditValueChanging -= new EditValueChangingEventHandler(editor_EditValueChanging);
                this.Control.KeyUp -= new KeyEventHandler(editor_KeyUp);
                this.Control.RemoveHandler(System.Windows.UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(editor__MouseLeftButtonDown));
                this.Control.MouseRightButtonDown -= new MouseButtonEventHandler(editor_MouseRightButtonDown);
            }
        }
    }
}
