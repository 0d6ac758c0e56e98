/*
 * A user control that draws one schedule slot as a coloured block and passes clicks to the page
 * that created it. Each of the three constructors stores the slot and one owner page (pool, week
 * or month), sizes the control and wires its Click handler, leaving the other two page fields
 * null. Painting and click handling both branch on which owner field is set. Selection is read
 * from the shared frmMain.GestaoEspacoHorario, so a click on one item changes how the others paint
 * after their page refreshes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Data.Sige3;
using QuabeLor.Strings;
using Color = System.Drawing.Color;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Pages
{
    internal class ucGestaoEspacosItem:UserControl 
    {
        /// <summary>
        /// One of these three owner fields is set by whichever constructor ran; the others stay
        /// null.
        /// </summary>
        private PagePiscina _piscina;
        private PageSemana _semana;
        private PageMes _mes;
        private GestaoEspacoHorario _item;
        private IContainer components = null;

        public ucGestaoEspacosItem(PagePiscina piscina, GestaoEspacoHorario item,int height, int width):base()
        {
            this.InitializeComponent();

            this._item = item;
            this._piscina = piscina;
            this.ResizeControl(height, width);

            this.Click += new EventHandler(ucGestaoEspacosItem_Click);
        }

        public ucGestaoEspacosItem(PageSemana semana, GestaoEspacoHorario item, int height, int width):base() 
        {
            this.InitializeComponent();

            this._item = item;
            this._semana = semana;
            this.ResizeControl(height, width);

            this.Click += new EventHandler(ucGestaoEspacosItem_Click);
        }

        public ucGestaoEspacosItem(PageMes mes, GestaoEspacoHorario item, int height, int width):base()
        {
            this.InitializeComponent();

            this._item = item;
            this._mes = mes;
            this.ResizeControl(height, width);

            this.Click += new EventHandler(ucGestaoEspacosItem_Click);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Brush b;
            RectangleF r;
            StringFormat  sf;

            Graphics g = e.Graphics;

            // With no slot, or a slot in the nonexistent state, only the base paint is done and no
            // block appears.
            if (this._item == null || this._item.Estado == GestaoEspacoEstados.GestaoInexistente)
                return;

            // The first matching case sets the colour: selection wins over the monthly-fee flag,
            // and that wins over the free state. A selected free slot therefore gets the selection
            // colour, not the free one.
            if (this.IsSeleccionado(this._item))
                b = new SolidBrush(Color.FromArgb(255, 128, 0));
            else if (this._item.IsMensalidade)
                b = new SolidBrush(Color.FromArgb(0, 143, 0));
            else if (this._item.Estado == GestaoEspacoEstados.GestaoLivre)
                b = new SolidBrush(Color.FromArgb(204, 51, 63));
            else
                b = new SolidBrush(Color.FromArgb(0, 160, 176));

            r = new RectangleF(0, 0, this.Width, this.Height);
            g.FillRectangle(b, r);
            b.Dispose();

            // The top and bottom 23-pixel strips go over the fill, so the fill must be drawn
            // first.
            // Each read of a resource image makes a new bitmap, so each is disposed once drawn.
            using (Bitmap top = QuabeLor.Sige3.GestorEspacos.Properties.Resources.top_cal)
                g.DrawImage(top, 0, 0, this.Width, 23);
            using (Bitmap fundo = QuabeLor.Sige3.GestorEspacos.Properties.Resources.fundo_cal)
                g.DrawImage(fundo, 0, this.Height - 23, this.Width, 23);
            
            // Items on a month page get only the colour and strips, with no text.
            if ((this._semana != null) || (this._piscina != null))
            {
                b = Brushes.White;

                sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                // Above 40 pixels tall, the name goes near the top and the start and end times go
                // in the bottom corners, 30 pixels above the bottom edge. Hours and minutes are
                // zero-padded, so 9:05 shows as "09:05".
                if (this.Height > 40)
                {
                    Font font = new Font("Arial", 8, FontStyle.Bold);
                    r = new RectangleF(0, 10, this.Width, 20);
                    g.DrawString(this._item.Nome, font, b, r, sf);

                    r = new RectangleF(0, this.Height - 30, 65, 20);
                    g.DrawString(this._item.HoraI.Hour.ToString("00") + ":" + this._item.HoraI.Minute.ToString("00"), font, b, r);

                    r = new RectangleF(this.Width - 40, this.Height - 30, 65, 20);
                    g.DrawString(this._item.Horaf.Hour.ToString("00") + ":" + this._item.Horaf.Minute.ToString("00"), font, b, r);
                    font.Dispose();
                }
                else
                {
                    Font font = new Font("Arial", 7, FontStyle.Regular);
                    r = new RectangleF(0, 0, this.Width, this.Height);
                    // In short items, one centred line is used. Below 40 pixels wide it holds only
                    // the name, otherwise the name, start time, the MioResources.As text and end
                    // time.
                    if (this.Width < 40)
                        g.DrawString(this._item.Nome, font, b, r, sf);
                    else
                        g.DrawString(this._item.Nome + " - " + this._item.HoraI.Hour.ToString("00") + ":" + this._item.HoraI.Minute.ToString("00") + " " + MioResources.As + " " + this._item.Horaf.Hour.ToString("00") + ":" + this._item.Horaf.Minute.ToString("00"), font, b, r, sf);
                    font.Dispose();
                }
                sf.Dispose();
            }                        
        }

        /// <summary>
        /// Matches by ID, not by reference, so a different object with the same ID as the shared
        /// selection still counts as selected.
        /// </summary>
        private Boolean IsSeleccionado(GestaoEspacoHorario _item)
        {
            if (_item != null && frmMain.GestaoEspacoHorario != null && frmMain.GestaoEspacoHorario.ID == _item.ID)
                return true;

            return false;
        }

        /// <summary>
        /// Owners are checked in the order week, month, pool. A week page with sub-locations and a
        /// month page update the item, while a week page without them and a pool page call
        /// CallHorario instead. Each branch then refreshes its page's controls, which repaints the
        /// selection colour.
        /// </summary>
        private void ucGestaoEspacosItem_Click(object sender, EventArgs e)
        {
            if (this._semana != null)
            {
                if (this._semana.HaveSubLocais)
                    this._semana.UpdateItem(this._item);
                else
                    this._semana.CallHorario(this._item);
                this._semana.RefreshControls();
            }
            else if (this._mes != null)
            {
                this._mes.UpdateItem(this._item);
                this._mes.RefreshControls();
            }
            else if (this._piscina != null)
            {
                this._piscina.CallHorario(this._item);
                this._piscina.RefreshControls();
            }

        }

        private void ResizeControl(int height, int width)
        {
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Exposes the slot this control was built for, so a caller can read it back.
        /// </summary>
        public GestaoEspacoHorario GestaoEspacoHorario { get { return this._item; } }

        /// <summary>
        /// Disposes the components container made in InitializeComponent before the base class
        /// cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();

            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
