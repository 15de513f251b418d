/*
 * Builds an appointment edit form in code. A DevExpress AppointmentFormController made for the
 * given appointment is the data context of four labelled text boxes, each bound to one controller
 * property and updated on every keystroke (TextBox text binds two-way by default). OK calls
 * ApplyChanges on the controller and then closes the window holding the form. Recurrence asks the
 * scheduler control to show its recurrence form for this form with the same read-only flag.
 * Read-only mode disables only the field panel, so both buttons stay enabled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Scheduler;
using DevExpress.XtraScheduler;

namespace Kingdee.BOS.XPF.K3.Component.Ctrl.KDScheduler
{
    /// <summary>
    /// 日程编辑界面：主题、开始、结束和描述绑定到日程编辑控制器，确定时通过控制器保存；只读时不可编辑
    /// </summary>
    public class KDSchedulerAppointmentForm : UserControl
    {
        public KDSchedulerAppointmentForm(SchedulerControl control, Appointment appointment, bool readOnly)
        {
            this.Controller = new AppointmentFormController(control, appointment);
            StackPanel fields = new StackPanel { DataContext = this.Controller, IsEnabled = !readOnly };
            foreach (string name in new string[] { "Subject", "Start", "End", "Description" })
            {
                TextBox editor = new TextBox();
                editor.SetBinding(TextBox.TextProperty, new Binding(name) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                fields.Children.Add(new Label { Content = name });
                fields.Children.Add(editor);
            }
            Button ok = new Button { Content = "OK", IsDefault = true };
            ok.Click += (sender, e) =>
            {
                this.Controller.ApplyChanges();
                // GetWindow gives null when the form is not hosted in a Window, and then nothing
                // is closed.
                Window window = Window.GetWindow(this);
                if (window != null)
                {
                    window.Close();
                }
            };
            Button recurrence = new Button { Content = "Recurrence" };
            recurrence.Click += (sender, e) => control.ShowRecurrenceForm(this, readOnly);
            StackPanel form = new StackPanel();
            form.Children.Add(fields);
            form.Children.Add(recurrence);
            form.Children.Add(ok);
            this.Content = form;
        }

        public AppointmentFormController Controller { get; private set; }
    }
}
