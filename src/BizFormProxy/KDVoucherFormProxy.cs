/*
 * Runs the voucher entry form's keyboard shortcuts and explanation-copy behaviour on the entry
 * grid. LoadFormControls finds the grid registered as "FEntity", keeps it in _dataGridProxy and
 * hooks the grid view's key-preview event and, for a TableView, its cell-value-changing event.
 * Release unhooks those handlers before the base release. On the debit and credit columns, Space
 * raises a custom event, Escape zeroes the cell and the plus key balances the row, either locally
 * or through the event. Enter on an empty detail editor commits fields and calls the server.
 * Typing ".." or "//" in the explanation column copies an earlier row's explanation.
 */
namespace Kingdee.BOS.XPF.K3.Component.BizFormProxy
{
	using DevExpress.Xpf.Grid;
	using Kingdee.BOS.Client.Core;
	using Kingdee.BOS.JSON;
	using Kingdee.BOS.Util;
	using Kingdee.BOS.XPF.Component.Ctrl.Grid;
	using Kingdee.BOS.XPF.Component.CtrlProxy;
	using Kingdee.BOS.XPF.Component.FormProxy;
	using Kingdee.BOS.XPF.Component.Utils;
	using Kingdee.BOS.XPF.K3.Component.CtrlProxy;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Input;

	/// <summary>
	/// 凭证列表界面，快捷键重新绑定，补充默认事件
	/// </summary>
	[Description("凭证录入界面快捷键特殊处理")]
	public class KDVoucherFormProxy : KDDynamicFormProxy
	{

		/// <summary>
		/// Set by LoadFormControls. It stays null when the form has no "FEntity" component, and
		/// then no grid handlers are attached and Release has nothing to detach.
		/// </summary>
		private KDDataGridProxy _dataGridProxy = null;
		/// <summary>
		/// 自注册
		/// </summary>
		internal static new void SelfRegister()
		{
			// Registers a factory under the full type-name string so the framework can build this
			// proxy from that key.
			K3ControlProxyHelper.RegisteControlType("Kingdee.BOS.XPF.K3.Component.BizFormProxy.KDVoucherFormProxy", () =>
			{
				return new KDVoucherFormProxy();
			});
		}

		/// <summary>
		/// 创建实例
		/// </summary>
		/// <returns></returns>
		public override IKDControlProxy NewInstance()
		{
			return new KDVoucherFormProxy();
		}

		/// <summary>
		/// 释放当前代理
		/// </summary>
		public override void Release()
		{
			// Detaches the handlers that LoadFormControls attached, before the base proxy
			// releases, so the grid view no longer calls into this instance.
			if (_dataGridProxy != null)
			{
				var tableView = _dataGridProxy.GridControl.View as TableView;
				if (tableView != null)
				{
					tableView.CellValueChanging -= tableView_CellValueChanging;
					_dataGridProxy.GridControl.View.PreviewKeyDown -= PreviewKeyDown;
				}
			}
			base.Release();
		}

		/// <summary>
		/// 加载界面上的按钮和其他控制
		/// <param name="config">界面配置</param>
		/// </summary>
		protected override void LoadFormControls(JSONObject config)
		{
			base.LoadFormControls(config);

			// Looks up the entry grid by its key. With no grid the method returns early and none
			// of the shortcut handlers exist for this form.
			_dataGridProxy = (KDDataGridProxy)this.ControlFactoryProxy.GetCmp("FEntity");
			if (_dataGridProxy == null)
			{
				return;
			}
			//重新绑定
			_dataGridProxy.GridControl.View.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.PreviewKeyDown);

			// The cell-value-changing hook needs a TableView, while the key-preview hook above is
			// attached for any view type.
			var tableView = _dataGridProxy.GridControl.View as TableView;
			if (tableView != null)
			{
				tableView.CellValueChanging += new CellValueChangedEventHandler(tableView_CellValueChanging);
			}
		}

