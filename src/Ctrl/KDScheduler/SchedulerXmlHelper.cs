/*
 * Moves DevExpress scheduler appointments between the appointment storage, XML, Base64 text, JSON
 * and SchedulerEventItem objects. SaveSchedulerStorageToXml and LoadSchedulerStorageFormXml form a
 * round trip of the whole appointment storage through Base64-encoded XML.
 * CreateEventItemFromAppointment and CreateEventItemFromJObect build event items with matching
 * placeholders: -1 ids, the "_empty" resource and durations in ticks. The generic load and write
 * methods serialize item lists with XmlSerializer. Several methods share one fixed bindsource.xml
 * file in the user's Templates folder and recreate it on each call, so concurrent calls overwrite
 * each other's data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduler;
using DevExpress.XtraScheduler.Native;
using DevExpress.Utils;
using System.Collections;
using DevExpress.XtraScheduler.Xml;
using Kingdee.BOS.Client.Core;
using Kingdee.BOS;
using Newtonsoft.Json.Linq;


namespace Kingdee.BOS.XPF.K3.Component.Ctrl.KDScheduler
{
    /// <summary>
    /// 负责序列化操作
    /// </summary>
    public class SchedulerXmlHelper
    {
        /// <summary>
        /// Mapping callback that WriteToXmlCore uses to turn each source item into the type that is
        /// serialized.
        /// </summary>
        public delegate T MapperHandler<T, U>(U u);

        /// <summary>
        /// 默认的事件间隔是30分钟
        /// </summary>
        private static TimeSpan _defaultduration = new TimeSpan(0, 30, 0);
        /// <summary>
        /// Static and process-wide: changing it alters the duration of every JSON item parsed
        /// afterwards without a duration field.
        /// </summary>
        public static TimeSpan DefalutDuration
        {
            get { return SchedulerXmlHelper._defaultduration; }
            set { SchedulerXmlHelper._defaultduration = value; }
        }

        /// <summary>
        /// 保存日历实体数据
        /// </summary>
        /// <param name="storage"></param>
        /// <returns></returns>
        public static string SaveSchedulerStorageToXml(SchedulerStorage storage)
        {
            
            string bindSourceBase64 = string.Empty;
            // An empty storage gives an empty string and leaves any earlier temporary file
            // untouched.
            if (storage.AppointmentStorage.Count > 0)
            {
                // Uses the shared temporary file, deleting it first so no earlier content from
                // this or another method remains.
                string filepath = Environment.GetFolderPath(Environment.SpecialFolder.Templates) + "\\bindsource.xml";
                if (File.Exists(filepath))
                {
                    File.Delete(filepath);
                }
                FileStream fileStream = File.Create(filepath);
                storage.AppointmentStorage.SaveToXml(fileStream);
                if (fileStream != null)
                {
                    fileStream.Close();
                }

                // The file is closed before it is read back, so the XML is complete; the file
                // stays on disk afterwards.
                bindSourceBase64 = File.ReadAllBytes(filepath).ToBase64();
            }

            return bindSourceBase64;
        }

        /// <summary>
        /// 加载保存的日历实体信息
        /// </summary>
        /// <param name="storage"></param>
        /// <param name="base64"></param>
        public static void LoadSchedulerStorageFormXml(SchedulerStorage storage, string base64)
        {
            // Blank input leaves the storage unchanged.
            if (string.IsNullOrWhiteSpace(base64))
            {
                return;
            }

            Byte[] btArray = base64.Base64ToBytes();
           
            using (System.IO.Stream memStream = new System.IO.MemoryStream(btArray))
            {
                // Loads the XML from the decoded bytes, the inverse of SaveSchedulerStorageToXml.
                storage.AppointmentStorage.LoadFromXml(memStream);
                memStream.Close();
            }
        }

        /// <summary>
        /// 将 appointment 对象转换为 EventItem 对象
        /// </summary>
        /// <param name="appointment"></param>
        /// <returns></returns>
        public static SchedulerEventItem CreateEventItemFromAppointment(Appointment appointment)
        {
            SchedulerEventItem eventItem = new SchedulerEventItem();
            // Reminder and recurrence data are kept as XML strings; when absent they become empty
            // strings, not null.
            if (appointment.Reminder != null)
            {
                eventItem.ReminderInfo = CreateReminderString(appointment);
            }
            else
            {
                eventItem.ReminderInfo = string.Empty;
            }
            eventItem.Description = appointment.Description;
            eventItem.AllDay = appointment.AllDay;
            eventItem.EndTime = appointment.End;
            eventItem.Label = appointment.LabelId;
            if (appointment.RecurrenceInfo != null)
            {
                eventItem.RecurrenceInfo = appointment.RecurrenceInfo.ToXml();
            }
            else
            {
                eventItem.RecurrenceInfo = string.Empty;
            }
            // An appointment without a resource carries an EmptyResource object, which is stored
            // as the "_empty" token, also the JSON default in CreateEventItemFromJObect.
            if (appointment.ResourceId is EmptyResource)
            {
                eventItem.ResourceId = "_empty";
            }
            else
            {
                eventItem.ResourceId = appointment.ResourceId;
            }

            eventItem.StartTime = appointment.Start;
            eventItem.Status = appointment.StatusId;
            eventItem.Subject = appointment.Subject;
            // An appointment with no Id maps to -1, the same value a missing JSON id gets.
            eventItem.Id = appointment.Id == null ? -1 : (int)appointment.Id;
            eventItem.Type = (int)appointment.Type;
            eventItem.PatternEventItemId = GetPatternId(appointment);
            // Duration is kept in ticks; for example, 30 minutes is 18,000,000,000.
            eventItem.Duration = appointment.Duration.Ticks;
            if (appointment.ResourceIds.Count > 0)
            {
                // Ids are joined with commas, and the EmptyResource type name is replaced in the
                // joined text; e.g. "DevExpress.XtraScheduler.Native.EmptyResource,5" becomes
                // "_empty,5".
                eventItem.ResourceIds = string.Join(",", appointment.ResourceIds.ToArray());
                eventItem.ResourceIds = eventItem.ResourceIds.Replace("DevExpress.XtraScheduler.Native.EmptyResource", "_empty");
 
            }
            else
            {
                eventItem.ResourceIds = string.Empty;
            }
            return eventItem;
        }

        /// <summary>
        /// 将 JSON 对象转换为 EventItem 对象
        /// </summary>
        /// <param name="jvalue"></param>
        /// <returns></returns>
        public static SchedulerEventItem CreateEventItemFromJObect(JObject jvalue)
        {
            if (jvalue == null) return null;

            // A null object gives null. JSON keys are lower-case; missing times pass null to
            // Convert.ToDateTime, which gives DateTime.MinValue, and a missing duration takes
            // DefalutDuration as it is at the time of the call.
            return new SchedulerEventItem()
            {
                Type = JsonUtils.GetValue<int>(jvalue, "type", 0),
                StartTime = Convert.ToDateTime(JsonUtils.GetValue<string>(jvalue, "starttime", null)),
                EndTime = Convert.ToDateTime(JsonUtils.GetValue<string>(jvalue, "endtime", null)),
                Description = JsonUtils.GetValue<string>(jvalue, "description", string.Empty),
                AllDay = JsonUtils.GetValue<bool>(jvalue, "allday", false),
                Label = JsonUtils.GetValue<int>(jvalue, "label", 0),
                ResourceId = JsonUtils.GetValue<string>(jvalue, "resourceid", "_empty"),
                Status = JsonUtils.GetValue<int>(jvalue, "status", 0),
                Subject = JsonUtils.GetValue<string>(jvalue, "subject", string.Empty),
                RecurrenceInfo = JsonUtils.GetValue<string>(jvalue, "recurrenceinfo", string.Empty),
                ReminderInfo = JsonUtils.GetValue<string>(jvalue, "reminderinfo", string.Empty),
                Id = JsonUtils.GetValue<int>(jvalue, "id", -1),
                PatternEventItemId = JsonUtils.GetValue<int>(jvalue, "patterid", -1),
                ResourceIds = JsonUtils.GetValue<string>(jvalue, "resourceids", string.Empty),
                Duration = JsonUtils.GetValue<long>(jvalue, "duration", SchedulerXmlHelper.DefalutDuration.Ticks)
            };
        }

        /// <summary>
        /// 返回 appointment 中的模板ID
        /// </summary>
        /// <param name="appointment"></param>
        /// <returns></returns>
        public static int GetPatternId(Appointment appointment)
        {
            // Follows RecurrencePattern links until one of type Pattern is found; e.g. an
            // occurrence whose pattern has Id 7 returns 7, while no pattern, or a pattern without
            // an Id, returns -1.
            Appointment recurrencePattern = appointment.RecurrencePattern;
            if (recurrencePattern != null)
            {
                if (recurrencePattern.Type == AppointmentType.Pattern)
                {
                    if (recurrencePattern.Id != null)
                    {
                        // Convert.ToInt32 throws if the stored Id cannot be converted to an
                        // integer.
                        return Convert.ToInt32(recurrencePattern.Id);
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return GetPatternId(recurrencePattern);
                }
            }

            return -1;
        }

        /// <summary>
        /// 将提醒转换为xml 
        /// </summary>
        /// <param name="appointment"></param>
        /// <returns></returns>
        public static string CreateReminderString(Appointment appointment)
        {
            // Requires a non-null Reminder, which CreateEventItemFromAppointment checks before
            // calling; times are written as local time.
            ReminderXmlPersistenceHelper helper = new ReminderXmlPersistenceHelper(appointment.Reminder, DateSavingType.LocalTime);
            return helper.ToXml();
        }

        /// <summary>
        ///  从Xml中转换为 SchedulerBindingList 对象
        /// </summary>
        /// <param name="fileBase64"></param>
        /// <returns></returns>
        public static SchedulerBindingList<T> LoadFromXml<T>(string fileBase64) where T : new()
        {
            SchedulerBindingList<T> retVal = new SchedulerBindingList<T>();
            // Blank input gives an empty list; malformed XML is not caught, so the XmlSerializer
            // exception reaches the caller.
            if (string.IsNullOrWhiteSpace(fileBase64)) return retVal;

            Byte[] btArray = fileBase64.Base64ToBytes();
           
            using (System.IO.Stream memStream = new System.IO.MemoryStream(btArray))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SchedulerBindingList<T>));
                retVal = (SchedulerBindingList<T>)serializer.Deserialize(memStream);
                memStream.Close();
            }

            return retVal;
        }

        public static SchedulerBindingList<T> LoadFromXmlByFilePath<T>(string filepath) where T : new()
        {
            SchedulerBindingList<T> retVal = new SchedulerBindingList<T>();
            try
            {
                // A missing file, or any failure while reading or deserializing, gives an empty
                // list instead of an exception.
                if (File.Exists(filepath) == false) return retVal;
               
                Byte[] btArray =  File.ReadAllBytes(filepath);
                using (Stream memStream = new MemoryStream(btArray))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(SchedulerBindingList<T>));
                    retVal = (SchedulerBindingList<T>)serializer.Deserialize(memStream);
                    memStream.Close();
                }
            }
            catch
            {
                retVal = new SchedulerBindingList<T>();
            }

            return retVal;
        }

        public static void WriteToXmlCore<T, U>(NotificationCollection<U> sourceCollection, string fileName, MapperHandler<T, U> map)
        {

            // FileMode.Create replaces an existing file, and every item passes through map first,
            // so the file holds T items, not U.
            using (FileStream fStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                NotificationCollection<T> collection = new NotificationCollection<T>();
                foreach (U data in sourceCollection)
                {
                    collection.Add(map(data));
                }

                XmlSerializer serializer = new XmlSerializer(typeof(NotificationCollection<T>));
                serializer.Serialize(fStream, collection);
                fStream.Close();
            }
        }

        public static void WriteEventItemToXmlCore<T>(CollectionBase bindSource, string fileName)
        {
            // Null or empty input writes nothing and keeps any existing file.
            if (bindSource == null || bindSource.Count == 0) return;

            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            FileStream fStream = File.Create(fileName);

            NotificationCollection<T> collection = new NotificationCollection<T>();
            // The items are copied into a NotificationCollection<T> because the serializer is
            // built for that type.
            collection.AddRange(bindSource);
            XmlSerializer serializer = new XmlSerializer(typeof(NotificationCollection<T>));
            serializer.Serialize(fStream, collection);
            fStream.Close();
        }

        public static Stream WriteEventItemToXmlCore<T>(CollectionBase bindSource)
        {
            // Null or empty input returns null without touching the shared file.
            if (bindSource == null || bindSource.Count == 0) return null;

            string bindSourceStr = Environment.GetFolderPath(Environment.SpecialFolder.Templates) + "\\bindsource.xml";
            if (File.Exists(bindSourceStr))
            {
                File.Delete(bindSourceStr);
            }
            FileStream fStream = File.Create(bindSourceStr);

            NotificationCollection<T> collection = new NotificationCollection<T>();
            collection.AddRange(bindSource);
            XmlSerializer serializer = new XmlSerializer(typeof(NotificationCollection<T>));
            serializer.Serialize(fStream, collection);
            fStream.Close();

            // Returns a new read stream on the file just written; the caller must close it, as
            // GetEventItemXmlCoreBase64 does.
            return File.OpenRead(bindSourceStr);
        }

        public static string GetEventItemXmlCoreBase64<T>(CollectionBase bindSource)
        {
            string bindSourceBase64 = string.Empty;
            // Writes the shared file and keeps a read stream open on it until the finally block.
            Stream fileStream = WriteEventItemToXmlCore<T>(bindSource);
            if (fileStream == null) return bindSourceBase64;

            try
            {
                string bindSourceStr = Environment.GetFolderPath(Environment.SpecialFolder.Templates) + "\\bindsource.xml";
                // Reads the file directly while it exists; the open stream is read only as a
                // fallback when the file is gone.
                if (System.IO.File.Exists(bindSourceStr))
                {
                    bindSourceBase64 = File.ReadAllBytes(bindSourceStr).ToBase64();
                }
                else
                {
                    bindSourceBase64 = SchedulerXmlHelper.ConvertStreamToBase64(fileStream);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Any exception above leaves the result as an empty string; the stream is closed
                // in every case.
                fileStream.Close();
            }
            return bindSourceBase64;
        }
       
        private static string ConvertStreamToBase64(System.IO.Stream stream)
        {
            if (stream == null)
            {
                return "";
            }
            // The buffer is sized from Length, so the stream must be seekable and positioned at
            // its start.
            byte[] buffer = new byte[stream.Length];
            int read = stream.Read(buffer, 0, buffer.Length);
            int offset = read;
            // Read may return fewer bytes than asked, so it repeats at the running offset while
            // the last call returned a non-zero count smaller than the buffer.
            while ((read > 0) && (read < buffer.Length))
            {
                read = stream.Read(buffer, offset, buffer.Length - offset);
                offset += read;
            }
            return buffer.ToBase64();
        }
    }
}
