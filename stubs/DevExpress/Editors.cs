// Stand-in for DevExpress WPF editors (DevExpress.Xpf.Editors) and the date navigator: ButtonEdit is WPF's TextBox
// with an edit value, DateNavigator is WPF's Calendar; the other members are plain properties.
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors.DateNavigator")]

namespace DevExpress.Xpf.Editors
{
    public delegate void EditValueChangingEventHandler(object sender, EditValueChangingEventArgs e);

    public class EditValueChangedEventArgs : EventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; private set; }

        public object NewValue { get; private set; }
    }

    public class EditValueChangingEventArgs : EditValueChangedEventArgs
    {
        public EditValueChangingEventArgs(object oldValue, object newValue) : base(oldValue, newValue) { }
    }

    public class ButtonEdit : TextBox
    {
        private string _lastText = "";

        public event EditValueChangingEventHandler EditValueChanging;

        /// <summary>
        /// Stores the value's text, so the getter returns a string, unlike DevExpress, which keeps
        /// the object that was set.
        /// </summary>
        public object EditValue
        {
            get { return Text; }
            set { Text = value == null ? "" : value.ToString(); }
        }

        public string DisplayText
        {
            get { return Text; }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            string oldText = _lastText;
            _lastText = Text;
            if (EditValueChanging != null)
            {
                // Raised after the text has already changed, with no way to cancel, unlike
                // DevExpress, where EditValueChanging comes before the change and can be
                // cancelled.
                EditValueChanging(this, new EditValueChangingEventArgs(oldText, Text));
            }
        }
    }
}

namespace DevExpress.Xpf.Editors.DateNavigator
{
    public class DateNavigatorStyleSettings { }

    public class DateNavigator : System.Windows.Controls.Calendar
    {
        public int RowCount { get; set; }
        public bool HighlightSpecialDates { get; set; }
        public bool ShowTodayButton { get; set; }
        public bool ShowWeekNumbers { get; set; }
        public CalendarWeekRule? WeekNumberRule { get; set; }
        public DateNavigatorStyleSettings StyleSettings { get; set; }
    }
}
