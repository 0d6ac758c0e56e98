/*
 * Turns a DataGridView into a touch-style list with no scroll bars. Two large translucent
 * triangles are painted over its upper and lower halves, and a mouse press inside either one's
 * bounding rectangle moves the selection by one row. The field indice holds the row those
 * triangles step from; OnSelectionChanged, ForceSelection, OnCellValidating and move_cursor keep
 * it in step with the real selection, and the flags clicou_rato and muda_estado decide which of
 * them sets it. OnPaint draws the cells, then small corner triangles when the rows are taller than
 * the control, then the two big triangles, and stores their rectangles cima and baixo for the next
 * hit test. bateu_em_cima and bateu_em_baixo are recomputed on each selection change and turn a
 * big triangle grey once the first or last row is selected.
 */
namespace QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class gridx : DataGridView
    {

        /// <summary>
        /// Hit area of the upper big triangle, rebuilt by escreve_cursor on each paint; until that
        /// first paint it is an empty rectangle at the origin, so no press can fall inside it.
        /// </summary>
        private Rectangle cima;
        private bool cursor_visivel = true;
        private Rectangle baixo;
        private IContainer components = null;
        /// <summary>
        /// Row index the triangles step from; while a mouse press is being handled it can differ
        /// from the selected row for a moment.
        /// </summary>
        private int indice;
        /// <summary>
        /// Set by a press outside both triangles; the next OnCellValidating clears it and copies
        /// the selected row into indice.
        /// </summary>
        private bool muda_estado = false;
        /// <summary>
        /// True while the first row is selected; escreve_cursor then fills the upper triangle grey
        /// instead of ArrowsBackColor.
        /// </summary>
        private bool bateu_em_cima = false;
        private bool bateu_em_baixo = false;
        private Color _ArrowsBackColor;
        private bool _timer_em_uso;
        private Point _posicao_rato;
        /// <summary>
        /// ns means not yet evaluated; escreve_cursor resolves it on the next paint, and
        /// OnRowsAdded sets it back to ns.
        /// </summary>
        private scrolls_visible scroll_visiveis = scrolls_visible.ns;
        private bool clicou_botao;
        /// <summary>
        /// Set when a selection change comes from a mouse press or from ForceSelection, so that
        /// OnSelectionChanged does not copy that selection into indice; OnSelectionChanged and
        /// ForceSelection clear it.
        /// </summary>
        private bool clicou_rato;
        private DataGridViewCellStyle dataGridViewCellStyle1;
        /// <summary>
        /// Alpha, from 0 to 255, of the big triangles' fill; at 70 the fill stays mostly
        /// transparent over the cells.
        /// </summary>
        private int _transparencia_setas;

        protected enum scrolls_visible { ambas, horizontal, vertical, nenhuma, ns }

        private enum setas_informacao { up, down }

        public gridx()
        {
			// The assignments below run after inicializa_grid, so wherever both set the same
			// property, these values are the ones that remain.
			this.InitializeComponent();
            this.inicializa_grid();
            this.indice = 0;
            this._ArrowsBackColor = Color.FromArgb(82,164,0);
			this._posicao_rato = new Point(0, 0);
			this.clicou_botao = false;
			this.clicou_rato = false;
            _transparencia_setas = 70;
			this.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.AllowUserToOrderColumns = false;
			this.AllowUserToResizeColumns = false;
			this.AllowUserToResizeRows = false;
			// ResizeRedraw repaints the whole control on every resize; the triangles need this
			// because their shape is computed from Width and Height.
			this.ResizeRedraw = true;
        }

        /// <summary>
        /// Returns null instead of throwing when nothing is selected.
        /// </summary>
        public DataGridViewRow FirstSelectedRow
        {
            get
            {
                if (this.SelectedRows.Count == 0)
                    return null;
                return this.SelectedRows[0];
            }
        }

        /// <summary>
        /// Sets the dark default look: a 35-pixel header and 35-pixel rows, bold 12-point light
        /// grey text on dark grey, read-only full-row single selection, and no scroll bars, since
        /// the triangles take the place of scrolling.
        /// </summary>
        private void inicializa_grid()
        {
            dataGridViewCellStyle1 = new DataGridViewCellStyle();

            this.AllowUserToAddRows = false;
            this.AllowUserToResizeColumns = false;
            this.AllowUserToResizeRows = false;
            this.ArrowsBackColor = Color.FromArgb(82, 164, 0);
            this.ColumnHeadersHeight = 35;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor =  Color.FromArgb(64,64,64);
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 12, FontStyle.Bold, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = Color.FromArgb(200,200,200);
            dataGridViewCellStyle1.SelectionBackColor = Color.Gray;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            this.DefaultCellStyle = dataGridViewCellStyle1;
            this.MultiSelect = false;
            this.ReadOnly = true;
            this.RowHeadersVisible = false;
            this.RowTemplate.Height = 35;
            this.RowTemplate.MinimumHeight = 35;
            this.ScrollBars = ScrollBars.None;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        }

        /// <summary>
        /// Index of the leftmost visible column, or -1 when there are no columns or all of them are
        /// hidden; move_cursor selects a cell in this column, which in full-row mode selects its
        /// whole row.
        /// </summary>
        private int indice_coluna_visivel
        {
            get
            {
                if (this.ColumnCount == 0)
                    return -1;
                else
                {
                    for (int co = 0; co < this.ColumnCount; co++)
                        if (this.Columns[co].Visible)
                            return co;
                    return -1;
                }
            }
        }

        /// <summary>
        /// Selects row indexrow, makes it the first displayed row and repaints at once; a negative
        /// index is ignored.
        /// </summary>
        public void ForceSelection(int indexrow)
        {
            if (indexrow < 0)
                return;
            // Set before changing the selection so OnSelectionChanged leaves indice alone; it is
            // cleared again below, after the row is selected and scrolled into view.
            this.clicou_rato = true;

            // An index at or past the row count selects nothing new, and the old selection is used
            // for indice; with no selection at all nothing changes.
            if (Rows.Count > indexrow)
                Rows[indexrow].Selected = true;
            if (SelectedRows.Count == 0)
            {
                this.clicou_rato = false;
                return;
            }

            // indice follows the row that is actually selected, which remains the old row when
            // indexrow is past the last row.
            this.indice = SelectedRows[0].Index;

            // Puts the selected row at the top of the visible area; with ScrollBars.None, this is
            // how the grid scrolls.
            if (this.indice >= 0)
                this.FirstDisplayedScrollingRowIndex = this.indice;
            // Refresh repaints synchronously, so the triangles and corner indicators show the new
            // row before the method returns.
            this.Refresh();
            this.clicou_rato = false;
        }

        /// <summary>
        /// Returns -1 when MultiSelect is on or nothing is selected. Setting it goes through
        /// ForceSelection, so negative values are ignored and the chosen row is scrolled to the
        /// top.
        /// </summary>
        public int SelectedRowIndex
        {
            get
            {
                if (MultiSelect)
                    return -1;
                else if (SelectedRows.Count == 0)
                    return -1;
                else
                    return SelectedRows[0].Index;
            }
            set
            {
                ForceSelection(value);
            }
        }

        public Color ArrowsBackColor
        {
            get { return this._ArrowsBackColor; }
            set { this._ArrowsBackColor = value; }
        }

        /// <summary>
        /// Order matters: the grey background first, then the cells, then the corner indicators,
        /// and last the big triangles, so the triangles lie over everything else.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            DoubleBuffered = true;
            e.Graphics.FillRectangle(Brushes.Gray, 0, 0, Width, Height);
            base.OnPaint(e);
            this.mostra_informacao_scroll(e.Graphics);
            this.escreve_cursor(e.Graphics);
            
        }

        /// <summary>
        /// clicou_rato is set before the base handler, whose click may already select the row under
        /// the pointer; OnSelectionChanged then leaves indice alone, so move_cursor steps from the
        /// previous row. For example, with row 4 selected, a press in the lower triangle over row 6
        /// ends on row 5, not on row 6.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.clicou_rato = true;
            base.OnMouseDown(e);
            if (this.Rows.Count == 0)
                return;

            // The pointer position is shifted 5 pixels right and down before it is tested against
            // cima and baixo.
            this.actualiza_posicao_rato(e.X, e.Y);
            move_cursor(this._posicao_rato);
            
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            // SelectionChanged is raised also when the selection becomes empty, for example after
            // Rows.Clear, so listeners drop the last selection.
            base.OnSelectionChanged(e);
            if (SelectedRows.Count == 0)
                return;
            
            // indice is copied only when the change did not come from a press; the flag is cleared
            // either way, so it covers a single selection change.
            if ((SelectedRows[0].Index <= (Rows.Count-1)) && !this.clicou_rato)
            {
                this.indice = SelectedRows[0].Index;
                
            }
            this.clicou_rato = false;

            // Recomputes the end flags and repaints, so the greying of the triangles follows the
            // new row.
            actualiza_cima_baixo();
            this.Invalidate();

        }

        protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e)
        {
            base.OnRowsAdded(e);
            // New rows change the total height, so the scroll state goes back to unevaluated for
            // the next paint.
            scroll_visiveis = scrolls_visible.ns;
            actualiza_cima_baixo();
        }

        protected override void OnScroll(ScrollEventArgs e)
        {
            base.OnScroll(e);
        }

        protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
        {
            // Consumes the flag left by a press outside the triangles and moves indice to the row
            // that press selected.
            if (muda_estado)
            {
                muda_estado = false;
                indice = SelectedRows[0].Index;
            }
            base.OnCellValidating(e);
        }
        /// <summary>
        /// Sets bateu_em_cima when row 0 is selected and bateu_em_baixo when the last row is; a
        /// single row sets both. With nothing selected, both flags keep their old values.
        /// </summary>
        private void actualiza_cima_baixo()
        {
            if (SelectedRows.Count > 0)
            {
                switch(SelectedRows[0].Index)
                {
                    case 0:
                        bateu_em_cima = true;
                        if (Rows.Count == 1)
                            bateu_em_baixo = true;
                        else
                            bateu_em_baixo = false;
                        break;
                    default:
                        if (SelectedRows[0].Index == Rows.Count - 1)
                            bateu_em_baixo = true;
                        else
                            bateu_em_baixo = false;
                        bateu_em_cima = false;
                        break;
                }
            }
        }

        private void actualiza_posicao_rato(int X, int Y)
        {
            _posicao_rato.X = X + 5;
            _posicao_rato.Y = Y + 5;
        }
        /// <summary>
        /// Handles a press at posicao. Inside cima it selects the row above indice and inside baixo
        /// the row below, stopping at the first and last rows; any other point only sets
        /// muda_estado. cima is tested first, so a point lying in both rectangles counts as a step
        /// up.
        /// </summary>
        protected void move_cursor(Point posicao)
        {
            this.clicou_botao = false;
            // A negative indice is raised to 0 so that the steps below stay in range.
            if (this.indice < 0)
                this.indice = 0;

            if (posicao.X >= cima.X && posicao.X <= (cima.X + cima.Width) &&
                posicao.Y >= cima.Y &&
                posicao.Y <= (cima.Y + cima.Height))
            {
                this.clicou_botao = true;
                if (indice > 0)
                {
                    indice--;
                    this[indice_coluna_visivel, indice].Selected = true;
                }
                else
                    this[indice_coluna_visivel, 0].Selected = true;

                // The end flags are updated here at once, before OnSelectionChanged recomputes
                // them from the new selection.
                if (indice == 0)
                    bateu_em_cima = true;
                bateu_em_baixo = false;
            }
            else if (posicao.X >= baixo.X && posicao.X <= (baixo.X + baixo.Width) &&
                    posicao.Y >= baixo.Y &&
                    posicao.Y <= (baixo.Y + baixo.Height))
            {
                this.clicou_botao = true;
                if (indice < Rows.Count - 1)
                {
                    indice++;
                    this[indice_coluna_visivel, indice].Selected = true;
                }
                else
                    this[indice_coluna_visivel, Rows.Count - 1].Selected = true;

                if (indice == Rows.Count - 1)
                {
                    bateu_em_baixo = true;
                }
                bateu_em_cima = false;
            }
            else
                this.muda_estado = true;

            // If nothing is selected after the steps above, row indice is selected so the
            // triangles have a row to start from.
            if (SelectedRows.Count == 0)
                this[indice_coluna_visivel, indice].Selected = true;

            this.clicou_botao = false;
        }
        /// <summary>
        /// Draws the small corner indicators only when the summed row heights plus the header
        /// exceed the control height; for example, 10 rows of 35 plus a 35 header give 385, so a
        /// 300-pixel grid shows them.
        /// </summary>
        protected void mostra_informacao_scroll(Graphics gr)
        {
            gr.SmoothingMode = SmoothingMode.HighQuality; 
            int alt = 0;
            for (int co = 0; co < Rows.Count; co++)
            {
                alt += Rows[co].Height;
            }
            alt += ColumnHeadersHeight;
            if (alt > this.Height)
            {
                mostra_inf_setas_scroll(gr, setas_informacao.up);
                mostra_inf_setas_scroll(gr, setas_informacao.down);
            }
        }
        /// <summary>
        /// Draws one 10-pixel-wide triangle near the left edge: pointing up just under the header
        /// unless the first row is selected, and pointing down 10 pixels above the bottom unless
        /// the last row is selected.
        /// </summary>
        private void mostra_inf_setas_scroll(Graphics gr, setas_informacao seta)
        {
            // Nothing is drawn while no row is selected, for example after the selection is cleared.
            if (this.Rows.Count == 0 || this.SelectedRows.Count == 0)
                return;

            int mx = 10;
            int sq = 5;
            int My = 5;
            PointF[] pts;
            SolidBrush cor_setas_bk, cor_borda_setas;
            Pen pen_borda_setas;
            
            switch (seta)
            {
                case setas_informacao.up:
                    if (this.SelectedRows[0].Index == 0)
                        return;
                    My = this.ColumnHeadersHeight + sq;
                    pts = new PointF[] { new PointF(mx - sq, My + sq), new PointF(mx + sq, My + sq), new PointF(mx, My) };
                    cor_setas_bk = new SolidBrush(Color.FromArgb(200, this._ArrowsBackColor));
                    cor_borda_setas = new SolidBrush(this._ArrowsBackColor);
                    pen_borda_setas = new Pen(cor_borda_setas, 1);
                    gr.FillPolygon(cor_setas_bk, pts);
                    gr.DrawPolygon(pen_borda_setas, pts);
                    cor_setas_bk.Dispose();
                    cor_borda_setas.Dispose();
                    pen_borda_setas.Dispose();
                    break;
                case setas_informacao.down:
                    if (this.SelectedRows[0].Index == this.Rows.Count - 1)
                    { //esconde a seta de baixo
                        // Instead of the down indicator, a strip GetYValue() pixels high is
                        // painted across the bottom in the dark grey cell colour set by
                        // inicializa_grid.
                        cor_setas_bk = new SolidBrush(Color.FromArgb(64,64,64));
                        gr.FillRectangle(cor_setas_bk, 0, this.Height - GetYValue(), this.Width, GetYValue());
                        cor_setas_bk.Dispose();
                    }
                    else
                    {
                        // My is the y of the apex. With Height 400, the base runs at y 385 from x
                        // 5 to x 15, and the apex is at (10, 390).
                        My = this.Height - (2 * sq);
                        pts = new PointF[] { new PointF(mx - sq, My - sq), new PointF(mx + sq, My - sq), new PointF(mx, My) };
                        cor_setas_bk = new SolidBrush(Color.FromArgb(200, this._ArrowsBackColor));
                        cor_borda_setas = new SolidBrush(this._ArrowsBackColor);
                        pen_borda_setas = new Pen(cor_borda_setas, 1);
                        gr.FillPolygon(cor_setas_bk, pts);
                        gr.DrawPolygon(pen_borda_setas, pts);
                        cor_setas_bk.Dispose();
                        cor_borda_setas.Dispose();
                        pen_borda_setas.Dispose();
                    }
                    break;
                default: break;
            }
        }
        
        /// <summary>
        /// Returns Height minus the header height, reduced by 35 until it is at most 35, so an
        /// exact multiple gives 35 rather than 0; for example, 400 - 35 = 365 gives 15. A header as
        /// tall as the control, or taller, gives 0.
        /// </summary>
        private int GetYValue()
        {
            int result = 0;

            result = this.Height - this.ColumnHeadersHeight;
            if (result <= 0)
                return 0;
            while (result > 35)
            {
                result -= 35;
            }
            return result;
        }
        /// <summary>
        /// Reports vertical and stores it, so once the state is evaluated, escreve_cursor draws the
        /// triangles on every paint.
        /// </summary>
        protected scrolls_visible verifica_existencia_scrollbars()
        {
            this.scroll_visiveis = scrolls_visible.vertical;
            return scroll_visiveis;
        }
        /// <summary>
        /// Draws the two big triangles, pointing up in the upper half and down in the lower half,
        /// with a gap of 2 * My around Height / 2 shifted down by st. It stores their bounding
        /// rectangles in cima and baixo for move_cursor.
        /// </summary>
        protected void escreve_cursor(Graphics gr)
        {
            gr.SmoothingMode = SmoothingMode.HighQuality;
            int mx = 20;
            int My = 20;
            int st = (this.ColumnHeadersHeight / 2);
            if (this.scroll_visiveis == scrolls_visible.ns)
                this.scroll_visiveis = verifica_existencia_scrollbars();
            if(this.cursor_visivel)
                if (this.scroll_visiveis == scrolls_visible.vertical ||
                    this.scroll_visiveis == scrolls_visible.ambas)
                {
                    //cursor de cima
                    Color cor1 = (bateu_em_cima ? Color.Gray : this._ArrowsBackColor);
                    
                    PointF[] pts = new PointF[] { new PointF(mx, this.Height / 2 - My + st),
                                new PointF(this.Width - mx, this.Height / 2 - My + st),
                                new PointF(this.Width / 2, My + 2*st) };
                    Pen borda = new Pen(this._ArrowsBackColor, 1);
                    using (SolidBrush fundo = new SolidBrush(Color.FromArgb(this._transparencia_setas, cor1)))
                        gr.FillPolygon(fundo, pts);
                    gr.DrawPolygon(borda, pts);
                    //cursor de baixo
                    cor1 = (bateu_em_baixo ? Color.Gray : this._ArrowsBackColor);
                    pts = new PointF[] { new PointF(mx, this.Height / 2 + My + st),
                                         new PointF(this.Width - mx, this.Height / 2 + My + st),
                                         new PointF(this.Width / 2, this.Height - My) };
                    using (SolidBrush fundo = new SolidBrush(Color.FromArgb(this._transparencia_setas, cor1)))
                        gr.FillPolygon(fundo, pts);
                    gr.DrawPolygon(borda, pts);
                    borda.Dispose();
                    // Worked through for Width 300, Height 400 and a 35-pixel header (st 17): cima
                    // spans x 20 to 280 and y 54 to 197, and baixo spans y 237 to 380, matching
                    // each triangle's apex and base.
                    this.cima = new Rectangle(new Point(mx, My + 2 * st), new Size(this.Width - 2 * mx, this.Height / 2 - 2 * My - st));
                    this.baixo = new Rectangle(new Point(mx, this.Height / 2 + My + st), new Size(this.Width - 2 * mx, this.Height / 2 - 2 * My - st));
                }
        }
        protected override void Dispose(bool disposing)
        {
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
			this.SuspendLayout();
			base.Name = "gridx";
			this.ResumeLayout(false);
        }
    }
}
