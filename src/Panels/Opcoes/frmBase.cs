/*
 * Builds a full-page form that has a desktop area above and a strip of action buttons along the
 * bottom, and lets subclasses fill both areas. The layout is built on Load rather than in the
 * constructor. InitPanel creates the outer panel, then the desktop panel and the button strip, and
 * then sizes everything. Subclasses supply their content through the InitDesktop, ResizeDesktop
 * and AddBots hooks. Each button carries a BotTag, and one shared click handler runs the tag's
 * tester and action. The form is registered with MioApplicationBase when shown and removed again
 * on Dispose.
 */
using System;
using System.Windows.Forms;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide;
using QuabeLor.Forms.Common;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using System.Drawing;
using QuabeLor.Forms.FormBases;
using QuabeLor.Data.Sige3;
using QuabeLor.Applications;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    using QuabeLor.Sige3.GestorEspacos.Properties;
    class frmBase : frmPageBase
    {
        /// <summary>
        /// Outer container sized to MainSize, which holds both the desktop panel and the button
        /// strip.
        /// </summary>
        private POSPanel panel;
        /// <summary>
        /// Protected so subclasses can place their own controls in the area above the buttons.
        /// </summary>
        protected POSPanel panelDesktop;
        private POSPanel panelBots;
        /// <summary>
        /// Inner row of buttons inside panelBots; it widens as buttons are added and is kept
        /// right-aligned.
        /// </summary>
        private POSPanel bots;

        /// <summary>
        /// One button slot is botSize + botMargin = 90 px wide, which sets the spacing in both
        /// NewBotao overloads.
        /// </summary>
        private int botMargin = 5;
        private int botSize = 85;
        
        public frmBase()
        {
            this.Load += new EventHandler(frmBase_Load);
        }

        public frmBase(string title):base(frmMain.PanelDesktop)
        {
            this.Title = QuabeLor.Multilanguage.Translator.Translate(title);
            this.Load += new EventHandler(frmBase_Load);
        }

        void frmBase_Load(object sender, EventArgs e)
        {
            InitPanel();
        }

        protected override void OnShown(EventArgs e)
        {
            MioApplicationBase.AddForm(this);
            base.OnShown(e);
        }

        protected override void Dispose(bool disposing)
        {
            MioApplicationBase.RemoveForm();
            base.Dispose(disposing);
        }

        #region Painel de base
        private void InitPanel()
        {
            panel = new POSPanel();
            this.AddControl(panel);
            InitPanelDesktop();
            InitPanelBots();
            // Runs only after both sub-panels exist, because the resize methods read their sizes.
            ResizePanel();
        }

        private void ResizePanel()
        {
            this.panel.Size = MainSize;            
            // The strip must be placed before the desktop, because the desktop's height is taken
            // from panelBots.Top.
            ResizePanelBots();
            ResizePanelDesktop();
        }
        #endregion

        #region Painel do Desktop
        private void InitPanelDesktop()
        {
            panelDesktop = new POSPanel();            
            this.panel.Controls.Add(panelDesktop);
            InitDesktop();
        }

        private void ResizePanelDesktop()
        {
            this.panelDesktop.Width = this.panel.Width - 20;
            // The desktop starts at y = 10 and ends exactly at the strip's top. With a 600 px
            // panel, the strip's Top is 505, so the desktop is 495 px tall and spans y = 10 to
            // 505.
            this.panelDesktop.Height = this.panelBots.Top - 10;
            this.panelDesktop.Location = new Point(10, 10);
            ResizeDesktop();
        }

        protected virtual void InitDesktop()
        {            
        }

        protected virtual void ResizeDesktop()
        {            
        }
        #endregion

        #region Painel de botões
        private void InitPanelBots()
        {
            this.panelBots = new POSPanel();
            this.panelBots.Height = 95;
            
            this.panel.Controls.Add(this.panelBots);

            InitBots();
        }

        private void ResizePanelBots()
        {
            this.panelBots.Width = this.panel.Width;
            this.panelBots.Left = 0;
            this.panelBots.Top = this.panel.Height - this.panelBots.Height;            
            ResizeBots();
        }

        private void InitBots()
        {
            this.bots = new POSPanel();
            this.bots.Top = 10;
            this.bots.Height = botSize;
            // Buttons are added before translation so that their texts get translated too.
            AddBots();
            FormsTranslator.TranslateControls(bots);
            this.panelBots.Controls.Add(bots);
        }

        protected virtual void AddBots()
        {           
        }

        private void ResizeBots()
        {
            // Keeps the button row flush right with a 10 px gap. It relies on bots.Width already
            // covering every button added in AddBots.
            bots.Left = panelBots.Width - bots.Width - 10;
        }
        
        protected MioBotao NewBotao(string texto, Icon icon, BotTag tag)
        {
            // The button's index in the row is the number of buttons already in it. The third call
            // gets i = 2, so the button sits at x = 180 with Right = 265.
            int i = this.bots.Controls.Count;
            MioBotao bot = new MioBotao();
            bot.Formato = MioBotao.Formatos.Rectangular;
            bot.BackgroundImage = Resources.POSButtonLightBlue;
            bot.BackgroundImageLayout = ImageLayout.Stretch;
            // Row buttons are 85×75, shorter than the 85×85 grid buttons of the other overload.
            bot.Size = new Size(botSize, botSize - 10);
            bot.Location = new Point(i * (botSize + botMargin), 0);            
            bot.Icone = icon;
            bot.Text = texto;
            bot.Tag = tag;
            bot.Click += new EventHandler(bot_Click);
            this.bots.Controls.Add(bot);
            // The row only ever grows, so after the last button its width equals that button's
            // Right.
            if (this.bots.Width < bot.Right) this.bots.Width = bot.Right;            
            return bot;
        }

        protected MioBotao NewBotao(POSPanel panel, int x, int y, string texto, Icon icon, BotTag tag)
        {            
            MioBotao bot = new MioBotao();
            bot.Formato = MioBotao.Formatos.Rectangular;
            bot.BackgroundImage = Resources.POSButtonLightBlue;
            bot.BackgroundImageLayout = ImageLayout.Stretch;
            bot.Size = new Size(botSize, botSize);
            // x and y are cell indices, not pixels. Cell (1, 2) is placed at (90, 180).
            bot.Location = new Point(x * (botSize + botMargin), y * (botSize + botMargin));
            bot.Icone = icon;
            bot.Text = texto;
            bot.Tag = tag;
            bot.Click += new EventHandler(bot_Click);
            panel.Controls.Add(bot);
            if (panel.Width < bot.Right) panel.Width = bot.Right;
            // The target panel grows in both directions to fit, and it never shrinks.
            if (panel.Height < bot.Bottom) panel.Height = bot.Bottom;
            return bot;
        }

        void bot_Click(object sender, EventArgs e)
        {
            MioBotao bot=(MioBotao)sender;
            // The button stays disabled while the action runs, so a second tap cannot start it
            // twice. If the tag is missing or not a BotTag, it stays disabled. The action runs
            // only when its tester allows it; a refused tap or a failed action leaves the button
            // enabled.
            bot.Enabled = false;
            // The exact type comparison also rejects classes derived from BotTag.
            if (bot.Tag == null || bot.Tag.GetType() != typeof(BotTag)) return;
            BotTag tag = (BotTag)bot.Tag;
            try
            {
                // A null tester counts as allowed, and a null OnClick makes the tap do nothing.
                if ((tag.OnTester == null || tag.OnTester()) && tag.OnClick != null) tag.OnClick();
            }
            finally
            {
                bot.Enabled = true;
            }
        }
        #endregion
    }
}
