/*
 * Builds the bottom button strip of the right-hand panel from two fixed button pages laid out on a
 * grid of 65-pixel cells: one page is shown while frmMain.GestaoEspacoHorario is set, the other
 * otherwise. Every button carries a BotTag that pairs a click action with an optional tester, and
 * both forward to static members of frmMain. PanelBotsTester sets each button's Enabled from
 * frmMain.Active and its tester, while bot_Click runs the action and then asks frmMain to re-run
 * all testers. RefreshPanel or ResizePanel picks the active page, centers it and docks the strip
 * to the parent's bottom edge.
 */
using System;



using System.Windows.Forms;
using System.Drawing;


using QuabeLor.Sige3.GestorEspacos.Classes;

using QuabeLor.Forms;
using QuabeLor.Forms.Common;
using QuabeLor.Types.Enums;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide;

namespace QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes
{
    /// <summary>
    /// Stored in a button's Tag: OnClick is the action to run and OnTester decides whether the
    /// button may be enabled. The one-argument constructor leaves OnTester null, so such a button
    /// is governed by frmMain.Active alone.
    /// </summary>
    public class BotTag
    {

        public delegate void Event_Click();
        public delegate Boolean Event_Tester();

        private Event_Click onClick = null;
        private Event_Tester onTester = null;

        public BotTag(Event_Click onClick) : this(onClick, null) { }
        public BotTag(Event_Click onClick, Event_Tester onTester)
        {
            this.onClick = onClick;
            this.onTester = onTester;
        }

        public Event_Click OnClick
        {
            get { return onClick; }
        }

        public Event_Tester OnTester
        {
            get { return onTester; }
        }

    }

    /// <summary>
    /// Adds itself to the parent during construction. Both button pages are built once and are only
    /// shown or hidden afterwards.
    /// </summary>
    class PanelBotoes : POSPanel
    {


        PanelRightSide parent;
        EventHandler ClickHandler;

        POSPanel panelPOS;
        POSPanel panelHorario;

        int botSize = 65;
        int botMargin = 3;

        public PanelBotoes(PanelRightSide parent)
            : base()
        {
            this.parent = parent;
            InitPanel();
        }

        frmMain main
        {
            get { return parent.GetMain(); }
        }

        internal frmMain GetMain()
        {

            return main;
        }

        internal void RunTester()
        {

            PanelBotsTester(GetActivePanel());

        }

        void InitPanel()
        {


            drawBorderLine = true;




            parent.Controls.Add(this);

            // Created before InitPanelPOS and InitPanelHorario because NewBot adds this handler to
            // every button it creates.
            ClickHandler = new EventHandler(bot_Click);

            InitPanelPOS();

            InitPanelHorario();

        }

        /// <summary>
        /// Stretches to the parent's width, centers the active page 10 pixels from the top, makes
        /// the strip 20 pixels taller than the page and pins it to the parent's bottom edge. For
        /// example, a 133-pixel page in a 700-pixel-high parent gives a strip 153 high with Top
        /// 547. The testers run last so the Enabled states follow the current frmMain state.
        /// </summary>
        public void ResizePanel()
        {

            base.Width = parent.Width;

            ResizePanelBot(GetActivePanel());

            if (GetActivePanel() != null)
                base.Height = GetActivePanel().Height + 20;


            Left = 0;
            Top = parent.Height - this.Height;


            RunTester();

        }

        /// <summary>
        /// Centers the page horizontally: a 269-pixel page in a 400-pixel strip gets Left (400 -
        /// 269) / 2 = 65, with integer division dropping the odd pixel.
        /// </summary>
        void ResizePanelBot(POSPanel panel)
        {
            panel.Top = 10;
            panel.Left = (base.Width - panel.Width) / 2;
        }

        /// <summary>
        /// Hides the strip and both pages, then shows only the active page after testing its
        /// buttons. The strip is briefly made visible so ResizePanel can lay it out, and it stays
        /// visible only when the active page has a positive height.
        /// </summary>
        public void RefreshPanel()
        {
            base.Visible = false;

            panelPOS.Visible = false;
            panelHorario.Visible = false;


            POSPanel pn = GetActivePanel();
            if (pn != null)
            {
                PanelBotsTester(pn);
                pn.Visible = true;

            }

            base.Visible = true;

            ResizePanel();

            base.Visible = ((pn != null) && (pn.Height > 0));


        }

