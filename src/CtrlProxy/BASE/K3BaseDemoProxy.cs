/*
 * Registers "K3BaseDemo" and builds a K3BaseDemo control whose content is the fixed text
 * "K3BaseDemo". The click and command properties are plain auto-properties that no code in this
 * class reads, and LoadConfig only defers to the base.
 */
namespace Kingdee.BOS.XPF.K3.Component.CtrlProxy.BASE
{
	using System;
	using Kingdee.BOS.Client.Core;
	using Kingdee.BOS.JSON;
	using Kingdee.BOS.Util;
	using Kingdee.BOS.XPF.Component.CtrlProxy;
	using Kingdee.BOS.XPF.Component.Utils;
	using Kingdee.BOS.XPF.K3.Component.Ctrl.BASE;
	using Newtonsoft.Json.Linq;

	public class K3BaseDemoProxy : KDControlProxy<K3BaseDemo>, IClick, IKDCommand
	{
		public bool CacheClickAction { get; set; }

		public JArray ClickActions { get; set; }

		public string ProgressBarConent { get; set; }

		public bool ShowProgressBar { get; set; }

		public bool Validation { get; set; }

		internal static new void SelfRegister()
		{
			K3ControlProxyHelper.RegisteControlType("K3BaseDemo", () =>
			{
				return new K3BaseDemoProxy();
			});
		}

		public override void LoadConfig(JSONObject config)
		{
			base.LoadConfig(config);
		}

		public event EventHandler<KDWorkButtonClickEventArgs> Click;
		protected override K3BaseDemo InitControl()
		{
			K3BaseDemo demo = new K3BaseDemo();
			demo.Content = "K3BaseDemo";
			return demo;
		}

		public K3BaseDemoProxy() : base(true) { }

		public override IKDControlProxy NewInstance()
		{
			return new K3BaseDemoProxy();
		}
	}
}
