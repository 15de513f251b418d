// Stand-in for DevExpress.XtraScheduler's data types: plain .NET classes that hold the values set on them (no WPF),
// so that SchedulerXmlHelper's conversions run anywhere. No scheduling logic is rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler
{
    public enum AppointmentType
    {
        Normal,
        Pattern,
        Occurrence,
        ChangedOccurrence,
        DeletedOccurrence
    }

    public enum WeekDays
    {
        /// <summary>
        /// This stub lacks the combined WeekDays members of DevExpress: WorkDays, WeekendDays and
        /// EveryDay.
        /// </summary>
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64
    }

    public enum SchedulerViewType
    {
        Day,
        WorkWeek,
        Week,
        Month,
        Timeline
    }

    public enum FirstDayOfWeek
    {
        System,
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday
    }

    public enum UsedAppointmentType
    {
        All,
        None
    }

    public enum DateSavingType
    {
        LocalTime,
        Utc
    }

    public enum AppointmentStatusType
    {
        /// <summary>
        /// This stub has only Free and Custom, while DevExpress also defines Tentative, Busy,
        /// OutOfOffice and WorkingElsewhere.
        /// </summary>
        Free,
        Custom
    }

    public class PersistentObject
    {
        public List<CustomField> CustomFields { get; } = new List<CustomField>();

        public void SetValue(object storage, string columnName, object value)
        {
            CustomField field = CustomFields.Find(x => x.Name == columnName);
            if (field == null)
            {
                CustomFields.Add(new CustomField(columnName, value));
            }
            else
            {
                field.Value = value;
            }
        }
    }

    public class Appointment : PersistentObject
    {
        private readonly List<Appointment> _exceptions = new List<Appointment>();

        public object Id { get; set; }
        public AppointmentType Type { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool AllDay { get; set; }
        public int LabelId { get; set; }
        public int StatusId { get; set; }
        public object ResourceId { get; set; } = Resource.Empty.Id;
        public List<object> ResourceIds { get; } = new List<object>();
        public Reminder Reminder { get; set; }
        public RecurrenceInfo RecurrenceInfo { get; set; }
        public Appointment RecurrencePattern { get; set; }
        public int RecurrenceIndex { get; set; }

        public TimeSpan Duration
        {
            get { return End - Start; }
        }

        public bool IsBase
        {
            get { return Type == AppointmentType.Normal || Type == AppointmentType.Pattern; }
        }

        public bool IsOccurrence
        {
            get { return !IsBase; }
        }

        public bool IsException
        {
            get { return Type == AppointmentType.ChangedOccurrence || Type == AppointmentType.DeletedOccurrence; }
        }

        public bool HasExceptions
        {
            get { return _exceptions.Count > 0; }
        }

        /// <summary>The changed and deleted occurrences of a pattern; the list is the appointment's own.</summary>
        public List<Appointment> GetExceptions()
        {
            return _exceptions;
        }
    }

    public class AppointmentCollection : NotificationCollection<Appointment> { }

    public class Resource
    {
        public static readonly Resource Empty = new Resource(new EmptyResource());

        public Resource(object id)
        {
            Id = id;
        }

        public object Id { get; private set; }
    }

    public class Reminder
    {
        public TimeSpan TimeBeforeStart { get; set; }
    }

    public class RecurrenceInfo
    {
        public object Id { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Writes only the Id, unlike DevExpress, whose RecurrenceInfo.ToXml also writes the
        /// recurrence rule: its type, range, periodicity, start and end.
        /// </summary>
        public string ToXml()
        {
            return new XElement("RecurrenceInfo", new XAttribute("Id", Id)).ToString(SaveOptions.DisableFormatting);
        }
    }

    public class TimeOfDayInterval
    {
        public TimeSpan Start { get; set; }
        public TimeSpan End { get; set; } = TimeSpan.FromDays(1);
    }

    public delegate void AppointmentEventHandler(object sender, AppointmentEventArgs e);

    public class AppointmentEventArgs : EventArgs
    {
        public AppointmentEventArgs(Appointment appointment)
        {
            Appointment = appointment;
        }

        public Appointment Appointment { get; private set; }
    }

    public class PersistentObjectsEventArgs : EventArgs
    {
        public PersistentObjectsEventArgs(IList objects)
        {
            Objects = objects;
        }

        public IList Objects { get; private set; }
    }
}

namespace DevExpress.XtraScheduler.Native
{
    /// <summary>The id of the empty resource; its type name stands in joined resource ids.</summary>
    public class EmptyResource { }

    public class CustomField
    {
        public CustomField(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; set; }
    }
}

namespace DevExpress.XtraScheduler.Xml
{
    public class ReminderXmlPersistenceHelper
    {
        private readonly Reminder _reminder;

        /// <summary>The reminder holds a time span only, so the date saving type changes nothing here.</summary>
        public ReminderXmlPersistenceHelper(Reminder reminder, DateSavingType dateSavingType)
        {
            _reminder = reminder;
        }

        public string ToXml()
        {
            return new XElement("Reminder", new XAttribute("TimeBeforeStart", _reminder.TimeBeforeStart)).ToString(SaveOptions.DisableFormatting);
        }
    }

    public class PatternReference
    {
        public PatternReference(object recurrenceId, int recurrenceIndex)
        {
            RecurrenceId = recurrenceId;
            RecurrenceIndex = recurrenceIndex;
        }

        public object RecurrenceId { get; private set; }
        public int RecurrenceIndex { get; private set; }
    }

    public class PatternReferenceContextElement
    {
        private readonly PatternReference _reference;

        public PatternReferenceContextElement(PatternReference reference)
        {
            _reference = reference;
        }

        public string ValueToString()
        {
            return new XElement("RecurrenceInfo", new XAttribute("Id", _reference.RecurrenceId), new XAttribute("Index", _reference.RecurrenceIndex)).ToString(SaveOptions.DisableFormatting);
        }
    }
}