		/// <summary>
		/// Rewrites an explanation cell that was just typed as a shortcut. Row handle 0 is left
		/// alone because it is the source for "//". For example, typing ".." in row 3 writes row
		/// 2's explanation with a space appended.
		/// </summary>
		private void tableView_CellValueChanging(object sender, CellValueChangedEventArgs e)
		{
			if (e.RowHandle == 0)
			{
				return;
			}
			// The field name is upper-cased, so the match ignores the column name's casing.
			string strKey = e.Column.FieldName.ToUpperInvariant();
			if (strKey != "FEXPLANATION")
			{
				return;
			}
			if(e.Value != null)
			{
				var grid = (_dataGridProxy.GridControl.View as TableView).Grid;
				if (!ObjectUtils.IsNullOrEmptyOrWhiteSpace(grid))
				{
                    object oValue = null;
                    // ".." takes the value from the row directly above, at RowHandle minus 1.
                    if(e.Value.ToString() == "..")
                    {
                        oValue = grid.GetCellValue(e.RowHandle - 1, e.Column);
                    }
                    else if (e.Value.ToString() == "//")
                    {
                        // "//" always takes the value from row 0, whatever the current row is.
                        oValue = grid.GetCellValue(0, e.Column);
                    }
                    // Any other text leaves oValue null, and an empty source cell is skipped, so
                    // the typed value stays as entered.
                    if (!ObjectUtils.IsNullOrEmptyOrWhiteSpace(oValue))
                    {
                        grid.SetCellValue(e.RowHandle, e.Column, oValue + " ");
                    }
                }
			}
            
		}

		/// <summary>
		/// 快捷键核心处理代码
		/// </summary>
		/// <param name="sender">事件源</param>
		/// <param name="e">事件类型</param>
		private void PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Nothing is handled until the grid is known and a column has focus.
			ColumnBase column = this._dataGridProxy == null ? null : this._dataGridProxy.GridView.FocusedColumn;
			if (column == null)
			{
				return;
			}

			string strKey = column.FieldName.ToUpperInvariant();
			if (strKey == null)
			{
				return;
			}

