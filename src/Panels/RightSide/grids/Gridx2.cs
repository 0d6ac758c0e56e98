/*
 * Gives gridx a lighter look, with white rows, a 40-pixel header in the system control colour and
 * 46-pixel rows, and adds builders for read-only text and image columns. Its constructor runs
 * after the gridx constructor and replaces the dark style set there. The shorter AddCol overloads
 * fill in visible true, left alignment and width 0, then hand everything to a NewCol builder whose
 * column Columns.Add appends at the end. The overloads that take a property name also set
 * DataPropertyName, so the column can take its values from that property of a bound data source.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids
{
	internal class Gridx2 : gridx
	{
		public Gridx2()
		{
			System.Windows.Forms.DataGridViewCellStyle whiteStyle = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowStyle = new DataGridViewCellStyle();
			
			this.AllowUserToAddRows = false;
			this.AllowUserToResizeColumns = false;
			this.AllowUserToResizeRows = false;
			this.ArrowsBackColor = System.Drawing.Color.FromArgb(82, 164, 0);
			this.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			whiteStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			whiteStyle.BackColor = System.Drawing.SystemColors.Control;
			whiteStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
			whiteStyle.ForeColor = System.Drawing.SystemColors.WindowText;
			whiteStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			whiteStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			// Header text wraps, so a long caption can use the 40-pixel header height on two
			// lines.
			whiteStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.ColumnHeadersDefaultCellStyle = whiteStyle;
			this.ColumnHeadersHeight = 40;
			rowStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			rowStyle.BackColor = System.Drawing.Color.White;
			rowStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
			rowStyle.ForeColor = System.Drawing.Color.Black;
			rowStyle.SelectionBackColor = Color.Gray;
			rowStyle.SelectionForeColor = Color.White;
			rowStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.DefaultCellStyle = rowStyle;
			this.MultiSelect = false;
			this.ReadOnly = true;
			this.RowHeadersVisible = false;
			// The row template's selection colours, white on DimGray, belong to rows built from
			// the template and take precedence there over the Gray selection of rowStyle.
			this.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.DimGray;
			this.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
			this.RowTemplate.Height = 46;
			// No scroll bars: moving through the rows is left to the triangles that gridx paints.
			this.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
 		}

		/// <summary>
		/// Shortest form: a left-aligned column with the minimum width, shown or hidden as visible
		/// says.
		/// </summary>
		public void AddCol(string texto, bool visible)
		{
			AddCol(texto, visible, Align.Left, 0);
		}

		public void AddCol(string texto, Align align)
		{
			AddCol(texto, true, align, 0);
		}

		public void AddCol(string texto, Align align, int width)
		{
			AddCol(texto, true, align, width);
		}

        public void AddCol(string texto, string propName, Align align)
        {
            AddCol(texto, propName, true, align, 0);
        }

        public void AddCol(string texto, bool visible, Align align, int width)
		{
			this.Columns.Add(NewCol(texto, visible, width, align));
		}

        public void AddCol(string texto, string PropName, bool visible, Align align, int width)
        {
            this.Columns.Add(NewCol(texto, PropName, visible, width, align));
        }

        public void AddImageCol(string texto, string PropName, int size)
        {
            this.Columns.Add(NewImageCol(texto, PropName, size));
        }

        public void AddImageCol(string texto, int size)
        {
            this.Columns.Add(NewImageCol(texto, size));
        }

        /// <summary>
        /// Image columns keep a fixed width through AutoSizeMode None, so they stay size pixels
        /// wide while the text columns share the rest of the width under Fill; each image is
        /// stretched to fill its cell.
        /// </summary>
        private DataGridViewImageColumn NewImageCol(string texto, int size)
        {
            DataGridViewImageColumn col = new DataGridViewImageColumn();
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            col.HeaderText = texto;
            col.Width = size;
            col.ImageLayout = DataGridViewImageCellLayout.Stretch;
            col.Name = "dataGridViewImageColumn1";
            col.ReadOnly = true;
            col.Resizable = DataGridViewTriState.True;
            // Images cannot be compared, so an image column is not sortable.
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
            return col;
        }

        private DataGridViewImageColumn NewImageCol(string texto, string PropName, int size)
        {
            DataGridViewImageColumn col = new DataGridViewImageColumn();
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            col.HeaderText = texto;
            col.DataPropertyName = PropName;
            col.Width = size;
            col.ImageLayout = DataGridViewImageCellLayout.Stretch;
            col.Name = "dataGridViewImageColumn1";
            col.ReadOnly = true;
            col.Resizable = DataGridViewTriState.True;
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
            return col;
        }

        private DataGridViewTextBoxColumn NewCol(string texto, bool visible, int width, Align align)
		{
			DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
			col.HeaderText = texto;
			col.Name = texto;
			col.ReadOnly = true;
			col.Visible = visible;
			// A width of 0, or any width under the column's MinimumWidth, is raised to
			// MinimumWidth.
			col.Width = System.Math.Max(width, col.MinimumWidth);
			// The style starts as a copy of the grid's DefaultCellStyle at the moment the column
			// is built, and only its alignment is changed. Later changes to the grid's default do
			// not reach the properties that this copy already sets.
			DataGridViewCellStyle colStyle = new DataGridViewCellStyle(this.DefaultCellStyle);
			colStyle.Alignment = ConvAlign(align);
			col.DefaultCellStyle = colStyle;
			return col;
		}

        /// <summary>
        /// Same as the other NewCol, except that it also binds the column to PropName through
        /// DataPropertyName.
        /// </summary>
        private DataGridViewTextBoxColumn NewCol(string texto, string PropName, bool visible, int width, Align align)
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.HeaderText = texto;
            col.Name = texto;
            col.ReadOnly = true;
            col.Visible = visible;
            col.Width = System.Math.Max(width, col.MinimumWidth);
            col.DataPropertyName = PropName;
            DataGridViewCellStyle colStyle = new DataGridViewCellStyle(this.DefaultCellStyle);
            colStyle.Alignment = ConvAlign(align);
            col.DefaultCellStyle = colStyle;
            return col;
        }


		/// <summary>
		/// Center and Right map to the middle-centre and middle-right alignments; Left and any
		/// other value give MiddleLeft.
		/// </summary>
		DataGridViewContentAlignment ConvAlign(Align align)
		{
			switch (align)
			{
				case Align.Center : return DataGridViewContentAlignment.MiddleCenter;
				case Align.Right : return DataGridViewContentAlignment.MiddleRight;
			}
			return DataGridViewContentAlignment.MiddleLeft;
		}

		public enum Align
		{
			Left,
			Center,
			Right
		}
	}
}
