/*
 * Registers this assembly's control proxies by reflection. RegisteK3ControlType finds types in the
 * CtrlProxy or BizFormProxy namespaces whose names end in Proxy and invokes each one's non-public
 * static SelfRegister. That method in turn calls RegisteControlType to hand a type name and a
 * proxy factory to the framework's control factory.
 */
using System;
using System.Linq;
using Kingdee.BOS.Client.Core;
using Kingdee.BOS.JSON;
using Kingdee.BOS.XPF.Component;
using Kingdee.BOS.XPF.Component.CtrlProxy;

namespace Kingdee.BOS.XPF.K3.Component.CtrlProxy
{
    /// <summary>
    ///	高级前端控件代理助手
    /// </summary>
    static public class K3ControlProxyHelper
    {
        /// <summary>
        /// 加载自定义控件
        /// </summary>
        public static void RegisteK3ControlType()
        {
            // Any exception ends the scan silently, and proxies not yet reached are then not
            // registered.
            try
            {
                var selfType = typeof(K3ControlProxyHelper);
                var types = selfType.Assembly.GetTypes().Where(ty => ty.Name.EndsWith("Proxy") && (ty.FullName.StartsWith("Kingdee.BOS.XPF.K3.Component.CtrlProxy") || ty.FullName.StartsWith("Kingdee.BOS.XPF.K3.Component.BizFormProxy"))).ToArray<Type>();
                foreach (var type in types)
                {
                    // Only a non-public static SelfRegister is found, such as the internal ones on
                    // the proxies; types without one are skipped.
                    var method = type.GetMethod("SelfRegister", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                    if (method != null)
                    {
                        // The method is static and takes no parameters, so it is invoked with no
                        // target and no arguments.
                        method.Invoke(null, System.Reflection.BindingFlags.Static, null, null, System.Globalization.CultureInfo.CurrentCulture);
                    }
                }
            }
            catch (Exception)
            {            }
        }

        /// <summary>
        /// 自定义注册控件
        /// </summary>
        /// <param name="xtype">控件类型</param>
        /// <param name="proxyInitHandler">需要自行在外部加载js和css</param>
        /// <returns></returns>
        public static int RegisteControlType(string xtype, Func<IKDControlProxy> proxyInitHandler)
        {
            // Returns the factory's result unchanged.
            return KDControlFactoryProxy.RegisterDelayControlType(xtype, proxyInitHandler);
        }
    }
}
