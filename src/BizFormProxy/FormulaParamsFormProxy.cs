/*
 * Shows a short help text on the formula data-retrieval parameter form, with one message per input
 * control. After the base class loads the form, LoadFormControls finds the explanation label and
 * then hooks the GotFocus event of each known control. Each handler writes a shared localized
 * prefix plus that control's own description into the label. As a result the label always shows
 * the help for whichever hooked control most recently got focus. The form is built through the
 * factory registered in SelfRegister or through NewInstance.
 */
using System;
using System.ComponentModel;
using Kingdee.BOS.Client.Core;
using Kingdee.BOS.JSON;
using Kingdee.BOS.XPF.Component.CtrlProxy;
using Kingdee.BOS.XPF.Component.FormProxy;
using Kingdee.BOS.XPF.K3.Component.CtrlProxy;

namespace Kingdee.BOS.XPF.K3.Component.BizFormProxy
{
    /// <summary>
    /// 取数公式界面特殊处理插件
    /// </summary>
    [Description("取数公式界面特殊处理插件")]
    public class FormulaParamsFormProxy : KDDynamicFormProxy
    {
        /// <summary>
        /// The explanation label that every focus handler writes to; it is set once in
        /// LoadFormControls and read by the handlers when they fire.
        /// </summary>
        private KDLabelProxy _ctlExplain;

        #region 自注册
        /// <summary>
        /// Registers this proxy so the control framework can build it by name; it must run before a
        /// form that refers to this type name is created.
        /// </summary>
        internal static void SelfRegister()
        {
            // The key is this class's full type name, and the lambda makes a new, unloaded
            // instance on each call.
            K3ControlProxyHelper.RegisteControlType("Kingdee.BOS.XPF.K3.Component.BizFormProxy.FormulaParamsFormProxy", () => { return new FormulaParamsFormProxy(); });
        }
        #endregion

        /// <summary>
        /// Returns a fresh instance with no label or handlers yet; those are attached only when
        /// LoadFormControls runs on it.
        /// </summary>
        public override IKDControlProxy NewInstance()
        {
            return new FormulaParamsFormProxy();
        }

        public override void Release()
        {
        }

