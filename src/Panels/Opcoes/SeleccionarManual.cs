/*
 * Shows a modal touch-screen dialog that picks a user in one of three ways: from a card shown to a
 * connected reader, from a card or process number typed on the on-screen keypad or the keyboard,
 * or through a search dialog. The static Run method disables the main form, shows the dialog and,
 * on OK, uses the user the reader or the search supplied. With no such user, it looks the typed
 * number up as a card number or as a process number, depending on which radio button is checked.
 * Each keypad button carries a TagBot that tells bot_Click which action to run. UserSearchResult
 * carries the outcome of the search dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QuabeLor.Forms;
using QuabeLor.Forms.Common;
using QuabeLor.Resources;
using QuabeLor.Sige3.Business;
using QuabeLor.Sige3.GestorEspacos.Properties;
using QuabeLor.Strings;
using QuabeLor.Data.Sige3;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Business.Cartoes;


namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    class SeleccionarManual : frmBase
    {
        /// <summary>
        /// Set only by an accepted card read or a successful search. If it is still null after OK,
        /// Run falls back to looking up the typed number.
        /// </summary>
        private QuabeLor.Business.Utilizadores.Utilizador _utilizador;
        /// <summary>
        /// Digits typed so far. botChar stops appending once the length passes 6, so it holds at
        /// most 7 digits: at length 6 one more digit is added, and at length 7 the next is refused.
        /// </summary>
        private string num;

        POSPanel panel;

        MioRadioButton chkcartao;
        MioRadioButton chkProcesso;

        POSPanel panelNum;

        POSPanel panelDisplay;

        POSPanel pDisplay;
        Label labelDisplay;

        /// <summary>
        /// Side of one grid cell in pixels. The cell at grid position (x, y) starts at (x*80, y*80)
        /// once botMargin is added.
        /// </summary>
        int botSize = 75;
        int botMargin = 5;
        Color botTextColor = Color.Black;
        Bitmap botBack = global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.POSButtonLightBlue;

        /// <summary>
        /// Receives focus on every key release and every display refresh.
        /// </summary>
        Control _botOk;

        public SeleccionarManual()
            : base(MioResources.SeleccionarUtilizador)
        {
            num = "";

            // Lets the form see key presses before the focused child control does, so typing works
            // whatever button has focus.
            KeyPreview = true;
            KeyUp += new KeyEventHandler(SeleccionarManual_KeyUp);
            Shown += new EventHandler(SeleccionarManual_Shown);
            FormClosing += new FormClosingEventHandler(SeleccionarManual_FormClosing);
        }

        #region Events

        /// <summary>
        /// Unsubscribes lercartao from the readers when the dialog closes, pairing with the
        /// subscription made in the Shown handler.
        /// </summary>
        void SeleccionarManual_FormClosing(object sender, FormClosingEventArgs e)
        {
            Sige3AppBase.Instance.CardReadersDisConnect(
                new Sige3AppBase.EventCardReaded(lercartao));
        }

        /// <summary>
        /// Subscribes to card reads only once the dialog is visible.
        /// </summary>
        void SeleccionarManual_Shown(object sender, EventArgs e)
        {
            Sige3AppBase.Instance.CardReadersConnect(
                new Sige3AppBase.EventCardReaded(lercartao));
        }

        /// <summary>
        /// Checks a reader response in order: blocked card, expired validity, inactive user, then
        /// suspended user. A suspended user still passes when Acessos.IsIn() is true. The first
        /// failing check shows an error and leaves the dialog open. Only when every check passes
        /// does the dialog close with OK. A response with a card but no user also reaches that
        /// branch, which leaves _utilizador null.
        /// </summary>
        void lercartao(QuabeLor.Applications.ConnectCardResponse resp)
        {
            if (resp == null) return;
            if (resp.Cartao == null && resp.Utilizador == null) return;

            if (resp.Cartao != null && !resp.Cartao.IsActivo)
            {
                MsgBox.Go(MsgTipo.Erro,
                MioResources.CartaoBloquear + resp.Cartao.Estado.ToString(),
                MsgBots.Ok);
            }
            else if (resp.Cartao != null && resp.Cartao.ValidadeActiva &&
                        MioCompare.Dates(resp.Cartao.DataValidade, Sige3AppBase.Now) > 0)
            {
                MsgBox.GoPOS(MsgTipo.Erro,
                MioResources.CartaoComValidadeExpirada,
                MsgBots.Ok);
            }
            else if (resp.Utilizador != null &&
                resp.Utilizador.Estado == UtilizadorEstados.Inactivo)
            {
                MsgBox.GoPOS(MsgTipo.Erro,
                MioResources.UtilizadorInvalido,
                MsgBots.Ok, 2000);
            }
            else if (resp.Utilizador != null && resp.Utilizador.IsSuspenso() &&
                        !resp.Utilizador.Acessos.IsIn())
            {
                MsgBox.GoPOS(MsgTipo.Erro,
                MioResources.UtilizadorSuspenso,
                MsgBots.Ok);
            }
            else
            {
                _utilizador = resp.Utilizador;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        void SeleccionarManual_KeyUp(object sender, KeyEventArgs e)
        {
            _botOk.Focus();

            // Marked handled by default; the final else clears it for keys this handler does not
            // act on.
            e.Handled = true;

            // Top-row digit keys 48–57 are already the characters '0'–'9'. Numeric-pad keys 96–105
            // are shifted down by 48, so NumPad7 (103) becomes 55, which is '7'.
            if (e.KeyValue >= 48 && e.KeyValue <= 57) botChar((char)e.KeyValue);
            else if (e.KeyValue >= 96 && e.KeyValue <= 105) botChar((char)(e.KeyValue - 48));
            else if (e.KeyValue == (int)Keys.P) botPesquisa();
            else if (e.KeyValue == (int)Keys.N) botPesquisa();
            else if (e.KeyValue == (int)Keys.Escape) botCancel();
            else if (e.KeyValue == (int)Keys.Enter) botOk();
            else if (e.KeyValue == (int)Keys.Delete) botClear();

            else if (e.KeyValue == (int)Keys.Back)
            {
                // Backspace on an empty number leaves it empty but still refreshes the display.
                if (num.Length > 0) num = num.Substring(0, num.Length - 1);
                ShowNum();
            }
            else e.Handled = false;
        }

        private void botChar(char ch)
        {
            if (num.Length > 6) return;
            // Ignores any character other than a decimal digit, so only digits ever enter num.
            if (ch >= '0' && ch <= '9')
            {
                num += ch.ToString();
                ShowNum();
            }
        }

        private void botClear()
        {
            num = "";
            ShowNum();
        }

        private void botPesquisa()
        {
            // Opens the search dialog. A null result or a cancelled one leaves the dialog open
            // with num unchanged.
            UserSearchResult r = frmGrupo.Run();
            if (r == null) return;
            if (r.IsOk)
            {
                _utilizador = r.Utilizador;
                // On a successful search the dialog closes with OK and _utilizador set, so Run
                // returns that user without looking up num.
                botOk();
            }
        }

        private void botCancel()
        {
            // Clears the typed number before closing. Run reads num only after OK, so a cancel
            // never triggers a lookup.
            num = "";
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void botOk()
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ShowNum()
        {
            labelDisplay.Text = num;
            _botOk.Focus();
        }

        /// <summary>
        /// Creates the outer panel first, because both Init methods add their sub-panels to it. The
        /// keypad is built before the display panel is positioned, since its width decides where
        /// that panel starts.
        /// </summary>
        protected override void InitDesktop()
        {
            panel = new POSPanel();

            InitPanelNum();
            InitPanelDisplay();

            // The keypad is 3 cells wide: 3*75 + 2*5 = 235. The display panel therefore starts at
            // 240.
            panelDisplay.Left = panelNum.Width + botMargin;

            // The outer panel spans both sub-panels. Its height is the keypad's: 4 rows give 3*80
            // + 75 = 315.
            panel.Width = panelDisplay.Right;
            panel.Height = panelNum.Height;

            panelDesktop.Controls.Add(panel);
        }

        protected override void ResizeDesktop()
        {
            // Centres the outer panel within panelDesktop on each resize.
            panel.Left = (panelDesktop.Width - panel.Width) / 2;
            panel.Top = (panelDesktop.Height - panel.Height) / 2;
        }

        void InitPanelNum()
        {
            panelNum = new POSPanel();

            Addbot(panelNum, 0, 0, "1", new TagBot('1'));
            Addbot(panelNum, 1, 0, "2", new TagBot('2'));
            Addbot(panelNum, 2, 0, "3", new TagBot('3'));
            Addbot(panelNum, 0, 1, "4", new TagBot('4'));
            Addbot(panelNum, 1, 1, "5", new TagBot('5'));
            Addbot(panelNum, 2, 1, "6", new TagBot('6'));
            Addbot(panelNum, 0, 2, "7", new TagBot('7'));
            Addbot(panelNum, 1, 2, "8", new TagBot('8'));
            Addbot(panelNum, 2, 2, "9", new TagBot('9'));

            // An empty button with a null tag is created disabled, filling the bottom-left cell of
            // the keypad.
            Addbot(panelNum, 0, 3, "", null);
            Addbot(panelNum, 1, 3, "0", new TagBot('0'));
            Addbot(panelNum, 2, 3, MioResources.Apagar, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.document_plain, new TagBot(TagBot.Results.Clear));

            panel.Controls.Add(panelNum);
        }

        void InitPanelDisplay()
        {
            panelDisplay = new POSPanel();

            // Row 0 holds the mode selector: Card spans two cells and starts checked, and Process
            // takes the third cell. Run reads chkcartao to decide how to look up the number.
            chkcartao = AddRB(panelDisplay, 0, 0, 2,
                MioResources.Cartao, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.icon_cartao, true);
            chkProcesso = AddRB(panelDisplay, 2, 0, 1,
                MioResources.Processo, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.fato, false);

            // Row 1 is left free for the number display. Search and Cancel take row 2.
            Addbot(panelDisplay, 0, 2, 2, MioResources.Pesquisar, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.icon_utilizadores_pesquisa,
                new TagBot(TagBot.Results.Pesquisa));
            Addbot(panelDisplay, 2, 2, MioResources.Cancel, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.btn_MsgCancel,
                new TagBot(TagBot.Results.Cancel));
            // OK spans all three columns of row 3. The reference is kept so key handling can move
            // focus to it.
            _botOk = Addbot(panelDisplay, 0, 3, 3, MioResources.Ok, global::QuabeLor.Forms.Resources.Resources.GetIcon("icon_ok"),
                new TagBot(TagBot.Results.Ok));

            panel.Controls.Add(panelDisplay);

            // O display
            pDisplay = new POSPanel();
            // Built after the buttons so that panelDisplay.Width has already grown to the
            // 235-pixel span of the three-column buttons.
            pDisplay.Width = panelDisplay.Width;
            pDisplay.Top = botSize;
            pDisplay.Height = botSize;
            pDisplay.BorderStyle = BorderStyle.Fixed3D;
            pDisplay.BackColor = Color.White;
            panelDisplay.Controls.Add(pDisplay);

            labelDisplay = new Label();
            labelDisplay.Left = 10;
            // Inset by 10 pixels on each side, so the label is 235 - 20 = 215 wide. The number is
            // right-aligned like a calculator.
            labelDisplay.Width = pDisplay.Width - labelDisplay.Left * 2;
            labelDisplay.Height = pDisplay.Height;
            labelDisplay.Font =
                new Font("Arial", 30.0f, FontStyle.Bold);
            labelDisplay.ForeColor = Color.Black;
            labelDisplay.TextAlign = ContentAlignment.MiddleRight;
            pDisplay.Controls.Add(labelDisplay);


        }

        /// <summary>
        /// Creates a plain keypad button in grid cell (x, y). Text longer than 2 characters gets a
        /// 15pt font, and shorter text, including the empty filler, gets 25pt. The button is
        /// enabled only when it has a tag. The panel is grown to contain the button.
        /// </summary>
        Button Addbot(POSPanel panel, int x, int y, string texto, TagBot tag)
        {
            Button b = new Button();
            b.Location = new Point(x * (botSize + botMargin), y * (botSize + botMargin));
            b.Size = new Size(botSize, botSize);
            if (texto.Length > 2) b.Font = new Font("Arial", 15.0f, FontStyle.Bold);
            else b.Font = new Font("Arial", 25.0f, FontStyle.Bold);
            b.TextAlign = ContentAlignment.MiddleCenter;
            b.ForeColor = botTextColor;
            b.Text = texto;
            b.BackgroundImage = botBack;
            b.BackgroundImageLayout = ImageLayout.Stretch;
            b.Tag = tag;
            b.Enabled = tag != null;
            b.Click += new EventHandler(bot_Click);

            // Panels start empty and grow with each added control. This is how the sub-panel
            // widths and heights used by InitDesktop come about.
            if (panel.Width < b.Right) panel.Width = b.Right;
            if (panel.Height < b.Bottom) panel.Height = b.Bottom;

            panel.Controls.Add(b);

            return b;
        }

        /// <summary>
        /// Single-cell form of the icon button overload.
        /// </summary>
        MioBotao Addbot(POSPanel panel, int x, int y, string texto, System.Drawing.Icon icon, TagBot tag)
        {
            return Addbot(panel, x, y, 1, texto, icon, tag);
        }

        MioBotao Addbot(POSPanel panel, int x, int y, int colunas, string texto, System.Drawing.Icon icon, TagBot tag)
        {
            MioBotao b = new MioBotao();
            b.Formato = MioBotao.Formatos.Colorido;
            b.Location = new Point(x * (botSize + botMargin), y * (botSize + botMargin));
            // colunas is the number of cells spanned, including the margins between them. For
            // example, colunas = 3 gives 3*75 + 2*5 = 235.
            b.Size = new Size(botSize * colunas + botMargin * (colunas - 1), botSize);
            b.ForeColor = botTextColor;
            b.Text = texto;
            b.BackgroundImage = botBack;
            b.BackgroundImageLayout = ImageLayout.Stretch;
            b.Icone = icon;
            b.Tag = tag;
            b.Enabled = tag != null;
            b.Click += new EventHandler(bot_Click);

            if (panel.Width < b.Right) panel.Width = b.Right;
            if (panel.Height < b.Bottom) panel.Height = b.Bottom;

            panel.Controls.Add(b);

            return b;
        }

        /// <summary>
        /// Builds a radio button drawn as a push button, spanning colunas cells. It is not wired to
        /// bot_Click; its Checked state is read directly by Run.
        /// </summary>
        MioRadioButton AddRB(POSPanel panel, int x, int y, int colunas, string texto, System.Drawing.Icon icon, bool selected)
        {
            MioRadioButton b = new MioRadioButton();
            b.Text = texto;
            b.BackgroundImage = botBack;
            b.ForeColor = botTextColor;

            b.Location = new Point(x * (botSize + botMargin), y * (botSize + botMargin));
            b.Size = new Size(botSize * colunas + botMargin * (colunas - 1), botSize);

            b.BackgroundImageLayout = ImageLayout.Stretch;
            b.Image = icon.ToBitmap();
            b.Appearance = Appearance.Button;
            b.Checked = selected;

            b.TextAlign = ContentAlignment.MiddleCenter;
            b.ImageAlign = ContentAlignment.MiddleCenter;
            b.TextImageRelation = TextImageRelation.ImageAboveText;

            if (panel.Width < b.Right) panel.Width = b.Right;
            if (panel.Height < b.Bottom) panel.Height = b.Bottom;

            panel.Controls.Add(b);

            return b;
        }

        void bot_Click(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            // Buttons with a null tag are disabled and raise no Click, so every sender reaching
            // this point carries a TagBot.
            TagBot t = (TagBot)b.Tag;

            switch (t.Result)
            {
                case TagBot.Results.Char: botChar(t.Ch); break;
                case TagBot.Results.Clear: botClear(); break;
                case TagBot.Results.Pesquisa: botPesquisa(); break;
                case TagBot.Results.Cancel: botCancel(); break;
                case TagBot.Results.Ok: botOk(); break;
            }
        }

        #endregion

        /// <summary>
        /// Overridden empty: this hook adds nothing, and all controls are built in InitDesktop.
        /// </summary>
        protected override void AddBots() { }

        /// <summary>
        /// Returns the chosen user, or null when the dialog is cancelled or no user matches. The
        /// previous frmMain.Active value is saved and restored around the dialog.
        /// </summary>
        internal static QuabeLor.Business.Utilizadores.Utilizador Run()
        {
            QuabeLor.Business.Utilizadores.Utilizador ut = null;

            bool _active = frmMain.Active;
            frmMain.Active = false;
            SeleccionarManual f = new SeleccionarManual();
            if (f.ShowDialog() == DialogResult.OK)
            {
                if (f._utilizador == null)
                {
                    // pesquisar no servidor
                    if (f.chkcartao.Checked)
                    {

                        Cartao c = Cartao.GetByCardNumber(global::QuabeLor.Sige3.Business.Sige3AppBase.Database,f.num);
                        if (c == null) ut = null;
                        else ut = c.Utilizador;
                    }
                    else
                    {
                        long processo;
                        // Process mode: a number that does not parse leaves ut null. At most 7
                        // digits always fits in a long.
                        if (long.TryParse(f.num, out processo))
                        {
                            UtilizadorList lista = UtilizadorList.GetListaByProcesso(
                                processo);
                            // Several users can share a process number, so the operator chooses
                            // among them. An empty list leaves ut null.
                            if (lista.Count > 1)
                            {
                                ut = QuabeLor.Forms.SIGE3.frmChooseTipoUtilizador.Run(lista);
                            }
                            else if (lista.Count == 1) ut = lista[0];
                        }
                    }
                }
                else ut = f._utilizador;
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // after its fields have been read.
            f.Close();
            f.Dispose();
            frmMain.Active = _active;

            return ut;
        }
    }

    /// <summary>
    /// Action tag for keypad and command buttons: a digit to append, or one of Clear, Cancel, Ok or
    /// Pesquisa.
    /// </summary>
    class TagBot
    {
        private Results result;
        private char ch;
        private decimal value;

        public enum Results { Char, Clear, Cancel, Ok, Pesquisa }
        public TagBot(Results result)
        {
            this.result = result;
        }

        /// <summary>
        /// A digit tag is a Char result that also stores the character.
        /// </summary>
        public TagBot(char ch) : this(Results.Char)
        {
            this.ch = ch;
        }

        public Results Result
        {
            get { return this.result; }
        }

        public char Ch
        {
            get { return this.ch; }
        }

        public decimal Value
        {
            get { return this.value; }
        }

    }

    /// <summary>
    /// The default constructor means Cancel. The constructor that takes a user means Ok, and IsOk
    /// is then true even if that user is null.
    /// </summary>
    public class UserSearchResult
    {
        public enum Results { Ok, Cancel }

        private QuabeLor.Business.Utilizadores.Utilizador _ut;
        private Results _result;

        public UserSearchResult()
        {
            this._result = Results.Cancel;
        }

        public UserSearchResult(QuabeLor.Business.Utilizadores.Utilizador ut)
        {
            this._result = Results.Ok;
            this._ut = ut;
        }

        public QuabeLor.Business.Utilizadores.Utilizador Utilizador
        {
            get { return this._ut; }
        }

        public Results Result
        {
            get { return this._result; }
        }

        public bool IsOk
        {
            get { return this._result == Results.Ok; }
        }
        public bool IsCancel
        {
            get { return this._result == Results.Cancel; }
        }
    }
}
