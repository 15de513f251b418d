/*
 * A ContentControl subclass whose template application only passes through to the base
 * ContentControl and adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Kingdee.BOS.XPF.K3.Component.Ctrl.BASE
{
    /// <summary>
    /// 自定义控件示例：自定义K3图表控件
    /// </summary>
    public class K3BaseDemo : ContentControl
    {
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
    }
}