        /// <summary>
        /// Attaches the help-text behaviour once the form's controls exist; every control lookup is
        /// by field key and may return null.
        /// </summary>
        protected override void LoadFormControls(JSONObject config)
        {
            // The base load runs first so that the lookups through ControlFactoryProxy below
            // happen after it.
            base.LoadFormControls(config);
            // A direct cast, so a control with this key that is not a KDLabelProxy throws
            // InvalidCastException instead of giving null.
            _ctlExplain = (KDLabelProxy)this.ControlFactoryProxy.GetCmp("FLblExplain");
            // Without the label there is nowhere to show help, so no handler is attached to any
            // control.
            if (this._ctlExplain == null)
            {
                return;
            }

            // The prefix is loaded once here and captured by every handler below, so each message
            // starts with the same text.
            String strExplainPrefix = Kingdee.BOS.Resource.ResManager.LoadKDString("参数说明：", "002417030020199", Kingdee.BOS.Resource.SubSystemType.GL, new object[0]);

            //账簿
            IKDControlProxy iCtlDefAcctBookId = this.ControlFactoryProxy.GetCmp("FDefAcctBookID");
            // Each block below follows the same pattern: a control missing from this form's layout
            // is skipped, and the others still get their handlers.
            if (iCtlDefAcctBookId != null)
            {
                // The description is loaded through ResManager each time focus arrives, and it
                // replaces the label text. Nothing clears the text when focus leaves, so it stays
                // until another hooked control gets focus.
                iCtlDefAcctBookId.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("公式取数账簿", "002417030020207", Kingdee.BOS.Resource.SubSystemType.GL, new object[0]); };
            }
            //利润中心
            IKDControlProxy iCtlProfitCenter = this.ControlFactoryProxy.GetCmp("FProfitCenterID"); ;
            if (iCtlProfitCenter != null)
            {
                // The budget-related descriptions from here on are looked up under the BD
                // subsystem, while the ledger ones use GL; the key and subsystem must match where
                // the resource is defined.
                iCtlProfitCenter.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("利润中心", "014011000004387", Kingdee.BOS.Resource.SubSystemType.BD, new object[0]); };
            }
            //预算方案
            IKDControlProxy iCtlSchemeId = this.ControlFactoryProxy.GetCmp("FScheme");
            if (iCtlSchemeId != null)
            {
                iCtlSchemeId.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("预算方案", "014011000004388", Kingdee.BOS.Resource.SubSystemType.BD, new object[0]); };
            }
            //预算组织
            IKDControlProxy iCtlDeptOrgID = this.ControlFactoryProxy.GetCmp("FDeptOrg");
            if (iCtlDeptOrgID != null)
            {
                iCtlDeptOrgID.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("预算组织", "014011000004389", Kingdee.BOS.Resource.SubSystemType.BD, new object[0]); };
            }
            //控制规则
            IKDControlProxy iCtlCtrlRule = this.ControlFactoryProxy.GetCmp("FCtrlRule");
            if (iCtlCtrlRule != null)
            {
                iCtlCtrlRule.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("控制规则", "014011000004390", Kingdee.BOS.Resource.SubSystemType.BD, new object[0]); };
            }
            //包含未审核预算报表
            IKDControlProxy iCtlIncludeUnAuditReport = this.ControlFactoryProxy.GetCmp("FIncludeUnAuditReport");
            if (iCtlIncludeUnAuditReport != null)
            {
                iCtlIncludeUnAuditReport.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("包含未审核预算报表", "014011000004391", Kingdee.BOS.Resource.SubSystemType.BD, new object[0]); };
            }
            //单据
            IKDControlProxy iCtlChkUnAuditBill = this.ControlFactoryProxy.GetCmp("FChkUnAuditBill");
            if (iCtlChkUnAuditBill != null)
            {
                iCtlChkUnAuditBill.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("包含已提交未审核的单据", "014011000004392", Kingdee.BOS.Resource.SubSystemType.BD, new object[0]); };
            }
            //核算维度全匹配
            IKDControlProxy iCtlChkFLexFullMatch = this.ControlFactoryProxy.GetCmp("FChkFLexFullMatch");
            if (iCtlChkFLexFullMatch != null)
            {
                iCtlChkFLexFullMatch.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("核算维度全匹配", "014011000004383", Kingdee.BOS.Resource.SubSystemType.BD, new object[0]); };
            }
            //分录
            IKDControlProxy iCtlEntity = this.ControlFactoryProxy.GetCmp("FEntity");
            if (iCtlEntity != null)
            {
                // The entry-grid control gets the accounting-dimension description, so focus
                // anywhere that raises GotFocus on the grid shows this text.
                iCtlEntity.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("核算维度", "014011000004384", Kingdee.BOS.Resource.SubSystemType.BD, new object[0]); };
            }
            //币别
            IKDControlProxy iCtlCurrency = this.ControlFactoryProxy.GetCmp("FCurrency");
            if (iCtlCurrency != null)
            {
                iCtlCurrency.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("公式取数币别", "014011000004385", Kingdee.BOS.Resource.SubSystemType.BD, new object[0]); };
            }     
            //年度
            IKDControlProxy iCtlDefYear = this.ControlFactoryProxy.GetCmp("FDefYear");
            if (iCtlDefYear != null)
            {
                // The hint tells users the year must be 0 or a real four-digit year; this handler
                // only displays the hint and checks no value.
                iCtlDefYear.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("取数年度，只能设置为0或四位数的实际年度", "002417030020191", Kingdee.BOS.Resource.SubSystemType.GL, new object[0]); };
            }
            //开始期间
            IKDControlProxy iCtlDefStartPeriod = this.ControlFactoryProxy.GetCmp("FDefStartPeriod");
            if (iCtlDefStartPeriod != null)
            {
                // The same 0-or-actual-period rule is shown for the start period and, below, for
                // the end period. No comparison between the two is made here.
                iCtlDefStartPeriod.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("取数开始期间，只能设置为0或实际期间", "002417030020192", Kingdee.BOS.Resource.SubSystemType.GL, new object[0]); };
            }
            //结束期间
            IKDControlProxy iCtlDefEndPeriod = this.ControlFactoryProxy.GetCmp("FDefEndPeriod");
            if (iCtlDefEndPeriod != null)
            {
                iCtlDefEndPeriod.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("取数结束期间，只能设置为0或实际期间", "002417030020193", Kingdee.BOS.Resource.SubSystemType.GL, new object[0]); };
            }
            //开始日期
            IKDControlProxy iCtlStartDate = this.ControlFactoryProxy.GetCmp("FStartDate");
            if (iCtlStartDate != null)
            {
                // The start and end date controls get separate handlers, so focusing either one
                // shows only its own description.
                iCtlStartDate.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("取数开始日期", "002417030020194", Kingdee.BOS.Resource.SubSystemType.GL, new object[0]); };
            }
            //结束日期
            IKDControlProxy iCtlEndDate = this.ControlFactoryProxy.GetCmp("FEndDate");
            if (iCtlEndDate != null)
            {
                iCtlEndDate.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("取数结束日期", "002417030020195", Kingdee.BOS.Resource.SubSystemType.GL, new object[0]); };
            }
            //根据明细项目更新父级项目
            IKDControlProxy iCtlUpdateParent = this.ControlFactoryProxy.GetCmp("FUpdateParentByDspDetail");
            if (iCtlUpdateParent != null)
            {
                // The text for FUpdateParentByDspDetail says whether parent items are updated from
                // detail items. The behaviour itself is not implemented in this class.
                iCtlUpdateParent.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("设置是否根据明细项目更新父级项目", "002417030020198", Kingdee.BOS.Resource.SubSystemType.GL, new object[0]); };
            }
            //包含未过账凭证
            IKDControlProxy iCtlChkUnPostVch = this.ControlFactoryProxy.GetCmp("FChkUnPostVch");
            if (iCtlChkUnPostVch != null)
            {
                // The description says ACCT formulas will include unposted vouchers of the
                // selected book's current period when the option is checked.
                iCtlChkUnPostVch.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("选择本选项时，ACCT公式取数时会包括所选账簿当前期间的未过账凭证", "002417030020211", Kingdee.BOS.Resource.SubSystemType.GL, new object[0]); };
            }
            //不取调整期数据
            IKDControlProxy iCtlChkExcludeAdjustVch = this.ControlFactoryProxy.GetCmp("FChkExcludeAdjustVch");
            if (iCtlChkExcludeAdjustVch != null)
            {
                // The description says adjustment-period data is excluded and relative periods
                // skip adjustment periods. This uses a BD key, unlike the neighbouring GL-keyed
                // options.
                iCtlChkExcludeAdjustVch.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("选择本选项时，公式取数时不包含调整期数据，相对期间不考虑调整期", "014011000005479", Kingdee.BOS.Resource.SubSystemType.BD, new object[0]); };
            }

            //表页重算顺序
            IKDControlProxy iCtlSheetEntity = this.ControlFactoryProxy.GetCmp("FSheetEntity");
            if (iCtlSheetEntity != null)
            {
                // The sheet recalculation-order grid gets a plain label-style description rather
                // than an explanatory sentence.
                iCtlSheetEntity.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("表页重算顺序", "014011000004386", Kingdee.BOS.Resource.SubSystemType.BD, new object[0]); };
            }
            //是否自动重算
            IKDControlProxy iCtlChkAutoCalc = this.ControlFactoryProxy.GetCmp("FChkAutoCalc");
            if (iCtlChkAutoCalc != null)
            {
                // The description says that opening a report automatically recalculates the sheet
                // that is current when it opens.
                iCtlChkAutoCalc.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("选择本选项时，打开报表时，对打开时的当前表页进行自动重算", "002417030020209", Kingdee.BOS.Resource.SubSystemType.GL, new object[0]); };
            }
            //重算报表项目时,包含未审核的调整分录和抵消分录
            IKDControlProxy iCtlChkUnAuditEntry = this.ControlFactoryProxy.GetCmp("FChkUnAuditEntry");
            if (iCtlChkUnAuditEntry != null)
            {
                // The description says recalculating report items will include unaudited
                // adjustment and elimination entries.
                iCtlChkUnAuditEntry.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("选择本选项时，重算报表项目时会包含未审核的调整分录和抵消分录", "002417030024048", Kingdee.BOS.Resource.SubSystemType.GL, new object[0]); };
            }
            // SJData取数以控制规则中维度范围/维度过滤优先
            IKDControlProxy iCtlCtrlRuleFIlterFirst = this.ControlFactoryProxy.GetCmp("FCtrlRuleFIlterFirst");
            if (iCtlCtrlRuleFIlterFirst != null) {
                // The description says SJData retrieval gives priority to the dimension range or
                // filter in the control rule.
                iCtlCtrlRuleFIlterFirst.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("SJData取数时，以控制规则中维度范围/维度过滤优先", "014011000007437", Kingdee.BOS.Resource.SubSystemType.BD, new object[0]); };
            }
            // SJData取数是否显示预算数为空的数据行
            IKDControlProxy iCtlIncludeNullBudgetValue = this.ControlFactoryProxy.GetCmp("FIncludeNullBudgetValue");
            if (iCtlIncludeNullBudgetValue != null) {
                // The last hooked control; its description says SJData retrieval will show rows
                // whose budget value is empty.
                iCtlIncludeNullBudgetValue.GotFocus += (sender, e) => { this._ctlExplain.Text = strExplainPrefix + Kingdee.BOS.Resource.ResManager.LoadKDString("SJData取数时，显示预算数为空的数据行", "014011000008733", Kingdee.BOS.Resource.SubSystemType.BD, new object[0]); };
            }
        }
    }
}
