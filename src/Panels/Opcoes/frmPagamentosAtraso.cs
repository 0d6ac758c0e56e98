/*
 * Lists overdue payments in a grid with a close button. Run builds the list for Sige3AppBase.Now
 * by calling SelectPorPagar and then appending monthly-fee entries. It passes the list to the
 * constructor and shows the form modally. The AddCols, ResizeColumns and LoadGrid overrides give
 * the base grid form its layout and rows.
 */
using System.Windows.Forms;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using QuabeLor.Strings;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;
using QuabeLor.Sige3.GestorEspacos.Classes;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    using QuabeLor.Sige3.GestorEspacos.Properties;
    internal class frmPagamentosAtraso : frmBaseGrid
    {
        /// <summary>
        /// Set by the constructor and read only in LoadGrid.
        /// </summary>
        private PorPagarList _list;
        private Gridx2 _grid;

        public frmPagamentosAtraso(PorPagarList list) : base(MioResources.Pagamentos_em_atraso)
        {
            _list = list;
        }

        protected override void AddCols()
        {
            // Column 0 holds the PorPagar object itself; the values added in LoadGrid must follow
            // this column order.
            grid.AddCol(MioResources.Obj, false);
            grid.AddImageCol(MioResources.Foto, "UtilizadorFoto", 120);
            grid.AddCol(MioResources.Utilizador, Gridx2.Align.Left);
            grid.AddCol(MioResources.Nome, Gridx2.Align.Left);
            grid.AddCol(MioResources.Total, Gridx2.Align.Right);
            // Indexes 1 to 4 are photo, user, name and total, and sorting is turned off for each.
            grid.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
            grid.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
            grid.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable;
            grid.Columns[4].SortMode = DataGridViewColumnSortMode.NotSortable;
            grid.RowTemplate.Height = 100;
        }

        protected override void ResizeColumns()
        {
            // The photo column keeps the 120 width given in AddImageCol, so only the three text
            // columns are sized here.
            grid.Columns[2].Width = 100;
            grid.Columns[3].Width = 100;
            grid.Columns[4].Width = 150;
        }

        protected override void LoadGrid()
        {
            // Each PorPagar gives one row, and the Total column shows its PrecoBase.
            foreach (PorPagar porPagar in _list)
                grid.Rows.Add(new object[] { porPagar, porPagar.UtilizadorFoto, porPagar.UtilizadorNome, porPagar.Nome, porPagar.PrecoBase });
        }

        protected override void AddBots()
        {
            NewBotao(MioResources.Fechar, Resources.btn_MsgCancel, new BotTag(Fechar));
        }

        private void Fechar()
        {
            Close();
        }

        internal static void Run()
        {
            // Both calls use Sige3AppBase.Now, so the monthly-fee entries are added to the same
            // list as the pending items.
            PorPagarList list = PorPagarList.SelectPorPagar(Sige3AppBase.Now);
            list.AddPorPagarMensalidades(Sige3AppBase.Now);
            frmPagamentosAtraso f = new frmPagamentosAtraso(list);
            f.ShowDialog();
            f.Dispose();
        }
    }
}
