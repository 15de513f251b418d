/*
 * Wraps the CRM funnel chart control for the form framework and registers it under the kdfunnelid
 * type. Each funnel click is forwarded to the form as a custom FunnelEvents event carrying the
 * click arguments in string form. The Value property passes a JSON array straight through to the
 * control.
 */
using System;
using Newtonsoft.Json.Linq;
using Kingdee.BOS.XPF.Component;
using Kingdee.BOS.XPF.Component.CtrlProxy;
using Kingdee.BOS.XPF.K3.Component.Ctrl.CRM;
using Kingdee.BOS.Client.Core;
using Kingdee.BOS.JSON;

namespace Kingdee.BOS.XPF.K3.Component.CtrlProxy.CRM
{
    /// <summary>
    /// CRM漏斗图的控件代理
    /// </summary>
    public class KDFunnelControlProxy : KDControlProxy<KDFunnelControl>
    {
        internal static void SelfRegister()
        {
            K3ControlProxyHelper.RegisteControlType("kdfunnelid", () =>
            {
                return new KDFunnelControlProxy();
            });
        }
        #region 复写父类
        /// <summary>
        /// 获取自定义生成的控件对像。
        /// </summary>
        /// <returns>返回该控件类型需要的控件对像实例。完全自定义前端控件命令数据格式需要生成的控件类型</returns>
        protected override KDFunnelControl InitControl()
        {
            KDFunnelControl funnel = new KDFunnelControl();
            funnel.FunnelClick += new EventHandler<FunnelEvenrArg>(funnelid_FunnelClick);
            return funnel;
        }

        private void funnelid_FunnelClick(object sender, FunnelEvenrArg e)
        {
            // The proxy's Key identifies which control raised the event, and the payload is
            // whatever the argument's ToString produces.
            base.FormProxy.FireCustomEvents(this.Key, "FunnelEvents", e.ToString());
        }
        /// <summary>
        /// 操作对像副本生成
        /// </summary>
        /// <returns>返回一个操作对像实例</returns>
        public override IKDControlProxy NewInstance()
        {
            return new KDFunnelControlProxy();
        }
        /// <summary>
        /// 从HTML中获取配置属性值
        /// </summary>
        /// <param name="config">配置集</param>
        public override void LoadConfig(JSONObject config)
        {
            //  计算控件其它属性
            base.LoadConfig(config);
        }
        /// <summary>
        /// 释放漏斗控件
        /// </summary>
        public override void Release()
        {
            base.Release();
            // The funnel control is released after the base proxy, so Control must still be set
            // when Release is called.
            this.Control.Release();
        }
        #endregion

        /// <summary>
        /// Reads and writes go straight to the control with no conversion, so the control must
        /// exist before Value is used.
        /// </summary>
        public JArray Value
        {
            get
            {
                return this.Control.Value;
            }
            set
            {
                this.Control.Value = value;
            }
        }

        public KDFunnelControlProxy() : base(true)
        { }
    }
}