			// Space, Escape and the plus key act only on FDEBIT or FCREDIT. Return acts only on
			// FDETAILID. Other keys pass through untouched.
			switch (e.Key)
			{
				case System.Windows.Input.Key.Space:
					if (
						(strKey == "FDEBIT")
						|| (strKey == "FCREDIT"))
					{
						// The parameter is the column key and the key name joined by "|", for
						// example "FDEBIT|Space" or "FCREDIT|OemPlus".
						var eventParam = strKey + "|" + e.Key.ToString();
						this.FireCustomEventsNoPostData("KDVoucherFormProxy", "PreviewKeyDown", eventParam); // 触发快捷键事件
						return;
					}
					break;
				// Escape writes 0 into the focused amount column of the current row. When no
				// current row can be resolved, nothing is written.
				case System.Windows.Input.Key.Escape: // 摘要选择分录设置0 kd.bos.form,强制输0
					if (
						(strKey == "FDEBIT")
						|| (strKey == "FCREDIT"))
					{
						var tableView = this._dataGridProxy.GridControl.View as TableView;
						var grid = tableView == null ? null : tableView.Grid;
						if (grid == null)
						{
							break;
						}
						int currRowIndex = GetCurrentRowIndex();
						if (currRowIndex < 0)
						{
							return;
						}
						grid.SetCellValue(currRowIndex, strKey, 0);
						return;
					}
					break;
				case System.Windows.Input.Key.OemPlus:
					if (
						(strKey == "FDEBIT")
						|| (strKey == "FCREDIT"))
					{
						// With a pager shown, balancing is delegated through the same custom event
						// used for Space. Without one, AutoCaculateAmount computes it from the
						// rows in the grid.
						if (this._dataGridProxy.GridConfig.ShowPager)
						{
							var eventParam = strKey + "|" + e.Key.ToString();
							this.FireCustomEventsNoPostData("KDVoucherFormProxy", "PreviewKeyDown", eventParam); // 触发快捷键事件
						}
						else
						{
							AutoCaculateAmount(strKey);
						}
						return;
					}
					break;
				case System.Windows.Input.Key.Return:
					// Fires only when the FDETAILID editor is open and shows no text.
					if (strKey == "FDETAILID" && this._dataGridProxy.GridControl.View.ActiveEditor != null && StringUtils.IsEmpty(this._dataGridProxy.GridControl.View.ActiveEditor.DisplayText))
					{
						// Enter's move to the next column is switched off and the key is marked
						// handled while the server call is made. The move is switched back on
						// afterwards.
						this._dataGridProxy.GridControl.View.EnterMoveNextColumn = false;
						e.Handled = true;

						this.IsBusy = true;
						// Fields are committed first and then the change data is collected, and
						// that change data is sent with the call.
						this.CommitFields();
						JArray changeData = this.GetChangeData(true);
						if (this._dataGridProxy.GridControl.CurrentItem != null)
						{
							int currentRowIndex = GetCurrentRowIndex();
							// Sends the field key, an empty string, the resolved row index and the
							// change data. The call is made only when the grid has a current item.
							this.Server.Call("FlexTriggerClick", new object[] { "FDETAILID", string.Empty, currentRowIndex, changeData });
						}
						this._dataGridProxy.GridControl.View.EnterMoveNextColumn = true;
					}
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// 合计
		/// </summary>
		/// <param name="strFieldName"></param>
		private void AutoCaculateAmount(string strFieldName)
		{
			// Sets the current row's debit or credit so that the column totals balance. For
			// example, if the other rows hold debit 100 and credit 30, the difference is 70. On
			// FCREDIT the row gets credit 70 and debit 0, and on FDEBIT it gets debit -70 and
			// credit 0.
			var tableView = this._dataGridProxy.GridControl.View as TableView;
			var grid = tableView == null ? null : tableView.Grid;
			if (grid != null)
			{
				var strDebitCol = "FDEBIT";
				var strCreditCol = "FCREDIT";
				// 当前行
				int currRowIndex = GetCurrentRowIndex();
				if (currRowIndex < 0)
				{
					return;
				}

				int row = 0;
				// 防止基础资料，导致第0行被skip
				if (currRowIndex == 0)
				{
					// When the current row is 0, the scan begins at row 1, so row 0 is never read.
					row = 1;
				}
				object objRow = grid.GetRow(row);
				decimal totalAmtDebit = 0;
				decimal totalAmtCredit = 0;
				// Walks consecutive row handles until GetRow returns null, skipping the current
				// row so that its old amounts are not counted.
				while (objRow != null)
				{
					// 累己不包括当前行
					if (row != currRowIndex)
					{
						totalAmtDebit += GetCellValue(grid, strDebitCol, row);
						totalAmtCredit += GetCellValue(grid, strCreditCol, row);
					}
					row++;
					objRow = grid.GetRow(row);
				}
				// A positive difference means debits exceed credits. The chosen column receives
				// the amount that offsets it, and the other column is cleared.
				decimal difference = totalAmtDebit - totalAmtCredit;
				if (strFieldName == strDebitCol)
				{
					grid.SetCellValue(currRowIndex, strDebitCol, difference * -1);
					grid.SetCellValue(currRowIndex, strCreditCol, 0);
				}
				else
				{
					grid.SetCellValue(currRowIndex, strDebitCol, 0);
					grid.SetCellValue(currRowIndex, strCreditCol, difference);
				}
			}
		}

		/// <summary>
		/// 获取当前行指定的列的值
		/// </summary>
		/// <param name="grid">表格体</param>
		/// <param name="strCol">指定的列</param>
		/// <param name="i">当前行</param>
		/// <returns></returns>
		private static decimal GetCellValue(GridControl grid, string strCol, int i)
		{
			// Null, blank or unparsable cells count as 0. Parsing goes through the cell's string
			// form with decimal.TryParse.
			object oValue = grid.GetCellValue(i, strCol);
			decimal dValue = 0;
			if (!ObjectUtils.IsNullOrEmptyOrWhiteSpace(oValue)
				&& decimal.TryParse(Convert.ToString(oValue), out dValue)
				&& dValue != 0)
			{
				return dValue;
			}
			return 0;
		}
		/// <summary>
		/// 获取当前行索引
		/// </summary>
		/// <returns></returns>
		private int GetCurrentRowIndex()
		{
			// Returns -1 when the grid has no current item. Callers treat a negative index as "do
			// nothing".
			int currentRowIndex = -1;
			if (this._dataGridProxy.GridControl.CurrentItem != null)
			{
				int focusedRowIndex = this._dataGridProxy.GridControl.View.FocusedRowHandle;
				KDDataRow row = this._dataGridProxy.GridControl.CurrentItem as KDDataRow;
				if (row != null)
				{
					// The row's first token, when it is a JValue, is read as a row index.
					List<JToken> pks = row;
					if (pks != null && pks.Count > 0)
					{
						var jvalue = pks[0] as JValue;
						if (jvalue != null)
						{
							currentRowIndex = Convert.ToInt32(jvalue.Value);
						}
					}
				}
				// The focused row handle wins when no index was read or when it is larger. For
				// example, an index of 2 with focus on 5 gives 5, and an index of 7 with focus on
				// 5 gives 7.
				if (currentRowIndex.Equals(-1) || focusedRowIndex > currentRowIndex)
					currentRowIndex = focusedRowIndex;
			}

			return currentRowIndex;
		}
	}
}
