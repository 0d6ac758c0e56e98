// Stand-in for the maker's application host: opens the database, shows the splash, runs
// DuringSplash, then the login and the main window; a main window closed with
// DialogResult.Retry (log out) goes back to the login.
using System.Windows.Forms;
using QuabeLor.Applications;

namespace QuabeLor.Sige3.Business.Applications
{
    public abstract class Sige3App
    {
        public abstract int Aplicacao { get; }
        public abstract string Name { get; }

        protected static void Run(Sige3App app)
        {
            Application.EnableVisualStyles();
            IMioAppForms forms = (IMioAppForms)app;
            Sige3AppBase.Open(Sige3AppBase.Setting("BaseDados"));
            using (Form splash = forms.GetFormSplash())
            {
                splash.Show();
                Application.DoEvents();
                forms.DuringSplash();
                splash.Close();
            }
            Form main = forms.GetFormMain();
            while (true)
            {
                using (Form login = forms.GetFormLogin())
                    if (login.ShowDialog() != DialogResult.OK) return;
                // Mono keeps the result of the last session, which would end this one at once.
                main.DialogResult = DialogResult.None;
                if (main.ShowDialog() != DialogResult.Retry) return;
            }
        }
    }

    public interface ISige3Hardware
    {
        bool ShowError(string Message, bool Continue);
        string SecurityName { get; }
    }
}
