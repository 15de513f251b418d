/*
 * A typed list over CollectionBase that raises ListChanged after each insert, removal or clear,
 * through the CollectionBase completion hooks. Add and IndexOf go through base.List so that those
 * hooks run, and the indexer casts the stored object back to T. The List property hides the base
 * non-generic List, so inside the class base.List must be named explicitly. Its enumeration yields
 * the InnerList items cast to T and is read when enumerated, not copied.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Kingdee.BOS.XPF.K3.Component.Ctrl.KDScheduler
{
    /// <summary>
    /// 日历数据源集合：XmlSerializer 按与 NotificationCollection 相同的根节点读写，集合变化时触发 ListChanged
    /// </summary>
    public class SchedulerBindingList<T> : CollectionBase
    {
        public event ListChangedEventHandler ListChanged;

        public T this[int index]
        {
            get { return (T)base.List[index]; }
        }

        /// <summary>
        /// 集合中的元素
        /// </summary>
        public new IEnumerable<T> List
        {
            get { return InnerList.Cast<T>(); }
        }

        public int Add(T item)
        {
            return base.List.Add(item);
        }

        public int IndexOf(T item)
        {
            return base.List.IndexOf(item);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            OnListChanged(ListChangedType.ItemAdded, index);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            OnListChanged(ListChangedType.ItemDeleted, index);
        }

        protected override void OnClearComplete()
        {
            // Clear reports Reset with index -1, since no single position changed.
            OnListChanged(ListChangedType.Reset, -1);
        }

        private void OnListChanged(ListChangedType type, int index)
        {
            if (ListChanged != null)
            {
                ListChanged(this, new ListChangedEventArgs(type, index));
            }
        }
    }
}
