/*
 * Builds the borderless window that covers the primary screen and holds three panels: the calendar
 * desktop, the right-side column and the page selector. The current member, the selected booking
 * and the exit choice live in static fields, so the panels and dialogs read and change them
 * through the class. Setting the member or the booking refreshes the panels. The button actions
 * come as Run and Test pairs, where Test tells whether the action is available: some need a
 * current member or an open booking, others always return true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QuabeLor.Business.Documentos;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Sige3.GestorEspacos.Classes;
using QuabeLor.Sige3.GestorEspacos.Panels;
using QuabeLor.Sige3.GestorEspacos.Panels.Opcoes;
using QuabeLor.Strings;

namespace QuabeLor.Sige3.GestorEspacos
{
    /// <summary>
    /// The main window: the calendar desktop, the page selector below it and the right column.
    /// Built during the splash; its state and the right-side actions are static, for the panels
    /// and dialogs reach them through the class.
    /// </summary>
    internal class frmMain : Form
    {
        /// <summary>
        /// The window itself, kept so the static exit and logout methods can minimise, close or end
        /// it; constructing a second instance would replace it.
        /// </summary>
        static frmMain main;
        static Desktop desktop;
        static PanelRightSide rightSide;
        static PageSelector pageSelector;
        static GestaoEspacoHorario gestaoEspacoHorario;
        static Utilizador utilizador;

        public frmMain()
        {
            main = this;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(0, 0);
            ClientSize = new Size(MainWidth, MainHeigth);
            Text = MioResources.GestaoEspacos;
            BackColor = Color.WhiteSmoke;

            // The panels are built in this order and resized only once all three exist, because
            // ControlPanelUserBottom and ControlPanelBotsTop come from the right side and read as
            // 0 until it is built.
            desktop = new Desktop(this);
            rightSide = new PanelRightSide(this);
            pageSelector = new PageSelector(this);
            desktop.ResizePanel();
            rightSide.ResizePanel();
            pageSelector.ResizePanel();
            pageSelector.SelectFirstPage();
            // The testers run once at the end, when all three panels and the first page are in
            // place.
            RunTesters();
        }

        #region Layout
        /// <summary>
        /// Hides the inherited Control.Margin with a fixed static value of 10, which the layout
        /// values below use.
        /// </summary>
        public static new int Margin { get { return 10; } }
        public static int MainWidth { get { return Screen.PrimaryScreen.Bounds.Width; } }
        public static int MainHeigth { get { return Screen.PrimaryScreen.Bounds.Height; } }
        public static int RightSideWidth { get { return 300; } }
        public static int StatusBarHeigth { get { return 0; } }
        /// <summary>
        /// Top of the page selector: on a screen 1080 pixels high, 1080 - 0 - 10 - 135 gives 935.
        /// </summary>
        public static int PageSelectorTop { get { return MainHeigth - StatusBarHeigth - Margin - 135; } }
        /// <summary>
        /// Both return 0 while the right side does not exist yet, for example if read during the
        /// Desktop constructor, which runs before PanelRightSide is created.
        /// </summary>
        public static int ControlPanelUserBottom { get { return rightSide == null ? 0 : rightSide.GetPanelUserBottom(); } }
        public static int ControlPanelBotsTop { get { return rightSide == null ? 0 : rightSide.GetPanelBotsTop(); } }
        internal static Desktop PanelDesktop { get { return desktop; } }
        #endregion

        #region State
        public static bool Active { get; set; } = true;
        public static ShutdownOptions ShutdownOptions { get; set; }

        /// <summary>The booking selected in the calendar; setting it refreshes the right side and the calendar.</summary>
        public static GestaoEspacoHorario GestaoEspacoHorario
        {
            get { return gestaoEspacoHorario; }
            set
            {
                gestaoEspacoHorario = value;
                // The panels are not checked for null here, so the booking must not be set before
                // the constructor has built them; setting null clears the selection and still
                // refreshes both panels.
                RefreshHorario();
            }
        }

        static void RefreshHorario()
        {
            rightSide.CallHorario();
            desktop.RefreshPanel();
        }

        /// <summary>The current member; setting it refreshes the user card and the buttons that need one.</summary>
        public static Utilizador Utilizador
        {
            get { return utilizador; }
            set
            {
                utilizador = value;
                // Unlike the booking setter, this one may run before the window exists: the value
                // is stored and the refresh is skipped.
                if (rightSide == null) return;
                rightSide.RefreshUser();
                // The testers run again because ComprarTest, RegistarTest, SuspenderTest and
                // HorarioTest depend on whether a member is set.
                rightSide.RunTester();
            }
        }
        #endregion

        #region Panels
        public static void PageSelected(Page page)
        {
            desktop.SelectPage(page);
        }

        public static void RunTesters()
        {
            rightSide.RunTester();
            pageSelector.RunTester();
        }

        public static void RefreshPanels2()
        {
            rightSide.RefreshPanel2();
        }

        internal void CallHorario(GestaoEspacoHorario item)
        {
            GestaoEspacoHorario = item;
        }

        internal void CallHorario(DateTime data, DateTime horai)
        {
            CallHorario(data, horai, null);
        }

        /// <summary>Starts a booking at the clicked cell, for the current member (asked for first when there is none).</summary>
        internal void CallHorario(DateTime data, DateTime horai, GestaoEspacoSubLocal sublocal)
        {
            // With no current member, the selection dialog is shown first; if it is cancelled, the
            // member stays null and no booking is started.
            if (Utilizador == null) AddUserRun();
            if (Utilizador == null) return;
            // Assumes a page is selected, since its facility is passed to the booking dialog; the
            // sub-space overload is used only when the clicked cell gave one.
            if (sublocal == null)
                frmCreateHorario.Run(desktop.SelectedPage.GetLocal(), Utilizador, data, horai);
            else
                frmCreateHorario.Run(desktop.SelectedPage.GetLocal(), Utilizador, data, horai, sublocal);
            // The calendar is refreshed and the testers run again, because the dialog may have
            // added a booking and a member may just have been chosen.
            desktop.RefreshPanel();
            RunTesters();
        }

        /// <summary>Prints the document's ticket.</summary>
        public static void DocumentoPrint(Documento doc)
        {
            QuabeLor.SIGE3.Reports.DocumentoTicket.Print(doc);
        }
        #endregion

        #region Exit
        /// <summary>
        /// The exit dialog: minimise, leave to Windows or shut down (both end the program), log
        /// out (back to the login through Restart) or cancel.
        /// </summary>
        public static void Sair()
        {
            // Each handled dialog result picks one exit path; any other result, such as Cancel,
            // changes nothing.
            switch (frmMensagem.Run(MioResources.Sair, "", frmMensagem.Tipos.ShutdownWindowsCacelLogout))
            {
                case DialogResult.Yes:
                    main.WindowState = FormWindowState.Minimized;
                    break;
                case DialogResult.Ignore:
                    ShutdownOptions = ShutdownOptions.Windows;
                    main.Close();
                    break;
                case DialogResult.Abort:
                    ShutdownOptions = ShutdownOptions.Shutdown;
                    main.Close();
                    break;
                // Retry only records Restart here and leaves the window open.
                case DialogResult.Retry:
                    ShutdownOptions = ShutdownOptions.Restart;
                    break;
            }
        }

        public static bool SairTest()
        {
            return true;
        }

        /// <summary>Logs out: the window closes with Retry and the host shows the login again.</summary>
        public static void Restart()
        {
            // Clearing the member and the booking through their setters refreshes the panels
            // before the window is ended.
            ShutdownOptions = ShutdownOptions.none;
            Utilizador = null;
            GestaoEspacoHorario = null;
            // Setting DialogResult on a form shown with ShowDialog closes it, and the caller
            // receives Retry.
            main.DialogResult = DialogResult.Retry;
        }
        #endregion

        #region Main buttons
        public static void AcessosRun()
        {
            // With no page selected, null is passed instead of a facility.
            ListarAcessos.Run(desktop.SelectedPage == null ? null : desktop.SelectedPage.GetLocal());
        }

        public static bool AcessosTest()
        {
            return true;
        }

        public static void OpcoesRun()
        {
            frmOpcoes.Run();
            RefreshHorario();
        }

        public static bool OpcoesTest()
        {
            return true;
        }

        public static void AddUserRun()
        {
            Utilizador ut = SeleccionarManual.Run();
            // A cancelled selection returns null and leaves the current member unchanged.
            if (ut != null) Utilizador = ut;
        }

        public static bool AddUserTest()
        {
            return true;
        }
        #endregion

        #region Booking buttons
        public static void ComprarRun()
        {
            frmPagar.Run();
            RefreshHorario();
        }

        public static bool ComprarTest()
        {
            return Utilizador != null;
        }

        public static void RegistarRun()
        {
            GestaoEspacoRegisto.Registar(Utilizador, GestaoEspacoHorario);
            RefreshHorario();
        }

        public static bool RegistarTest()
        {
            return Utilizador != null;
        }

        public static void CancelarRun()
        {
            // Clearing the booking through the setter also redraws the right side and the
            // calendar.
            GestaoEspacoHorario = null;
        }

        public static bool CancelarTest()
        {
            return true;
        }

        /// <summary>Juntar: asks for the member, who becomes current, and enrols them in the open booking.</summary>
        public static void AdicionarRun()
        {
            Utilizador ut = SeleccionarManual.Run();
            if (ut == null) return;
            Utilizador = ut;
            // Needs an open booking, which is what AdicionarTest checks, because IsMensalidade is
            // read from it to choose between the monthly join dialog and the single one.
            if (GestaoEspacoHorario.IsMensalidade)
                frmJuntarMensalidade.Run(ut, GestaoEspacoHorario);
            else
                frmJuntar.Run(ut, GestaoEspacoHorario);
            RefreshHorario();
        }

        public static bool AdicionarTest()
        {
            return GestaoEspacoHorario != null;
        }

        public static void SuspenderRun()
        {
            frmSuster.Run(Utilizador, GestaoEspacoHorario);
        }

        public static bool SuspenderTest()
        {
            return Utilizador != null;
        }

        public static void Horario()
        {
            frmHorario.Run(Utilizador, GestaoEspacoHorario);
            RefreshHorario();
        }

        public static bool HorarioTest()
        {
            return Utilizador != null;
        }
        #endregion
    }
}
