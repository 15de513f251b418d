/*
 * Wraps the CRM pyramid chart control for the form framework and registers it under the kdpyramid
 * type. Each pyramid click is forwarded to the form as a custom PyramidEvents event carrying the
 * click arguments in string form. The Value property passes a JSON array straight through to the
 * control.
 */
using System;
using Kingdee.BOS.XPF.Component;
using Kingdee.BOS.XPF.Component.CtrlProxy;
using Kingdee.BOS.XPF.K3.Component.Ctrl.CRM;
using Kingdee.BOS.Client.Core;
using Kingdee.BOS.JSON;
using Newtonsoft.Json.Linq;

namespace Kingdee.BOS.XPF.K3.Component.CtrlProxy.CRM
{
    /// <summary>
    /// CRM金字塔的控件代理
    /// </summary>
    public class KDPyramidControlProxy : KDControlProxy<KDPyramidControl>
    {
        internal static void SelfRegister()
        {
            K3ControlProxyHelper.RegisteControlType("kdpyramid", () =>
            {
                return new KDPyramidControlProxy();
            });
        }

        #region 复写父类
        /// <summary>
        /// 获取自定义生成的控件对像。
        /// </summary>
        /// <returns>返回该控件类型需要的控件对像实例。完全自定义前端控件命令数据格式需要生成的控件类型</returns>
        protected override KDPyramidControl InitControl()
        {
            KDPyramidControl pyramid = new KDPyramidControl();
            pyramid.PyramidClick += new EventHandler<PyramidEvenrArg>(pyramid_PyramidClick);
            return pyramid;
        }

        private void pyramid_PyramidClick(object sender, PyramidEvenrArg e)
        {
            // The proxy's Key identifies which control raised the event, and the payload is
            // whatever the argument's ToString produces.
            base.FormProxy.FireCustomEvents(this.Key, "PyramidEvents", e.ToString());
        }
        /// <summary>
        /// 操作对像副本生成
        /// </summary>
        /// <returns>返回一个操作对像实例</returns>
        public override IKDControlProxy NewInstance()
        {
            return new KDPyramidControlProxy();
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
        /// 释放金字塔控件
        /// </summary>
        public override void Release()
        {
            base.Release();
            // The pyramid control is released after the base proxy, so Control must still be set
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

        public KDPyramidControlProxy() : base(true)
        { }
    }
}
