/*
 * A scheduler resource compared by Id alone. Equals and GetHashCode both use only Id, and a null
 * Id hashes to 0. Two items with equal Ids therefore count as one in hash sets and dictionaries.
 */
using System.Windows.Media;

namespace Kingdee.BOS.XPF.K3.Component.Ctrl.KDScheduler
{
    /// <summary>
    /// 日历资源：Id 相同即为同一资源
    /// </summary>
    public class SchedulerResourceItem
    {
        public string Id { get; set; }

        public string Caption { get; set; }

        /// <summary>
        /// 颜色字符串，如 #ffa449
        /// </summary>
        public string StrColor { get; set; }

        public byte[] Picture { get; set; }

        public Color Color
        {
            get
            {
                // Blank text gives Transparent. Any other text must be a colour that
                // ColorConverter can read, such as #ffa449, or the conversion throws.
                return string.IsNullOrWhiteSpace(StrColor) ? Colors.Transparent : (Color)ColorConverter.ConvertFromString(StrColor);
            }
        }

        public override bool Equals(object obj)
        {
            SchedulerResourceItem other = obj as SchedulerResourceItem;
            return other != null && this.Id == other.Id;
        }

        public override int GetHashCode()
        {
            return this.Id == null ? 0 : this.Id.GetHashCode();
        }
    }
}
