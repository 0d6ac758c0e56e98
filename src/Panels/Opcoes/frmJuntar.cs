/*
 * Shows a modal dialog that enrols one user in one space schedule for a date range, with no
 * product. Run stores the user and schedule on a new instance. InitDesktop then builds a name
 * strip, two mode buttons and a date panel, and ResizeDesktop stacks them vertically. When the
 * form is shown, Hoje puts it in today mode, and the Horario button switches to an editable range
 * that defaults to the schedule's end date. Confirmar passes the picker values to
 * GestaoEspacoPagamentoList.AddUser inside a transaction and commits or rolls back depending on
 * the result.
 */
using System;
using System.Windows.Forms;
using QuabeLor.Forms;
using Common = QuabeLor.Forms.Common;
using QuabeLor.Sige3.Business;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Forms.NewForms.CommonControls;
using QuabeLor.Strings;
using QuabeLor.Business.Produtos;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    class frmJuntar : frmBase
    {
        /// <summary>
        /// Created in InitDesktop and attached by NewBot to every mode button, so it must exist
        /// before InitPanelBots runs.
        /// </summary>
        EventHandler ClickHandler;
        /// <summary>
        /// Assigned by Run after construction and read by InitPanelNome, Horario and Confirmar, so
        /// both must be set before the desktop is built.
        /// </summary>
        Utilizador _utilizador;
        GestaoEspacoHorario _horario;

        POSPanel panel;
        POSPanel panelnome;
        Common.MioLabel lbnome;

        POSPanel panelBots;

        POSPanel paneltext;
        Common.MioLabel info;
        CDateTime _datai;
        CDateTime _dataf;
        Common.MioLabel ml2;
        Common.MioLabel ml3;

        /// <summary>
        /// The grid pitch is botSize + botMargin = 80 px, so the button in column 3 starts at x 240
        /// and the one in column 4 at x 320.
        /// </summary>
        int botSize = 75;
        int botMargin = 5;
        /// <summary>
        /// Not read; NewBot sets the same resource on each button directly.
        /// </summary>
        System.Drawing.Bitmap botBack = Properties.Resources.POSButtonLightBlue;
        System.Drawing.Color botTextColor = System.Drawing.Color.Black;

        public frmJuntar()
            : base(MioResources.Adicionar_utilizadores_a_horarios)
        {
            KeyPreview = true;
            // Hoje runs on Shown, after the controls exist, so each showing opens in today mode
            // with the range pickers hidden.
            Shown += frmJuntar_Shown;
        }

        void frmJuntar_Shown(object sender, EventArgs e)
        {
            Hoje();
        }

        protected override void InitDesktop()
        {
            panel = new POSPanel();
            // Must be assigned before InitPanelBots: NewBot subscribes this delegate, and
            // subscribing a null handler would leave the buttons with no click action.
            ClickHandler = new EventHandler(bot_Click);

            InitPanelNome();
            InitPanelBots();
            InitPanelText();

            // Each Init method adds its strip to panel, which is attached to panelDesktop only
            // after all three exist.
            panelDesktop.Controls.Add(panel);
        }

        void InitPanelNome()
        {
            panelnome = new POSPanel();
            panelnome.Top = 0;
            panelnome.Left = 0;
            panelnome.Height = 70;
            panel.Controls.Add(panelnome);

            lbnome = new Common.MioLabel();
            lbnome.Font = new System.Drawing.Font("Arial", 16);
            // Reads _utilizador, so Run's assignment must already have happened when the desktop
            // is built.
            lbnome.Text = _utilizador.Nome;
            lbnome.AutoSize = true;
            lbnome.Top = 0;
            lbnome.Left = 0;
            lbnome.Height = panelnome.Height;
            lbnome.Width = panelnome.Width;
            lbnome.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            panelnome.Controls.Add(lbnome);
        }


        /// <summary>
        /// Stacks three strips: the 70 px name strip, a fixed 100 px button strip, and the text
        /// panel taking the rest; with a 600 px desktop the text panel starts at y 170 and is 430
        /// px high.
        /// </summary>
        protected override void ResizeDesktop()
        {
            panel.Left = 0;
            panel.Top = 0;
            panel.Height = panelDesktop.Height;
            panel.Width = panelDesktop.Width;

            panelnome.Top = 0;
            panelnome.Left = 0;
            panelnome.Width = panel.Width;

            panelBots.Top = panelnome.Height;
            panelBots.Left = 0;
            // Replaces the 75 px height NewBot grew the panel to, leaving 25 px below the buttons.
            panelBots.Height = 100;
            panelBots.Width = panel.Width;

            paneltext.Top = panelnome.Height + panelBots.Height;
            paneltext.Left = 0;
            paneltext.Height = panel.Height - panelnome.Height - panelBots.Height;
            paneltext.Width = panel.Width;
        }

        void InitPanelBots()
        {
            panelBots = new POSPanel();


            // Columns 3 and 4 of row 0 give two 75 px square buttons at x 240 and 320; NewBot
            // widens panelBots to 395 px to fit them until ResizeDesktop sets the full width.
            NewBot(panelBots, 3, 0, MioResources.Hoje, Properties.Resources.hoje1, new Panels.RightSide.Botoes.BotTag(Hoje, HojeTest));
            NewBot(panelBots, 4, 0, MioResources.Horario, Properties.Resources.horario1, new Panels.RightSide.Botoes.BotTag(Horario, HorarioTest));



            panel.Controls.Add(panelBots);
        }

        /// <summary>
        /// Today mode: both ends of the range become the current moment and the range pickers and
        /// their labels are hidden, so Confirmar sends the same start and end value.
        /// </summary>
        void Hoje()
        {
            _datai.Value = DateTime.Now;
            _dataf.Value = DateTime.Now;
            _datai.Visible = false;
            _dataf.Visible = false;
            ml2.Visible = false;
            ml3.Visible = false;

            info.Text = MioResources.Hoje;
        }

        bool HojeTest()
        {
            return true;
        }

        void Horario()
        {
            _datai.Value = DateTime.Now;

            // Uses the base schedule's end date only when the schedule has at least one detail;
            // with none, both pickers start at the current moment.
            if (_horario.HorarioBase.Detalhes.Count > 0)
                _dataf.Value = _horario.HorarioBase.DataF;
            else
                _dataf.Value = DateTime.Now;

            _datai.Visible = true;
            _dataf.Visible = true;
            ml2.Visible = true;
            ml3.Visible = true;

            info.Text = MioResources.Horario;
        }

        bool HorarioTest()
        {
            return true;
        }

        /// <summary>
        /// Only a successful result closes the dialog; a failed result rolls back and shows the
        /// error while the form stays open, so the user can change the dates and confirm again.
        /// </summary>
        void Confirmar()
        {
            Sige3AppBase.Database.StartTransactionIfStartedByMe(true);

            // Passing null as the product enrols the member without charging a fee.
            // A failing call rolls back the transaction this form started before the error goes on.
            Business.GestaoEspacos.GestaoEspacosResuts r;
            try
            {
                r = GestaoEspacoPagamentoList.AddUser(_utilizador, _horario, _datai.Value, _dataf.Value, null);
            }
            catch
            {
                Sige3AppBase.Database.RollbackIfStartedByMe(true);
                throw;
            }

            if (r.IsOK())
            {
                Sige3AppBase.Database.CommitIfStartedByMe(true);
                MsgBox.GoPOS(MsgTipo.OK, MioResources.OperacaoEfectuadaComSucesso, MsgBots.Ok);
                Close();
            }
            else
            {
                Sige3AppBase.Database.RollbackIfStartedByMe(true);
                MsgBox.GoPOS(MsgTipo.Error, r.ErrorMsg, MsgBots.Ok);
            }




        }

        void Cancelar()
        {
            Close();
        }

        void InitPanelText()
        {
            paneltext = new POSPanel();
            paneltext.Top = 0;
            paneltext.Left = 0;
            panel.Controls.Add(paneltext);

            info = new Common.MioLabel();
            info.Font = new System.Drawing.Font("Arial", 16);
            info.Text = "";
            info.AutoSize = true;
            info.Top = 0;
            info.Left = 0;
            paneltext.Controls.Add(info);

           

            ml2 = new Common.MioLabel();
            ml2.Font = new System.Drawing.Font("Arial", 14);
            ml2.Text = MioResources.DataInicial;
            ml2.AutoSize = true;
            ml2.Top = 30;
            ml2.Left = 40;
            paneltext.Controls.Add(ml2);

            _datai = new CDateTime();
            _datai.Format = DateTimePickerFormat.Short;
            _datai.Font = new System.Drawing.Font("Arial", 14);
            _datai.ShowUpDown = false;
            _datai.Top = 30;
            _datai.Left = 200;
            paneltext.Controls.Add(_datai);

            ml3 = new Common.MioLabel();
            ml3.Font = new System.Drawing.Font("Arial", 14);
            ml3.Text = MioResources.DataFim;
            ml3.AutoSize = true;
            ml3.Top = 80;
            ml3.Left = 40;
            paneltext.Controls.Add(ml3);

            _dataf = new CDateTime();
            _dataf.Format = DateTimePickerFormat.Short;
            _dataf.ShowUpDown = false;
            _dataf.Font = new System.Drawing.Font("Arial", 14);
            _dataf.Top = 80;
            _dataf.Left = 200;
            paneltext.Controls.Add(_dataf);
        }


        /// <summary>
        /// Single-cell overload: colunas 1 gives a 75 x 75 button.
        /// </summary>
        Common.MioBotao NewBot(POSPanel panel, int x, int y, string texto, System.Drawing.Icon icon, Panels.RightSide.Botoes.BotTag tag)
        {
            return NewBot(panel, x, y, 1, texto, icon, tag);
        }

        /// <summary>
        /// colunas is the span in grid cells: a 3-cell button is 3*80-5 = 235 px wide, so adjacent
        /// buttons keep the 5 px margin between them.
        /// </summary>
        Common.MioBotao NewBot(POSPanel panel, int x, int y, int colunas, string texto, System.Drawing.Icon icon, Panels.RightSide.Botoes.BotTag tag)
        {
            Common.MioBotao bot = new Common.MioBotao();
            bot.Formato = global::QuabeLor.Forms.Common.MioBotao.Formatos.Icon;
            bot.Size = new System.Drawing.Size(colunas * (botSize + botMargin) - botMargin, botSize);
            bot.BackgroundImage = Properties.Resources.POSButtonLightBlue;
            bot.Icone = icon;
            bot.Text = texto;
            bot.Left = x * (botSize + botMargin);
            bot.Top = y * (botSize + botMargin);
            bot.Tag = tag;

            bot.Click += ClickHandler;

            // The panel grows to fit each new button but never shrinks, so after several calls it
            // covers the furthest button.
            if (panel.Width < bot.Left + bot.Width)
                panel.Width = bot.Left + bot.Width;

            if (panel.Height < bot.Top + bot.Height)
                panel.Height = bot.Top + bot.Height;

            panel.Controls.Add(bot);

            return bot;
        }

        /// <summary>
        /// Runs the tag's action with the button disabled so it cannot be pressed again in the
        /// meantime; a missing tag or action makes the click do nothing.
        /// </summary>
        void bot_Click(object sender, System.EventArgs e)
        {
            Common.MioBotao bot = (Common.MioBotao)sender;

            if (bot == null) return;

            if (bot.Tag == null) return;

            Panels.RightSide.Botoes.BotTag tag = (Panels.RightSide.Botoes.BotTag)bot.Tag;

            if (tag.OnClick == null) return;
            bot.Enabled = false;
            if (tag.OnTester != null)
                if (!tag.OnTester()) return;

            tag.OnClick();

            bot.Enabled = true;
        }

        /// <summary>
        /// Adds the Cancel and Confirm side buttons wired to Cancelar and Confirmar; both tags pass
        /// null as the tester.
        /// </summary>
        protected override void AddBots()
        {
            NewBotao(MioResources.Cancel, Properties.Resources.btn_MsgCancel, new Panels.RightSide.Botoes.BotTag(Cancelar, null));
            NewBotao(MioResources.Confirmar, Forms.Resources.Resources.GetIcon("icon_ok"), new Panels.RightSide.Botoes.BotTag(Confirmar, null));
        }

        /// <summary>
        /// Static entry point: the fields are set between construction and ShowDialog, and
        /// frmMain.Active is switched off while the dialog is open and then restored to whatever
        /// value it had before.
        /// </summary>
        internal static void Run(Utilizador ut, GestaoEspacoHorario horario)
        {
            bool b = frmMain.Active;

            frmMain.Active = false;
            frmJuntar f = new frmJuntar();
            f._utilizador = ut;
            f._horario = horario;

            f.ShowDialog();

            f.Close();
            f.Dispose();

            frmMain.Active = b;
        }
    }
}
