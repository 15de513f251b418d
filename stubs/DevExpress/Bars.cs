// Stand-in for DevExpress WPF bars (DevExpress.Xpf.Bars): the bar manager, bars, bar items, links and popup menu that
// KDScheduler.xaml and KDSchedulerProxy use. Members are plain properties and events; no bar logic is rebuilt.
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Utils;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/bars", "DevExpress.Xpf.Bars")]

namespace DevExpress.Xpf.Bars
{
    public class BarManager : ContentControl
    {
        public Collection<Bar> Bars { get; } = new Collection<Bar>();
        public Collection<BarItem> Items { get; } = new Collection<BarItem>();
    }

    [ContentProperty("ItemLinks")]
    public class Bar
    {
        public string Caption { get; set; }
        public DefaultBoolean AllowQuickCustomization { get; set; } = DefaultBoolean.Default;
        public Collection<object> ItemLinks { get; } = new Collection<object>();
    }

    [RuntimeNameProperty("Name")]
    public class BarItem
    {
        public string Name { get; set; }
        public object Content { get; set; }
        public string Description { get; set; }
        public object Hint { get; set; }
        /// <summary>
        /// Nothing in this stub raises ItemClick, so clicking an item does nothing, unlike
        /// DevExpress, which raises it when the item is clicked.
        /// </summary>
        public event EventHandler<ItemClickEventArgs> ItemClick;
    }

    public class BarButtonItem : BarItem { }

    public class BarCheckItem : BarItem { }

    public class BarEditItem : BarItem { }

    public class BarSubItem : BarItem
    {
        public Collection<object> ItemLinks { get; } = new Collection<object>();
    }

    public class BarItemLinkBase
    {
        public string BarItemName { get; set; }
    }

    public class BarButtonItemLink : BarItemLinkBase { }

    public class BarCheckItemLink : BarItemLinkBase { }

    public class BarEditItemLink : BarItemLinkBase { }

    public class ItemClickEventArgs : EventArgs
    {
        public BarItem Item { get; set; }
    }

    public class PopupMenu : ContextMenu
    {
        public void ClosePopup()
        {
            IsOpen = false;
        }
    }
}
