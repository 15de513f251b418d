// Stand-in for DevExpress.Utils: DefaultBoolean, and the NotificationCollection<T> that SchedulerXmlHelper writes
// with XmlSerializer (a plain collection, so it is written and read under the same root as any list of T).
using System.Collections;
using System.Collections.ObjectModel;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }

    public class NotificationCollection<T> : Collection<T>
    {
        public void AddRange(ICollection items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }
    }
}
