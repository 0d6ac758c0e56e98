/*
 * Draws a rounded, filled box with an optional title tab as a panel's own background, and serves
 * as the base for the other panels here. The panel starts transparent at size zero, so callers
 * must size and place it. Only panels with drawBorderLine set get the box. Resizing alone does not
 * repaint it because ResizeRedraw is off.
 */
using System.Drawing;
using System.Windows.Forms;
using QuabeLor.Forms.Containers;
using System.Drawing.Extended;

namespace QuabeLor.Sige3.GestorEspacos.Panels {
	public class POSPanel : MioPanel {
		internal bool drawBorderLine = false;
		internal Color BorderColor;
		int TopMargin = 0;

		internal Color BackColorIn;
		string titulo = "";


		#region Initialization
		public POSPanel() {
			DoubleBuffered = true;
			ResizeRedraw = false;
			this.BackColor = Color.Transparent;
			BackColorIn = Color.Gainsboro;

			this.DoubleBuffered = true;
			BorderColor = Color.FromArgb(180, 180, 180);
			Location = new Point(0, 0);
			Width = 0;
			Height = 0;
		}

		public string Titulo { get { return titulo; } set { titulo = value; } }

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			if (drawBorderLine) PaintBorder(e.Graphics);
		}

		private void PaintBorder(Graphics gr) {
			// A title needs 8 pixels at the top, so the box is pushed down and shortened by that
			// much. The title strip then sits across the box's upper edge.
			TopMargin = titulo.Length > 0 ? 8 : 0;
			int left = 2;
			int top = 2 + TopMargin;
			int width = Width - 4;
			int height = Height - 4 - TopMargin;
			ExtendedGraphics egr = new ExtendedGraphics(gr);

			SolidBrush fundo = new SolidBrush(BackColorIn);
			// The 4-pixel pen is centred on the outline, so half its width spills past the 2-pixel
			// inset.
			Pen borda = new Pen(BorderColor, 4);
			egr.FillRoundRectangle(fundo, left, top, width, height, 7);
			egr.DrawRoundRectangle(borda, left, top, width, height, 7);
			borda.Dispose();

			if (titulo.Length > 0) {
				System.Drawing.Font fnt = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);

				// This covers the border behind the title with the fill colour. It starts at x 10
				// and is 10 pixels wider than the text, so the text drawn at x 15 has 5 pixels of
				// padding on each side.
				gr.FillRectangle(fundo, (float)10, (float)0, gr.MeasureString(titulo, fnt).Width + 10, (float)15);

				gr.DrawString(titulo, fnt, Brushes.Black, new RectangleF(15, 0, Width - 15, 15));
				fnt.Dispose();
			}
			fundo.Dispose();
		}

		private void PaintBorder2(Graphics gr) {
			int left = 2;
			int top = 2 + TopMargin;
			int width = Width - 4;
			int height = Height - 4 - TopMargin;
			using (Pen borda = new Pen(BorderColor, 4))
				gr.DrawRectangle(borda, left, top, width, height);
		}
		#endregion
	}
}
