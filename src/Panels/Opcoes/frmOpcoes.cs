/*
 * Shows a modal options screen whose centred panel holds five buttons, each opening another screen
 * through its static Run method. The InitDesktop and ResizeDesktop overrides build the panel and
 * keep it centred, and AddBots adds the close button. Each button's Enabled state comes from its
 * matching Test method. The reversal button is the only one that can close this screen afterwards,
 * and only when the reversal screen returns true.
 */
namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    using QuabeLor.Strings;
    using QuabeLor.Business.Utilizadores;
    using QuabeLor.Sige3.GestorEspacos.Properties;
    using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
    using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;
    using System.Windows.Forms;
    using QuabeLor.Sige3.Business;
    using QuabeLor.Sige3.GestorEspacos.Classes;

    internal class frmOpcoes : frmBase
    {
        private POSPanel panelBots;
        /// <summary>
        /// User picked in ExtornosClick; it is replaced on every click and checked by
        /// ExtornarDocumentosTest.
        /// </summary>
        private Utilizador _ut;

        /// <summary>
        /// Private, so the screen is opened only through Run, which also handles the main form's
        /// Active flag.
        /// </summary>
        private frmOpcoes() : base(MioResources.Opcoes)
        {
        }

        protected override void InitDesktop()
        {
            InitPanelBots();
        }

        protected override void ResizeDesktop()
        {
            ResizePanelBots();
        }

        private void InitPanelBots()
        {
            panelBots = new POSPanel();
            InitPanelBotsPos();
            // Added to panelDesktop so that ResizePanelBots can centre it against that container's
            // size.
            panelDesktop.Controls.Add(panelBots);
        }

        private void InitPanelBotsPos()
        {
            // Each Test result is read once here, when the button is created; it is not re-read
            // while the screen stays open.
            NewBotao(panelBots, 1, 0, MioResources.AnularOperacoes, Resources.icon_back, new BotTag(ExtornosClick)).Enabled = ExtornosTest();
            NewBotao(panelBots, 2, 0, MioResources.Opcoes_de_caixa, Resources.icon_abrir_gaveta, new BotTag(FechoCaixaClick)).Enabled = FechoCaixaTest();
            NewBotao(panelBots, 3, 0, MioResources.Pagamentos_em_atraso, Resources.money2, new BotTag(FaltaPagarClick)).Enabled = FaltaPagarTest();
            NewBotao(panelBots, 4, 0, MioResources.Contacorrente, Resources.icon_movimentos, new BotTag(ContaCorrenteClick)).Enabled = ContaCorrenteTest();
            NewBotao(panelBots, 5, 0, MioResources.CancelaHorarariosDia, Resources.cancelar_horario1, new BotTag(CancelaHorariosDiaClick)).Enabled = CancelaHorariosDiaTest();
        }

        private void ResizePanelBots()
        {
            // Integer division centres the panel: a 1000-wide desktop and a 600-wide panel give
            // Left = (1000 - 600) / 2 = 200.
            panelBots.Left = (panelDesktop.Width - panelBots.Width)/2;
            panelBots.Top = (panelDesktop.Height - panelBots.Height)/2;
        }

        protected override void AddBots()
        {
            NewBotao(MioResources.Fechar, Resources.btn_MsgCancel, new BotTag(FecharClick));
        }

        #region botoes

        public static void CancelaHorariosDiaClick()
        {
            frmCancelaHorariosDia.Run();
        }

        public static bool CancelaHorariosDiaTest()
        {
            return true;
        }

        public static void ContaCorrenteClick()
        {
            frmContaCorrente.Run();
        }

        public static bool ContaCorrenteTest()
        {
            return true;
        }

        public static void FechoCaixaClick()
        {
            frmFechoCaixa.Run();
        }

        public static bool FechoCaixaTest()
        {
            return true;
        }

        public static void FaltaPagarClick()
        {
            frmPagamentosAtraso.Run();
        }

        public static bool FaltaPagarTest()
        {
            return true;
        }

        private void ExtornosClick()
        {
            // Nothing more happens unless the selection returns a user that has an account; if
            // frmExtornos.Run then returns true, this options screen closes as well.
            _ut = SeleccionarManual.Run();
            if (ExtornarDocumentosTest())
                if (frmExtornos.Run(_ut))
                    Close();
        }

        private bool ExtornarDocumentosTest()
        {
            return (_ut != null && _ut.GetConta() != null);
        }

        private bool ExtornosTest()
        {
            return true;
        }

        private void FecharClick()
        {
            Close();
        }

        #endregion

        #region statics

        internal static void Run()
        {
            // The main form's Active flag is cleared while this dialog is up and then set back to
            // its earlier value rather than forced to true.
            bool oldActive = frmMain.Active;
            frmMain.Active = false;
            frmOpcoes f = new frmOpcoes();
            f.ShowDialog();
            // ShowDialog returns only once the form has closed; Dispose then releases it.
            f.Close();
            f.Dispose();
            frmMain.Active = oldActive;
        }

        #endregion
    }
}
