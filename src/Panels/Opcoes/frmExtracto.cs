/*
 * Shows the cash register's statement: each movement of the configured Caixa with no closing
 * before now, led by an opening-balance row. Run loads the movements, puts the row from
 * GetSaldoInicial in front and calls CalcularSaldos before it opens the form. LoadGrid then adds
 * one grid row per PlanoCC, including its value and balance. From a selected row the operator can
 * view the linked Documento, or print it when printing is enabled.
 */
using QuabeLor.Forms.SIGE3;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;
using System.Windows.Forms;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide;
using QuabeLor.Business.Planos;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;
using SIGEApp = QuabeLor.Business.CalteviaApplication;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    using QuabeLor.Sige3.GestorEspacos.Properties;
    class frmExtracto : frmBaseGrid
    {
        PlanoCCList _list = null;
        Gridx2 _grid;

        public frmExtracto( PlanoCCList list )
            : base( QuabeLor.Strings.CalteviaResources.ExtratoCaixa)
        {
            _list = list;
        }

        protected override void AddCols()
        {
            // Column 0 carries the PlanoCC object itself, and botView and botImprimir read it back
            // through grid[0, row].
            grid.AddCol(QuabeLor.Strings.CalteviaResources.Obj, false);
            grid.AddCol( QuabeLor.Strings.CalteviaResources.Data, Gridx2.Align.Center );
            grid.AddCol( QuabeLor.Strings.CalteviaResources.Descricao, Gridx2.Align.Left);
            grid.AddCol( QuabeLor.Strings.CalteviaResources.Valor, Gridx2.Align.Right );
            grid.AddCol( QuabeLor.Strings.CalteviaResources.Saldo, Gridx2.Align.Right );

            // Sorting is turned off because the Saldo values were computed over the list's order.
            // Re-sorting the rows would put balances next to the wrong movements.
            grid.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
            grid.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
            grid.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable;
            grid.Columns[4].SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        protected override void ResizeColumns()
        {
            grid.Columns[1].Width = 100;
            grid.Columns[3].Width = 100;
            grid.Columns[4].Width = 150;
        }

        protected override void LoadGrid()
        {
            foreach (PlanoCC l in _list)
                grid.Rows.Add( new object[] { l, l.DataAsStr, l.Descricao, l.ValorAsStr, l.SaldoAsStr });
        }

        protected override void AddBots()
        {
            NewBotao(QuabeLor.Strings.CalteviaResources.VerDocumento, Resources.IconDocumento, new BotTag(botView));
            // The print button is added only when the GestorEspacos parameters allow printing.
            if( SIGEApp.SIGE.GestorEspacos.Params.CanPrint )
                NewBotao(QuabeLor.Strings.CalteviaResources.Imprimir, QuabeLor.Sige3.GestorEspacos.Properties.Resources.icon_imprimir, new BotTag(botImprimir));
            NewBotao(QuabeLor.Strings.CalteviaResources.Fechar, QuabeLor.Sige3.GestorEspacos.Properties.Resources.btn_MsgCancel, new BotTag(Fechar));
        }

        private void botView()
        {
            int row = grid.SelectedRowIndex;
            if (row < 0) return;
            
            // A row whose PlanoCC has no Documento does nothing when selected.
            QuabeLor.Business.Documentos.Documento d = ((PlanoCC)(grid[0, row].Value)).Documento;
            if (d != null) frmDocumentView.Run( d );
        }

        private void botImprimir()
        {
            int row = grid.SelectedRowIndex;
            if (row < 0) return;

            QuabeLor.Business.Documentos.Documento d = ((PlanoCC)(grid[0, row].Value)).Documento;
            if (d != null) frmMain.DocumentoPrint(d);
        }

        private void Fechar()
        {
            Close();
        }

        internal static void Run()
        {
            // Unlike the other option dialogs, this one does not clear frmMain.Active while it is
            // shown.
            PlanoCCList list = PlanoCCList.SelectSemFechoBeforeData(Sige3AppBase.Database, SIGEApp.SIGE.Params.Caixa, Sige3AppBase.Now);

            // The opening row goes in at index 0 before CalcularSaldos runs, so the balances are
            // computed with it at the head of the list.
            list.Insert( 0, GetSaldoInicial(SIGEApp.SIGE.Params.Caixa, list ) );

            list.CalcularSaldos();

            frmExtracto f = new frmExtracto( list );
            f.ShowDialog();
            f.Dispose();
        }
        /// <summary>
        /// The opening row takes the date of the first movement, or the current time when the list
        /// is empty. Its value is the plano's SaldoCaixaFechado, and nothing here stores it in the
        /// database.
        /// </summary>
        private static PlanoCC GetSaldoInicial(Plano plano, PlanoCCList list )
        {
            PlanoCC saldoInicial = new PlanoCC(plano.Database);
            if (list.Count == 0) saldoInicial.Data = Sige3AppBase.Now;
            else saldoInicial.Data = list[0].Data;
            saldoInicial.Descricao = QuabeLor.Strings.CalteviaResources.SaldoAnterior;
            saldoInicial.Valor = plano.SaldoCaixaFechado;
            return saldoInicial;
        }
    }
}
