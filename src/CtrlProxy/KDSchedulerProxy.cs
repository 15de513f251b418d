/*
 * Wraps a scheduler control as a form editor: JSON configuration sets its views, captions, work
 * hours, resources and custom toolbar buttons, while the field value holds the appointments as a
 * serialized string. AsyncValueToUIText loads that string into an appointment list and fills the
 * control's storage. Storage changes, deletions, and inserts that are not only changed occurrences
 * all go back through CommitUITextToValue, which rebuilds the list, assigns ids and writes the
 * serialized result as the new value. AppointmentsSource is shared state: new ids are counted from
 * it, and stored resources are restored from it when an edit form opens. InitControl must run
 * before the properties that touch the control. Layout methods save and restore position, size and
 * visibility as differences from the designed values.
 */
using Kingdee.BOS.Resource;
using Kingdee.BOS.JSON;
using Kingdee.BOS.XPF.Component.CtrlProxy;
using Kingdee.BOS.XPF.Controls;
using Kingdee.BOS.XPF.K3.Component.Ctrl.KDScheduler;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Kingdee.BOS.XPF.K3.Component.CtrlProxy
{
    /// <summary>
    /// Registered under the "kdscheduler" type key by SelfRegister. It also implements custom
    /// layout settings, so a control the user has moved or resized can be saved and reapplied.
    /// </summary>
    public class KDSchedulerProxy : KDEditorProxy<ControlLayoutContainer>, Kingdee.BOS.Client.Core.ICustomLayoutSetting
    {
        /// <summary>
        /// Created in InitControl; most property accessors dereference it without a check, so they
        /// may only be used after the control is built.
        /// </summary>
        KDScheduler scheduler;
        /// <summary>
        /// The last appointment list loaded from the value, merged by AddEventItem or rebuilt by
        /// GetEventItemXmlBase64. Ids for new appointments are counted from it, and
        /// EditAppointmentFormShowing looks up stored resource ids in it.
        /// </summary>
        SchedulerBindingList<SchedulerEventItem> AppointmentsSource;
        /// <summary>
        /// Resources passed along with every storage fill; the Resource setter replaces this list
        /// as a whole.
        /// </summary>
        SchedulerBindingList<SchedulerResourceItem> ResourceItemSource;
        /// <summary>
        /// Backs Editable; true until set, and read only when an edit form opens, where false makes
        /// the form read-only.
        /// </summary>
        private bool _editable = true;

        /// <summary>
        /// Registers a factory under the "kdscheduler" key; each call builds a new proxy with its
        /// control initialised.
        /// </summary>
        internal static void SelfRegister()
        {
            K3ControlProxyHelper.RegisteControlType("kdscheduler", () =>
            {
                return new KDSchedulerProxy(true);
            });
        }

        public KDSchedulerProxy(bool initConrol = true)
            : base(initConrol)
        {
        }

        public override event EventHandler EditableChanged;


        /// <summary>
        /// Status names as split by the setter; null until the setter runs, and in that case the
        /// getter returns an empty string.
        /// </summary>
        string[] appointmentstatus;
        /// <summary>
        /// 日程状态
        /// </summary>
        public string AppointmentStatus
        {
            get
            {
                if (appointmentstatus != null)
                    return string.Join(",", appointmentstatus);
                else
                    return string.Empty;
            }
            set
            {
                // Blank or whitespace-only input clears the list rather than yielding one empty
                // name. Other text is split on commas without trimming, so "Open, Done" gives
                // "Open" and " Done". The result is pushed to the control at once, so the control
                // must already exist.
                if (string.IsNullOrWhiteSpace(value))
                {
                    appointmentstatus = new string[] { };
                }
                else
                {
                    appointmentstatus = value.Split(',');
                }
                scheduler.UpdateCustomAppointmentStatuses(appointmentstatus);
            }
        }
        /// <summary>
        /// Label names, kept and pushed to the control the same way as the status names above.
        /// </summary>
        string[] appointmentlabels;
        /// <summary>
        /// 日程标签
        /// </summary>
        public string AppointmentLabels
        {
            get
            {
                if (appointmentlabels != null)
                    return string.Join(",", appointmentlabels);
                else
                    return string.Empty;
            }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    appointmentlabels = new string[] { };
                }
                else
                {
                    appointmentlabels = value.Split(',');
                }
                scheduler.UpdateCustomAppointmentLabels(appointmentlabels);
            }
        }
        /// <summary>
        /// 日期导航器是否可见
        /// </summary>
        public bool IsShowDateNavigator
        {
            get
            {
                return scheduler.IsShowDateNavigator;
            }
            set
            {
                // The setter checks for a missing control but the getter does not, so reading this
                // before InitControl throws.
                if (this.scheduler != null)
                {
                    scheduler.IsShowDateNavigator = value;
                }
            }
        }
        /// <summary>
        /// 按日视图名称
        /// </summary>
        public string DayViewDescription
        {
            get
            {
                return this.scheduler.biSwitchToDayView.Content.ToString();
            }
            // The text becomes both the button's content and its description, and the hint is
            // cleared so no separate tooltip text remains. The getter returns the content's string
            // form. Each caption property below follows the same pattern for its own button.
            set
            {
                scheduler.biSwitchToDayView.Content = value;
                scheduler.biSwitchToDayView.Description = value;
                scheduler.biSwitchToDayView.Hint = "";
            }
        }
        /// <summary>
        /// 按周工作周视图名称
        /// </summary>
        public string WorkWeekViewDescription
        {
            get
            {
                return this.scheduler.biSwitchToWorkWeekView.Content.ToString();
            }
            set
            {
                scheduler.biSwitchToWorkWeekView.Content = value;
                scheduler.biSwitchToWorkWeekView.Description = value;
                scheduler.biSwitchToWorkWeekView.Hint = "";
            }
        }
        /// <summary>
        /// 按周视图名称
        /// </summary>
        public string WeekViewDescription
        {
            get
            {
                return this.scheduler.biSwitchToWeekView.Content.ToString();
            }
            set
            {
                scheduler.biSwitchToWeekView.Content = value;
                scheduler.biSwitchToWeekView.Description = value;
                scheduler.biSwitchToWeekView.Hint = "";
            }
        }
        /// <summary>
        /// 按月视图名称
        /// </summary>
        public string MonthViewDescription
        {
            get
            {
                return this.scheduler.biSwitchToMonthView.Content.ToString();
            }
            set
            {
                scheduler.biSwitchToMonthView.Content = value;
                scheduler.biSwitchToMonthView.Description = value;
                scheduler.biSwitchToMonthView.Hint = "";
            }
        }
        /// <summary>
        /// 按资源时间轴视图名称
        /// </summary>
        public string TimelineViewDescription
        {
            get
            {
                return this.scheduler.biSwitchToTimelineView.Content.ToString();
            }
            set
            {
                scheduler.biSwitchToTimelineView.Content = value;
                scheduler.biSwitchToTimelineView.Description = value;
                scheduler.biSwitchToTimelineView.Hint = "";
            }
        }
        /// <summary>
        /// 后退
        /// </summary>
        public string NavigateViewBackwardDescription
        {
            get
            {
                return this.scheduler.biNavigateViewBackward.Content.ToString();
            }
            set
            {
                scheduler.biNavigateViewBackward.Content = value;
                scheduler.biNavigateViewBackward.Description = value;
                scheduler.biNavigateViewBackward.Hint = "";
            }
        }
        /// <summary>
        /// 前进
        /// </summary>
        public string NavigateViewForwardDescription
        {
            get
            {
                return this.scheduler.biNavigateViewForward.Content.ToString();
            }
            set
            {
                scheduler.biNavigateViewForward.Content = value;
                scheduler.biNavigateViewForward.Description = value;
                scheduler.biNavigateViewForward.Hint = "";
            }
        }
        /// <summary>
        /// 今天名称
        /// </summary>
        public string GotoTodayDescription
        {
            get { return scheduler.biGotoToday.Content.ToString(); }
            set
            {
                scheduler.biGotoToday.Content = value;
                scheduler.biGotoToday.Description = value;
                scheduler.biGotoToday.Hint = "";
            }
        }
        /// <summary>
        /// 放大视图
        /// </summary>
        public string ViewZoomInDescription
        {
            get { return scheduler.biViewZoomIn.Content.ToString(); }
            set
            {
                scheduler.biViewZoomIn.Content = value;
                scheduler.biViewZoomIn.Description = value;
                scheduler.biViewZoomIn.Hint = "";
            }
        }
        /// <summary>
        /// 缩小视图
        /// </summary>
        public string ViewZoomOutDescription
        {
            get { return scheduler.biViewZoomOut.Content.ToString(); }
            set
            {
                scheduler.biViewZoomOut.Content = value;
                scheduler.biViewZoomOut.Description = value;
                scheduler.biViewZoomOut.Hint = "";
            }
        }
        /// <summary>
        /// 不分组
        /// </summary>
        public string GroupByNoneDescription
        {
            get { return scheduler.biSwitchToGroupByNone.Content.ToString(); }
            set
            {
                scheduler.biSwitchToGroupByNone.Content = value;
                scheduler.biSwitchToGroupByNone.Description = value;
                scheduler.biSwitchToGroupByNone.Hint = "";
            }
        }
        /// <summary>
        ///  按日期
        /// </summary>
        public string GroupByDateDescription
        {
            get { return scheduler.biSwitchToGroupByDate.Content.ToString(); }
            set
            {
                scheduler.biSwitchToGroupByDate.Content = value;
                scheduler.biSwitchToGroupByDate.Description = value;
                scheduler.biSwitchToGroupByDate.Hint = "";
            }
        }
        /// <summary>
        /// 按资源
        /// </summary>
        public string GroupByResourceDescription
        {
            get { return scheduler.biSwitchToGroupByResource.Content.ToString(); }
            set
            {
                scheduler.biSwitchToGroupByResource.Content = value;
                scheduler.biSwitchToGroupByResource.Description = value;
                scheduler.biSwitchToGroupByResource.Hint = "";
            }
        }

        /// <summary>
        /// 工作日
        /// </summary>
        public JArray WorkDaysArray
        {
            // Each entry is the string form of one work-day value from the control's collection,
            // in the collection's order.
            get
            {
                var value = new JArray();
                var workdays = scheduler.SchedulerControl.WorkDays;
                for (int i = 0; i < workdays.Count; i++)
                {
                    value.Add(workdays[i].ToString());
                }
                return value;
            }
            set
            {
                // A null array leaves the work days unchanged; an empty one clears them all. Names
                // match without regard to case, so ["monday","Friday"] yields Monday and Friday,
                // and unknown names are skipped. Each entry must be a scalar value because of the
                // cast to JValue.
                if (value != null)
                {
                    // BeginUpdate and EndUpdate bracket the clear and the adds, so the collection
                    // reports one change rather than one per step.
                    scheduler.SchedulerControl.WorkDays.BeginUpdate();
                    scheduler.SchedulerControl.WorkDays.Clear();
                    foreach (var a in value)
                    {
                        var jValue = (JValue)a;
                        switch (jValue.ToString().ToUpperInvariant())
                        {
                            case "SUNDAY":
                                scheduler.SchedulerControl.WorkDays.Add(DevExpress.XtraScheduler.WeekDays.Sunday);
                                break;
                            case "MONDAY":
                                scheduler.SchedulerControl.WorkDays.Add(DevExpress.XtraScheduler.WeekDays.Monday);
                                break;
                            case "TUESDAY":
                                scheduler.SchedulerControl.WorkDays.Add(DevExpress.XtraScheduler.WeekDays.Tuesday);
                                break;
                            case "WEDNESDAY":
                                scheduler.SchedulerControl.WorkDays.Add(DevExpress.XtraScheduler.WeekDays.Wednesday);
                                break;
                            case "THURSDAY":
                                scheduler.SchedulerControl.WorkDays.Add(DevExpress.XtraScheduler.WeekDays.Thursday);
                                break;
                            case "FRIDAY":
                                scheduler.SchedulerControl.WorkDays.Add(DevExpress.XtraScheduler.WeekDays.Friday);
                                break;
                            case "SATURDAY":
                                scheduler.SchedulerControl.WorkDays.Add(DevExpress.XtraScheduler.WeekDays.Saturday);
                                break;
                        }
                    }

                    scheduler.SchedulerControl.WorkDays.EndUpdate();
                }
            }
        }
        /// <summary>
        /// 默认视图
        /// </summary>
        public string ScheduleActiveViewType
        {
            get
            {
                return this.scheduler.SchedulerControl.ActiveViewType.ToString();
            }
            set
            {
                // Matching ignores case, and any unrecognised name falls back to the week view.
                // For example, "workweek" selects the work-week view and "agenda" the week view. A
                // null value throws on ToUpperInvariant.
                switch (value.ToUpperInvariant())
                {
                    case "DAY":
                        scheduler.SchedulerControl.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Day;
                        break;
                    case "MONTH":
                        scheduler.SchedulerControl.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Month;
                        break;
                    case "TIMELINE":
                        scheduler.SchedulerControl.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Timeline;
                        break;
                    case "WEEK":
                        scheduler.SchedulerControl.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Week;
                        break;
                    case "WORKWEEK":
                        scheduler.SchedulerControl.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.WorkWeek;
                        break;
                    default:
                        scheduler.SchedulerControl.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Week;
                        break;
                }
            }
        }
        /// <summary>
        /// 一周的第一天
        /// </summary>
        public string StartDayOfWeek
        {
            get
            {
                return this.scheduler.SchedulerControl.OptionsView.FirstDayOfWeek.ToString();
            }
            set
            {
                // Uses the same case-insensitive matching as the view type; "System" and any
                // unrecognised name both select the system's first day of the week.
                switch (value.ToUpperInvariant())
                {
                    case "SUNDAY":
                        scheduler.SchedulerControl.OptionsView.FirstDayOfWeek = DevExpress.XtraScheduler.FirstDayOfWeek.Sunday;
                        break;
                    case "MONDAY":
                        scheduler.SchedulerControl.OptionsView.FirstDayOfWeek = DevExpress.XtraScheduler.FirstDayOfWeek.Monday;
                        break;
                    case "TUESDAY":
                        scheduler.SchedulerControl.OptionsView.FirstDayOfWeek = DevExpress.XtraScheduler.FirstDayOfWeek.Tuesday;
                        break;
                    case "WEDNESDAY":
                        scheduler.SchedulerControl.OptionsView.FirstDayOfWeek = DevExpress.XtraScheduler.FirstDayOfWeek.Wednesday;
                        break;
                    case "THURSDAY":
                        scheduler.SchedulerControl.OptionsView.FirstDayOfWeek = DevExpress.XtraScheduler.FirstDayOfWeek.Thursday;
                        break;
                    case "FRIDAY":
                        scheduler.SchedulerControl.OptionsView.FirstDayOfWeek = DevExpress.XtraScheduler.FirstDayOfWeek.Friday;
                        break;
                    case "SATURDAY":
                        scheduler.SchedulerControl.OptionsView.FirstDayOfWeek = DevExpress.XtraScheduler.FirstDayOfWeek.Saturday;
                        break;
                    case "SYSTEM":
                        scheduler.SchedulerControl.OptionsView.FirstDayOfWeek = DevExpress.XtraScheduler.FirstDayOfWeek.System;
                        break;
                    default:
                        scheduler.SchedulerControl.OptionsView.FirstDayOfWeek = DevExpress.XtraScheduler.FirstDayOfWeek.System;
                        break;
                }
            }
        }
        /// <summary>
        /// 开始时间
        /// </summary>
        public string WorkStartTime
        {
            get
            {
                return scheduler.SchedulerControl.DayView.VisibleTime.Start.ToString();
            }
            set
            {
                // Only the time of day from the parsed text is kept, and unparseable text falls
                // back to 09:00:00. For example, "8:30" parses with the current date and sets the
                // visible start to 08:30:00.
                DateTime date;
                if (!DateTime.TryParse(value, out date)) date = new DateTime(1900, 1, 1, 9, 0, 0);
                scheduler.SchedulerControl.DayView.VisibleTime.Start = new TimeSpan(date.Hour, date.Minute, date.Second);
            }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        public string WorkEndTime
        {
            get
            {
                return scheduler.SchedulerControl.DayView.VisibleTime.End.ToString();
            }
            set
            {
                // Parses the same way as WorkStartTime, with a fallback of 18:00:00.
                DateTime date;
                if (!DateTime.TryParse(value, out date)) date = new DateTime(1900, 1, 1, 18, 0, 0);
                scheduler.SchedulerControl.DayView.VisibleTime.End = new TimeSpan(date.Hour, date.Minute, date.Second);
            }
        }
        public bool IsAllowDrop
        {
            get
            {
                // Reports true for any drag setting other than None. The setter acts only on
                // false, switching dragging off; true leaves the current setting as it is.
                if (scheduler.SchedulerControl.OptionsCustomization.AllowAppointmentDrag != DevExpress.XtraScheduler.UsedAppointmentType.None)
                    return true;
                return false;
            }
            set
            {
                if (!value)
                {
                    scheduler.SchedulerControl.OptionsCustomization.AllowAppointmentDrag = DevExpress.XtraScheduler.UsedAppointmentType.None;
                }
            }
        }
        public bool IsAllowEdit
        {
            get
            {
                // Follows the same rule as IsAllowDrop, applied to editing appointments.
                if (scheduler.SchedulerControl.OptionsCustomization.AllowAppointmentEdit != DevExpress.XtraScheduler.UsedAppointmentType.None)
                    return true;
                return false;
            }
            set
            {
                if (!value)
                {
                    scheduler.SchedulerControl.OptionsCustomization.AllowAppointmentEdit = DevExpress.XtraScheduler.UsedAppointmentType.None;
                }
            }
        }
        public bool IsAllowCustomizationBar
        {
            get
            {
                // True when any of the four toolbars still permits quick customisation. Setting
                // false turns it off on all four; setting true changes nothing.
                if (scheduler.barViewNavigator.AllowQuickCustomization != DevExpress.Utils.DefaultBoolean.False
                    || scheduler.barViewSelector.AllowQuickCustomization != DevExpress.Utils.DefaultBoolean.False
                    || scheduler.barGroupBy.AllowQuickCustomization != DevExpress.Utils.DefaultBoolean.False
                    || scheduler.barResources.AllowQuickCustomization != DevExpress.Utils.DefaultBoolean.False)
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (!value)
                {
                    scheduler.barViewNavigator.AllowQuickCustomization = DevExpress.Utils.DefaultBoolean.False;
                    scheduler.barViewSelector.AllowQuickCustomization = DevExpress.Utils.DefaultBoolean.False;
                    scheduler.barGroupBy.AllowQuickCustomization = DevExpress.Utils.DefaultBoolean.False;
                    scheduler.barResources.AllowQuickCustomization = DevExpress.Utils.DefaultBoolean.False;
                }
            }
        }
        /// <summary>
        /// 表单快捷查看数据时放在表单上的控件
        /// </summary>
        public DevExpress.Xpf.Scheduler.SchedulerControl EditControl
        {
            get
            {
                // Returns null until InitControl has created the scheduler.
                if (this.scheduler != null)
                {
                    return this.scheduler.SchedulerControl;
                }

                return null;
            }
        }

        /// <summary>
        /// 返回ResourceSharing
        /// </summary>
        public bool ResourceSharing
        {
            get { return scheduler.SchedulerControl.Storage.ResourceSharing; }
            set
            {
                // The getter reads the storage-level flag, while the setter writes the appointment
                // storage's flag, and only when it differs from the current value.
                var resourcesharing = scheduler.SchedulerControl.Storage.AppointmentStorage.ResourceSharing;
                if (resourcesharing != value)
                {
                    scheduler.SchedulerControl.Storage.AppointmentStorage.ResourceSharing = value;
                }
            }
        }

        /// <summary>
        /// The array last given to Resource, which the getter returns as is.
        /// </summary>
        JArray jsonResource;

        public JArray Resource
        {
            get { return jsonResource; }
            set
            {
                // A null array keeps the current resources. Each entry is either an array [id,
                // caption, color?] or a scalar used as both id and caption. For [["r1","Room
                // A","#FF0000"],"r2"], two items are built: r1 with caption Room A and a color,
                // and r2 captioned r2. An array entry needs at least two elements.
                if (value != null)
                {
                    var resources = new SchedulerBindingList<SchedulerResourceItem>();
                    SchedulerResourceItem item;
                    foreach (var jsonresource in value)
                    {
                        item = null;
                        var jsonarray = jsonresource as JArray;
                        if (jsonarray != null)
                        {
                            item = new SchedulerResourceItem()
                            {
                                Id = (string)jsonarray[0],
                                Caption = (string)jsonarray[1],
                            };
                            if (jsonarray.Count > 2)
                            {
                                item.StrColor = (string)jsonarray[2];
                            }
                        }
                        else
                        {
                            item = new SchedulerResourceItem()
                            {
                                Id = (string)jsonresource,
                                Caption = (string)jsonresource,
                            };
                        }
                        // IndexOf uses the item type's own equality to decide whether an equal
                        // item was already added, so only the first of any equal entries is kept.
                        if (resources.IndexOf(item) < 0)
                        {
                            resources.Add(item);
                        }
                    }
                    ResourceItemSource = resources;
                    jsonResource = value;
                    // When the control exists, the new resources go into its resource storage at
                    // once; otherwise AsyncValueToUIText passes them along at the next fill.
                    if (scheduler != null)
                    {
                        scheduler.FillResourceStorageData(ResourceItemSource);
                    }
                }
            }
        }
        /// <summary>
        /// 资源标题
        /// </summary>
        public string ResourceCaptioin
        {
            get
            {
                return scheduler.biResourcesSelector.Content.ToString();
            }
            set
            {
                scheduler.biResourcesSelector.Content = value;
                scheduler.biResourcesSelector.Description = value;
                scheduler.biResourcesSelector.Hint = "";
            }
        }

        /// <summary>
        /// 返回或指定表示日程限制
        /// </summary>
        public int AppointmentsLimit { get; set; }

        /// <summary>
        /// When true, opening an appointment does not show the form; EditAppointmentFormShowing
        /// cancels it and raises EventItemDoubleClick instead.
        /// </summary>
        public bool IsCancelShowEditForm { get; set; }

        /// <summary>
        /// Set from config with a default of true; false closes the scheduler's context menu as
        /// soon as it opens.
        /// </summary>
        public bool IsShowRightPopup { get; set; }

        #region 自定义菜单
        /// <summary>
        /// One toolbar, created on first use by AddButtonItem or AddSubButtonItem and shared by
        /// both, so all custom buttons end up on the same bar.
        /// </summary>
        DevExpress.Xpf.Bars.Bar m_bar;
        public void AddButtonItem(JArray jValue)
        {
            // Null or empty input returns before the bar is created.
            if (jValue == null || jValue.Count == 0)
            { return; }
            if (m_bar == null)
            {
                m_bar = new DevExpress.Xpf.Bars.Bar();
                m_bar.AllowQuickCustomization = DevExpress.Utils.DefaultBoolean.False;
                scheduler.barManager1.Bars.Add(m_bar);
            }
            DevExpress.Xpf.Bars.BarButtonItem biButton;
            foreach (var v in jValue)
            {
                // Every entry must be a JSON object; entries missing ButtonName or Description, or
                // with either one empty, are skipped. The button's Name is what the click handler
                // reports, and Description serves as both caption and description.
                var jObject = (JObject)v;
                if (jObject["ButtonName"] != null && !string.IsNullOrEmpty(jObject["ButtonName"].ToString())
                    && jObject["Description"] != null && !string.IsNullOrEmpty(jObject["Description"].ToString()))
                {
                    biButton = new DevExpress.Xpf.Bars.BarButtonItem();
                    biButton.Name = jObject["ButtonName"].ToString();
                    biButton.Description = jObject["Description"].ToString();
                    biButton.Content = jObject["Description"].ToString();
                    biButton.ItemClick += UsedefineButton_ItemClick;
                    m_bar.ItemLinks.Add(biButton);
                }
            }
        }
        /// <summary>
        /// Adds one drop-down item named ButtonName with the given caption, then fills it with
        /// buttons from jValue under the same rules as AddButtonItem. Nothing is added when the
        /// name is empty or the array is null or empty. The sub-item is still added when no entry
        /// passes the checks.
        /// </summary>
        public void AddSubButtonItem(string ButtonName, string Description, JArray jValue)
        {
            if (string.IsNullOrEmpty(ButtonName))
            { return; }
            if (jValue == null || jValue.Count == 0)
            { return; }
            if (m_bar == null)
            {
                m_bar = new DevExpress.Xpf.Bars.Bar();
                m_bar.AllowQuickCustomization = DevExpress.Utils.DefaultBoolean.False;
                scheduler.barManager1.Bars.Add(m_bar);
            }
            DevExpress.Xpf.Bars.BarSubItem biSubItem = new DevExpress.Xpf.Bars.BarSubItem();
            biSubItem.Name = ButtonName;
            biSubItem.Description = Description;
            biSubItem.Content = Description;
            m_bar.ItemLinks.Add(biSubItem);
            DevExpress.Xpf.Bars.BarButtonItem biButton;
            foreach (var v in jValue)
            {
                var jObject = (JObject)v;
                if (jObject["ButtonName"] != null && !string.IsNullOrEmpty(jObject["ButtonName"].ToString())
                    && jObject["Description"] != null && !string.IsNullOrEmpty(jObject["Description"].ToString()))
                {
                    biButton = new DevExpress.Xpf.Bars.BarButtonItem();
                    biButton.Name = jObject["ButtonName"].ToString();
                    biButton.Description = jObject["Description"].ToString();
                    biButton.Content = jObject["Description"].ToString();
                    biButton.ItemClick += UsedefineButton_ItemClick;
                    biSubItem.ItemLinks.Add(biButton);
                }
            }
        }
        #endregion
        /// <summary>
        /// Raises the form's UsedefineButtonClick custom event keyed by this control, passing the
        /// clicked item's Name as the argument.
        /// </summary>
        private void UsedefineButton_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            FormProxy.FireCustomEvents(Key, "UsedefineButtonClick", e.Item.Name);
        }
        /// <summary>
        /// After the base settings, reads: timeas, the statuses, empty by default, so a missing key
        /// clears them; labels, applied only when not blank, so otherwise the labels are left
        /// untouched; resource; isshowdatenav; limit, default 500; ressharing; isnotshowform; and
        /// isshowrightpopup, default true.
        /// </summary>
        public override void LoadConfig(JSONObject config)
        {
            base.LoadConfig(config);
            AppointmentStatus = config.GetValue<string>("timeas", "");
            var labels = config.GetValue<string>("labels", "");
            if (!string.IsNullOrWhiteSpace(labels))
            {
                AppointmentLabels = labels;
            }
            Resource = config.GetValue<JArray>("resource", null);
            IsShowDateNavigator = config.GetValue<bool>("isshowdatenav", false);
            AppointmentsLimit = config.GetValue<int>("limit", 500);
            ResourceSharing = config.GetValue<bool>("ressharing", false);
            
            IsCancelShowEditForm = config.GetValue<bool>("isnotshowform", false);
            IsShowRightPopup = config.GetValue<bool>("isshowrightpopup", true);
        }

        public override bool Editable
        {
            get
            {
                // Only stores and returns the flag; the edit form reads it when it opens.
                return this._editable;
            }
            set
            {
                this._editable = value;
            }
        }

        public override int MaxHeight
        {
            get
            {
                return base.MaxHeight;
            }
            set
            {
                base.MaxHeight = value;
            }
        }

        protected override void AsyncValueToUIText()
        {
            // The value is the serialized appointment string written by CommitUITextToValue, and
            // blank means no appointments. Either way, the parsed list replaces AppointmentsSource
            // and is filled into the control together with the current resources.
            string value = (string)this.Value;
            if (!string.IsNullOrWhiteSpace(value))
            {
                AppointmentsSource = SchedulerXmlHelper.LoadFromXml<SchedulerEventItem>(value);
            }
            else
            {
                AppointmentsSource = new SchedulerBindingList<SchedulerEventItem>();
            }
            scheduler.FillStorageData(AppointmentsSource, ResourceItemSource);
        }

        protected override void CommitUITextToValue()
        {
            // Serializes every item in the appointment storage, which also refreshes
            // AppointmentsSource and assigns missing ids, then stores the result as the field
            // value. It runs after each commit triggered through ChangeAppointmentsSource.
            string eventItemXmlBase64 = GetEventItemXmlBase64(scheduler.SchedulerControl.Storage.AppointmentStorage.Items);
            UpdateJsonValue(eventItemXmlBase64);
        }

        #region 添加日程业务逻辑

        /// <summary>
        /// Merges new appointments into the existing ones and refills the control. Null or empty
        /// input replaces everything with an empty list. Otherwise the existing items are copied
        /// first, then each incoming object is converted, skipping items whose id is -1 or already
        /// present in AppointmentsSource. For existing ids 1 and 2 and incoming 2, 5 and -1, the
        /// result holds 1, 2 and 5.
        /// </summary>
        public void AddEventItem(JArray jValue)
        {
            //构建集合  最后赋值到日程
            var eventsource = new SchedulerBindingList<SchedulerEventItem>();
            //如果日程为空  直接赋值进去
            if (jValue == null || jValue.Count == 0)
            {
                scheduler.FillStorageData(eventsource, ResourceItemSource);
                AppointmentsSource = eventsource;
                return;                
            }
            if (AppointmentsSource != null)
            {
                foreach (var item in AppointmentsSource.List)
                {
                    eventsource.Add(item);
                }
            }
            foreach (var a in jValue)
            {
                var jsonitemobject = (JObject)a;
                var eventItem = SchedulerXmlHelper.CreateEventItemFromJObect(jsonitemobject);
                //如果重复  将会-1 这种情况  不处理数据
                if (Equals(eventItem.Id, -1))
                {
                    continue;
                }
                //如果有  就判断是不是存在重复的Id值
                if (AppointmentsSource != null)
                {
                    // The check runs against the previous list, not the one being built, so two
                    // incoming items that share a new id are both kept.
                    var hasEventId = AppointmentsSource.List.Where(x => x.Id == eventItem.Id).Count();
                    if (hasEventId > 0)
                    {
                        continue;
                    }
                }
                eventsource.Add(eventItem);

            }
            scheduler.FillStorageData(eventsource, ResourceItemSource);
            AppointmentsSource = eventsource;

        }

        /// <summary>
        /// Builds the serializable list from the storage's appointments. Null or empty input resets
        /// AppointmentsSource and returns an empty string. Each appointment's id is its own Id or,
        /// failing that, its EventItemId custom field; appointments with neither are left out. The
        /// chosen id is written back to the appointment, so later reads find it directly.
        /// </summary>
        private string GetEventItemXmlBase64(DevExpress.XtraScheduler.AppointmentCollection sourceCollection)
        {
            if (sourceCollection == null || sourceCollection.Count == 0)
            {
                AppointmentsSource = new SchedulerBindingList<SchedulerEventItem>();
                return "";
            }
            var result = new SchedulerBindingList<SchedulerEventItem>();
            //遍历日程业务逻辑进行Id值系统化
            object eventId;
            foreach (DevExpress.XtraScheduler.Appointment apt in sourceCollection)
            {
                eventId = apt.Id == null ? GetEventItemId(apt) : apt.Id;
                if (eventId != null)
                {
                    //完善了日志的Id值
                    scheduler.SchedulerControl.Storage.SetAppointmentId(apt, eventId);
                    result.Add(SchedulerXmlHelper.CreateEventItemFromAppointment(apt));
                    // Exceptions of a recurring series are stored as separate entries, placed
                    // after their series.
                    if (apt.HasExceptions)
                    {
                        var exceptions = apt.GetExceptions();
                        if (exceptions.Count > 0)
                        {
                            exceptions.ForEach(x =>
                            {
                                // An exception's id comes from its Id, then its EventItemId field,
                                // and only then from GetAppointmentMaxId, which counts from the
                                // previous AppointmentsSource. A newly made id is written to both
                                // the appointment and its custom field.
                                object storedId = GetEventItemId(x);
                                object exceptionId = x.Id;
                                if (x.Id == null && storedId != null)
                                {
                                    exceptionId = storedId;
                                }
                                if (exceptionId == null)
                                {
                                    exceptionId = GetAppointmentMaxId();
                                    scheduler.SchedulerControl.Storage.SetAppointmentId(x, exceptionId);
                                    SetEventItemId(x, exceptionId);
                                }
                                var eventItem = SchedulerXmlHelper.CreateEventItemFromAppointment(x);
                                // The exception's recurrence info is replaced by a reference to
                                // its series' recurrence id and its occurrence index, which ties
                                // the entry back to the series.
                                var refModell = new DevExpress.XtraScheduler.Xml.PatternReferenceContextElement(new DevExpress.XtraScheduler.Xml.PatternReference(x.RecurrenceInfo.Id, x.RecurrenceIndex));
                                eventItem.RecurrenceInfo = refModell.ValueToString();
                                result.Add(eventItem);
                            });
                        }
                    }
                }
            }
            // The rebuilt list becomes AppointmentsSource before serialization, so later id
            // allocation counts from the committed ids.
            AppointmentsSource = result;
            return SchedulerXmlHelper.GetEventItemXmlCoreBase64<SchedulerEventItem>(result);
        }

        #endregion

        protected override ControlLayoutContainer InitControl()
        {
            // Order matters here: the scheduler and both lists are created and filled into storage
            // before AddEventBind, so the initial fill reaches no handler and commits no value.
            scheduler = new KDScheduler();
            AppointmentsSource = new SchedulerBindingList<SchedulerEventItem>();
            ResourceItemSource = new SchedulerBindingList<SchedulerResourceItem>();
            ResourceItemSource.ListChanged += ResourceItemSource_ListChanged;
            scheduler.FillStorageData(AppointmentsSource, ResourceItemSource);
            AddEventBind();
            //变化绑定
            scheduler.SchedulerControl.Loaded += SchedulerControl_Loaded;
            // Maps the appointment custom field EventItemId to the Id member of the bound event
            // items. GetEventItemId and SetEventItemId read and write that field to keep ids when
            // the appointment's own Id is empty.
            scheduler.SchedulerControl.Storage.AppointmentStorage.CustomFieldMappings.Add(new DevExpress.Xpf.Scheduler.SchedulerCustomFieldMapping("EventItemId", "Id"));
            var result = new ControlLayoutContainer
            {
                Control = scheduler,
            };

            // Lets the container drag the control around the layout panel.
            result.MoveLocation += MoveLocation;
            return result;
        }
        private void UnEventBind()
        {
            // Must detach exactly the handlers AddEventBind attaches; EditAppointmentFormShowing
            // calls the pair around its id and resource edits so those edits trigger no commit.
            scheduler.SchedulerControl.Storage.AppointmentsChanged -= Storage_AppointmentsChanged;
            scheduler.SchedulerControl.Storage.AppointmentsInserted -= Storage_AppointmentsInserted;
            scheduler.SchedulerControl.Storage.AppointmentsDeleted -= Storage_AppointmentsDeleted;
            scheduler.SchedulerControl.EditAppointmentFormShowing -= SchedulerControl_EditAppointmentFormShowing;
            scheduler.SchedulerControl.RecurrenceFormShowing -= SchedulerControl_RecurrenceFormShowing;
            scheduler.dateNavigator.SelectedDatesChanged -= dateNavigator_SelectedDatesChanged;
            scheduler.SchedulerControl.PopupMenuShowing -= SchedulerControl_PopupMenuShowing;
            scheduler.SchedulerControl.ActiveViewChanged -= SchedulerControl_ActiveViewChanged;
        }
        private void AddEventBind()
        {
            scheduler.SchedulerControl.Storage.AppointmentsChanged += Storage_AppointmentsChanged;
            scheduler.SchedulerControl.Storage.AppointmentsInserted += Storage_AppointmentsInserted;
            scheduler.SchedulerControl.Storage.AppointmentsDeleted += Storage_AppointmentsDeleted;
            scheduler.SchedulerControl.EditAppointmentFormShowing += SchedulerControl_EditAppointmentFormShowing;
            scheduler.SchedulerControl.RecurrenceFormShowing += SchedulerControl_RecurrenceFormShowing;
            scheduler.dateNavigator.SelectedDatesChanged += dateNavigator_SelectedDatesChanged;
            scheduler.SchedulerControl.PopupMenuShowing += SchedulerControl_PopupMenuShowing;
            scheduler.SchedulerControl.ActiveViewChanged += SchedulerControl_ActiveViewChanged;
        }

        private void SchedulerControl_ActiveViewChanged(object sender, EventArgs e)
        {
            // Reloads the storage's data whenever the user switches views.
            scheduler.SchedulerControl.Storage.RefreshData();
        }

        private void SchedulerControl_PopupMenuShowing(object sender, DevExpress.Xpf.Scheduler.SchedulerMenuEventArgs e)
        {
            if (!IsShowRightPopup)
                e.Menu.ClosePopup();
        }

        private void dateNavigator_SelectedDatesChanged(object sender, EventArgs e)
        {
            // Serializes the navigator's selected dates into a JSON array string and raises the
            // SelectedDatesChanged custom event with it.
            var dates = scheduler.dateNavigator.SelectedDates;
            var value = new JArray();
            foreach (var date in dates)
            {
                value.Add(date);
            }
            FormProxy.FireCustomEvents(Key, "SelectedDatesChanged", JsonUtils.ToJsonString(value));
        }

        private void SchedulerControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void SchedulerControl_RecurrenceFormShowing(object sender, DevExpress.Xpf.Scheduler.RecurrenceFormEventArgs e)
        {
            // The recurrence form reuses the controller of its parent edit form, which must be a
            // KDSchedulerAppointmentForm; any other parent makes the cast yield null and the
            // dereference throw.
            e.Controller = ((e.ParentForm) as KDSchedulerAppointmentForm).Controller;
        }

        private void SchedulerControl_EditAppointmentFormShowing(object sender, DevExpress.Xpf.Scheduler.EditAppointmentFormEventArgs e)
        {
            var isNew = scheduler.SchedulerControl.Storage.AppointmentStorage.IsNewAppointment(e.Appointment);

            // Only new appointments are limited. With a limit of 500 and 500 stored, opening a new
            // one is cancelled and an error is shown, while existing appointments still open.
            // Before LoadConfig the limit is 0, which refuses every new appointment. This return
            // comes before UnEventBind, so the handlers stay attached.
            if (isNew && scheduler.SchedulerControl.Storage.AppointmentStorage.Count >= AppointmentsLimit)
            {
                e.Cancel = true;
                ShowErrorMsg(string.Format(ResManager.LoadKDString("所有日程数量已达上限{0}，请先做日程数据清理。", "014005030026732", ""), AppointmentsLimit), "");
                return;
            }

            UnEventBind();

            if (isNew)
            {
                scheduler.SchedulerControl.Storage.AppointmentStorage.CreateCustomFields(e.Appointment);
            }
            //此处为添加一个Id
            if (!isNew && e.Appointment.Id == null)
            {
                var eventItemId = GetEventItemId(e.Appointment);
                if (eventItemId != null)
                {
                    scheduler.SchedulerControl.Storage.SetAppointmentId(e.Appointment, eventItemId);
                    SetEventItemId(e.Appointment, eventItemId);
                    if (e.Appointment.HasExceptions)
                    {
                        var exceptions = e.Appointment.GetExceptions();
                        if (exceptions.Count > 0)
                        {
                            exceptions.ForEach(x =>
                            {
                                var exceptionId = GetEventItemId(x);
                                scheduler.SchedulerControl.Storage.SetAppointmentId(x, exceptionId);
                                SetEventItemId(x, exceptionId);
                            });
                        }
                    }
                }
            }

            // Resource ids kept on the stored event item are applied only on the first opening,
            // tracked by ResourceIdLoadFirst. The marker "_empty" stands for the empty resource. A
            // plain appointment receives each resource directly, while an occurrence or exception
            // adds it to its recurrence pattern. The lookup casts the Id, so it must be an int.
            if (e.Appointment.Id != null)
            {
                var existsEventItem = AppointmentsSource.List.Where(x => x.Id == (int)e.Appointment.Id).FirstOrDefault();
                if (existsEventItem != null && !existsEventItem.ResourceIdLoadFirst && !string.IsNullOrWhiteSpace(existsEventItem.ResourceIds))
                {
                    var resourceids = existsEventItem.ResourceIds.Split(',');
                    foreach (var resourceid in resourceids)
                    {
                        if (resourceid.Equals("_empty"))
                        {
                            e.Appointment.ResourceIds.Add(DevExpress.XtraScheduler.Resource.Empty.Id);
                        }
                        else
                        {
                            // GetResourceById receives the stored id text, and the returned
                            // resource's Id is what gets added.
                            var exresource = scheduler.SchedulerControl.Storage.ResourceStorage.GetResourceById(resourceid);
                            var isSingleAppt = (!e.Appointment.IsOccurrence && !e.Appointment.IsException);
                            if (isSingleAppt)
                                e.Appointment.ResourceIds.Add(exresource.Id);
                            else if (e.Appointment.RecurrencePattern != null)
                                e.Appointment.RecurrencePattern.ResourceIds.Add(exresource.Id);
                        }
                    }
                    if (Equals(existsEventItem.ResourceId, "_empty"))
                    {
                        e.Appointment.ResourceId = DevExpress.XtraScheduler.Resource.Empty.Id;
                    }
                    existsEventItem.ResourceIdLoadFirst = true;
                }
            }

            // The form opens read-only when Editable is false, and is built even when the next
            // step cancels it.
            e.Form = new KDSchedulerAppointmentForm(scheduler.SchedulerControl, e.Appointment, !Editable);
            e.AllowResize = false;
            AddEventBind();

            // Instead of showing the form, raises EventItemDoubleClick with the appointment's
            // event item as JSON, or with an empty string when no item could be built.
            if (IsCancelShowEditForm)
            {
                e.Cancel = true;
                var eventItem = SchedulerXmlHelper.CreateEventItemFromAppointment(e.Appointment);
                string jsonstr = "";
                if (eventItem != null)
                {
                    jsonstr = JsonUtils.ToJsonString(eventItem);
                }
                FormProxy.FireCustomEvents(Key, "EventItemDoubleClick", jsonstr);
            }
        }
        /// <summary>
        /// 打印错误消息
        /// </summary>
        /// <param name="errormsg"></param>
        private void ShowErrorMsg(string errormsg, string moremsg = "")
        {
            // With a form proxy, the message is queued on the form through BeginInvoke rather than
            // shown inline; without one, a modal error box is shown.
            if (this.FormProxy != null)
            {
                this.FormProxy.BeginInvoke(new Action(() => this.FormProxy.ShowErrMsgStr(errormsg, moremsg)));
            }
            else
            {
                KDMessageBox.Show(errormsg, null, null, KDMesType.ERROR, KDMesButtons.OK, moremsg);
            }
        }

        private void Storage_AppointmentsDeleted(object sender, DevExpress.XtraScheduler.PersistentObjectsEventArgs e)
        {
            ChangeAppointmentsSource(e, ListChangedType.ItemDeleted);
        }

        private void Storage_AppointmentsInserted(object sender, DevExpress.XtraScheduler.PersistentObjectsEventArgs e)
        {
            bool isAdd = false;
            //如果是baseKey或者是exception  对Id再次赋值  修改页面的时候会把idkey清空
            int appointmentId = GetAppointmentMaxId();
            foreach (DevExpress.XtraScheduler.Appointment apt in e.Objects)
            {
                if ((apt.IsBase && apt.Id == null) || apt.IsException)
                {
                    scheduler.SchedulerControl.Storage.SetAppointmentId(apt, appointmentId);
                    SetEventItemId(apt, appointmentId++);
                }
                // Nothing is committed when every inserted object is a changed occurrence.
                if (apt.Type != DevExpress.XtraScheduler.AppointmentType.ChangedOccurrence)
                    isAdd = true;
            }
            if (isAdd)
                ChangeAppointmentsSource(e, ListChangedType.ItemAdded);
        }

        private void Storage_AppointmentsChanged(object sender, DevExpress.XtraScheduler.PersistentObjectsEventArgs e)
        {
            ChangeAppointmentsSource(e, ListChangedType.ItemChanged);
        }

        private void ResourceItemSource_ListChanged(object sender, ListChangedEventArgs e)
        {
        }

        private void ChangeAppointmentsSource(DevExpress.XtraScheduler.PersistentObjectsEventArgs Argse, ListChangedType type)
        {
            // Both arguments are ignored; each call commits the whole storage again.
            CommitUITextToValue();
        }

        public override Kingdee.BOS.Client.Core.IKDControlProxy NewInstance()
        {
            // Builds a fresh proxy with its control initialised, like the registered factory.
            return new KDSchedulerProxy(true);
        }

        private int GetAppointmentMaxId()
        {
            // Returns zero for an empty list, otherwise one past the largest id; for ids 0, 4 and
            // 2 the result is 5.
            if (AppointmentsSource.Count == 0)
                return 0;
            return AppointmentsSource.List.Select(x => x.Id).Max() + 1;
        }

        private object GetEventItemId(DevExpress.XtraScheduler.Appointment apt)
        {
            // Returns the value of the EventItemId custom field, or null when the appointment is
            // null, has no custom fields, or has none with that name.
            object result = null;
            if (apt != null && ((DevExpress.XtraScheduler.PersistentObject)apt).CustomFields.Count > 0)
            {
                foreach (DevExpress.XtraScheduler.Native.CustomField field in ((DevExpress.XtraScheduler.PersistentObject)apt).CustomFields)
                {
                    if (field.Name == "EventItemId")
                    {
                        result = field.Value;
                        break;
                    }
                }
            }
            return result;
        }

        private void SetEventItemId(DevExpress.XtraScheduler.Appointment apt, object id)
        {
            // Writes the EventItemId custom field through the storage's core storage; a null
            // appointment is ignored.
            if (apt != null)
            {
                ((DevExpress.XtraScheduler.PersistentObject)apt).SetValue(this.scheduler.SchedulerControl.Storage.GetCoreStorage(), "EventItemId", id);
            }
        }

        #region 解决系统移动控件
        private void MoveLocation(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // Shifts the control's top and left on the layout panel by the drag deltas.
            LayoutPanel.SetTop(this.Control, LayoutPanel.GetTop(this.Control) + e.VerticalChange);
            LayoutPanel.SetLeft(this.Control, LayoutPanel.GetLeft(this.Control) + e.HorizontalChange);
        }

        #endregion

        #region
        public JObject GetLayoutSetting()
        {
            // Records only what differs from the designed position and size, plus visibility when
            // the control is hidden; the key is always present. Positions and sizes are truncated
            // to whole numbers. For a designed X of 10 and a current left of 40, with nothing else
            // changed, the result holds only k and x.
            var value = new JObject();
            value["k"] = this.Key;
            if (X != (int)LayoutPanel.GetLeft(this.Control))
                value["x"] = (int)LayoutPanel.GetLeft(this.Control);
            if (Y != (int)LayoutPanel.GetTop(this.Control))
                value["y"] = (int)LayoutPanel.GetTop(this.Control);
            if (Width != (int)this.Control.Width)
                value["w"] = (int)this.Control.Width;
            if (Height != (int)this.Control.Height)
                value["h"] = (int)this.Control.Height;
            if (!this.Control.ControlVisible)
                value["v"] = this.Control.ControlVisible;
            return value;
        }

        public bool HasLayoutChanged
        {
            get
            {
                // True exactly when GetLayoutSetting would add more than the key, since it makes
                // the same comparisons.
                return this.X != (int)LayoutPanel.GetLeft(this.Control)
                    || this.Y != (int)LayoutPanel.GetTop(this.Control)
                    || this.Width != (int)this.Control.Width
                    || this.Height != (int)this.Control.Height
                    || !this.Control.ControlVisible;
            }
        }

        public bool IsLayoutState
        {
            get
            {
                return this.Control.IsLayoutState;
            }
            set
            {
                this.Control.IsLayoutState = value;
            }
        }

        public void LoadLayoutSetting(JObject setting)
        {
            // Keys missing from the setting fall back to the designed values, and visibility to
            // true; negative widths or heights are ignored. A null setting restores the designed
            // position and size and shows the control.
            if (setting != null)
            {
                int x = JsonUtils.GetValue<int>(setting, "x", this.X); LayoutPanel.SetLeft(this.Control, x);
                int y = JsonUtils.GetValue<int>(setting, "y", this.Y); LayoutPanel.SetTop(this.Control, y);
                int w = JsonUtils.GetValue<int>(setting, "w", this.Width); if (w >= 0) this.Control.Width = w;
                int h = JsonUtils.GetValue<int>(setting, "h", this.Height); if (h >= 0) this.Control.Height = h;
                bool v = JsonUtils.GetValue<bool>(setting, "v", true); this.Control.ControlVisible = v;
            }
            else
            {
                LayoutPanel.SetLeft(this.Control, this.X);
                LayoutPanel.SetTop(this.Control, this.Y);
                this.Control.Width = this.Width;
                this.Control.Height = this.Height;
                this.Control.ControlVisible = true;
            }
        }
        #endregion
    }

}
