using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace LORNEFEN.Tests
{
    /// <summary>
    /// Runs each test's windows on a UI thread of its own in the it-IT culture, answers the
    /// dialogs the program opens, and reaches the program's private members.
    /// </summary>
    internal static class Ui
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// The texts of the message boxes shown, each closed as soon as it is seen.
        /// </summary>
        public static readonly List<string> Messages = new List<string>();

        /// <summary>
        /// The paths typed into the next file dialogs; an empty queue cancels a dialog.
        /// </summary>
        public static readonly Queue<string> Files = new Queue<string>();

        /// <summary>
        /// The start of a message box text that is left open, as a user who does not answer.
        /// </summary>
        public static string Unanswered;

        public static void Run(Action body)
        {
            Exception error = null;
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("it-IT");
            Thread thread = new Thread(() =>
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("it-IT");
                Messages.Clear();
                Files.Clear();
                Unanswered = null;
                Control awaits = ResumeAwaitsHere();
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) => AnswerDialogs();
                timer.Start();
                try
                {
                    body();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                finally
                {
                    timer.Dispose();
                    awaits.Dispose();
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        form.Dispose();
                    }
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Mono's WindowsFormsSynchronizationContext posts every await continuation to one static
        /// control, made on the first UI thread of the run; a control of this thread takes its
        /// place, so that awaits resume on this test's thread. Each test has a thread of its own,
        /// so that the timers a test leaves behind die with it.
        /// </summary>
        private static Control ResumeAwaitsHere()
        {
            Control control = new Control();
            control.CreateControl();
            Set(typeof(WindowsFormsSynchronizationContext), "invoke_control", control);
            return control;
        }

        /// <summary>
        /// Creates the main window as Program does and shows it.
        /// </summary>
        public static LCDES Start()
        {
            LCDES form = new LCDES();
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Opens the port list and chooses a network in it, as a user does.
        /// </summary>
        public static void Choose(LCDES form, string network)
        {
            ToolStripComboBox ports = Get<ToolStripComboBox>(form, "cboPorts");
            Call(ports, "OnDropDown", EventArgs.Empty);
            ports.SelectedItem = network;
        }

        /// <summary>
        /// Starts the window, connects to the board's network and waits for the automatic read.
        /// </summary>
        public static LCDES Connect(string network)
        {
            LCDES form = Start();
            Choose(form, network);
            WaitFor(() => Get<ToolStripStatusLabel>(form, "toolStripStatusLabelInfo").Text == "Read Completed.");
            return form;
        }

        private static void AnswerDialogs()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.GetType().Name == "MessageBoxForm")
                {
                    string text = (string)Get(form, "msgbox_text");
                    if (Unanswered != null && text.StartsWith(Unanswered))
                        continue;
                    Messages.Add(text);
                    form.Close();
                }
                else if (form.GetType().Name == "DialogForm" && Get(form, "owner") is FileDialog dialog)
                {
                    if (Files.Count == 0)
                    {
                        ((Button)Get(dialog, "cancelButton")).PerformClick();
                        continue;
                    }
                    ((ComboBox)Get(dialog, "fileNameComboBox")).Text = Files.Dequeue();
                    ((Button)Get(dialog, "openSaveButton")).PerformClick();
                }
            }
        }

        /// <summary>
        /// Pumps the window's messages until the condition holds, and fails after the time.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int milliseconds = 15000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("The condition did not come true in time. Messages: " + string.Join(" | ", Messages));
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Pumps the window's messages for the time given.
        /// </summary>
        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private static FieldInfo Field(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Members);
                if (field != null)
                    return field;
            }
            throw new MissingFieldException(name);
        }

        public static object Get(object target, string name)
        {
            Type type = target as Type ?? target.GetType();
            PropertyInfo property = type.GetProperty(name, Members);
            if (property != null)
                return property.GetValue(target is Type ? null : target);
            return Field(type, name).GetValue(target is Type ? null : target);
        }

        public static T Get<T>(object target, string name)
        {
            return (T)Get(target, name);
        }

        public static void Set(object target, string name, object value)
        {
            Type type = target as Type ?? target.GetType();
            PropertyInfo property = type.GetProperty(name, Members);
            if (property != null)
                property.SetValue(target is Type ? null : target, value);
            else
                Field(type, name).SetValue(target is Type ? null : target, value);
        }

        public static object Call(object target, string name, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            MethodInfo method = type.GetMethods(Members).Single(m => m.Name == name && m.GetParameters().Length == args.Length);
            try
            {
                return method.Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Raises a handler the way the window does, with the control as sender.
        /// </summary>
        public static void Click(object form, string handler, object sender = null)
        {
            Call(form, handler, sender ?? form, EventArgs.Empty);
        }

        /// <summary>
        /// Answers the message boxes whose text starts so, as an operator would, until disposed.
        /// </summary>
        public static IDisposable Answer(string start, DialogResult result, Action before = null)
        {
            Unanswered = start;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    string text = Get<string>(box, "msgbox_text");
                    if (text.StartsWith(start) && box.DialogResult == DialogResult.None)
                    {
                        Messages.Add(text);
                        before?.Invoke();
                        box.DialogResult = result;
                    }
                }
            };
            timer.Start();
            return timer;
        }
    }
}
