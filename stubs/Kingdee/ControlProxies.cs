// Stand-in for the Kingdee client's control proxies (Kingdee.BOS.XPF.Component.CtrlProxy) and its control factory:
// a proxy makes its WPF control, holds what the client sets on it, and hands the control's events on.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Kingdee.BOS.Client.Core;
using Kingdee.BOS.JSON;
using Kingdee.BOS.XPF.Component.FormProxy;
using Newtonsoft.Json.Linq;

namespace Kingdee.BOS.XPF.Component
{
    public class KDControlFactoryProxy
    {
        private static readonly Dictionary<string, Func<IKDControlProxy>> _delayControlTypes = new Dictionary<string, Func<IKDControlProxy>>();

        /// <summary>Keeps the handler that makes a proxy under its xtype; answers how many xtypes are kept.</summary>
        public static int RegisterDelayControlType(string xtype, Func<IKDControlProxy> proxyInitHandler)
        {
            _delayControlTypes[xtype] = proxyInitHandler;
            return _delayControlTypes.Count;
        }

        /// <summary>Makes a proxy with the handler kept under its xtype.</summary>
        public static IKDControlProxy CreateControlProxy(string xtype)
        {
            return _delayControlTypes[xtype]();
        }

        /// <summary>The form's control proxies by key, as the client puts them on the form.</summary>
        public Dictionary<string, IKDControlProxy> Controls { get; } = new Dictionary<string, IKDControlProxy>();

        public IKDControlProxy GetCmp(string key)
        {
            IKDControlProxy proxy;
            return Controls.TryGetValue(key, out proxy) ? proxy : null;
        }
    }

    public static class ButtonEditExtensions
    {
        /// <summary>The tip text that the client's button edit style shows beside the text.</summary>
        public static readonly DependencyProperty TextTemplateProperty =
            DependencyProperty.RegisterAttached("TextTemplate", typeof(string), typeof(ButtonEditExtensions));

        public static void SetTextTemplate(this ButtonEdit editor, string template)
        {
            editor.SetValue(TextTemplateProperty, template);
        }
    }
}

namespace Kingdee.BOS.XPF.Component.Ctrl.Grid
{
    /// <summary>A row of the client's grid: its primary key values first.</summary>
    public class KDDataRow : List<JToken> { }
}

namespace Kingdee.BOS.XPF.Component.CtrlProxy
{
    public abstract class KDControlProxy<T> : IKDControlProxy where T : FrameworkElement
    {
        private string _styleKey;

        protected KDControlProxy(bool initControl)
        {
            if (initControl)
            {
                Control = InitControl();
            }
        }

        public T Control { get; private set; }
        public string Key { get; set; }
        public KDDynamicFormProxy FormProxy { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public virtual int MaxHeight { get; set; }

        /// <summary>The key of the style, among the client's resources, that the control takes.</summary>
        public string StyleKey
        {
            get { return _styleKey; }
            set
            {
                _styleKey = value;
                Control.SetResourceReference(FrameworkElement.StyleProperty, value);
            }
        }

        public event RoutedEventHandler GotFocus
        {
            add { Control.GotFocus += value; }
            remove { Control.GotFocus -= value; }
        }

        protected abstract T InitControl();

        public abstract IKDControlProxy NewInstance();

        public virtual void LoadConfig(JSONObject config) { }

        public virtual void Release() { }
    }

    public abstract class KDEditorProxy<T> : KDControlProxy<T> where T : FrameworkElement
    {
        private JToken _value;

        protected KDEditorProxy(bool initControl) : base(initControl) { }

        /// <summary>The value the server holds; setting it shows it in the control.</summary>
        public JToken Value
        {
            get { return _value; }
            set
            {
                _value = value;
                AsyncValueToUIText();
            }
        }

        public virtual bool Editable { get; set; } = true;

        public virtual event EventHandler EditableChanged;

        protected void UpdateJsonValue(JToken value)
        {
            _value = value;
        }

        protected abstract void AsyncValueToUIText();

        protected abstract void CommitUITextToValue();
    }

    public abstract class KDTextEditorProxy<T> : KDEditorProxy<T> where T : FrameworkElement
    {
        /// <param name="initEvents">The text goes to the value when the control loses the focus.</param>
        protected KDTextEditorProxy(bool initControl, bool initEvents) : base(initControl)
        {
            if (initControl && initEvents)
            {
                Control.LostFocus += (sender, e) => CommitUITextToValue();
            }
        }
    }

