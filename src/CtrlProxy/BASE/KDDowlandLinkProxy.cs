/*
 * Link button registered as "kddownlandlink". After the normal click handling, it can ask the form
 * to save a file from a configured location. ClickSaveUrl normalises what is assigned to it, and
 * LoadConfig fills both settings from the control's configuration.
 */
namespace Kingdee.BOS.XPF.K3.Component.CtrlProxy.BASE
{
    using Kingdee.BOS.Client.Core;
    using Kingdee.BOS.JSON;
    using Kingdee.BOS.XPF.Component.CtrlProxy;
    using Kingdee.BOS.XPF.Component.FormProxy;
    using Kingdee.BOS.XPF.Component.Utils;
    using Newtonsoft.Json.Linq;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

    public class KDDowlandLinkProxy : KDLinkButtonProxy
    {
        internal static new void SelfRegister()
        {
            K3ControlProxyHelper.RegisteControlType("kddownlandlink", () =>
            {
                return new KDDowlandLinkProxy(true);
            });
        }

        /// <summary>
        /// Backing value for ClickSaveUrl. After any assignment through the setter it holds null or
        /// a resolved location.
        /// </summary>
        private string _clicksaveurl = "";

        public KDDowlandLinkProxy(bool initControl = true) : base(initControl) { }

        public override IKDControlProxy NewInstance()
        {
            return new KDDowlandLinkProxy(true);
        }

        public bool IsClickSave { get; set; }

        public string ClickSaveUrl
        {
            get
            {
                return this._clicksaveurl;
            }
            set
            {
                // A blank value is stored as null rather than as an empty string.
                if (string.IsNullOrWhiteSpace(value))
                {
                    this._clicksaveurl = null;
                    return;
                }
                // A value that is not a URL, an FTP path or a client file path is treated as
                // relative to the server. Its leading slashes and backslashes are trimmed, and it
                // is appended to the context's ServerUrl. For example, "\docs\a.txt" becomes
                // ServerUrl + "docs\a.txt".
                if (!PathUtil.IsUrl(value) && !PathUtil.IsFtpPath(value) && !PathUtil.IsClientFilePath(value))
                {
                    this._clicksaveurl = ClientAppProxy.Current.CTX.ServerUrl + value.TrimStart(new char[] { '\\', '/' });
                }
                else
                {
                    this._clicksaveurl = value;
                }
            }
        }

        public override void LoadConfig(JSONObject config)
        {
            base.LoadConfig(config);
            // Saving on click defaults to on. A missing "clicksaveurl" arrives as "", which the
            // setter turns into null.
            this.IsClickSave = config.GetValue<bool>("isclicksave", true);
            this.ClickSaveUrl = config.GetValue<string>("clicksaveurl", "");
        }

        protected override void KDLinkButton_Click(object sender, RoutedEventArgs e)
        {
            base.KDLinkButton_Click(sender, e);
            // The save runs only after the base click handling, and only when saving is on, a
            // location is set and the control belongs to a form.
            if (this.IsClickSave && !string.IsNullOrWhiteSpace(this.ClickSaveUrl) && this.FormProxy != null)
            {
                // UrlFileSaveAs takes an array, so the single location is wrapped in a one-element
                // JArray.
                JArray files = new JArray();
                files.Add(this.ClickSaveUrl);
                (this.FormProxy as KDDynamicFormProxy).UrlFileSaveAs(files);
            }
        }

    }
}
