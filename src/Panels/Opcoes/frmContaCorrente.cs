/*
 * Shows the account statement of one user: a grid of pending and paid charges from a PorPagarList,
 * each row marked by a paid or unpaid icon. Run first asks for a user, loads that user's charges
 * and opens the form modally. The buttons print the documents of a paid charge, suspend an unpaid
 * monthly charge, or close the form. Every action reads the PorPagar object stored in cell 0 of
 * the selected row. Suspending a charge reloads the list from the user's ID and rebuilds the grid.
 */
using QuabeLor.Forms.FormBases;
using System.Drawing;
using QuabeLor.Strings;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using System.Windows.Forms;
using QuabeLor.Sige3.GestorEspacos.Panels;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Sige3.GestorEspacos.Classes;
using QuabeLor.Business.Documentos;
using QuabeLor.Forms;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;
using QuabeLor.Data.Sige3;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    using QuabeLor.Sige3.GestorEspacos.Properties;
    class frmContaCorrente : frmBaseGrid
    {
        private Utilizador _ut;
        private Icon _pago;
        private Icon _notpago;
        private PorPagarList _list;
        private Gridx2 _grid;

        public frmContaCorrente(Utilizador ut, PorPagarList list)            
            :base(MioResources.Contacorrente)
        {
            _ut = ut;
            _list = list;
            // The form owns these 24 px icons and disposes them; their size matches the 24 px row
            // height.
            _notpago = new Icon(Resources.btn_MsgCancel, 24, 24);
            _pago = new Icon(Resources.icon_ok, 24, 24);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _notpago.Dispose();
                _pago.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void AddCols()
        {                    
            // Cell 0 holds the PorPagar object itself, which the testers and actions read back.
            grid.AddCol(MioResources.Obj, false);
            grid.AddCol(MioResources.Utilizador, Gridx2.Align.Left);
            grid.AddCol(MioResources.Nome, Gridx2.Align.Left);
            grid.AddCol(MioResources.Total, Gridx2.Align.Right);
            grid.AddImageCol(MioResources.Pagamento, 120);
            // Columns 1 to 4 cannot be sorted; column 0 keeps its default sort mode.
            grid.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
            grid.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
            grid.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable;
            grid.Columns[4].SortMode = DataGridViewColumnSortMode.NotSortable;
            grid.RowTemplate.Height = 24;
        }

        protected override void ResizeColumns()
        {
            grid.Columns[1].Width = 150;
            grid.Columns[2].Width = 150;
            // The payment column, created 120 px wide, is narrowed here to the icon's width. The
            // width of the Total column is left to the grid.
            grid.Columns[4].Width = 24;
        }

        protected override void LoadGrid()
        {            
            Refreshgrid();
        }

        private void Refreshgrid()
        {
            // Rebuilds every row from _list, so whatever was selected before is dropped.
            grid.Rows.Clear();
            foreach (PorPagar i in _list)
            {
                // Mono's image cells take no Icon, only an Image.
                if (!i.IsPago)
                    grid.Rows.Add(i, i.UtilizadorNome,i.Nome,i.PrecoBase,_notpago.ToBitmap());                
                else
                    grid.Rows.Add(i, i.UtilizadorNome, i.Nome, i.PrecoBase, _pago.ToBitmap());   
            }
        }

        protected override void AddBots()
        {            
            // The testers run when a button is tapped, not in advance: printing is allowed only
            // for a paid charge, and suspending only for an unpaid monthly charge.
            NewBotao(MioResources.Imprimir, Resources.icon_imprimir, new BotTag(ImprimirPagamento, ImprimirPagamentoTester));
            NewBotao(MioResources.CancelarPagamento, Resources.rem_pagar1, new BotTag(SuspenderPagamento, SuspenderPagamentoTester));
            NewBotao(MioResources.Fechar, Resources.btn_MsgCancel, new BotTag(Fechar, null));
        }

        private void ImprimirPagamento()
        {
            if (grid.SelectedRows.Count == 0) return;
            // An empty first cell would give null here. The print tester refuses that case before
            // this method runs.
            PorPagar p = (PorPagar)grid.SelectedRows[0].Cells[0].Value;
            DocumentoList documentos = p.GetDocumentos();
            foreach (Documento d in documentos)
            {
                frmMain.DocumentoPrint(d);
            }
        }

        private bool ImprimirPagamentoTester()
        {
            if (grid.SelectedRows.Count == 0) return false;
            PorPagar p = (PorPagar)grid.SelectedRows[0].Cells[0].Value;
            if (p == null) return false;
            // Only paid charges have documents to print.
            return p.IsPago;
        }

        private bool SuspenderPagamentoTester()
        {
            if (grid.SelectedRows.Count == 0) return false;
            PorPagar p = (PorPagar)grid.SelectedRows[0].Cells[0].Value;
            if (p == null) return false;
            return !p.IsPago && p.GestaoEspacoBase.IsMensalidade;
        }

        private void SuspenderPagamento()
        {
            if (grid.SelectedRows.Count == 0) return;
            PorPagar p = (PorPagar)grid.SelectedRows[0].Cells[0].Value;
            if (p.IsPago)
            {
                // The dialog's answer is ignored; the method just returns after showing it.
                QuabeLor.Forms.MsgBox.GoPOS(MsgTipo.Question, MioResources.Ja_comprado, MsgBots.Yes | MsgBots.No);
            }
            else
            {                
                // Repeats the tester's monthly-fee check, so only a monthly charge reaches the
                // confirmation dialog.
                if (!p.GestaoEspacoBase.IsMensalidade) return;
                if (QuabeLor.Forms.MsgBox.GoPOS(MsgTipo.Question, "Deseja suspender o pagamento deste horário?", MsgBots.Yes | MsgBots.No) == DialogResult.Yes)
                {
                    if (p.GestaoEspacoBase.IsMensalidade)
                        p.Pagamentos.Suspender();
                    else
                        p.GestaoEspacoBase.Delete();
                    // Reloads the charges from the stored user so the grid shows the state after
                    // the suspension.
                    _list = PorPagarList.SelectAllByUtilizador(_ut.ID);
                    Refreshgrid();
                }
            }   
        }

        private void Fechar()
        {
            this.Close();
        }

        internal static void Run()
        {
            // Nothing opens if the user selection returns null.
            Utilizador ut = SeleccionarManual.Run();
            if (ut == null) return;
            PorPagarList list = PorPagarList.SelectAllByUtilizador(ut.ID);
            frmContaCorrente f = new frmContaCorrente(ut, list);
            f.ShowDialog();
            // Disposing right after the modal dialog closes also releases the two icons.
            f.Dispose();
        }
    }
}
