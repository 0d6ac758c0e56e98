/*
 * Shows a modal dialog that enrols one user in one space schedule for a date range and charges a
 * product chosen from the schedule's space. Run stores the user and schedule on a new instance.
 * InitDesktop builds a name strip and a panel with two date pickers and a product combo, and
 * ResizeDesktop stacks them. The combo is filled on Shown from the space's product group.
 * Confirmar then sends the dates and the selected Produto to GestaoEspacoPagamentoList.AddUser
 * inside a transaction, committing or rolling back depending on the result.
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
    class frmJuntarMensalidade : frmBase
    {
        EventHandler ClickHandler;
        /// <summary>
        /// Set by Run after construction; InitPanelNome reads the user's name, and the Shown
        /// handler and Confirmar read the schedule.
        /// </summary>
        Utilizador _utilizador;
        GestaoEspacoHorario _horario;

        POSPanel panel;
        POSPanel panelnome;
        Common.MioLabel lbnome;

        POSPanel paneltext;
        CComboBox cb;
        Common.MioLabel ml;
        CDateTime _datai;
        CDateTime _dataf;

        /// <summary>
        /// The product list is bound once the form is shown, after Run has assigned _horario.
        /// </summary>
        public frmJuntarMensalidade()
            : base(MioResources.Adicionar_utilizadores_a_horarios)
        {
            KeyPreview = true;
            Shown += frmJuntarMensalidade_Shown;
        }

        void frmJuntarMensalidade_Shown(object sender, EventArgs e)
        {
            // Each link is checked, so a schedule without a space or product group leaves the
            // combo with no data source and nothing to pick.
            if (_horario != null && _horario.GestaoEspacoBase != null && _horario.GestaoEspacoBase.ProdutoGrupo != null)
                cb.DataSource = _horario.GestaoEspacoBase.ProdutoGrupo.Produtos;
        }

        protected override void InitDesktop()
        {
            panel = new POSPanel();

            InitPanelNome();
            InitPanelText();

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
            // Reads the user set by Run, which must already be assigned when the desktop is built.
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
        /// Only two strips here: a 70 px name strip and the text panel filling the rest, so a 600
        /// px desktop gives the text panel y 70 and a height of 530 px.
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

            paneltext.Top = panelnome.Height;
            paneltext.Left = 0;
            paneltext.Height = panel.Height - panelnome.Height ;
            paneltext.Width = panel.Width;
        }

        

        /// <summary>
        /// Success commits, reports and closes the dialog; a failed result rolls back and shows the
        /// error, leaving the form open for another attempt with different dates or product.
        /// </summary>
        void Confirmar()
        {
            Sige3AppBase.Database.StartTransactionIfStartedByMe(true);

            // The selected product is passed for charging; with an empty list the selection result
            // is whatever GetSelected returns for no item.
            // A failing call rolls back the transaction this form started before the error goes on.
            Business.GestaoEspacos.GestaoEspacosResuts r;
            try
            {
                r = GestaoEspacoPagamentoList.AddUser(_utilizador, _horario, _datai.Value, _dataf.Value, cb.GetSelected<Produto>());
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

          

            // Rows sit at y 5, 55 and 100, with labels at x 40 and inputs at x 200; unlike in
            // frmJuntar, the pickers stay visible and have no mode buttons.
            Common.MioLabel ml2 = new Common.MioLabel();
            ml2.Font = new System.Drawing.Font("Arial", 14);
            ml2.Text = MioResources.DataInicial;
            ml2.AutoSize = true;
            ml2.Top = 5;
            ml2.Left = 40;
            paneltext.Controls.Add(ml2);

            _datai = new CDateTime();
            _datai.Format = DateTimePickerFormat.Short;
            _datai.Font = new System.Drawing.Font("Arial", 14);
            _datai.ShowUpDown = false;
            _datai.Top = 5;
            _datai.Left = 200;
            paneltext.Controls.Add(_datai);

            Common.MioLabel ml3 = new Common.MioLabel();
            ml3.Font = new System.Drawing.Font("Arial", 14);
            ml3.Text = MioResources.DataFim;
            ml3.AutoSize = true;
            ml3.Top = 55;
            ml3.Left = 40;
            paneltext.Controls.Add(ml3);

            _dataf = new CDateTime();
            _dataf.Format = DateTimePickerFormat.Short;
            _dataf.ShowUpDown = false;
            _dataf.Font = new System.Drawing.Font("Arial", 14);
            _dataf.Top = 55;
            _dataf.Left = 200;
            paneltext.Controls.Add(_dataf);

            ml = new Common.MioLabel();
            ml.Font = new System.Drawing.Font("Arial", 14);
            ml.Text = MioResources.Produto;
            ml.AutoSize = true;
            ml.Top = 100;
            ml.Left = 40;
            paneltext.Controls.Add(ml);

            cb = new CComboBox();
            cb.Top = 100;
            cb.Left = 200;
            cb.Width = 400;
            cb.Font = new System.Drawing.Font("Arial", 16);
            cb.Visible = true;
            // The combo shows each product's Descricao and uses ProdutoID as its value, so these
            // names must match properties of the bound items.
            cb.DisplayMember = "Descricao";
            cb.ValueMember = "ProdutoID";
            paneltext.Controls.Add(cb);

        }

        

        /// <summary>
        /// Adds the Cancel and Confirm side buttons wired to Cancelar and Confirmar; both tags pass
        /// null as the tester.
        /// </summary>
        protected override void AddBots()
        {
            NewBotao(MioResources.Cancel, Properties.Resources.btn_MsgCancel, new Panels.RightSide.Botoes.BotTag(Cancelar, null));
            NewBotao(MioResources.Confirmar, QuabeLor.Forms.Resources.Resources.GetIcon("icon_ok"), new Panels.RightSide.Botoes.BotTag(Confirmar, null));
        }

        /// <summary>
        /// Same modal pattern as frmJuntar.Run: the fields are set before ShowDialog, and
        /// frmMain.Active is off while the dialog is open and then restored to its saved value.
        /// </summary>
        internal static void Run(Utilizador ut, GestaoEspacoHorario horario)
        {
            bool b = frmMain.Active;

            frmMain.Active = false;
            frmJuntarMensalidade f = new frmJuntarMensalidade();
            f._utilizador = ut;
            f._horario = horario;

            f.ShowDialog();

            f.Close();
            f.Dispose();

            frmMain.Active = b;
        }
    }
}
