/*
 * Starts the space-management application by passing a new Program to Run, and gives the base
 * application its splash, login and main forms, its type code, display name and security name. The
 * main form is built only in the IMioAppForms.DuringSplash implementation, so GetFormMain returns
 * null unless that call has already happened.
 */
using QuabeLor.Forms.SIGE3;
using QuabeLor.SIGE3.Gestor;
using QuabeLor.SIGE3.Reports;
using QuabeLor.Types.Enums2;
using System;
using System.Windows.Forms;
using QuabeLor.Sige3.Business.Applications;
using QuabeLor.Resources;
using QuabeLor.Strings;
using QuabeLor.Applications;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Sige3.Business;
using QuabeLor.Forms;

namespace QuabeLor.Sige3.GestorEspacos
{
    class Program : Sige3App, IMioAppForms, ISige3Hardware
    {
        [STAThread]
        static void Main(string[] Args)
        {
            Run(new Program());
        }

        public Form GetFormSplash()
        {
            return new frmSplash((AplicacaoTipos)Aplicacao, true);
        }

        /// <summary>
        /// Static and null until the splash-time work creates it; GetFormMain returns whatever is
        /// stored here.
        /// </summary>
        static frmMain mainForm;
        public Form GetFormMain()
        {
            return mainForm;
        }

        /// <summary>
        /// Runs only when called through a Program reference; calls made through IMioAppForms go to
        /// the explicit implementation below.
        /// </summary>
        public void DuringSplash()
        {
        }

        public Form GetFormLogin()
        {
            return new frmLogin((AplicacaoTipos)Aplicacao);
        }

        public override int Aplicacao
        {
            get { return (int)AppTypesDef.Sige3AppTypes.GestorEspacos; }
        }
        public override string Name
        {
            get { return MioResources.GestaoEspacos; }
        }

        void IMioAppForms.DuringSplash()
        {
            // Loads the user photo list from the shared database before the main form is
            // constructed.
            Utilizador.LoadFotoList(Sige3AppBase.Database);
            mainForm = new frmMain();
        }

        public bool ShowError(string Message, bool Continue)
        {
            return MsgBox.ShowError(Message, Continue);
        }

        public string SecurityName => "AppGestorEspacos";
    }
}
