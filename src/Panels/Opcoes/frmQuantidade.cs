/*
 * Numeric keypad dialog for entering a whole-number quantity. Run shows it modally, starting from
 * a given value, and returns the entered value, or 0 if the user cancels. Each button carries a
 * TagBot2 tag, and one shared click handler dispatches on that tag to add a digit, clear, cancel
 * or confirm. The buttons sit on a grid of fixed-size cells, and each panel grows to fit the
 * buttons added to it. The display panel is then placed to the right of the digit pad and the
 * whole block is centred on the desktop.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using QuabeLor.Forms.Common;
#region 30-10-2014
using QuabeLor.Strings;
#endregion 30-10-2014

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes {
    using Resources = QuabeLor.Sige3.GestorEspacos.Properties.Resources;
    class frmQuantidade : frmBase {
        /// <summary>
        /// The value being entered. Run returns it once the dialog closes, so Cancel has to zero
        /// it.
        /// </summary>
        private int total;
        private POSPanel panel;
        private POSPanel panelNum;
        private POSPanel panelDisplay;
        private POSPanel pDisplay;
        private Label labelDisplay;
        /// <summary>
        /// Side of each square cell. Each step along the grid is botSize plus botMargin, which is
        /// 80 pixels.
        /// </summary>
        private int botSize = 75;
        private int botMargin = 5;
        private Bitmap botBack = Resources.POSButtonLightBlue;
        private Color botTextColor = Color.Black;

        public frmQuantidade()
            : base(MioResources.Alterar_quantidade) {
            total = 0;
        }

        /// <summary>
        /// Appends one digit as decimal: the new total is the old total times 10 plus the digit.
        /// For '7', (byte)'7' - (byte)'0' is 55 - 48, which gives 7. The guard stops input only
        /// after total passes 999, so a fourth digit is still accepted. Typing 9, 9, 9, 9 gives
        /// 9999, and further digits are then ignored. A starting quantity above 999 accepts no
        /// digits until Apagar resets it.
        /// </summary>
        private void botChar(char ch) {
            if (total > 999)
                return;
            if (ch >= '0' && ch <= '9') {
                total = total * 10 + (byte)ch - (byte)'0';
                ShowTotal();
            }
        }

        private void botClear() {
            total = 0;
            ShowTotal();
        }

        /// <summary>
        /// Zeroing total is what makes Run return 0 on cancel, since Run reads total no matter
        /// which button closed the dialog.
        /// </summary>
        private void botCancel() {
            total = 0;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void botOk() {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void ShowTotal() {
            labelDisplay.Text = MioConv.ToStr(total);
        }

        #region Metodos OVERRIDE's

        /// <summary>
        /// The order matters here. panel must exist before the two Init methods add their subpanels
        /// to it, and both subpanels must be fully built before their sizes are used. The pad is
        /// three cells wide and four high, 235 by 315. The display panel is 155 wide, so it starts
        /// at 240 and panel ends up 395 by 315.
        /// </summary>
        protected override void InitDesktop() {
            panel = new POSPanel();

            InitPanelNum();

            InitPanelDisplay();

            panelDisplay.Left = panelNum.Width + botMargin;

            panel.Width = panelDisplay.Right;
            panel.Height = panelNum.Height;

            panelDesktop.Controls.Add(panel);
        }

        /// <summary>
        /// Centres the keypad block inside the desktop area. ShowTotal also puts total on the
        /// label, including a value that Run assigned after the constructor ran.
        /// </summary>
        protected override void ResizeDesktop() {
            panel.Left = (panelDesktop.Width - panel.Width) / 2;
            panel.Top = (panelDesktop.Height - panel.Height) / 2;

            this.ShowTotal();
        }

        #endregion Metodos OVERRIDE's

        #region Painel Numeros
        /// <summary>
        /// Lays out a 3 by 4 keypad. The two blank corner keys get a null tag, so Addbot disables
        /// them and the click handler never sees a null tag.
        /// </summary>
        private void InitPanelNum() {
            panelNum = new POSPanel();

            Addbot(panelNum, 0, 0, "1", new TagBot2('1'));
            Addbot(panelNum, 1, 0, "2", new TagBot2('2'));
            Addbot(panelNum, 2, 0, "3", new TagBot2('3'));
            Addbot(panelNum, 0, 1, "4", new TagBot2('4'));
            Addbot(panelNum, 1, 1, "5", new TagBot2('5'));
            Addbot(panelNum, 2, 1, "6", new TagBot2('6'));
            Addbot(panelNum, 0, 2, "7", new TagBot2('7'));
            Addbot(panelNum, 1, 2, "8", new TagBot2('8'));
            Addbot(panelNum, 2, 2, "9", new TagBot2('9'));
            Addbot(panelNum, 0, 3, "", null);
            Addbot(panelNum, 1, 3, "0", new TagBot2('0'));
            Addbot(panelNum, 2, 3, "", null);

            panel.Controls.Add(panelNum);
        }
        #endregion Painel Numeros

        #region Painel Display
        /// <summary>
        /// The buttons take rows 1 and 2 and leave row 0 free for the display. OK spans two cells,
        /// 75 * 2 + 5 = 155, which is the same width as the two buttons above it. pDisplay is sized
        /// only after the buttons, because it copies panelDisplay.Width.
        /// </summary>
        private void InitPanelDisplay() {
            panelDisplay = new POSPanel();

            Addbot(panelDisplay, 0, 1, MioResources.Apagar, Resources.document_plain, new TagBot2(TagBot2.Results.Clear));
            Addbot(panelDisplay, 1, 1, MioResources.Cancel, Resources.btn_MsgCancel, new TagBot2(TagBot2.Results.Cancel));
            Addbot(panelDisplay, 0, 2, 2, MioResources.Ok, Resources.icon_ok, new TagBot2(TagBot2.Results.Ok));

            panel.Controls.Add(panelDisplay);

            pDisplay = new POSPanel();

            pDisplay.Width = panelDisplay.Width;
            pDisplay.Height = botSize;
            pDisplay.BorderStyle = BorderStyle.Fixed3D;
            pDisplay.BackColor = Color.White;

            panelDisplay.Controls.Add(pDisplay);

            labelDisplay = new Label();
            labelDisplay.Left = 10;
            // The label is inset by 10 pixels on each side, which gives 135 of the 155 pixels. It
            // is right-aligned, so digits appear to grow from the right.
            labelDisplay.Width = pDisplay.Width - labelDisplay.Left * 2;
            labelDisplay.Height = pDisplay.Height;
            labelDisplay.Font = new Font("Arial", 30, FontStyle.Bold);
            labelDisplay.ForeColor = Color.Black;
            labelDisplay.TextAlign = ContentAlignment.MiddleRight;

            pDisplay.Controls.Add(labelDisplay);
        }
        #endregion Painel Display

        #region Metodos Bots
        /// <summary>
        /// Places a text button at cell (x, y) and widens or heightens the target panel so the
        /// button fits. Panel size therefore comes from the buttons rather than being set by hand.
        /// </summary>
        private void Addbot(POSPanel panel, int x, int y, string texto, TagBot2 tag) {
            Button bot = new Button();

            bot.Location = new Point(x * (botSize + botMargin), y * (botSize + botMargin));
            bot.Size = new Size(botSize, botSize);
            // Labels longer than two characters get the smaller font, while single digits use the
            // larger one.
            if (texto.Length > 2)
                bot.Font = new Font("Arial", 15, FontStyle.Bold);
            else
                bot.Font = new Font("Arial", 25, FontStyle.Bold);
            bot.TextAlign = ContentAlignment.MiddleCenter;

            bot.ForeColor = botTextColor;
            bot.Text = texto;
            bot.BackgroundImage = botBack;
            bot.BackgroundImageLayout = ImageLayout.Stretch;
            bot.Tag = tag;
            bot.Enabled = (tag != null);
            bot.Click += new EventHandler(bot_Click);

            if (panel.Width < bot.Right)
                panel.Width = bot.Right;
            if (panel.Height < bot.Bottom)
                panel.Height = bot.Bottom;

            panel.Controls.Add(bot);
        }

        /// <summary>
        /// Icon button that takes up a single cell.
        /// </summary>
        private void Addbot(POSPanel panel, int x, int y, string texto, Icon icon, TagBot2 tag) {
            Addbot(panel, x, y, 1, texto, icon, tag);
        }

        private void Addbot(POSPanel panel, int x, int y, int colunas, string texto, Icon icon, TagBot2 tag) {
            MioBotao bot = new MioBotao();
            bot.Formato = MioBotao.Formatos.IconeEsquerda;

            bot.Location = new Point(x * (botSize + botMargin), y * (botSize + botMargin));
            // A button spanning colunas cells also covers the colunas-1 gaps between them.
            bot.Size = new Size(botSize * colunas + botMargin * (colunas - 1), botSize);

            bot.ForeColor = botTextColor;
            bot.Text = texto;
            bot.BackgroundImage = botBack;
            bot.BackgroundImageLayout = ImageLayout.Stretch;
            bot.Icone = icon;
            bot.Tag = tag;
            bot.Enabled = (tag != null);
            bot.Click += new EventHandler(bot_Click);

            if (panel.Width < bot.Right)
                panel.Width = bot.Right;
            if (panel.Height < bot.Bottom)
                panel.Height = bot.Bottom;

            panel.Controls.Add(bot);
        }

        /// <summary>
        /// Shared handler for every keypad button. It reads the TagBot2 stored in Tag and routes
        /// the click by its Result.
        /// </summary>
        private void bot_Click(object sender, EventArgs e) {
            Button bot = (Button)sender;
            TagBot2 tag = (TagBot2)bot.Tag;

            switch (tag.Result) {
                case TagBot2.Results.Char:
                    botChar(tag.Ch);
                    break;
                case TagBot2.Results.Clear:
                    botClear();
                    break;
                case TagBot2.Results.Cancel:
                    botCancel();
                    break;
                case TagBot2.Results.Ok:
                    botOk();
                    break;
            }
        }
        #endregion Metodos Bots


        #region Metodos funcoes
        protected override void AddBots() {
        }

        #endregion Metodos funcoes

        internal static int Run() {
            return Run(0);
        }
        /// <summary>
        /// Saves frmMain.Active and clears it while the dialog is open, then restores the saved
        /// value afterwards. quantidade is written straight into total, so the dialog opens showing
        /// it.
        /// </summary>
        internal static int Run(int quantidade) {
			#region 31-03-2015			
            bool b = frmMain.Active;
            frmMain.Active = false;
            frmQuantidade frm = new frmQuantidade();
            frm.total = quantidade;
            frm.ShowDialog();
            frmMain.Active = b;
			#endregion 31-03-2015

            int res = frm.total;
            frm.Close();
            frm.Dispose();

            return res;
        }
    }
    #region TagBot2
    /// <summary>
    /// Button payload: an action kind, plus the digit when the kind is Char. Tags built with an
    /// action only leave Ch at its default character.
    /// </summary>
    class TagBot2 {
        public enum Results {
            Char,
            Clear,
            Cancel,
            Ok
        }

        private Results result;
        private Char ch;

        public TagBot2(Results result) {
            this.result = result;
        }

        public TagBot2(Char ch)
            : this(Results.Char) {
            this.ch = ch;
        }

        public Results Result {
            get { return result; }
        }

        public Char Ch {
            get { return ch; }
        }
    }
    #endregion TagBot2
}
