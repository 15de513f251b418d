// Stand-in for the Kingdee client's form proxy (Kingdee.BOS.XPF.Component.FormProxy) and its connection to the Kingdee
// server. The server is not rebuilt: each call is handed to whoever listens on KDFormServer.Called.
using System;
using System.IO;
using System.Net;
using System.Windows;
using Kingdee.BOS.Client.Core;
using Kingdee.BOS.JSON;
using Kingdee.BOS.XPF.Component.CtrlProxy;
using Kingdee.BOS.XPF.Controls;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;

namespace Kingdee.BOS.XPF.Component.FormProxy
{
    public class KDFormServer
    {
        public event Action<string, object[]> Called;

        public void Call(string method, object[] args)
        {
            if (Called != null)
            {
                Called(method, args);
            }
        }
    }

    public class KDDynamicFormProxy : KDControlProxy<LayoutPanel>
    {
        public KDDynamicFormProxy() : base(true) { }

        public KDControlFactoryProxy ControlFactoryProxy { get; } = new KDControlFactoryProxy();
        public KDFormServer Server { get; } = new KDFormServer();
        public bool IsBusy { get; set; }

        protected override LayoutPanel InitControl()
        {
            return new LayoutPanel();
        }

        public override IKDControlProxy NewInstance()
        {
            return new KDDynamicFormProxy();
        }

        public override void LoadConfig(JSONObject config)
        {
            base.LoadConfig(config);
            LoadFormControls(config);
        }

        /// <summary>Where a form proxy takes the controls that the client has put on the form.</summary>
        protected virtual void LoadFormControls(JSONObject config) { }

        public T GetControlProxy<T>(string key) where T : class, IKDControlProxy
        {
            return ControlFactoryProxy.GetCmp(key) as T;
        }

        public void FireCustomEvents(string key, string eventName, string eventArgs)
        {
            Server.Call("CustomEvents", new object[] { key, eventName, eventArgs, GetChangeData(false) });
        }

        public void FireCustomEventsNoPostData(string key, string eventName, string eventArgs)
        {
            Server.Call("CustomEvents", new object[] { key, eventName, eventArgs });
        }

        /// <summary>The client keeps no field values of its own here, so there is nothing to commit or post.</summary>
        public void CommitFields() { }

        public JArray GetChangeData(bool includeAll)
        {
            return new JArray();
        }

        public void CloseWindow(JArray result)
        {
            Window window = Window.GetWindow(Control);
            if (window != null)
            {
                window.Close();
            }
        }

        public void BeginInvoke(Action action)
        {
            Control.Dispatcher.BeginInvoke(action);
        }

        public void ShowErrMsgStr(string message, string moreMessage)
        {
            KDMessageBox.Show(message, null, null, KDMesType.ERROR, KDMesButtons.OK, moreMessage);
        }

        /// <summary>Asks where to save each file and downloads it there.</summary>
        public void UrlFileSaveAs(JArray files)
        {
            foreach (JToken file in files)
            {
                string url = (string)file;
                SaveFileDialog dialog = new SaveFileDialog { FileName = Path.GetFileName(new Uri(url).LocalPath) };
                if (dialog.ShowDialog() == true)
                {
                    using (WebClient client = new WebClient())
                    {
                        client.DownloadFile(url, dialog.FileName);
                    }
                }
            }
        }
    }
}
