/*
 * Checks SchedulerXmlHelper and SchedulerBindingList against fixed inputs. Event items must
 * survive a trip through a Base64 XML string and through an XML file, and a rewritten file must
 * hold only the latest items. Empty, missing or non-XML input must load as an empty list. Other
 * tests build event items from server JSON and from appointments, checking the defaults for absent
 * fields, the name of the empty resource and where a pattern id comes from; the last ones show
 * lookups match on Id alone and adding raises ListChanged.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraScheduler;
using Kingdee.BOS.XPF.K3.Component.Ctrl.KDScheduler;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Kingdee.BOS.XPF.K3.Component.Tests
{
    public class SchedulerTests
    {
        /// <summary>
        /// A fixed time keeps the expected strings stable; the JSON test expects "2026-12-01 09:00"
        /// to parse to this value.
        /// </summary>
        private static readonly DateTime Nine = new DateTime(2026, 12, 1, 9, 0, 0);
        /// <summary>
        /// The DevExpress id of the empty resource; an appointment using it must come out with the
        /// name "_empty".
        /// </summary>
        private static readonly object EmptyResourceId = DevExpress.XtraScheduler.Resource.Empty.Id;

        /// <summary>
        /// Reduces an item to its id, subject, round-trip start and end, and resource, so lists
        /// compare as strings; the round trips check no other fields.
        /// </summary>
        private static string Describe(SchedulerEventItem x)
        {
            return string.Join("|", x.Id, x.Subject, x.StartTime.ToString("o"), x.EndTime.ToString("o"), x.ResourceId);
        }

        [Fact]
        public void EventItemsRoundTripThroughBase64AndFileXml()
        {
            var items = new SchedulerBindingList<SchedulerEventItem>();
            items.Add(new SchedulerEventItem { Id = 1, Subject = "Visit", StartTime = Nine, EndTime = Nine.AddHours(1), ResourceId = "r1" });
            items.Add(new SchedulerEventItem { Id = 2, Subject = "Call", StartTime = Nine.AddDays(1), EndTime = Nine.AddDays(1).AddMinutes(30), ResourceId = "_empty" });
            // GetTempFileName creates an empty file, so the write below goes over a file that
            // already exists.
            string file = Path.GetTempFileName();

            var fromBase64 = SchedulerXmlHelper.LoadFromXml<SchedulerEventItem>(SchedulerXmlHelper.GetEventItemXmlCoreBase64<SchedulerEventItem>(items));
            SchedulerXmlHelper.WriteEventItemToXmlCore<SchedulerEventItem>(items, file);
            var fromFile = SchedulerXmlHelper.LoadFromXmlByFilePath<SchedulerEventItem>(file);

            // Both loads must give the same items in the same order as the source list.
            Assert.Equal(items.List.Select(Describe), fromBase64.List.Select(Describe));
            Assert.Equal(items.List.Select(Describe), fromFile.List.Select(Describe));

            // Mapped appointments go to a file that isn't there yet, then over it with fewer.
            var appointments = new NotificationCollection<Appointment>();
            appointments.Add(new Appointment { Id = 1, Subject = "Visit", Start = Nine, End = Nine.AddHours(1), ResourceId = "r1" });
            appointments.Add(new Appointment { Id = 2, Subject = "Call", Start = Nine, End = Nine.AddHours(1), ResourceId = "r2" });
            string mapped = file + ".mapped";
            SchedulerXmlHelper.WriteToXmlCore<SchedulerEventItem, Appointment>(appointments, mapped, SchedulerXmlHelper.CreateEventItemFromAppointment);
            appointments.RemoveAt(1);
            // Only id 1 is left after RemoveAt; the load below shows this second write replaces
            // the file's items rather than adding to them.
            SchedulerXmlHelper.WriteToXmlCore<SchedulerEventItem, Appointment>(appointments, mapped, SchedulerXmlHelper.CreateEventItemFromAppointment);

            Assert.Equal(new[] { 1 }, SchedulerXmlHelper.LoadFromXmlByFilePath<SchedulerEventItem>(mapped).List.Select(x => x.Id));
        }

        [Fact]
        public void NoValueOrUnreadableFileGivesNoEvents()
        {
            // A real file whose text is not XML; its name plus ".missing" gives a path that does
            // not exist.
            string notXml = Path.GetTempFileName();
            File.WriteAllText(notXml, "not xml");

            // Each input must yield an empty list, not null and not an exception.
            Assert.Empty(SchedulerXmlHelper.LoadFromXml<SchedulerEventItem>(""));
            Assert.Empty(SchedulerXmlHelper.LoadFromXmlByFilePath<SchedulerEventItem>(notXml + ".missing"));
            Assert.Empty(SchedulerXmlHelper.LoadFromXmlByFilePath<SchedulerEventItem>(notXml));
        }

        [Fact]
        public void EventItemFromServerJsonTakesFieldsOrDefaults()
        {
            // Keys are lower-case, "starttime" must parse to Nine, and duration is in ticks, so
            // 600000000 is 60 seconds.
            var item = SchedulerXmlHelper.CreateEventItemFromJObect(JObject.Parse(
                "{\"id\":7,\"subject\":\"Visit\",\"starttime\":\"2026-12-01 09:00\",\"resourceid\":\"r1\",\"status\":2,\"patterid\":3,\"duration\":600000000}"));
            // With only an id, the resource becomes "_empty", status 0, pattern id -1 and duration
            // 30 minutes, which is 18000000000 ticks.
            var idOnly = SchedulerXmlHelper.CreateEventItemFromJObect(JObject.Parse("{\"id\":8}"));

            Assert.Equal("7|Visit|" + Nine.ToString("o") + "|r1|2|3|600000000",
                string.Join("|", item.Id, item.Subject, item.StartTime.ToString("o"), item.ResourceId, item.Status, item.PatternEventItemId, item.Duration));
            Assert.Equal("8|_empty|0|-1|" + TimeSpan.FromMinutes(30).Ticks,
                string.Join("|", idOnly.Id, idOnly.ResourceId, idOnly.Status, idOnly.PatternEventItemId, idOnly.Duration));
            // A null JObject gives a null item rather than throwing.
            Assert.Null(SchedulerXmlHelper.CreateEventItemFromJObect(null));
        }

        [Fact]
        public void EventItemFromAppointmentNamesTheEmptyResourceAndMissingInfo()
        {
            var appointment = new Appointment { Id = 5, Subject = "Visit", Start = Nine, End = Nine.AddHours(1), ResourceId = EmptyResourceId };
            // Every id in ResourceIds is named, the empty one included, and they are joined with
            // commas as "r1,_empty".
            appointment.ResourceIds.Add("r1");
            appointment.ResourceIds.Add(EmptyResourceId);

            var item = SchedulerXmlHelper.CreateEventItemFromAppointment(appointment);

            // Reminder and recurrence info come out empty when the appointment has none, and the
            // pattern id is -1 without a pattern. Duration equals End minus Start here: one hour,
            // 36000000000 ticks.
            Assert.Equal("5|_empty|r1,_empty|||-1|" + TimeSpan.FromHours(1).Ticks,
                string.Join("|", item.Id, item.ResourceId, item.ResourceIds, item.ReminderInfo, item.RecurrenceInfo, item.PatternEventItemId, item.Duration));
        }

        [Fact]
        public void OccurrenceTakesItsPatternsId()
        {
            var pattern = new Appointment { Id = 3, Type = AppointmentType.Pattern };
            // A changed occurrence takes PatternEventItemId from the Id of its RecurrencePattern,
            // 3 here.
            var occurrence = new Appointment { Id = 4, Type = AppointmentType.ChangedOccurrence, RecurrencePattern = pattern };
            var patternWithoutId = new Appointment { Type = AppointmentType.Pattern };

            Assert.Equal(3, SchedulerXmlHelper.CreateEventItemFromAppointment(occurrence).PatternEventItemId);
            // A pattern with no Id set gives -1, the same value as an appointment without a
            // pattern.
            Assert.Equal(-1, SchedulerXmlHelper.GetPatternId(new Appointment { RecurrencePattern = patternWithoutId }));
        }

        [Fact]
        public void ResourcesWithOneIdAreOneResource()
        {
            var resources = new SchedulerBindingList<SchedulerResourceItem>();
            resources.Add(new SchedulerResourceItem { Id = "r1", Caption = "Room 1" });

            // IndexOf matches on Id alone: a different caption still finds index 0, while the same
            // caption under another Id gives -1.
            Assert.Equal(0, resources.IndexOf(new SchedulerResourceItem { Id = "r1", Caption = "Room one" }));
            Assert.Equal(-1, resources.IndexOf(new SchedulerResourceItem { Id = "r2", Caption = "Room 1" }));
        }

        [Fact]
        public void AddingAnItemRaisesListChanged()
        {
            var list = new SchedulerBindingList<SchedulerResourceItem>();
            ListChangedEventArgs raised = null;
            // The handler keeps the last event's arguments; if no event is raised, raised stays
            // null and the assert below throws.
            list.ListChanged += (sender, e) => raised = e;

            list.Add(new SchedulerResourceItem { Id = "r1" });

            Assert.Equal(ListChangedType.ItemAdded, raised.ListChangedType);
        }
    }
}
