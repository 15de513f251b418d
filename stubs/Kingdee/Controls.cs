// Stand-in for the Kingdee client's WPF controls (Kingdee.BOS.XPF.Controls): the layout panel, the container that
// holds a control on it, and the message box.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Kingdee.BOS.XPF.Controls
{
    public class LayoutPanel : Canvas { }

    public class ControlLayoutContainer : ContentControl
    {
        public UIElement Control
        {
            get { return Content as UIElement; }
            set { Content = value; }
        }

        public bool ControlVisible
        {
            get { return Visibility == Visibility.Visible; }
            set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool IsLayoutState { get; set; }

        public event DragDeltaEventHandler MoveLocation;
    }

    public enum KDMesType
    {
        ERROR,
        BadMessage
    }

    public enum KDMesButtons
    {
        OK
    }

    public static class KDMessageBox
    {
        public static void Show(string message, string caption, Action callback, KDMesType type, KDMesButtons buttons, string moreMessage)
        {
            string text = string.IsNullOrEmpty(moreMessage) ? message : message + Environment.NewLine + moreMessage;
            MessageBox.Show(text, caption ?? "", MessageBoxButton.OK, MessageBoxImage.Error);
            if (callback != null)
            {
                callback();
            }
        }
    }
}
