using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QuabeLor.Sige3.Business;
using QuabeLor.Sige3.GestorEspacos;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GestorEspacos.Tests
{
    /// <summary>
    /// Runs program code on a UI thread the way a person would use it: each step waits for a
    /// visible, enabled form of its type and acts on it (typing, clicking) while the code under test
    /// blocks in its modal dialogs.
    /// </summary>
    static class Ui
    {
        public class Step
        {
            public Type Form;
            public Action<Form> Act;
        }

        public static Step On<T>(Action<T> act) where T : Form
        {
            return new Step { Form = typeof(T), Act = f => act((T)f) };
        }

        /// <summary>A new database from the starting data, for this test alone.</summary>
        public static void FreshDatabase()
        {
            string file = Path.Combine(Path.GetTempPath(), "gestor-" + Guid.NewGuid().ToString("N") + ".db");
            Sige3AppBase.Open(file);
        }

        /// <summary>
        /// The main window on a new database, shown while the steps run; the first step gets the
        /// main window and the last one must end it (f.Close()).
        /// </summary>
        public static void Main(params Step[] steps)
        {
            Run(() =>
            {
                FreshDatabase();
                foreach (string name in new[] { "utilizador", "gestaoEspacoHorario" })
                    typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                frmMain.Active = true;
                using (frmMain f = new frmMain()) f.ShowDialog();
            }, steps);
        }

        /// <summary>Runs body on an STA thread while the steps run in order; every step must run.</summary>
        public static void Run(Action body, params Step[] steps)
        {
            Exception error = null;
            int done = 0;
            Thread thread = new Thread(() =>
            {
                DateTime limit = DateTime.Now.AddSeconds(30);
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    if (done < steps.Length)
                    {
                        Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.Enabled && steps[done].Form.IsInstanceOfType(x));
                        if (f == null && DateTime.Now < limit) return;
                        if (f == null)
                        {
                            error = error ?? new TimeoutException("no " + steps[done].Form.Name + " appeared");
                            done = steps.Length;
                        }
                        else
                        {
                            // Run outside the tick: Mono's timer does not tick again while its
                            // handler runs, and a step may open a modal dialog.
                            Step step = steps[done++];
                            f.BeginInvoke((Action)(() =>
                            {
                                try { step.Act(f); }
                                catch (Exception ex) { error = error ?? ex; done = steps.Length; }
                            }));
                        }
                    }
                    if (error != null)
                        foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList()) f.Close();
                };
                timer.Start();
                try { body(); }
                catch (Exception ex) { error = error ?? ex; }
                timer.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) throw new Exception("UI run failed", error);
            if (done < steps.Length) throw new Exception("step " + done + " (" + steps[done].Form.Name + ") never ran");
        }

        public static IEnumerable<T> All<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T) yield return (T)c;
                foreach (T t in All<T>(c)) yield return t;
            }
        }

        /// <summary>Clicks the visible button of that text.</summary>
        public static void Click(Control root, string text)
        {
            All<Button>(root).First(b => b.Text == text && b.Visible && b.Enabled).PerformClick();
        }
    }
}
