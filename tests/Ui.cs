using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using DrasaVan.Mobile.AppTrial;
using DrasaVan.Mobile.EZCallContact_PPCWIN;

namespace EZCallContact.Tests
{
    /// <summary>
    /// Drives the program's forms on a UI thread of their own. Modal forms and message boxes are
    /// handled by the steps of a Script, in order, from a timer that runs inside their message loops.
    /// </summary>
    internal sealed class Script
    {
        private readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> steps = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
        private readonly HashSet<Form> busy = new HashSet<Form>();
        private readonly StringWriter output = new StringWriter();
        private System.Windows.Forms.Timer timer;
        private int waited;
        private Exception error;

        /// <summary>Texts of the message boxes answered, in order.</summary>
        public readonly List<string> Said = new List<string>();

        /// <summary>The numbers the phone was asked to dial, in order.</summary>
        public List<string> Dialed
        {
            get
            {
                List<string> dialed = new List<string>();
                foreach (string line in output.ToString().Split('\n'))
                {
                    if (line.StartsWith("Talk ")) dialed.Add(line.Substring(5).Trim());
                }
                return dialed;
            }
        }

        /// <summary>Runs the step on the next form of type T that opens.</summary>
        public Script Then<T>(Action<T> step) where T : Form
        {
            steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T, f => step((T)f)));
            return this;
        }

        /// <summary>Answers the next message box, keeping its text in Said.</summary>
        public Script Answer(DialogResult result)
        {
            steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(
                f => f.GetType().Name == "MessageBoxForm",
                f =>
                {
                    Said.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.DialogResult = result;
                }));
            return this;
        }

        private void Start()
        {
            timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += Tick;
            timer.Start();
        }

        /// <summary>A timer does not tick again while its Tick runs, so a new one serves the
        /// modal loops that a step, or closing a form, may open.</summary>
        private void Renew()
        {
            timer.Stop();
            Start();
        }

        private void Tick(object sender, EventArgs e)
        {
            Form top = null;
            foreach (Form f in Application.OpenForms)
            {
                if (f.Visible && f.DialogResult == DialogResult.None && !busy.Contains(f)) top = f;
            }
            if (top == null || (steps.Count == 0 && !top.Modal)) return;
            if (steps.Count == 0 || !steps.Peek().Key(top))
            {
                // A form that no step expects is closed after a while, so a test fails, not hangs.
                if (++waited < 100) return;
                Fail(new InvalidOperationException("Unexpected form " + top.GetType().Name + " \"" + top.Text + "\""), top);
                return;
            }
            Renew();
            KeyValuePair<Func<Form, bool>, Action<Form>> step = steps.Dequeue();
            waited = 0;
            busy.Add(top);
            try
            {
                step.Value(top);
            }
            catch (Exception ex)
            {
                Fail(ex, top);
            }
            busy.Remove(top);
        }

        private void Fail(Exception ex, Form top)
        {
            if (error == null) error = ex;
            Renew();
            steps.Clear();
            top.DialogResult = DialogResult.Cancel;
            top.Close();
        }

        /// <summary>
        /// Runs body on a new UI thread with a fresh program folder (no Setting.dat, no contacts)
        /// and fails with what went wrong there, or when steps were left unused.
        /// </summary>
        public static Script Run(Action<Script> body, bool fresh = true)
        {
            if (fresh)
            {
                File.Delete(FileDirIO.GetAppDir() + "\\Setting.dat");
                File.Delete(Path.Combine(FileDirIO.GetAppDir(), "Contacts.xml"));
            }
            Script script = new Script();
            TextWriter console = Console.Out;
            Thread thread = new Thread(() =>
            {
                try
                {
                    script.Start();
                    body(script);
                }
                catch (Exception ex)
                {
                    if (script.error == null) script.error = ex;
                }
                script.timer.Stop();
            });
            Console.SetOut(script.output);
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            bool done = thread.Join(TimeSpan.FromMinutes(2));
            Console.SetOut(console);
            if (!done) throw new TimeoutException("The UI thread did not finish.");
            if (script.error != null) ExceptionDispatchInfo.Capture(script.error).Throw();
            if (script.steps.Count > 0) throw new InvalidOperationException(script.steps.Count + " step(s) not reached.");
            return script;
        }

        /// <summary>A private field of one of the program's objects.</summary>
        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Clicks a menu item of a form, as the user picks it.</summary>
        public static void Menu(Form form, string item)
        {
            Get<MenuItem>(form, item).PerformClick();
        }

        /// <summary>Taps one of the program's own controls: pen down, then up.</summary>
        public static void Tap(Control control)
        {
            Send(control, 0x0201, (IntPtr)1, (IntPtr)0x00010001);
            Send(control, 0x0202, IntPtr.Zero, (IntPtr)0x00010001);
        }

        private static void Send(Control control, int message, IntPtr wParam, IntPtr lParam)
        {
            object[] args = { Message.Create(control.Handle, message, wParam, lParam) };
            control.GetType().GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, args);
        }

        /// <summary>Types the keys into a text box, one character message each.</summary>
        public static void Type(Control box, string keys)
        {
            foreach (char key in keys)
            {
                Send(box, 0x0102, (IntPtr)key, IntPtr.Zero);
            }
        }

        /// <summary>The settings the program has saved.</summary>
        public static AppSet Settings()
        {
            return AppSer.DeserializeObject(FileDirIO.GetAppSettingDoc());
        }

        /// <summary>Opens the Dialpad as Program.Main creates it.</summary>
        public static DialpadFm Pad()
        {
            DialpadFm pad = new DialpadFm();
            pad.Show();
            return pad;
        }
    }
}
