/*
 * Parses path markup with Geometry.Parse and turns the result into a PathGeometry; markup that
 * cannot be parsed throws.
 */
using System.Windows.Media;

namespace Kingdee.BOS.XPF.K3.Component.Ctrl.CRM
{
    /// <summary>
    /// 路径标记字符串转换为 PathGeometry，由 WPF 的几何解析器解析
    /// </summary>
    public class StringToPathGeometryConverter
    {
        public PathGeometry Convert(string path)
        {
            return PathGeometry.CreateFromGeometry(Geometry.Parse(path));
        }
    }
}
