/*
 * Lists the payments of the booking held in frmMain.GestaoEspacoHorario in a gridx inside a
 * bordered panel on the right side, and makes the user of the chosen row the current
 * frmMain.Utilizador. Each row keeps the GestaoEspacoPagamento object itself in hidden column 0,
 * followed by its UtilizadorProcesso and UtilizadorNome values and two icons taken from
 * IsRegistado and IsPago. RefreshPanel first places the panel between the user panel and the
 * button area, then rebuilds the rows and shows the panel only when the booking has at least one
 * payment. The grid's SelectionChanged drives UpdateSelected, and SelectFirstRow and SelectLastRow
 * move the selection through gridx.SelectedRowIndex.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QuabeLor.Forms;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Strings;
using System;

namespace QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids
{
    using QuabeLor.Sige3.GestorEspacos.Properties;
    class PanelGrid : POSPanel
    {
        PanelRightSide parent = null;
        POSPanel panelGridx;

        gridx grid;

        #region Construtores e directivas
        public PanelGrid(PanelRightSide parent)
        {
            this.parent = parent;
            InitPanel();
            // The handler is attached only after InitPanel, because the grid is created inside it,
            // through InitPanelGridx and InitGrid.
            this.grid.SelectionChanged += new EventHandler(grid_SelectionChanged);

        }

        void grid_SelectionChanged(object sender, EventArgs e)
        {
            UpdateSelected();
        }

        void UpdateSelected()
        {
            // No member is taken while no booking is open: the hidden grid keeps its rows after
            // Voltar and log out.
            if(this.grid.SelectedRowIndex == -1 || frmMain.GestaoEspacoHorario == null)
                return;

            // Column 0 is hidden and holds the payment object itself, so the payment of the
            // selected row is read back directly from the cell.
            GestaoEspacoPagamento pagamento = (GestaoEspacoPagamento)this.grid[0, grid.SelectedRowIndex].Value;
            frmMain.Utilizador =  pagamento.Utilizador;
            
        }

        #endregion

        #region Eventos

        internal void RunTester()
        {
        }

        #endregion

        #region Metodos - Accoes a realizar na instanciacao do "PanelGrid"

        /// <summary>
        /// The panel joins the parent's controls before its inner panel and grid are built.
        /// </summary>
        void InitPanel()
        {
            this.drawBorderLine = true;
            this.parent.Controls.Add(this);
            InitPanelGridx();
        }

        #endregion

        #region Metodos - Accoes a realizar no redimensionamento do "PanelGrid"

        /// <summary>
        /// The panel is hidden here, and RefreshGrid shows it again only when there are payments.
        /// Top sits Margin below ControlPanelUserBottom, or at 0 when that value is 0, and the
        /// height runs down to Margin above ControlPanelBotsTop: with 120, 5 and 600, Top is 125
        /// and Height is 470.
        /// </summary>
        public void ResizePanel()
        {
            this.Visible = false;
            this.Left = 0;
            this.Width = parent.Width;
            if (frmMain.ControlPanelUserBottom == 0)
                this.Top = 0;
            else
                this.Top = frmMain.ControlPanelUserBottom + frmMain.Margin;
            this.Height = frmMain.ControlPanelBotsTop - frmMain.Margin - this.Top;
            ResizePanelGridx();
        }

        #endregion

        #region Metodos - Accoes a realizar no refrescamento do "PanelGrid"

        /// <summary>
        /// Resizing comes first because it hides the panel and sizes the grid before RefreshGrid
        /// decides visibility and fills the rows.
        /// </summary>
        public void RefreshPanel()
        {
                ResizePanel();
                RefreshPanelGridx();
        }

        #endregion
        
        #region Painel da Grid de Clientes

        #region Metodos - Accoes a realizar na instanciacao do "PanelGridx"

        void InitPanelGridx()
        {
            this.panelGridx = new POSPanel();
            this.Controls.Add(panelGridx);
            InitGrid();
        }

        #endregion

        #region Metodos - Accoes a realizar no redimensionamento do "PanelGridx"

        /// <summary>
        /// The inner panel is inset 10 pixels on every side, and the grid is then sized to fill it.
        /// </summary>
        void ResizePanelGridx()
        {
            this.SuspendLayout();
            this.panelGridx.Location = new Point(10, 10);
            this.panelGridx.Width = this.Width - 20;
            this.panelGridx.Height = this.Height - 20;
            ResizeGrid();
            this.ResumeLayout();
        }

        #endregion

        #region Metodos - Accoes a realizar no refrescamento do "PanelGridx"

        void RefreshPanelGridx()
        {
            RefreshGrid();
        }

        #endregion

        /// <summary>
        /// Builds the grid with five columns in a fixed order that both the row values in
        /// RefreshGrid and the widths in ResizeGrid depend on: payment object, Processo, Nome,
        /// registered icon, paid icon.
        /// </summary>
        void InitGrid()
        {
            this.SuspendLayout();
            this.grid = new gridx();

            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToResizeColumns = false;
            this.grid.AllowUserToResizeRows = false;
            this.grid.ArrowsBackColor = System.Drawing.Color.FromArgb(82, 164, 0);
            this.grid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            
            System.Windows.Forms.DataGridViewCellStyle whiteStyle = new DataGridViewCellStyle();
            whiteStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            whiteStyle.BackColor = System.Drawing.SystemColors.Control;
            whiteStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold,
                System.Drawing.GraphicsUnit.Point, 0);
            whiteStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            whiteStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            whiteStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            whiteStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = whiteStyle;
            this.grid.ColumnHeadersHeight = 40;
            this.grid.Columns.AddRange(
                new System.Windows.Forms.DataGridViewColumn[] { 
                    NewCol(MioResources.Obj), 
                    NewCol(MioResources.Processo),
                    NewCol(MioResources.Nome), 
                    NewImageCol(""), 
                    NewImageCol("") });
            System.Windows.Forms.DataGridViewCellStyle rowStyle = new DataGridViewCellStyle();
            rowStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowStyle.BackColor = System.Drawing.SystemColors.Window;
            rowStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, 
                System.Drawing.FontStyle.Bold,
                System.Drawing.GraphicsUnit.Point, 0);
            rowStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            rowStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grid.DefaultCellStyle = rowStyle;
            this.grid.MultiSelect = false;
            this.grid.ReadOnly = true;
            this.grid.RowHeadersVisible = false;
            this.grid.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.DimGray;
            this.grid.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
            this.grid.RowTemplate.Height = 40;
            this.grid.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;

			// Column 0 carries the payment object for UpdateSelected and stays out of view.
			this.grid.Columns[0].Visible = false;
            
            this.panelGridx.Controls.Add(this.grid);
            this.ResumeLayout();
        }

        DataGridViewTextBoxColumn NewCol(string texto)
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.HeaderText = texto;
            col.Name = texto;
            col.ReadOnly = true;
            col.Visible = true;
            return col;            
        }

        DataGridViewImageColumn NewImageCol(string texto)
        {
            DataGridViewImageColumn col = new DataGridViewImageColumn();
            col.HeaderText = texto;
            col.Name = texto;
            col.ReadOnly = true;
            col.Visible = true;
            return col;
        }

        /// <summary>
        /// Gives the visible columns fixed widths: 80 for column 1, 30 for each icon column, and
        /// the rest to column 2, so a 400-pixel grid gives the name column 260 pixels. Nothing is
        /// sized while the grid has no columns.
        /// </summary>
        void ResizeGrid()
        {
            grid.SuspendLayout();
            if (grid.Columns.Count == 0)
                return;
            grid.Location = new Point(0, 0);
            grid.Width = this.panelGridx.Width;
            grid.Height = this.panelGridx.Height;
            grid.Columns[1].Width = 80;
            grid.Columns[2].Width = grid.Width - 80 - 60;
            grid.Columns[3].Width = 30;
            grid.Columns[4].Width = 30;
            grid.ResumeLayout(true);
        }

        

        void RefreshGrid()
        {
            // Visibility and the rebuild below use the same test: a booking is open and it has at
            // least one payment.
            this.Visible = (frmMain.GestaoEspacoHorario != null && ((List<GestaoEspacoPagamento>)frmMain.GestaoEspacoHorario.Pagamentos).Count > 0);
            if ((frmMain.GestaoEspacoHorario != null) && 
                (((List<GestaoEspacoPagamento>)frmMain.GestaoEspacoHorario.Pagamentos).Count > 0))
            {
                grid.SuspendLayout();
                // The selected index is saved before Rows.Clear empties the selection and is
                // restored after the rebuild if it is still in range; a saved -1 restores nothing,
                // because ForceSelection ignores negative indexes.
                int lastindex = grid.SelectedRowIndex;
                grid.Rows.Clear();
                frmMain.GestaoEspacoHorario.ClearPagamentos();

                for (int co = 0; co < ((List<GestaoEspacoPagamento>)frmMain.GestaoEspacoHorario.Pagamentos).Count; co++)
                {
                    GestaoEspacoPagamento pag = ((List<GestaoEspacoPagamento>)frmMain.GestaoEspacoHorario.Pagamentos)[co];
                    Icon iconPago = null;

                    // Rows without the flag get the icon_empty image, so every row has a bitmap in
                    // both icon cells.
                    if (pag.IsPago)
                        iconPago = Resources.money2;
                    else
                        iconPago = Resources.icon_empty;

                    Icon iconRegistado = null;

                    if (pag.IsRegistado)
                        iconRegistado = Resources.entregar;
                    else
                        iconRegistado = Resources.icon_empty;

                    // Values go in column order, so the registered icon comes before the paid
                    // icon. The row gets its values before it is added: Mono's Rows.Add(values)
                    // selects the new row before it fills it; its image cells take no Icon.
                    DataGridViewRow row = (DataGridViewRow)grid.RowTemplate.Clone();
                    row.CreateCells(grid, new object[] { pag, pag.UtilizadorProcesso, 
                        pag.UtilizadorNome, iconRegistado.ToBitmap(), iconPago.ToBitmap() });
                    grid.Rows.Add(row);
                }
                if (lastindex < grid.Rows.Count)
                    grid.SelectedRowIndex = lastindex;
                grid.ResumeLayout();
            }
        }
        /// <summary>
        /// Selects row 0 through ForceSelection, which scrolls it to the top and, through
        /// SelectionChanged, makes its user current; it does nothing when there is no grid or no
        /// rows.
        /// </summary>
        public void SelectFirstRow()
        {
            if(grid == null)
                return;

            if(grid.RowCount == 0)
                return;

            this.grid.SelectedRowIndex = 0;
        }

        /// <summary>
        /// Works like SelectFirstRow, but for the last row.
        /// </summary>
        public void SelectLastRow()
        {
            if (grid == null)
                return;

            if (grid.RowCount == 0)
                return;

            this.grid.SelectedRowIndex = this.grid.RowCount - 1;
        }
        #endregion
    }
}
