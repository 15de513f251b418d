/*
 * A plain data object for one scheduler event. Its public read-write properties are written to and
 * read from XML by XmlSerializer; ResourceIdLoadFirst is the only one marked XmlIgnore, so it is
 * not saved.
 */
using System;
using System.Xml.Serialization;

namespace Kingdee.BOS.XPF.K3.Component.Ctrl.KDScheduler
{
    /// <summary>
    /// 日程事件：日历存储器按 KDScheduler 的映射读取的字段，以 XML 保存为控件的值
    /// </summary>
    public class SchedulerEventItem
    {
        public int Id { get; set; }

        public string Subject { get; set; }

        public string Description { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public bool AllDay { get; set; }

        public int Label { get; set; }

        public int Status { get; set; }

        public int Type { get; set; }

        /// <summary>
        /// Declared as object, so XmlSerializer writes an xsi:type with the value. Primitives such
        /// as string or int round-trip, while other types must be known to the serializer.
        /// </summary>
        public object ResourceId { get; set; }

        public string RecurrenceInfo { get; set; }

        public string ReminderInfo { get; set; }

        /// <summary>
        /// 重复日程模板的Id，没有模板时为-1
        /// </summary>
        public int PatternEventItemId { get; set; }

        /// <summary>
        /// 时长（Ticks）
        /// </summary>
        public long Duration { get; set; }

        /// <summary>
        /// 逗号分隔的资源Id，空资源为 _empty
        /// </summary>
        public string ResourceIds { get; set; }

        /// <summary>
        /// 资源是否已加载到日程（仅运行时，不保存）
        /// </summary>
        [XmlIgnore]
        public bool ResourceIdLoadFirst { get; set; }
    }
}
