// Stand-in for the DevExpress WPF grid (DevExpress.Xpf.Grid) that KDVoucherFormProxy drives: the grid holds the cell
// values set on it, views and columns hold plain properties and events. No grid logic is rebuilt.
using System.Collections.Generic;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid
{
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CellValueChangedEventArgs : System.EventArgs
    {
        public int RowHandle { get; set; }
        public ColumnBase Column { get; set; }
        public object Value { get; set; }
    }

    public class ColumnBase
    {
        public string FieldName { get; set; }
    }

    public class DataViewBase : Control
    {
        public GridControl Grid { get; internal set; }
        public ButtonEdit ActiveEditor { get; set; }
        public bool EnterMoveNextColumn { get; set; }
        public int FocusedRowHandle { get; set; }
        public ColumnBase FocusedColumn { get; set; }
    }

    public class TableView : DataViewBase
    {
        /// <summary>
        /// Nothing in this stub raises this event, whereas the DevExpress TableView raises it while
        /// the user edits a cell's value.
        /// </summary>
        public event CellValueChangedEventHandler CellValueChanging;
    }

    public class GridControl : Control
    {
        /// <summary>
        /// Cell values live in this dictionary by row handle and field name, whereas the DevExpress
        /// grid reads and writes the rows of its bound items source. GetRow therefore gives a
        /// dictionary here rather than a data object.
        /// </summary>
        private readonly Dictionary<int, Dictionary<string, object>> _rows = new Dictionary<int, Dictionary<string, object>>();
        private DataViewBase _view;

        public DataViewBase View
        {
            get { return _view; }
            set
            {
                _view = value;
                if (value != null)
                {
                    value.Grid = this;
                }
            }
        }

        public object CurrentItem { get; set; }

        public object GetRow(int rowHandle)
        {
            Dictionary<string, object> row;
            return _rows.TryGetValue(rowHandle, out row) ? row : null;
        }

        public object GetCellValue(int rowHandle, string fieldName)
        {
            Dictionary<string, object> row;
            object value;
            return _rows.TryGetValue(rowHandle, out row) && row.TryGetValue(fieldName, out value) ? value : null;
        }

        public object GetCellValue(int rowHandle, ColumnBase column)
        {
            return GetCellValue(rowHandle, column.FieldName);
        }

        public void SetCellValue(int rowHandle, string fieldName, object value)
        {
            Dictionary<string, object> row;
            if (!_rows.TryGetValue(rowHandle, out row))
            {
                _rows[rowHandle] = row = new Dictionary<string, object>();
            }
            row[fieldName] = value;
        }

        public void SetCellValue(int rowHandle, ColumnBase column, object value)
        {
            SetCellValue(rowHandle, column.FieldName, value);
        }
    }
}
