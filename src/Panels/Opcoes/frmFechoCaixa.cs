/*
 * Offers the cash-register options as five buttons on a panel centred on the desktop: balance,
 * statement, open or close the register, print a closing and reprint documents. Most buttons just
 * open another dialog. The open and close handlers call FechoCaixa directly, each passing the
 * operator that the constructor took from Sige3AppBase.Info.
 */
using System;

using QuabeLor.Forms.SIGE3;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;
using System.Windows.Forms;
using QuabeLor.Sige3.GestorEspacos.Panels;
using QuabeLor.Sige3.Business;
using QuabeLor.Sige3.Pos;
using QuabeLor.Business.Config.Operadores;
using QuabeLor.Business.Documentos.FechosCaixa;
using QuabeLor.SIGE3.Reports.FechoCaixa2;
using QuabeLor.Print;
using SIGEApp = QuabeLor.Business.CalteviaApplication;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    using QuabeLor.Sige3.GestorEspacos.Properties;
    class frmFechoCaixa : frmBase
    {
        private POSPanel panelBots;

        private Operador op;

        public frmFechoCaixa()
            : base( QuabeLor.Strings.CalteviaResources.Opcoes )
        {
            op = Sige3AppBase.Info.Operator;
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
            NewBotao(panelBots, 0, 0, QuabeLor.Strings.CalteviaResources.ConsultarSaldo, Resources.icon_movimentos, new BotTag(SaldoClick)).Enabled = true;
            NewBotao(panelBots, 1, 0, QuabeLor.Strings.CalteviaResources.Ver_extrato, Resources.icon_imprimir, new BotTag(ExtratoClick)).Enabled = true;

            // The choice is made once, when the panel is built: close if the Caixa is open,
            // otherwise open. The label is not updated afterwards.
            if(QuabeLor.Business.CalteviaApplication.SIGE.Params.Caixa.IsInCaixaAberta())
                NewBotao(panelBots, 2, 0, QuabeLor.Strings.CalteviaResources.FecharCaixa, Resources.icon_abrir_gaveta, new BotTag(FecharCaixaClick)).Enabled = true;
            else
                NewBotao(panelBots, 2, 0, QuabeLor.Strings.CalteviaResources.AbrirCaixa, Resources.icon_abrir_gaveta, new BotTag(AbrirCaixaClick)).Enabled = true;
            
            NewBotao(panelBots, 3, 0, QuabeLor.Strings.CalteviaResources.ImprimirFecho, Resources.icon_imprimir, new BotTag(ImprimirFechoClick)).Enabled = true;
            NewBotao(panelBots, 4, 0, QuabeLor.Strings.MioResources.Re_impressao_de_documentos, Resources.icon_imprimir, new BotTag(SelectReImprimirDocumento)).Enabled = true;
            panelDesktop.Controls.Add(panelBots);
        }
        private void AbrirCaixaClick()
        {
            if (frmMensagem.Run(QuabeLor.Strings.CalteviaResources.Abertura_de_caixa, QuabeLor.Strings.CalteviaResources.Deseja_abrir_a_caixa_, frmMensagem.Tipos.YesNo) == DialogResult.Yes)
            {
                // frmFechoCaixaLevantamento asks for an amount and is given the current Saldo. If
                // it reports NotOk, the opening is cancelled and nothing changes.
                Result<decimal> r = frmFechoCaixaLevantamento.Run( SIGEApp.SIGE.Params.Caixa.Saldo );
                if (r.NotOk) return;

              // The entered amount is passed negated, so entering 50 sends -50. On success the
              // form closes; on failure the result text is shown and the form stays open.
              FechoCaixaResult result = FechoCaixa.ExecutaAbertura(true, SIGEApp.SIGE.Params.Caixa, Sige3AppBase.Now, op, 
                  -r.Value);

              if (result.Ok)
              {
                  frmMensagem.Run(QuabeLor.Strings.CalteviaResources.Processamento, QuabeLor.Strings.CalteviaResources.Abertura_de_caixa_efetuado);
                  this.Close();
              }
              else frmMensagem.Run(QuabeLor.Strings.CalteviaResources.Aviso, result.ToString());
            }
        }
        private void ResizePanelBots()
        {
            // Centres the panel: a 500-wide panel in an 800-wide desktop gets Left (800 - 500) / 2
            // = 150.
            panelBots.Left = (panelDesktop.Width - panelBots.Width) / 2;
            panelBots.Top = (panelDesktop.Height - panelBots.Height) / 2;
        }

        private void SelectReImprimirDocumento()
        {
            frmReImprimirDocumentos.Run();
        }

        protected override void AddBots()
        {
            NewBotao(QuabeLor.Strings.CalteviaResources.Fechar, Resources.btn_MsgCancel, new BotTag(FecharClick));
        }

        private void SaldoClick()
        {
            frmSaldo.Run();
        }

        private void ExtratoClick()
        {
            frmExtracto.Run();
        }

        private void FecharCaixaClick()
        {
            // -1 means nothing has been counted yet. On the identification path, a negative count
            // from frmFechoCaixaLevantamento means the operator cancelled.
            decimal cashCounted = -1;
            FechoCaixaNumerarioList list = null;
            if ( SIGEApp.SIGE.POS.Params.FechoCaixaIdentificar )
            {
                list = frmFechoCaixaIdentificar.Run();
                // A null list means the identification dialog was cancelled, so no closing is
                // started.
                if (list == null) return;

                cashCounted = frmFechoCaixaLevantamento.Run(list);
                if (cashCounted < 0 ) return;

            }
            else
            {
                // Without identification, the counted cash is taken to equal the book Saldo, so
                // the difference passed below is zero and list stays null.
                cashCounted = SIGEApp.SIGE.Params.Caixa.Saldo;
            }

            // The third argument is Saldo minus the counted cash: a Saldo of 200 with 180 counted
            // gives 20, and with 210 counted gives -10. The fourth argument is the Saldo itself.
            FechoCaixaResult result = FechoCaixa.Executa(true, QuabeLor.Business.CalteviaApplication.SIGE.Params.Caixa, QuabeLor.Business.CalteviaApplication.SIGE.Params.Caixa.Saldo - cashCounted, QuabeLor.Business.CalteviaApplication.SIGE.Params.Caixa.Saldo, Sige3AppBase.Now, op, list, false, "", QuabeLor.Business.CalteviaApplication.PostoPC);
            if (result.Ok)
            {
                frmMensagem.Run(QuabeLor.Strings.CalteviaResources.Processamento, QuabeLor.Strings.CalteviaResources.FechoCaixaEfectuado);
                QuabeLor.Business.Documentos.FechosCaixa.FechoCaixa fech = result.FechoCaixa;
                // A successful result that carries no FechoCaixa object only beeps and skips the
                // print offer; the success message has already been shown.
                if (fech == null)
                {
                    System.Console.Beep();
                    return;
                }

                if (frmMensagem.Run(QuabeLor.Strings.CalteviaResources.Imprimir, QuabeLor.Strings.CalteviaResources.QuerImprimirSaldoDoCaixa, frmMensagem.Tipos.YesNo) == DialogResult.Yes)
                    FechoCaixaTotalTicket.Print(null, fech, list, true);
            }
            else frmMensagem.Run(QuabeLor.Strings.CalteviaResources.Aviso, result.ToString());
        }

        private void ImprimirFechoClick()
        {
            frmPrint.Run();
        }

        private void FecharClick()
        {
            this.Close();
        }

        internal static void Run()
        {
            // Saves and restores frmMain.Active around the dialog and disposes the form
            // afterwards, as the other option dialogs do.
            bool wasActive = frmMain.Active;
            frmMain.Active = false;
            {
                frmFechoCaixa f = new frmFechoCaixa();
                f.ShowDialog();
                f.Close();
                f.Dispose();
            }
            frmMain.Active = wasActive;
        }
    }
}
