/*
 * Shows a JSON value as red text in a button editor registered as "K3BaseDemoEditor".
 * AsyncValueToUIText copies the value into the editor, and CommitUITextToValue writes the editor
 * text back as a JSON token.
 */
namespace Kingdee.BOS.XPF.K3.Component.CtrlProxy.BASE
{
	using DevExpress.Xpf.Editors;
	using Kingdee.BOS.Client.Core;
	using Kingdee.BOS.JSON;
	using Kingdee.BOS.XPF.Component.CtrlProxy;
	using System;
	using System.Windows.Media;

	public class K3BaseDemoEditorProxy : KDTextEditorProxy<ButtonEdit>, IKDBaseDataControlProxy
	{

		internal static new void SelfRegister()
		{
			K3ControlProxyHelper.RegisteControlType("K3BaseDemoEditor", () =>
			{
				return new K3BaseDemoEditorProxy();
            });
		}

        public override void LoadConfig(JSONObject config)
        {
            base.LoadConfig(config);
            // The initial value comes from "text". Without "maxLength" the editor's limit is
            // Int32.MaxValue.
            this.Value = config.GetValue<string>("text", null);
            this.Control.MaxLength = config.GetValue("maxLength", Int32.MaxValue);
        }

        protected override void AsyncValueToUIText()
		{
			// A null value is shown as an empty editor.
			if (base.Value == null)
			{
				base.Control.EditValue = "";
				return;
			}

			// String tokens are shown as their raw text, and any other token type is shown through
			// its ToString form.
			if (this.Value.Type == Newtonsoft.Json.Linq.JTokenType.String)
			{
				this.Control.EditValue = (string)this.Value;
			}
			else
			{
				this.Control.EditValue = this.Value.ToString();
			}
		}

		protected override void CommitUITextToValue()
		{
			// A null editor value is committed as an empty string.
			string currValue = base.Control.EditValue == null ? "" : base.Control.EditValue as string;
			this.UpdateJsonValue(JsonUtils.ToJToken(currValue));
		}

		public event EventHandler<F7EventArgs> F7ButtonClick;
		protected override ButtonEdit InitControl()
		{
			var control = new ButtonEdit();
			control.Foreground = new SolidColorBrush(Colors.Red);
			return control;
		}


		public K3BaseDemoEditorProxy() : base(true, true) { }

        public override IKDControlProxy NewInstance()
        {
            return new K3BaseDemoEditorProxy();
        }
    }
}
