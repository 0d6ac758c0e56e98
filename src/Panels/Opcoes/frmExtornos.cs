/*
 * Lists the documents that a user may reverse and lets the operator reverse one, view it or close
 * the form. LoadGrid binds the DocumentoList from Pos.GetDocumentosParaAnular to the grid, and
 * each column reads a named property of the bound Documento. A confirmed reversal goes through
 * Documento.Extornar and prints the returned document on success. It then refreshes the user's
 * Refeicoes and closes the form.
 */
using System;

using QuabeLor.Forms.SIGE3;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;
using System.Windows.Forms;
using QuabeLor.Sige3.GestorEspacos.Panels;
using QuabeLor.Sige3.Pos;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide;
using QuabeLor.Business.Documentos;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    using QuabeLor.Sige3.GestorEspacos.Properties;
    class frmExtornos : frmBaseGrid
    {
        private Utilizador ut;
        private Boolean inCorrecao;

        public frmExtornos(Utilizador ut)
            : base( QuabeLor.Strings.CalteviaResources.Estornos )
        {
            this.ut = ut;
        }

        protected override void AddCols()
        {
            // The second argument names the Documento property that the column binds to. It must
            // match a property on the bound items.
            grid.AddCol(QuabeLor.Strings.CalteviaResources.Data, "DataAsStr", Gridx2.Align.Center);
            grid.AddCol(QuabeLor.Strings.CalteviaResources.Documento, "Descricao", Gridx2.Align.Left);
            grid.AddCol(QuabeLor.Strings.CalteviaResources.Posto, "PostoNome", Gridx2.Align.Right);
            grid.AddCol(QuabeLor.Strings.CalteviaResources.Total, "TotalComIva", Gridx2.Align.Right);
        }

        protected override void ResizeColumns()
        {
            grid.Columns[0].Width = 80;
            grid.Columns[2].Width = 120;
            grid.Columns[3].Width = 120;
        }

        protected override void LoadGrid()
        {
            DocumentoList docs = Pos.Pos.GetDocumentosParaAnular(ut, ut.GetConta(), true);
            // Turned off so that the grid shows only the four declared columns, not one for each
            // public property of Documento.
            grid.AutoGenerateColumns = false;
            grid.DataSource = docs;
            grid.Refresh();
        }

        protected override void AddBots()
        {
            NewBotao(QuabeLor.Strings.CalteviaResources.Anular_documento, Resources.icon_back, new BotTag(botExtornar));
            NewBotao(QuabeLor.Strings.CalteviaResources.VerDocumento, Resources.IconDocumento, new BotTag(botView));
            NewBotao(QuabeLor.Strings.CalteviaResources.Fechar, QuabeLor.Forms.Resources.Resources.GetIcon("icon_ok"), new BotTag(botOk));
        }

        private void botExtornar()
        {
            // Returns without doing anything when no row is selected. The row's DataBoundItem is
            // the Documento itself, so a null item also aborts.
            int row = grid.SelectedRowIndex;
            if (row < 0 || grid.SelectedRows.Count == 0) return;

            Documento d = (Documento)grid.SelectedRows[0].DataBoundItem;
            if (d == null) return;

            if ( frmMensagem.Run(QuabeLor.Strings.CalteviaResources.Confirmacao, QuabeLor.Strings.CalteviaResources.QuerEstornarDocumento,
                frmMensagem.Tipos.YesNo) == DialogResult.Yes )
            {
                Documento ret = null;
                // Extornar reports its status in r and hands back a document through ret. Only
                // that returned document is printed, and only on success.
                QuabeLor.Business.Documentos.Extornos.ExtornoResult r = d.Extornar( true, out ret, true );
                if (r.IsOk())
                {
                    frmMain.DocumentoPrint(ret);
                    frmMensagem.Run(QuabeLor.Strings.CalteviaResources.Sucesso, QuabeLor.Strings.CalteviaResources.OperacaoEfectuadaComSucesso);
                }
                else
                {
                    frmMensagem.Run(QuabeLor.Strings.CalteviaResources.Erro, r.ErrorMsg);
                }

                // This runs after any confirmed attempt, whether or not it succeeded. The form
                // then closes, so the list is never reloaded here and must be reopened to see the
                // change.
                ut.Refeicoes.Refresh();
                Close();
            }
        }

        private void botView()
        {
            int row = grid.SelectedRowIndex;
            if (row < 0) return;

            frmDocumentView.Run((Documento)grid.SelectedRows[0].DataBoundItem);
        }

        private void botOk()
        {
            Close();
        }

        internal static Boolean Run(Utilizador ut)
        {
            // Saves frmMain.Active, clears it while the dialog is open and restores it after Close
            // and Dispose, as the other option dialogs do.
            bool wasActive = frmMain.Active;
            frmMain.Active = false;

            frmExtornos f = new frmExtornos(ut);
            f.ShowDialog();
            f.Close();
            f.Dispose();
            frmMain.Active = wasActive;
            return f.inCorrecao;
        }
    }
}
