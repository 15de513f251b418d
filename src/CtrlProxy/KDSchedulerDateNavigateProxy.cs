/*
 * Wraps a date navigator whose style settings point at a scheduler control. The scheduler comes
 * either from the constructor or from the proxy named by SchedulerProxyKey on the same form.
 * LoadConfig maps configuration keys onto the navigator properties, installs fresh scheduler style
 * settings holding the current scheduler, and only then sets SchedulerProxyKey. That later step
 * may swap the scheduler in those settings on the control's dispatcher.
 */
namespace Kingdee.BOS.XPF.K3.Component.CtrlProxy
{
    using DevExpress.Xpf.Editors.DateNavigator;
    using DevExpress.Xpf.Scheduler;
    using Kingdee.BOS.Client.Core;
    using Kingdee.BOS.JSON;
    using Kingdee.BOS.XPF.Component.CtrlProxy;
    using System;
    using System.ComponentModel;
    using System.Globalization;

    public class KDSchedulerDateNavigateProxy : KDControlProxy<DateNavigator>
    {
        internal static new void SelfRegister()
        {
            K3ControlProxyHelper.RegisteControlType("kdschedulerdatenavigate", () =>
            {
                return new KDSchedulerDateNavigateProxy(true);
            });
        }

        #region 构造方法

        public KDSchedulerDateNavigateProxy(bool initConrol = true) : base(initConrol) { }

        /// <summary>
        /// Lets a caller supply the scheduler directly. LoadConfig then places it in the style
        /// settings it creates.
        /// </summary>
        public KDSchedulerDateNavigateProxy(SchedulerControl scConrol, bool initConrol = true) : this(initConrol)
        {
            this.schedulerConrol = scConrol;
        }

        #endregion

        #region 私有变量
        /// <summary>
        /// Set by the constructor or replaced when SchedulerProxyKey resolves to a scheduler proxy.
        /// </summary>
        private SchedulerControl schedulerConrol;
        private string _schedulerProxyKey;
        /// <summary>
        /// Holds the raw rule number given to WeekNumberRule, including numbers that map to no
        /// rule.
        /// </summary>
        private int _weekrulenumber;
        #endregion

        #region 日历子控件关联的日历控制器
        /// <summary>
        /// 日历子控件关联的日历控制器Proxy的Key
        /// </summary>
        [Description("日历子控件关联的日历控制器")]
        public string SchedulerProxyKey
        {
            get
            {
                return this._schedulerProxyKey;
            }
            set
            {
                // A lookup happens only when the key changes and is not blank. The key itself is
                // stored in every case, even when no proxy is found.
                if (value != this._schedulerProxyKey && !string.IsNullOrWhiteSpace(value))
                {
                    IKDControlProxy scProxy = this.FormProxy.GetControlProxy<KDSchedulerProxy>(value);
                    if (scProxy != null)
                    {
                        this.schedulerConrol = (scProxy as KDSchedulerProxy).EditControl;
                        // The assignment into the style settings is queued on the control's
                        // dispatcher, so it runs after the current work. Both references are
                        // checked again when it runs.
                        this.Control.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            if (this.Control != null && this.schedulerConrol != null)
                            {
                                // This reads the settings object that LoadConfig installed just
                                // before setting this key.
                                SchedulerDateNavigatorStyleSettings setting = this.Control.StyleSettings as SchedulerDateNavigatorStyleSettings;
                                setting.SchedulerControl = this.schedulerConrol;
                            }
                        }));
                    }
                }
                this._schedulerProxyKey = value;
            }
        }
        #endregion

        #region 日历属性设置
        /// <summary>
        /// 行数
        /// </summary>
        [Description("月份行数")]
        public int RowCount
        {
            get
            {
                return this.Control.RowCount;
            }
            set
            {
                this.Control.RowCount = value;
            }
        }
        /// <summary>
        /// 高亮特殊日期
        /// </summary>
        [Description("高亮特殊日期")]
        public bool HighlightSpecialDates
        {
            get { return this.Control.HighlightSpecialDates; }
            set { this.Control.HighlightSpecialDates = value; }
        }
        /// <summary>
        /// 显示今天按钮
        /// </summary>
        [Description("显示今天按钮")]
        public bool ShowTodayButton
        {
            get { return this.Control.ShowTodayButton; }
            set { this.Control.ShowTodayButton = value; }
        }
        /// <summary>
        /// 是否显示周数
        /// </summary>
        [Description("是否显示周数")]
        public bool ShowWeekNumbers
        {
            get { return this.Control.ShowWeekNumbers; }
            set { this.Control.ShowWeekNumbers = value; }
        }
        /// <summary>
        /// 第一周规则
        /// </summary>
        [Description("第一周规则")]
        public int WeekNumberRule
        {
            get
            {
                return this._weekrulenumber;
            }
            set
            {
                this._weekrulenumber = value;
                // Maps 1 to FirstDay, 2 to FirstFourDayWeek and 3 to FirstFullWeek. Any other
                // number sets the navigator's rule to null, while the getter still returns that
                // number. For example, 0 reads back as 0.
                switch (value)
                {
                    case 1:
                        this.Control.WeekNumberRule = CalendarWeekRule.FirstDay;
                        return;
                    case 2:
                        this.Control.WeekNumberRule = CalendarWeekRule.FirstFourDayWeek;
                        return;
                    case 3:
                        this.Control.WeekNumberRule = CalendarWeekRule.FirstFullWeek;
                        return;
                    default:
                        this.Control.WeekNumberRule = null;
                        return;
                }
            }
        }
        #endregion

        protected override DateNavigator InitControl()
        {
            return new DateNavigator();
        }

        public override void LoadConfig(JSONObject config)
        {
            base.LoadConfig(config);
            // Defaults used when a key is missing: one row of months, today button shown, special
            // dates highlighted, week numbers shown and week rule 1.
            this.RowCount = config.GetValue<int>("rowcount", 1);
            this.ShowTodayButton = config.GetValue<bool>("isshowtoday", true);
            this.HighlightSpecialDates = config.GetValue<bool>("ishighlightdates", true);
            this.ShowWeekNumbers = config.GetValue<bool>("isshowweek", true);
            this.WeekNumberRule = config.GetValue<int>("weekrule", 1);
            // The settings are built before SchedulerProxyKey is assigned, because the deferred
            // update in that setter reads Control.StyleSettings.
            SchedulerDateNavigatorStyleSettings setting = new SchedulerDateNavigatorStyleSettings();
            setting.SchedulerControl = this.schedulerConrol;
            this.Control.StyleSettings = setting;
            // Runs last, so a scheduler resolved from "scproxyKey" replaces any scheduler that was
            // passed to the constructor.
            this.SchedulerProxyKey = config.GetValue<string>("scproxyKey", "");
        }

        public override IKDControlProxy NewInstance()
        {
            return new KDSchedulerDateNavigateProxy(true);
        }
    }
}
