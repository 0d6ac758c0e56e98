/*
 * Shows this computer's recent documents in a grid and lets the user view or reprint the selected
 * one. LoadGrid asks for documents by the current computer, with a count parameter from
 * ReImpressaoQuisqueDocumentos. It stores each Documento object in column 0, next to its date,
 * description and total with VAT. Every action reads the selection back from column 0, and each
 * action is paired with a test method that both serves as the button's condition and is rechecked
 * before acting. Run shows the form modally with frmMain.Active switched off.
 */
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using System.Windows.Forms;
 using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;
using QuabeLor.Sige3.GestorEspacos.Properties;
using QuabeLor.Strings;
using QuabeLor.Business;
using QuabeLor.Business.Documentos;
using QuabeLor.Sige3.Business;


namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    using Resources = QuabeLor.Sige3.GestorEspacos.Properties.Resources;
    class frmReImprimirDocumentos : frmBaseGrid   {
        public frmReImprimirDocumentos():base(MioResources.Re_impressao_de_documentos)  {
        }

        protected override void LoadGrid() {
            DocumentoList lista = DocumentoList.SelectByPostoTop(Sige3AppBase.Database, Sige3AppBase.Info.Computer, MioApplication.SIGE.GestorEspacos.Params.ReImpressaoQuisqueDocumentos);
            foreach (Documento e in lista)
                grid.Rows.Add(e, MioConv.DateToStr(e.Data, ""), e.Descricao, e.TotalComIva);
        }

        protected override void AddCols()
        {
            grid.AddCol(MioResources.Obj, false);
            grid.AddCol(MioResources.Data, Gridx2.Align.Center);
            grid.AddCol(MioResources.Descricao, Gridx2.Align.Left);
            grid.AddCol(MioResources.Valor, Gridx2.Align.Right);
           
        }

        /// <summary>
        /// Fixes the widths of the date and value columns only, so the description column keeps its
        /// default width.
        /// </summary>
        protected override void ResizeColumns() {
            grid.Columns[1].Width = 80;
            grid.Columns[3].Width = 100;
        }

        protected override void AddBots() {
            // The print button is added only when CanPrint is set, and botDocPrintTest checks that
            // flag again.
            if (MioApplication.SIGE.GestorEspacos.Params.CanPrint)
                NewBotao(MioResources.ImprimirDocumento, Resources.icon_imprimir, new BotTag(botDocPrint, botDocPrintTest));
            NewBotao(MioResources.VerDocumento, Resources.IconDocumento, new BotTag(botDocView, botDocViewTest));
            NewBotao(MioResources.Fechar, global::QuabeLor.Forms.Resources.Resources.GetIcon("icon_ok"), new BotTag(botOk));

        }

        /// <summary>
        /// Reruns its own test before reading column 0, so it never reads a row when nothing is
        /// selected.
        /// </summary>
        private void botDocView() {
            if (!botDocViewTest())
                return;

            int row = grid.SelectedRowIndex;
            Documento doc = (Documento)grid[0, row].Value;

            frmDocumentView.Run(doc);
        }

        /// <summary>
        /// Fails when no row is selected or when column 0 of that row holds no document.
        /// </summary>
        private bool botDocViewTest() {
            int row = grid.SelectedRowIndex;
            if (row < 0)
                return false;
            Documento doc = (Documento)grid[0, row].Value;
            if (doc == null)
                return false;
            
            return true;
        }

        private void botDocPrint() {
            if (!botDocPrintTest())
                return;
            int row = grid.SelectedRowIndex;
            Documento doc = (Documento)grid[0, row].Value;
            frmMain.DocumentoPrint(doc);
        }

        /// <summary>
        /// Same check as botDocViewTest, with the additional requirement that CanPrint is set.
        /// </summary>
        private bool botDocPrintTest() {
            if (!MioApplication.SIGE.GestorEspacos.Params.CanPrint)
                return false;
            int row = grid.SelectedRowIndex;
            if (row < 0)
                return false;
            Documento doc = (Documento)grid[0, row].Value;
            if (doc == null)
                return false;
            return true;
        }

        private void botOk()
        {
            Close();
        }

        /// <summary>
        /// Remembers frmMain.Active, turns it off while the dialog is shown, and restores it
        /// afterwards.
        /// </summary>
        public static void Run() {
            bool state = frmMain.Active;
            frmMain.Active = false;
            frmReImprimirDocumentos frm = new frmReImprimirDocumentos();
            frm.ShowDialog();
            frmMain.Active = state;
            frm.Close();
            frm.Dispose();
        }
    }
}
