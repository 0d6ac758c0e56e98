/*
 * Shows the configured cash register's code, name and balance in a modal form, with the option of
 * printing a balance ticket. InitDesktop fills three labels once, when the desktop is built.
 * ResizeDesktop places them as a heading over two side-by-side columns, captions on the left and
 * values on the right. Imprimir prints the ticket for the cash register and the current user.
 */
using QuabeLor.Forms.Common;
using QuabeLor.Strings;
using System.Drawing;
using QuabeLor.SIGE3.Reports.Financeiros.SaldoCaixa;
using QuabeLor.Business;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes {
    using QuabeLor.Sige3.GestorEspacos.Properties;
    class frmSaldo : frmBase {
        private MioLabel label1;
        private MioLabel lTextos;
        private MioLabel lDados;

        public frmSaldo()
            : base(MioResources.SaldoCaixa) {
        }

        protected override void InitDesktop() {
            label1 = NewLabel(ContentAlignment.BottomCenter);
            label1.Font = new Font("Arial", 25, FontStyle.Bold);
            
            lTextos = NewLabel(ContentAlignment.TopRight);
            lDados = NewLabel(ContentAlignment.TopLeft);

            label1.Text = MioResources.Caixa;
            // Captions and values are separate labels whose lines match up through "\r\n", so both
            // strings must keep the same number of lines, in the same order.
            lTextos.Text = MioResources.Codigo + ":\r\n " + MioResources.Nome + ":\r\n " + MioResources.Saldo + ": ";
            lDados.Text = MioApplication.SIGE.Params.Caixa.Codigo + "\r\n" + MioApplication.SIGE.Params.Caixa.Nome + "\r\n" + MioApplication.SIGE.Params.Caixa.SaldoAsStr;

            panelDesktop.Controls.Add(label1);
            panelDesktop.Controls.Add(lTextos);
            panelDesktop.Controls.Add(lDados);
        }

        private MioLabel NewLabel(ContentAlignment align) {
            MioLabel label = new MioLabel();
            label.AutoSize = false;
            label.TextAlign = align;
            label.Font = new Font("Arial", 18, FontStyle.Bold);
            label.BackColor = Color.Transparent;
            label.ForeColor = Color.Black;
            return label;
        }

        /// <summary>
        /// Example with a 600 by 400 desktop. label1 is 580 wide and (380 / 2) - 10 = 180 high.
        /// lTextos starts at top 210 with width 280. lDados starts at left 310, so it ends at 590,
        /// matching label1's right edge.
        /// </summary>
        protected override void ResizeDesktop() {
            int margin = 10;

            label1.Location = new Point(margin, margin);
            label1.Width = panelDesktop.Width - margin * 2;
            label1.Height = (panelDesktop.Height - margin * 2) / 2 - margin;

            lTextos.Top = label1.Bottom + margin * 2;
            lTextos.Left = label1.Left;
            lTextos.Width = label1.Width / 2 - margin;
            lTextos.Height = label1.Height;

            lDados.Left = lTextos.Right + margin * 2;
            lDados.Top = lTextos.Top;
            lDados.Width = lTextos.Width;
            lDados.Height = lTextos.Height;
        }

        protected override void AddBots() {
            NewBotao(MioResources.Imprimir, Resources.icon_imprimir, new RightSide.Botoes.BotTag(Imprimir, PrintTest));
            NewBotao(MioResources.Fechar, Resources.btn_MsgCancel, new RightSide.Botoes.BotTag(Fechar));
        }

        /// <summary>
        /// Used as the print button's condition, so printing is offered only when PrintTicketA4 is
        /// off.
        /// </summary>
        private bool PrintTest() {
            return !MioApplication.SIGE.GestorEspacos.Params.PrintTicketA4;
        }

        private void Fechar() {
            Close();
        }

        private void Imprimir() {
            rptSaldoCaixaTicket.Print(null, MioApplication.SIGE.Params.Caixa , frmMain.Utilizador);
        }

        internal static void Run() {
            frmSaldo frm = new frmSaldo();
            frm.ShowDialog();
            frm.Close();
            frm.Dispose();
        }
    }
}
