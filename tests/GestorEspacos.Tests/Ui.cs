using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QuabeLor.Sige3.Business;
using QuabeLor.Sige3.GestorEspacos;
using QuabeLor.Sige3.GestorEspacos.Panels.Opcoes;
using QuabeLor.Sige3.GestorEspacos.Panels.Pages;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GestorEspacos.Tests
{
    /// <summary>
    /// Runs program code on a UI thread the way a person would use it: each step waits for its
    /// form to be the one on top, enabled and idle, and acts on it (typing, clicking) while the code
    /// under test blocks in its modal dialogs.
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

        /// <summary>The framework's MsgBox (a plain Form): checks its text, then presses the button.</summary>
        public static Step Msg(string button, string text = null)
        {
            return On<Form>(f =>
            {
                if (text != null) Assert.Equal(text, All<Label>(f).First().Text);
                Click(f, button);
            });
        }

        /// <summary>SeleccionarManual: the radio (card or process number), the number on the keypad, OK.</summary>
        public static Step Typed(string radio, string number)
        {
            return On<SeleccionarManual>(s =>
            {
                All<RadioButton>(s).First(r => r.Text == radio).Checked = true;
                foreach (char c in number) Click(s, c.ToString());
                Click(s, "OK");
            });
        }

        /// <summary>A new database from the starting data, for this test alone.</summary>
        public static void FreshDatabase()
        {
            string file = Path.Combine(Path.GetTempPath(), "gestor-" + Guid.NewGuid().ToString("N") + ".db");
            Sige3AppBase.Open(file);
        }

        /// <summary>Leaves no member or booking selected in the main window.</summary>
        public static void Deselect()
        {
            foreach (string name in new[] { "utilizador", "gestaoEspacoHorario" })
                typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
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
                Deselect();
                frmMain.Active = true;
                using (frmMain f = new frmMain()) f.ShowDialog();
            }, steps);
        }

        /// <summary>
        /// Runs body on an STA thread while the steps run in order; every step must run. A step runs
        /// on the last visible form once that is exactly of the step's type (Form: the MsgBox), enabled
        /// (no dialog above it still closing) and idle (no earlier step's action on it still running).
        /// </summary>
        public static void Run(Action body, params Step[] steps)
        {
            Exception error = null;
            int done = 0;
            HashSet<Form> running = new HashSet<Form>();
            Thread thread = new Thread(() =>
            {
                DateTime limit = DateTime.Now.AddSeconds(30);
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    if (done < steps.Length)
                    {
                        Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible);
                        if (f != null && !(f.Enabled && f.GetType() == steps[done].Form && !running.Contains(f))) f = null;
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
                            running.Add(f);
                            f.BeginInvoke((Action)(() =>
                            {
                                try { step.Act(f); }
                                catch (Exception ex) { error = error ?? ex; done = steps.Length; }
                                finally { running.Remove(f); }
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

        /// <summary>A press at (x, y) of the control, as the mouse gives it.</summary>
        public static void Tap(Control c, int x = 5, int y = 5)
        {
            BindingFlags nonPublic = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(Control).GetMethod("OnMouseDown", nonPublic).Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
            typeof(Control).GetMethod("OnClick", nonPublic).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>The visible calendar tiles.</summary>
        public static List<ucGestaoEspacosItem> Tiles(Control f)
        {
            return All<ucGestaoEspacosItem>(f).Where(t => t.Visible).ToList();
        }

        /// <summary>The visible tile of that booking (on that day, when given).</summary>
        public static ucGestaoEspacosItem Tile(Control f, string nome, DateTime? dia = null)
        {
            return Tiles(f).First(t => t.GestaoEspacoHorario.Nome == nome && (dia == null || t.GestaoEspacoHorario.Data == dia));
        }

        /// <summary>The Monday of this week.</summary>
        public static DateTime Monday { get { return DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7)); } }

        public static object Db(string sql, params object[] args)
        {
            return Sige3AppBase.Database.Scalar(sql, args);
        }

        /// <summary>A non-public field (of the type or a base type) or property of o.</summary>
        public static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (f != null) return (T)f.GetValue(o);
            }
            return (T)o.GetType().GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>The files printed (tipo_*.txt, or every one), in name order.</summary>
        public static string[] Prints(string tipo = null)
        {
            string pasta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Sige3AppBase.Setting("PastaImpressao"));
            return Directory.Exists(pasta) ? Directory.GetFiles(pasta, tipo == null ? "*" : tipo + "_*.txt").OrderBy(x => x).ToArray() : new string[0];
        }

        /// <summary>Settings read through ConfigurationManager, changed for one test (Mono keeps them in its client configuration).</summary>
        public static void Setting(string key, string value)
        {
            object sys = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Configuration c = (Configuration)sys.GetType().GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sys);
            c.AppSettings.Settings[key].Value = value;
        }
    }
}
