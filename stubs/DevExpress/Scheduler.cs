// Stand-in for the DevExpress WPF scheduler (DevExpress.Xpf.Scheduler): SchedulerControl is a WPF Control holding its
// storage, views, options and events; the storages hold what is set on them. No scheduling logic is rebuilt.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml.Linq;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors.DateNavigator;
using DevExpress.XtraScheduler;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/scheduler", "DevExpress.Xpf.Scheduler")]

namespace DevExpress.Xpf.Scheduler
{
    public class SchedulerControl : Control
    {
        private SchedulerViewType _activeViewType;

        public SchedulerStorage Storage { get; } = new SchedulerStorage();
        public DayView DayView { get; } = new DayView();
        public SchedulerViewBase WorkWeekView { get; } = new SchedulerViewBase();
        public SchedulerViewBase WeekView { get; } = new SchedulerViewBase();
        public SchedulerViewBase MonthView { get; } = new SchedulerViewBase();
        public SchedulerViewBase TimelineView { get; } = new SchedulerViewBase();
        public WorkDaysCollection WorkDays { get; } = new WorkDaysCollection();
        public SchedulerOptionsView OptionsView { get; } = new SchedulerOptionsView();
        public SchedulerOptionsCustomization OptionsCustomization { get; } = new SchedulerOptionsCustomization();
        public bool ShowBorder { get; set; }
        public DateTime Start { get; set; }

