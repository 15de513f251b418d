// The Kingdee client's part and no more: register the plug-in, create three of its control proxies by xtype, give
// each its key, form, settings and value, show their controls on the form in one window, and write the custom events
// that the form receives to the console.
using System;
using System.Windows;
using Kingdee.BOS.JSON;
using Kingdee.BOS.XPF.Component;
using Kingdee.BOS.XPF.Component.FormProxy;
using Kingdee.BOS.XPF.Controls;
using Kingdee.BOS.XPF.K3.Component.CtrlProxy;
using Kingdee.BOS.XPF.K3.Component.CtrlProxy.CRM;
using Newtonsoft.Json.Linq;

namespace HostExample
{
    /// <summary>
    /// Builds one form out of three control proxies and shows it in a WPF window until that window
    /// is closed.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF needs a single-threaded apartment, so without this attribute, creating the
        /// Application and Window below throws InvalidOperationException.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Runs once, before any of the three CreateControlProxy calls below.
            K3ControlProxyHelper.RegisteK3ControlType();
            KDDynamicFormProxy form = new KDDynamicFormProxy();
            // Prints each server call as the method name, a colon and the arguments joined by " |
            // ", so a call M with arguments a and b prints "M: a | b".
            form.Server.Called += (method, args) => Console.WriteLine(method + ": " + string.Join(" | ", args));

            // The cast throws InvalidCastException if the factory returns another proxy type. A
            // null result passes the cast and fails at the next line instead.
            KDFunnelControlProxy funnel = (KDFunnelControlProxy)KDControlFactoryProxy.CreateControlProxy("kdfunnelid");
            funnel.Key = "FFunnel";
            funnel.FormProxy = form;
            funnel.LoadConfig(new JSONObject());
            // Newtonsoft accepts the unquoted names and single-quoted strings used here. The value
            // holds three rows, with FValue 40, 25 and 10.
            funnel.Value = JArray.Parse("[{FKey:'lead',FName:'Leads',FValue:40},{FKey:'deal',FName:'Deals',FValue:25},{FKey:'won',FName:'Won',FValue:10}]");
            Place(form, funnel.Control, 0, 0, 420, 320);

            KDPyramidControlProxy pyramid = (KDPyramidControlProxy)KDControlFactoryProxy.CreateControlProxy("kdpyramid");
            pyramid.Key = "FPyramid";
            pyramid.FormProxy = form;
            pyramid.LoadConfig(new JSONObject());
            pyramid.Value = JArray.Parse("[{FLevel:'A',FCount:5},{FLevel:'B',FCount:12},{FLevel:'C',FCount:30}]");
            Place(form, pyramid.Control, 420, 0, 460, 320);

            KDSchedulerProxy scheduler = (KDSchedulerProxy)KDControlFactoryProxy.CreateControlProxy("kdscheduler");
            scheduler.Key = "FScheduler";
            scheduler.FormProxy = form;
            scheduler.LoadConfig(new JSONObject { { "timeas", "Planned,Done" }, { "resource", JArray.Parse("[['r1','Room 1'],['r2','Room 2']]") }, { "isshowdatenav", true } });
            // The two string pieces join into one JSON array of two items. It is added after
            // LoadConfig, which set the resources r1 and r2 that the items' resourceid values
            // match.
            scheduler.AddEventItem(JArray.Parse("[{id:1,subject:'Visit',starttime:'2026-12-14 09:00',endtime:'2026-12-14 10:00',resourceid:'r1'},"
                + "{id:2,subject:'Call',starttime:'2026-12-15 14:00',endtime:'2026-12-15 14:30',resourceid:'r2'}]"));
            Place(form, scheduler.Control, 0, 320, 880, 420);

            new Application().Run(new Window { Title = "HostExample", Width = 900, Height = 780, Content = form.Control });
        }

        /// <summary>
        /// Sets a control's position and size, then adds it to the form. The three calls give 420 +
        /// 460 = 880 wide on top and 880 by 420 below from y = 320, inside the 900 by 780 window.
        /// </summary>
        private static void Place(KDDynamicFormProxy form, FrameworkElement control, double x, double y, double width, double height)
        {
            LayoutPanel.SetLeft(control, x);
            LayoutPanel.SetTop(control, y);
            control.Width = width;
            control.Height = height;
            form.Control.Children.Add(control);
        }
    }
}
