/*
 * Draws a month grid with one column per day and one row per hour from 8 to 21 under a header row,
 * and places a ucGestaoEspacosItem block for each schedule of the chosen local. UpdateInfo stores
 * the date range, loads the schedules and rebuilds the blocks. ResizePanel resizes the page from
 * the parent and rebuilds the blocks too, because their positions depend on the current column
 * width and row height. OnPaint draws only the day numbers and the hour lines. A click on a day
 * column asks the parent to switch to the week view for that day.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QuabeLor.Business.ControloAcessos;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Pages
{
    internal class PageMes : POSPanel
    {
        private PanelNormal parent;
        private DateTime _datai;
        private DateTime _dataf;
        private GestaoEspacoHorarioList _lista;
        private int horai = 8;
        private int horaf = 22;

        public PageMes(PanelNormal parent)
        {
            this.parent = parent;
            InitPanel();
        }

        /// <summary>
        /// Starts at a fixed 694 by 768 size and adds itself to the parent's controls; ResizePanel
        /// later fits it to the parent.
        /// </summary>
        private void InitPanel()
        {
            this.Left = 0;
            this.Top = 0;
            this.Width = 694;
            this.Height = 768;
            this.MouseDown += new MouseEventHandler(PageMes_MouseDown);
            parent.Controls.Add(this);
        }

        internal void ResizePanel()
        {
            this.Left = 0;
            // Left is reset even without a parent; the rest needs the parent's FilhoTop and
            // FilhoHeight.
            if (this.parent == null)
                return;
            this.Top = parent.FilhoTop;
            this.Width = parent.Width;
            this.Height = parent.FilhoHeight;
            this.RepaintHoras();
        }

        private int largura
        {
            get { return (int)this.larg; }
        }

        private decimal larg
        {
            // Column width is (Width - 75) / (last day - first day), plus 0.5 so the int cast
            // rounds; e.g. Width 694 over days 1..31 gives 619/30 + 0.5 = 21.13, so 21 px. Equal
            // days (also before UpdateInfo) divide by 1.
            get { return (decimal)0.5 + ((decimal)this.Width - 75) / Math.Max(1, (decimal)_dataf.Day-(decimal)_datai.Day); }
        }

        /// <summary>
        /// Splits the height into the hour rows plus one header row; e.g. Height 768 over 15 rows
        /// gives 51 px.
        /// </summary>
        private int LinhaHeight
        {
            get
            {
                return this.Height / (horaf - horai + 1);
            }
        }

        private void PaintHoras(Graphics g)
        {
            for (int i = 0; i < horaf - horai; i++)
            {
                this.UpdateHoras(g,i, LinhaHeight,i+horai);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            this.PaintCabecalho(e.Graphics);
            this.PaintHoras(e.Graphics);
        }

        private void PaintCabecalho(Graphics g)
        {
            Brush brush = Brushes.Black;
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            Font font = new Font("Arial", 10);
            Pen pen = new Pen(Color.FromArgb(180,180,180));
            RectangleF recthora;
            // Draws one column per day number, from 1 up to the end date's day, each with a left
            // border line.
            for (int i=0;i<_dataf.Day;i++)
            {
                recthora = new RectangleF(35 + (largura * i), 3, largura, LinhaHeight);
                g.DrawString((i + 1).ToString(), font, brush, recthora, sf);
                g.DrawLine(pen, 35 + (largura * i), 3, 35 + (largura * i), this.Height-3);
            }
            sf.Dispose();
            font.Dispose();
            pen.Dispose();
        }

        private void UpdateHoras(Graphics g, int top, int LinhaHeight, int hora)
        {
            // Hour row i starts one header row down; e.g. i 0 with LinhaHeight 51 puts the line
            // for hour 8 at y 54.
            int linha = top * LinhaHeight + LinhaHeight + 3;
            Brush brush = Brushes.Black;
            RectangleF recthora = new RectangleF(3, linha, 35, LinhaHeight);
            using (Pen pen = new Pen(Color.FromArgb(180, 180, 180)))
                g.DrawLine(pen, 5, linha, this.Width - 5, linha);
            using (StringFormat sf = new StringFormat())
            using (Font font = new Font("Arial", 11))
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                g.DrawString(hora.ToString(), font, brush, recthora, sf);
            }
        }       

        public void UpdateInfo(DateTime datai, DateTime dataf,AcessoLocal local)
        {
            _datai = datai;
            _dataf = dataf;
            // A new list is built on each call, so the blocks reflect the query for the new range.
            _lista = new GestaoEspacoHorarioList(Sige3AppBase.Database);
            _lista.SelectByLocalDate(local, datai, dataf);
            this.ClearLabels();
            this.RepaintHoras();
        }

        private void RepaintHoras()
        {
            this.ClearLabels();
            if (_lista == null || _lista.Count == 0)
                return;
            for (int i = 0; i < _lista.Count; i++)
            {
                this.CreateLabel(_lista[i]);
            }
        }

        private void CreateLabel(GestaoEspacoHorario item)
        {
            int pos = item.Data.Day - 1;
            // Duration in minutes from start to end, ignoring the date part; e.g. 9:30 to 11:00
            // gives 90.
            int tempo = item.Horaf.Hour * 60 + item.Horaf.Minute - (item.HoraI.Hour * 60 + item.HoraI.Minute);
            // Rounded pixel height; 90 minutes at LinhaHeight 51 gives 76.5 + 0.5, so 77 px.
            decimal rawHeight = ((decimal)tempo * (decimal)LinhaHeight / 60) + ((decimal)0.5);
            int height = (int)rawHeight;
            ucGestaoEspacosItem lb = new ucGestaoEspacosItem(this, item,height,this.largura);
            decimal minuteOffset = ((decimal)item.HoraI.Minute * (decimal)LinhaHeight / 60) + ((decimal)0.5);
            // Row of the start hour plus the rounded minute offset and a 4 px margin; e.g. 9:30 at
            // LinhaHeight 51 gives 102 + 26 + 4 = 132.
            lb.Top = (item.HoraI.Hour - horai + 1) * LinhaHeight + (int)minuteOffset + 4;
            lb.Left = 35 + (pos * largura);
            this.Controls.Add(lb);
        }

        private void PageMes_MouseDown(object sender, MouseEventArgs e)
        {
            int posX = e.X;
            if (posX <= 35)
                return;
            // Day is 1-based from the column; a click past the last column starts nothing.
            int dia =(posX-35)/ largura + 1;
            if (dia > _dataf.Day)
                return;
            //criar uma data com a data minima e o dia
            //adiconar na data o dia
            parent.UpdateBots(new DateTime(_datai.Year, _datai.Month, dia), TipoSelected.Semana);
        }

        public void RefreshControls()
        {
            for (int i = 0; i < this.Controls.Count; i++)
            {
                // Matches the exact type only, so controls of any other type, subclasses included,
                // are left alone.
                if (this.Controls[i].GetType().Equals(typeof(ucGestaoEspacosItem)))
                    this.Controls[i].Refresh();
            }
        }

        internal void UpdateItem(GestaoEspacoHorario item)
        {
            // Switches the parent to the week view on the item's date.
            parent.UpdateBots(item.Data, TipoSelected.Semana);
        }

        private void ClearLabels()
        {
            // Runs backwards so removing a block does not shift controls not yet visited; Dispose
            // removes it.
            for (int i = this.Controls.Count - 1; i >= 0; i--)
            {
                if (this.Controls[i].GetType().Equals(typeof(ucGestaoEspacosItem)))
                    this.Controls[i].Dispose();
            }
        }
    }
}