        public SchedulerViewType ActiveViewType
        {
            get { return _activeViewType; }
            set
            {
                if (_activeViewType != value)
                {
                    _activeViewType = value;
                    ActiveViewChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Only raises RecurrenceFormShowing, with no Controller set and readOnly ignored, whereas
        /// DevExpress shows the recurrence form itself.
        /// </summary>
        public void ShowRecurrenceForm(UserControl parentForm, bool readOnly)
        {
            RecurrenceFormShowing?.Invoke(this, new RecurrenceFormEventArgs { ParentForm = parentForm });
        }

        public event AppointmentEventHandler InitNewAppointment;
        public event EventHandler<EditAppointmentFormEventArgs> EditAppointmentFormShowing;
        public event EventHandler<RecurrenceFormEventArgs> RecurrenceFormShowing;
        public event EventHandler<SchedulerMenuEventArgs> PopupMenuShowing;
        public event EventHandler ActiveViewChanged;
    }

    public class SchedulerViewBase
    {
        public int ResourcesPerPage { get; set; }
    }

    public class DayView : SchedulerViewBase
    {
        public TimeOfDayInterval VisibleTime { get; } = new TimeOfDayInterval();
    }

    public class WorkDaysCollection : List<WeekDays>
    {
        public void BeginUpdate() { }

        public void EndUpdate() { }
    }

    public class SchedulerOptionsView
    {
        public FirstDayOfWeek FirstDayOfWeek { get; set; }
    }

    public class SchedulerOptionsCustomization
    {
        public UsedAppointmentType AllowAppointmentDrag { get; set; }
        public UsedAppointmentType AllowAppointmentEdit { get; set; }
    }

    public class SchedulerStorage
    {
        public AppointmentStorage AppointmentStorage { get; } = new AppointmentStorage();
        public ResourceStorage ResourceStorage { get; } = new ResourceStorage();

        public bool ResourceSharing
        {
            get { return AppointmentStorage.ResourceSharing; }
        }

        /// <summary>
        /// Nothing in this stub raises these three events, unlike DevExpress, which raises them
        /// when appointments are changed, added or deleted.
        /// </summary>
        public event EventHandler<PersistentObjectsEventArgs> AppointmentsChanged;
        public event EventHandler<PersistentObjectsEventArgs> AppointmentsInserted;
        public event EventHandler<PersistentObjectsEventArgs> AppointmentsDeleted;

        /// <summary>
        /// BeginUpdate, EndUpdate and RefreshData do nothing in this stub, while in DevExpress they
        /// batch changes and reload from the data source.
        /// </summary>
        public void BeginUpdate() { }

        public void EndUpdate() { }

        public void RefreshData() { }

        public void SetAppointmentId(Appointment appointment, object id)
        {
            appointment.Id = id;
        }

        public SchedulerStorage GetCoreStorage()
        {
            return this;
        }
    }

    public class AppointmentStorage
    {
        public AppointmentCollection Items { get; } = new AppointmentCollection();
        public AppointmentMappingInfo Mappings { get; } = new AppointmentMappingInfo();
        public Collection<SchedulerCustomFieldMapping> CustomFieldMappings { get; } = new Collection<SchedulerCustomFieldMapping>();
        public AppointmentStatusCollection Statuses { get; } = new AppointmentStatusCollection();
        public AppointmentLabelCollection Labels { get; } = new AppointmentLabelCollection();
        /// <summary>
        /// DataSource is only stored here, and setting it fills no Items, unlike DevExpress, which
        /// loads appointments from the bound source through the mappings.
        /// </summary>
        public object DataSource { get; set; }
        public bool ResourceSharing { get; set; }

        public int Count
        {
            get { return Items.Count; }
        }

        public bool IsNewAppointment(Appointment appointment)
        {
            return !Items.Contains(appointment);
        }

        public void CreateCustomFields(Appointment appointment)
        {
            foreach (SchedulerCustomFieldMapping mapping in CustomFieldMappings)
            {
                appointment.SetValue(this, mapping.Name, null);
            }
        }

        /// <summary>
        /// Writes only Subject, Description, Start and End, and LoadFromXml reads back only these,
        /// so ids, resources and custom fields are lost on a round trip. DevExpress saves all
        /// appointment fields.
        /// </summary>
        public void SaveToXml(Stream stream)
        {
            new XElement("Appointments", Items.Select(x => new XElement("Appointment",
                new XAttribute("Subject", x.Subject ?? ""), new XAttribute("Description", x.Description ?? ""),
                new XAttribute("Start", x.Start), new XAttribute("End", x.End)))).Save(stream);
        }

        public void LoadFromXml(Stream stream)
        {
            Items.Clear();
            foreach (XElement x in XElement.Load(stream).Elements("Appointment"))
            {
                Items.Add(new Appointment
                {
                    Subject = (string)x.Attribute("Subject"),
                    Description = (string)x.Attribute("Description"),
                    Start = (DateTime)x.Attribute("Start"),
                    End = (DateTime)x.Attribute("End")
                });
            }
        }
    }

    public class ResourceStorage
    {
        public List<Resource> Items { get; } = new List<Resource>();
        public ResourceMappingInfo Mappings { get; } = new ResourceMappingInfo();
        public object DataSource { get; set; }

        public Resource GetResourceById(object id)
        {
            return Items.FirstOrDefault(x => Equals(x.Id, id)) ?? Resource.Empty;
        }
    }

    public class AppointmentMappingInfo
    {
        public string AppointmentId { get; set; }
        public string AllDay { get; set; }
        public string Description { get; set; }
        public string End { get; set; }
        public string Label { get; set; }
        public string RecurrenceInfo { get; set; }
        public string ReminderInfo { get; set; }
        public string ResourceId { get; set; }
        public string Start { get; set; }
        public string Status { get; set; }
        public string Subject { get; set; }
        public string Type { get; set; }
    }

    public class ResourceMappingInfo
    {
        public string Caption { get; set; }
        public string Id { get; set; }
        public string Image { get; set; }
        public string Color { get; set; }
    }

    public class SchedulerCustomFieldMapping
    {
        public SchedulerCustomFieldMapping(string name, string member)
        {
            Name = name;
            Member = member;
        }

        public string Name { get; private set; }
        public string Member { get; private set; }
    }

    public class AppointmentStatus
    {
        public AppointmentStatus(AppointmentStatusType type, Color color, string displayName, string menuCaption = null)
        {
            Type = type;
            Color = color;
            DisplayName = displayName;
            MenuCaption = menuCaption ?? displayName;
        }

        public AppointmentStatusType Type { get; private set; }
        public Color Color { get; private set; }
        public string DisplayName { get; private set; }
        public string MenuCaption { get; private set; }
    }

    public class AppointmentStatusCollection : List<AppointmentStatus> { }

    public class AppointmentLabel
    {
        public AppointmentLabel(Color color, string displayName)
        {
            Color = color;
            DisplayName = displayName;
        }

        public Color Color { get; private set; }
        public string DisplayName { get; private set; }
    }

    public class AppointmentLabelCollection : List<AppointmentLabel> { }

    /// <summary>The edit form's working copy of an appointment; ApplyChanges writes it back.</summary>
    public class AppointmentFormController
    {
        private readonly Appointment _appointment;

        public AppointmentFormController(SchedulerControl control, Appointment appointment)
        {
            _appointment = appointment;
            Subject = appointment.Subject;
            Description = appointment.Description;
            Start = appointment.Start;
            End = appointment.End;
        }

        public string Subject { get; set; }
        public string Description { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }

        public void ApplyChanges()
        {
            _appointment.Subject = Subject;
            _appointment.Description = Description;
            _appointment.Start = Start;
            _appointment.End = End;
        }
    }

    public class EditAppointmentFormEventArgs : CancelEventArgs
    {
        public Appointment Appointment { get; set; }
        public FrameworkElement Form { get; set; }
        public bool AllowResize { get; set; }
    }

    public class RecurrenceFormEventArgs : EventArgs
    {
        public FrameworkElement ParentForm { get; set; }
        public AppointmentFormController Controller { get; set; }
    }

    public class SchedulerMenuEventArgs : EventArgs
    {
        public PopupMenu Menu { get; set; }
    }

    public class SchedulerDateNavigatorStyleSettings : DateNavigatorStyleSettings
    {
        public SchedulerControl SchedulerControl { get; set; }
    }
}
