/*
 * Provides a base page whose desktop area is filled by a single Gridx2. Subclasses define the
 * columns, the column widths and the rows. The grid is built in this order: columns, header
 * translation, optional totals, rows, and then it is added to the desktop. When OrdemLista is set,
 * the last row is selected at start. Helpers return the selected row, or null when nothing is
 * selected.
 */
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using System.Drawing;
using System.Windows.Forms;
using QuabeLor.Forms.FormBases;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    abstract class frmBaseGrid : frmBase
    {
        protected Gridx2 grid;
        protected abstract void AddCols();
        protected abstract void ResizeColumns();
        protected abstract void LoadGrid();
        protected bool OrdemLista=true;
        /// <summary>
        /// Height in pixels kept free below the grid, for controls that subclasses add in
        /// InitTotals.
        /// </summary>
        protected int totalsSize = 0;
        
        public frmBaseGrid(string title)
            :base(title)
        {                        
        }

        protected override void InitDesktop()
        {
            grid = new Gridx2();
            AddCols();
            grid.Location = new Point(0, 0);
            // Runs after AddCols, so only headers that already exist get translated.
            FormsTranslator.TranslateControls(grid);            
            InitTotals();
            LoadGrid();
            this.panelDesktop.Controls.Add(grid);
            // Selects the newest row when the list is ordered oldest first; an empty grid is left
            // without a selection.
            if (grid.Rows.Count > 0 && OrdemLista) grid.ForceSelection(grid.RowCount - 1);
            grid.Refresh();
        }

        protected virtual void InitTotals()
        {            
        }

        protected override void ResizeDesktop()
        {
            grid.Width = this.panelDesktop.Width;
            grid.Height = this.panelDesktop.Height-totalsSize;
            ResizeColumns();
        }

        public T GetSelectedAs<T>() where T:class
        {
            if (grid.SelectedRows.Count == 0) return null;            
            // Gives null both when nothing is selected and when the bound item is not a T.
            return grid.SelectedRows[0].DataBoundItem as T;
        }      

        public DataGridViewRow FirstSelectedRow
        {
            get 
            {
                if (grid.SelectedRows.Count == 0) return null;
                return grid.SelectedRows[0];
            }
        }
    }
}