        /// <summary>
        /// The schedule page wins whenever frmMain.GestaoEspacoHorario is non-null; otherwise the
        /// POS page is used, so once InitPanel has run this never returns null.
        /// </summary>
        POSPanel GetActivePanel()
        {

            if (frmMain.GestaoEspacoHorario != null)
                return panelHorario;

            return panelPOS;


        }

        void InitPanelPOS()
        {

            panelPOS = new POSPanel();
            // Starts at the strip's current size; NewBot only ever enlarges it to fit the buttons.
            panelPOS.Size = new Size(base.Width, base.Height);
            panelPOS.Visible = false;

            InitBotsPOS();

            Controls.Add(panelPOS);

        }

        void InitBotsPOS()
        {

            // The arguments are column, row, width in cells, text, icon and tag. The first row
            // holds two single-cell buttons and one two-cell button ending at 269 pixels. The exit
            // button below spans all four cells, with width 4 * 68 - 3 = 269.
            NewBot(panelPOS, 0, 0, 1, QuabeLor.Strings.MioResources.Lista, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.icon_acesso, new BotTag(AcessosRun, AcessosTest));
            NewBot(panelPOS, 1, 0, 1, QuabeLor.Strings.MioResources.Opcoes, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.icon_configurar, new BotTag(OpcoesRun, OpcoesTest));
            NewBot(panelPOS, 2, 0, 2, QuabeLor.Strings.MioResources.Adicionar, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.icon_utilizadores_pesquisa, new BotTag(AddUserRun, AddUserTest));

            NewBot(panelPOS, 0, 1, 4, QuabeLor.Strings.MioResources.Sair, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.IconSair, new BotTag(Sair, null));




        }

        void InitPanelHorario()
        {

            panelHorario = new POSPanel();
            panelHorario.Size = new Size(base.Width, base.Height);
            panelHorario.Visible = false;

            InitBotsHorario();

            Controls.Add(panelHorario);

        }

        void InitBotsHorario()
        {

            // Uses the same four-cell grid as the POS page: two two-cell buttons on the first row
            // start at x 0 and 136, and four single-cell buttons on the second row sit at Left 0,
            // 68, 136 and 204.
            NewBot(panelHorario, 0, 0, 2, QuabeLor.Strings.MioResources.Pagar, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.icon_movimentos, new BotTag(ComprarRun, ComprarTest));
            NewBot(panelHorario, 2, 0, 2, QuabeLor.Strings.MioResources.Registar, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.entregar, new BotTag(RegistarRun, RegistarTest));

            NewBot(panelHorario, 0, 1, 1, QuabeLor.Strings.MioResources.Voltar, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.btn_MsgCancel, new BotTag(CancelarRun, CancelarTest));
            NewBot(panelHorario, 1, 1, 1, QuabeLor.Strings.MioResources.Juntar, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.icon_esgotado, new BotTag(AdicionarRun, AdicionarTest));
            NewBot(panelHorario, 2, 1, 1, QuabeLor.Strings.MioResources.Suster, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.icon_locked, new BotTag(SuspenderRun, SuspenderTest));
            NewBot(panelHorario, 3, 1, 1, QuabeLor.Strings.MioResources.Horario, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.icon_horario, new BotTag(HorarioRun, HorarioTest));




        }

        /// <summary>
        /// A button is enabled only when frmMain.Active is true and, if its Tag is a BotTag with a
        /// tester, that tester also returns true. When frmMain.Active is false no tester is called.
        /// Buttons whose Tag is not a BotTag follow frmMain.Active alone.
        /// </summary>
        void PanelBotsTester(POSPanel panel)
        {


            if (panel == null)
                return;

            for (int c = 0; c < panel.Controls.Count; c++)
                if (panel.Controls[c] is Button)
                {

                    Button bot = (Button)panel.Controls[c];

                    bool isActive = frmMain.Active;

                    if ((isActive) && (bot.Tag != null) && (bot.Tag is BotTag))
                    {

                        BotTag tag = (BotTag)bot.Tag;

                        if (tag.OnTester != null)
                            isActive = tag.OnTester();

                    }

                    bot.Enabled = isActive;






                }


        }


