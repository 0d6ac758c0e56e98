/*
 * Shows a modal window with one amount box, prefilled and editable by typing digits or through the
 * quantity dialog, and offers two entry points. Run(decimal) asks for the cash box value, prefills
 * it with the given amount and returns the entered value minus that amount.
 * Run(FechoCaixaNumerarioList) asks how much stays in the box, refuses more than the list total
 * kept in ValorBase and returns what is taken out. Both assign the form's fields before
 * ShowDialog, and InitPanel reads those fields to choose the label and the prefilled text.
 */
using System;
using QuabeLor.Forms.Common;
using System.Drawing;
using System.Windows.Forms;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;
using QuabeLor.Business;
using QuabeLor.Strings;
using QuabeLor.Types.Enums;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;
using QuabeLor.Business.Documentos.FechosCaixa;


namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    class frmFechoCaixaLevantamento : frmBase
    {
        POSPanel panel;
        MioTextBox levantamento;
        /// <summary>
        /// Total of the counted money, set only by Run(FechoCaixaNumerarioList); it caps the amount
        /// that may stay in the box.
        /// </summary>
        decimal ValorBase = 0;
        /// <summary>
        /// -1 means no cash box value was given, which sends InitPanel to prefill from ValorBase
        /// and the parameter; a caller passing exactly -1 takes that same path.
        /// </summary>
        decimal _valorCaixa = -1;
        string _mensagem = MioResources.Valor_que_fica_em_caixa;

        public frmFechoCaixaLevantamento(string titulo)
            : base(titulo)
        {
        }

        protected override void InitDesktop()
        {
            panel = new POSPanel();
            panel.Width = 650;
            panel.Height = 350;

            InitPanel();
            this.panelDesktop.Controls.Add(panel);
        }

        private void InitPanel()
        {
            MioLabel lb = new MioLabel();

            lb.Text = _mensagem;
            lb.Top = 35;
            lb.Font = new Font("Arial", 14);
            lb.Left = 10;
            lb.Width = 250;
            lb.Height = 25;
            lb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            panel.Controls.Add(lb);

            levantamento = new MioTextBox();

            levantamento.Top = 35;
            levantamento.Font = new Font("Arial", 12);
            levantamento.Left = 270;
            levantamento.Width = 110;

            MioBotao mb = new MioBotao();

            mb.Top = 35;
            mb.Left = 390;
            mb.Width = 35;
            mb.Height = 25;
            mb.Icone = Properties.Resources.IconAlterarQuantidade;
            mb.Click += new EventHandler(mb_Click);

            // Without a given value the box shows the smaller of the configured base amount and
            // ValorBase: a parameter of 150 with 120 counted shows 120.00, while a parameter of
            // 100 shows the parameter's own ToString text.
            if (_valorCaixa == -1)
            {
                if (MioApplication.SIGE.POS.Params.FechoCaixaValorBaseLevantamento > ValorBase)
                    levantamento.Text = ValorBase.ToString("0.00");
                else
                    levantamento.Text = MioApplication.SIGE.POS.Params.FechoCaixaValorBaseLevantamento.ToString();
            }
            else
                levantamento.Text = _valorCaixa.ToString("0.00");

            levantamento.KeyPress += new KeyPressEventHandler(tb_KeyPress);
            panel.Controls.Add(levantamento);
            panel.Controls.Add(mb);
        }

        void mb_Click(object sender, EventArgs e)
        {
            levantamento.Text = MioConv.ToStr(frmQuantidade.Run());
        }

        private void tb_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != (char)8)
            {
                e.KeyChar = '\0';
            }
        }

        protected override void ResizeDesktop()
        {
            panel.Left = (panelDesktop.Width - panel.Width) / 2;
            panel.Top = (panelDesktop.Height - panel.Height) / 2;
        }

        protected override void AddBots()
        {
            this.NewBotao(MioResources.Cancel, Properties.Resources.btn_MsgCancel, new BotTag(botCancelar));
            this.NewBotao(MioResources.Confirmar, Properties.Resources.icon_ok, new BotTag(botSeguir));
        }

        private void botCancelar()
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void botSeguir()
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Apresenta a Janela para identificar o valor que fica em Caixa
        /// </summary>
        /// <param name="vcaixa"></param>
        /// <returns></returns>
        internal static Result<decimal> Run(decimal vcaixa)
        {
            bool old = frmMain.Active;
            frmMain.Active = false;

            // Returned unchanged when the dialog is not confirmed.
            Result<decimal> valor = Result<decimal>.Error("");

            frmFechoCaixaLevantamento frm = new frmFechoCaixaLevantamento(MioResources.Abertura_de_caixa + " - " + MioResources.Valor_a_depositar);
            frm._mensagem = MioResources.ValorDoCaixa;
            frm._valorCaixa = vcaixa;

            DialogResult result = frm.ShowDialog();

            if (result == DialogResult.OK)
            {
                // A given value of 100 and an entered 150 return Ok(50); an entry below the given
                // value returns a negative amount.
                valor = Result<decimal>.NewOk(frm.GetValor() - vcaixa);
            }

            frmMain.RefreshPanels2();
            frmMain.Active = old;

            frm.Close();
            frm.Dispose();

            return valor;
        }

        /// <summary>
        /// Metodo para criar e aceder a esta janela
        /// </summary>
        /// <returns></returns>
        internal static decimal Run(FechoCaixaNumerarioList lista)
        {
            bool old = frmMain.Active;
            frmMain.Active = false;

            // -1 marks cancel or refusal and is returned as it is.
            decimal valor = -1;

            frmFechoCaixaLevantamento frm = new frmFechoCaixaLevantamento(MioResources.Fecho_de_caixa + " - " + MioResources.Valor_que_fica_em_caixa);
            frm.ValorBase = lista.GetValor();
            DialogResult result = frm.ShowDialog();

            if (result == DialogResult.OK)
            {
                valor = frm.GetValor();

                // Leaving more than was counted is refused with a message and turned into -1.
                if (valor > frm.ValorBase)
                {
                    frmMensagem.Run(MioResources.Levantamento, MioResources.Erro_valor_que_fica_caixa_superior_valor_moeda_notas_em_caixa);
                    valor = -1;
                }
            }
            frmMain.RefreshPanels2();
            frmMain.Active = old;

            frm.Close();
            frm.Dispose();

            // Otherwise the result is the amount taken out: 320 counted with 100 left gives 220.
            return valor < 0 ? valor : frm.ValorBase-valor;
        }

        /// <summary>
        /// An empty or unparsable box yields 0, because TryParse sets the out value to 0 on
        /// failure; confirming an empty box in Run(FechoCaixaNumerarioList) therefore returns the
        /// whole ValorBase.
        /// </summary>
        private decimal GetValor()
        {
            decimal r;
            decimal.TryParse(levantamento.Text, out r);
            return r;
        }
    }
}
