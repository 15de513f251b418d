/*
 * Wraps a scheduler control in a user control that binds it to appointment and resource data
 * supplied from outside. The constructor must run InitializeComponent first, because the named
 * scheduler and navigator border exist only after it. It then installs a single white None status,
 * maps storage fields to data-source member names, hooks new-appointment setup, sets five views to
 * three resources per page, and builds the color palette. Callers then hand data objects to the
 * Fill methods and name statuses or labels through the Update methods, which color entries from
 * the palette built in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.ComponentModel;
using DevExpress.Xpf.Scheduler;
using DevExpress.XtraScheduler;

namespace Kingdee.BOS.XPF.K3.Component.Ctrl.KDScheduler
{
    /// <summary>
    /// 自定义控件示例：Scheduler K3图表控件
    /// </summary>
    public partial class KDScheduler : UserControl
    {
        /// <summary>
        /// Palette shared by the status and label update methods; it stays null until
        /// InitListColors runs at the end of the constructor.
        /// </summary>
        private List<Color> _listStatusColors = null;
        public KDScheduler()
        {
            InitializeComponent();
            // Statuses and field mappings are in place before any data source is set, so later
            // Fill calls are read through these member names.
            DataBind(this.scheduler);
            InitializeSchedulerProperties(this.scheduler);
            InitListColors();
        }

        /// <summary>
        /// Returns the palette list itself, so a caller that changes it alters the colors used by
        /// later Update calls.
        /// </summary>
        public List<Color> ListStatusColors
        {
            get { return _listStatusColors; }
        }

        public SchedulerControl SchedulerControl
        {
            get
            {
                return scheduler;
            }
        }

        /// <summary>
        /// Reads true only when the border is Visible, so a Hidden value set elsewhere reads as
        /// false; setting false collapses the border so it gives up its layout space.
        /// </summary>
        public bool IsShowDateNavigator
        {
            get
            {
                return this.borderDataNav.Visibility == Visibility.Visible;
            }
            set
            {
                if (value)
                {
                    this.borderDataNav.Visibility = Visibility.Visible;
                }
                else
                {
                    this.borderDataNav.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Builds a fixed palette of 24 colors; statuses walk it from the first entry and labels
        /// from the last, and both wrap around.
        /// </summary>
        private void InitListColors()
        {
            _listStatusColors = new List<Color>();
            _listStatusColors.Add(Colors.SkyBlue);
            _listStatusColors.Add(Colors.SteelBlue);
            _listStatusColors.Add(Colors.YellowGreen);
            _listStatusColors.Add(Colors.Coral);
            _listStatusColors.Add(Colors.DarkBlue);
            _listStatusColors.Add(Colors.DarkCyan);
            _listStatusColors.Add(Colors.Wheat);
            _listStatusColors.Add(Colors.DarkGreen);
            _listStatusColors.Add(Colors.DarkMagenta);
            _listStatusColors.Add(Colors.DarkRed);
            _listStatusColors.Add(Colors.DimGray);
            _listStatusColors.Add(Colors.LightGray);
            _listStatusColors.Add(Colors.LightGreen);
            _listStatusColors.Add(Colors.Magenta);
            _listStatusColors.Add(Colors.Maroon);
            _listStatusColors.Add(Colors.RosyBrown);
            _listStatusColors.Add(Colors.SaddleBrown);
            _listStatusColors.Add(Colors.SeaGreen);
            _listStatusColors.Add(Colors.Sienna);
            _listStatusColors.Add(Colors.Silver);
            _listStatusColors.Add(Colors.Snow);
            _listStatusColors.Add(Colors.Teal);
            _listStatusColors.Add(Colors.Yellow);
            _listStatusColors.Add(Colors.Beige);
        }

        void PopulateSchedulerViewList(SchedulerControl scheduler)
        {
            // Each of the five views pages resources three at a time.
            this.scheduler.DayView.ResourcesPerPage = 3;
            this.scheduler.WorkWeekView.ResourcesPerPage = 3;
            this.scheduler.WeekView.ResourcesPerPage = 3;
            this.scheduler.MonthView.ResourcesPerPage = 3;
            this.scheduler.TimelineView.ResourcesPerPage = 3;
        }

        void InitializeSchedulerProperties(SchedulerControl scheduler)
        {
            PopulateSchedulerViewList(scheduler);
            scheduler.ShowBorder = true;
            // The views open at the moment the control is constructed.
            scheduler.Start = DateTime.Now;
        }

        void InitCustomAppointmentStatuses(SchedulerStorage storage)
        {
            // BeginUpdate batches the clear and the add, and the finally block calls EndUpdate
            // even if an add throws, so the storage is not left in update mode.
            storage.BeginUpdate();
            try
            {
                AppointmentStatusCollection statuses = storage.AppointmentStorage.Statuses;
                statuses.Clear();
                // Leaves only the white Free status named None, which the public update method
                // also keeps as the first entry.
                statuses.Add(new AppointmentStatus(AppointmentStatusType.Free, Colors.White, "None", "None"));
            }
            finally
            {
                storage.EndUpdate();
            }
        }
        /// <summary>
        /// 创建存储器映射
        /// </summary>
        /// <param name="storage">存储器</param>
        void CreateStorageMappings(SchedulerStorage storage)
        {
            // The bound data sources must expose these member names: resources need Id, Caption,
            // Picture and Color, and appointments need StartTime, EndTime, Subject, Id and the
            // other fields mapped below.
            this.scheduler.Storage.ResourceStorage.Mappings.Caption = "Caption";
            this.scheduler.Storage.ResourceStorage.Mappings.Id = "Id";
            this.scheduler.Storage.ResourceStorage.Mappings.Image = "Picture";
            this.scheduler.Storage.ResourceStorage.Mappings.Color = "Color";
            this.scheduler.Storage.AppointmentStorage.Mappings.AllDay = "AllDay";
            this.scheduler.Storage.AppointmentStorage.Mappings.Description = "Description";
            this.scheduler.Storage.AppointmentStorage.Mappings.End = "EndTime";
            this.scheduler.Storage.AppointmentStorage.Mappings.Label = "Label";
            this.scheduler.Storage.AppointmentStorage.Mappings.RecurrenceInfo = "RecurrenceInfo";
            this.scheduler.Storage.AppointmentStorage.Mappings.ReminderInfo = "ReminderInfo";
            this.scheduler.Storage.AppointmentStorage.Mappings.ResourceId = "ResourceId";
            this.scheduler.Storage.AppointmentStorage.Mappings.Start = "StartTime";
            this.scheduler.Storage.AppointmentStorage.Mappings.Status = "Status";
            this.scheduler.Storage.AppointmentStorage.Mappings.Subject = "Subject";
            this.scheduler.Storage.AppointmentStorage.Mappings.Type = "Type";
            this.scheduler.Storage.AppointmentStorage.Mappings.AppointmentId = "Id";//不设置预约id，会影响整个数据绑定，导致不显示预约信息
        }

        void DataBind(SchedulerControl scheduler)
        {
            InitCustomAppointmentStatuses(scheduler.Storage);
            CreateStorageMappings(scheduler.Storage);
            scheduler.InitNewAppointment += new AppointmentEventHandler(OnSchedulerInitNewAppointment);
        }

        void OnSchedulerInitNewAppointment(object sender, AppointmentEventArgs e)
        {
            // Every newly created appointment gets status id 0; both status setup methods put the
            // white None status first in the collection.
            e.Appointment.StatusId = 0;
        }

        /// <summary>
        /// 填充资源数据和设备数据结构
        /// </summary>
        /// <param name="dsAppointmentStorage">设备信息</param>
        /// <param name="dsResourceStorage">资源信息</param>
        public void FillStorageData(object dsAppointmentStorage, object dsResourceStorage)
        {
            // Replaces both sources at once, while each of the two methods below replaces only
            // one.
            scheduler.Storage.AppointmentStorage.DataSource = dsAppointmentStorage;
            scheduler.Storage.ResourceStorage.DataSource = dsResourceStorage;
        }
        /// <summary>
        /// 填充资源设备信息
        /// </summary>
        /// <param name="dsResourceStorage"></param>
        public void FillResourceStorageData(object dsResourceStorage)
        {
            scheduler.Storage.ResourceStorage.DataSource = dsResourceStorage;
        }
        /// <summary>
        /// 填充设备
        /// </summary>
        /// <param name="dsAppointmentStorage"></param>
        public void FillAppointmentStorageData(object dsAppointmentStorage)
        {
            scheduler.Storage.AppointmentStorage.DataSource = dsAppointmentStorage;
        }
        /// <summary>
        /// 初始化预约里面的状态列表
        /// </summary>
        /// <param name="display"></param>
        public void UpdateCustomAppointmentStatuses(string[] display)
        {
            // A null or empty array returns early and leaves the current statuses untouched
            // instead of clearing them.
            if (display == null || display.Length == 0) return;
            scheduler.Storage.BeginUpdate();
            try
            {
                AppointmentStatusCollection statuses = scheduler.Storage.AppointmentStorage.Statuses;
                statuses.Clear();
                statuses.Add(new AppointmentStatus(AppointmentStatusType.Free, Colors.White, "None", "None"));
                int normalzeindex = 0;
                for (int k = 0; k < display.Length; k++)
                {
                    // Wraps to the first palette color after the last one; with 26 names, for
                    // example, names 25 and 26 reuse SkyBlue and SteelBlue.
                    if (normalzeindex >= _listStatusColors.Count)
                    {
                        normalzeindex = 0;
                    }
                    // Custom statuses follow the None entry, so the name at index k ends up at
                    // collection position k+1.
                    statuses.Add(new AppointmentStatus(AppointmentStatusType.Custom, _listStatusColors[normalzeindex], display[k]));
                    normalzeindex++;
                }
            }
            finally
            {
                scheduler.Storage.EndUpdate();
            }
        }

        /// <summary>
        /// 初始化预约里面的分类
        /// </summary>
        /// <param name="display"></param>
        public void UpdateCustomAppointmentLabels(string[] display)
        {
            // A null or empty array returns early and leaves the current labels untouched.
            if (display == null || display.Length == 0) return;
            scheduler.Storage.BeginUpdate();
            try
            {
                AppointmentLabelCollection labels = scheduler.Storage.AppointmentStorage.Labels;
                labels.Clear();
                // Label 0 is always a white None entry, placed ahead of the supplied names.
                labels.Add(new AppointmentLabel(Colors.White, "None"));
                // Labels take palette colors from the last one backwards: the first name gets
                // Beige, the 24th gets SkyBlue, and a 25th wraps back to Beige.
                int normalzeindex = _listStatusColors.Count - 1;
                for (int k = 0; k < display.Length; k++)
                {
                    if (normalzeindex < 0)
                    {
                        normalzeindex = _listStatusColors.Count - 1;
                    }
                    labels.Add(new AppointmentLabel(_listStatusColors[normalzeindex], display[k]));
                    normalzeindex--;
                }
            }
            finally
            {
                scheduler.Storage.EndUpdate();
            }
        }

    }
}