        private MioBotao NewBot(POSPanel panel, int x, int y, string texto, Icon icon, BotTag tag)
        {


            return NewBot(panel, x, y, 1, texto, icon, tag);



        }
        /// <summary>
        /// Places a button at cell (x, y) spanning colunas cells. Its width is colunas * 68 - 3, so
        /// one cell is 65 pixels and two cells are 133, and its position is (x * 68, y * 68). The
        /// panel grows to cover the button's right and bottom edges but is never shrunk.
        /// </summary>
        private MioBotao NewBot(POSPanel panel, int x, int y, int colunas, string texto, Icon icon, BotTag tag)
        {


            MioBotao mio = new MioBotao();

            mio.Formato = MioBotao.Formatos.Icon_and_Text;
            mio.Size = new Size(colunas * (botSize + botMargin) - botMargin, botSize);
            mio.BackgroundImage = QuabeLor.Sige3.GestorEspacos.Properties.Resources.POSButtonLightBlue;

            mio.Icone = icon;
            mio.Text = texto;

            mio.Left = x * (botSize + botMargin);
            mio.Top = y * (botSize + botMargin);

            mio.Tag = tag;

            mio.Click += ClickHandler;

            if (panel.Width < mio.Left + mio.Width)
                panel.Width = mio.Left + mio.Width;

            if (panel.Height < mio.Top + mio.Height)
                panel.Height = mio.Top + mio.Height;

            panel.Controls.Add(mio);

            return mio;

        }

        /// <summary>
        /// The clicked button stays disabled while its action runs. If the tester now fails, the
        /// action is skipped and the button's state is left to frmMain.RunTesters. Otherwise the
        /// action runs, the button is re-enabled and all testers are re-run; frmMain then restarts
        /// if frmMain.ShutdownOptions is Restart.
        /// </summary>
        void bot_Click(object sender, EventArgs e)
        {

            MioBotao mio = (MioBotao)sender;
            if (mio == null)
                return;

            if (mio.Tag == null)
                return;

            BotTag tag = (BotTag)mio.Tag;

            if (tag.OnClick == null)
                return;




            mio.Enabled = false;

            if ((tag.OnTester != null) && (!tag.OnTester()))
            {
                frmMain.RunTesters();
                return;

            }

            tag.OnClick();

            mio.Enabled = true;

            frmMain.RunTesters();

            if (frmMain.ShutdownOptions == ShutdownOptions.Restart)
            {

                frmMain.Restart();
                return;

            }

        }

        /// <summary>
        /// Each Run/Test pair here forwards to a static member of frmMain, which holds the behavior
        /// and state. The Test methods feed both PanelBotsTester and the check in bot_Click.
        /// </summary>
        void Sair()
        {

            frmMain.Sair();
        }


        bool SairTest()
        {

            return frmMain.SairTest();
        }

        void OpcoesRun()
        {

            frmMain.OpcoesRun();

        }

        bool OpcoesTest()
        {

            return frmMain.OpcoesTest();

        }


        void AcessosRun()
        {

            frmMain.AcessosRun();

        }

        bool AcessosTest()
        {


            return frmMain.AcessosTest();

        }

        void AddUserRun()
        {

            frmMain.AddUserRun();

        }

        bool AddUserTest()
        {

            return frmMain.AddUserTest();

        }
        void HorarioRun()
        {

            frmMain.Horario();

        }

        bool HorarioTest()
        {

            return frmMain.HorarioTest();

        }

        void SuspenderRun()
        {

            frmMain.SuspenderRun();
        }

        bool SuspenderTest()
        {
            return frmMain.SuspenderTest();
        }

        void AdicionarRun()
        {


            frmMain.AdicionarRun();


        }

        bool AdicionarTest()
        {
            return frmMain.AdicionarTest();
        }

        void ComprarRun()
        {
            frmMain.ComprarRun();
        }

        bool ComprarTest()
        {
            return frmMain.ComprarTest();
        }

        void RegistarRun()
        {


            frmMain.RegistarRun();


        }

        bool RegistarTest()
        {
            return frmMain.RegistarTest();
        }

        void CancelarRun()
        {


            frmMain.CancelarRun();
        }

        bool CancelarTest()
        {
            return frmMain.CancelarTest();
        }



    }
}