    public abstract class KDTextAreaProxy : KDTextEditorProxy<ButtonEdit>
    {
        protected KDTextAreaProxy(bool initControl, bool initEvents) : base(initControl, initEvents) { }

        protected override ButtonEdit InitControl()
        {
            return new ButtonEdit { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap };
        }

        protected override void AsyncValueToUIText()
        {
            Control.EditValue = Value == null ? "" : Value.ToString();
        }

        protected override void CommitUITextToValue()
        {
            UpdateJsonValue(Control.Text);
        }
    }

    public abstract class KDLinkButtonProxy : KDControlProxy<Button>
    {
        protected KDLinkButtonProxy(bool initControl) : base(initControl) { }

        protected override Button InitControl()
        {
            Button button = new Button();
            button.Click += KDLinkButton_Click;
            return button;
        }

        protected virtual void KDLinkButton_Click(object sender, RoutedEventArgs e) { }
    }

    public class KDLabelProxy : KDControlProxy<TextBlock>
    {
        public KDLabelProxy() : base(true) { }

        public string Text
        {
            get { return Control.Text; }
            set { Control.Text = value; }
        }

        protected override TextBlock InitControl()
        {
            return new TextBlock();
        }

        public override IKDControlProxy NewInstance()
        {
            return new KDLabelProxy();
        }
    }

    public class KDComboBoxProxy : KDEditorProxy<ComboBox>
    {
        public KDComboBoxProxy() : base(true) { }

        public event EventHandler<EditValueChangedEventArgs> SelectionChanged;

        protected override ComboBox InitControl()
        {
            ComboBox combo = new ComboBox();
            combo.SelectionChanged += (sender, e) =>
            {
                JToken oldValue = Value;
                CommitUITextToValue();
                if (SelectionChanged != null)
                {
                    SelectionChanged(this, new EditValueChangedEventArgs(oldValue, Value));
                }
            };
            return combo;
        }

        protected override void AsyncValueToUIText()
        {
            Control.SelectedValue = Value == null ? null : Value.ToString();
        }

        protected override void CommitUITextToValue()
        {
            UpdateJsonValue(Control.SelectedValue == null ? null : Control.SelectedValue.ToString());
        }

        public override IKDControlProxy NewInstance()
        {
            return new KDComboBoxProxy();
        }
    }

    public class KDCheckBoxProxy : KDControlProxy<CheckBox>
    {
        public KDCheckBoxProxy() : base(true) { }

        protected override CheckBox InitControl()
        {
            return new CheckBox();
        }

        public override IKDControlProxy NewInstance()
        {
            return new KDCheckBoxProxy();
        }
    }

    public class KDWorkButtonClickEventArgs : EventArgs { }

    public class KDWorkButtonProxy : KDControlProxy<Button>
    {
        public KDWorkButtonProxy() : base(true) { }

        public event EventHandler<KDWorkButtonClickEventArgs> Click;

        protected override Button InitControl()
        {
            Button button = new Button();
            button.Click += (sender, e) =>
            {
                if (Click != null)
                {
                    Click(this, new KDWorkButtonClickEventArgs());
                }
            };
            return button;
        }

        public override IKDControlProxy NewInstance()
        {
            return new KDWorkButtonProxy();
        }
    }

    /// <summary>Holds a field's caption and, as ControlProxy, the proxy of its editor.</summary>
    public class KDItemContainerProxy : KDControlProxy<ContentControl>
    {
        public KDItemContainerProxy() : base(true) { }

        public IKDControlProxy ControlProxy { get; set; }

        protected override ContentControl InitControl()
        {
            return new ContentControl();
        }

        public override IKDControlProxy NewInstance()
        {
            return new KDItemContainerProxy();
        }
    }

    public class GridConfig
    {
        public bool ShowPager { get; set; }
    }

    public class KDDataGridProxy : KDControlProxy<GridControl>
    {
        public KDDataGridProxy() : base(true) { }

        public GridControl GridControl
        {
            get { return Control; }
        }

        public DataViewBase GridView
        {
            get { return Control.View; }
        }

        public GridConfig GridConfig { get; } = new GridConfig();

        protected override GridControl InitControl()
        {
            return new GridControl { View = new TableView() };
        }

        public override IKDControlProxy NewInstance()
        {
            return new KDDataGridProxy();
        }
    }

    public class F7EventArgs : EventArgs { }
}
