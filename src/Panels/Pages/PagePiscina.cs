/*
 * Draws one day for a local, with one column per sub-space and one row per hour from 8 to 21 under
 * a header row of sub-space names. UpdateInfo sets the day and the local, refills the shared
 * Lista, and rebuilds a ucGestaoEspacosItem block for every pair of schedule and sub-space, so a
 * schedule booked in several sub-spaces shows in each of their columns. Column width, row height
 * and the 5-minute step all come from the current size, so ResizePanel rebuilds the blocks.
 * UpdateInfo must run before any painting or resizing, since those read _local. A click in a cell
 * asks the parent to create a schedule in that sub-space.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QuabeLor.Business.ControloAcessos;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Pages
{
    internal class PagePiscina : POSPanel
    {
        private PanelNormal parent;
        private DateTime _dia;
        private GestaoEspacoHorarioList _lista;
        private AcessoLocal _local;
        private int horai = 8;
        private int horaf = 22;

        public PagePiscina(PanelNormal parent)
        {
            this.parent = parent;
            this.InitPanel();
        }

        private void InitPanel()
        {
            this.Left = 0;
            this.Top = 0;
            this.Width = 694;
            this.Height = 768;
            this.MouseDown += new MouseEventHandler(PagePiscina_MouseDown);
            parent.Controls.Add(this);
        }

        private void PagePiscina_MouseDown(object sender, MouseEventArgs e)
        {
            int posX = e.X;
            int posY = e.Y;
            // Clicks on the hour labels or in the header row start nothing.
            if (posX <= 35)
                return;
            if (posY <= LinhaHeight)
                return;
            // Zero-based column, used directly as the index into SubEspacos; a click in the right
            // margin past the last column starts nothing.
            int coluna = (posX - 35) / largura;
            if (coluna >= _local.SubEspacos.Count)
                return;
            //criar uma data com a data minima e o dia
            //adiconar na data o dia
            int linha = 1;
            // Picks the smallest row number whose span reaches the click; e.g. LinhaHeight 51 and
            // posY 130 give linha 2, which is hour 9, with the click 28 px into the row.
            while (linha * LinhaHeight < (posY - LinhaHeight))
            {
                linha++;
            }
            int posYLinha = posY - linha * LinhaHeight;
            int posHour = this.horai + (linha - 1);
            // Each hour row splits into 12 steps of factor pixels, one per 5 minutes; e.g.
            // LinhaHeight 51 gives factor 4.
            int posMinuto = (posYLinha / factor) * 5;
            // A step past the end of the row rolls into the next hour.
            if (posMinuto >= 60)
            {
                posHour++;
                posMinuto = 0;
            }
            // Built on today's date at the whole hour; the day itself goes to the parent
            // separately as _dia.
            DateTime dt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, posHour, 0, 0);
            parent.CreateHorario(_dia, dt, _local.SubEspacos[coluna]);
        }

        internal void ResizePanel()
        {
            this.Left = 0;
            if (this.parent == null)
                return;
            this.Top = parent.FilhoTop;
            this.Width = parent.Width;
            this.Height = parent.FilhoHeight;
            this.RepaintHoras();
        }

        private int largura
        {
            // Splits the width left after a 45 px margin evenly over the sub-spaces; e.g. 694 with
            // 4 sub-spaces gives 162 px.
            get { return (this.Width - 45) / _local.SubEspacos.Count; }
        }

        private int LinhaHeight
        {
            get
            {
                // Hour rows plus one header row; e.g. Height 768 gives 51 px.
                return this.Height / (horaf - horai +1);
            }
        }

        private void PaintHoras(Graphics g)
        {
            for (int i = 0; i < horaf - horai; i++)
            {
                this.UpdateHoras(g,i, LinhaHeight,i+horai);
            }
        }

        public void RefreshControls()
        {
            for (int i = 0; i < this.Controls.Count; i++)
            {
                if (this.Controls[i].GetType().Equals(typeof(ucGestaoEspacosItem)))
                    this.Controls[i].Refresh();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(Color.FromArgb(180, 180, 180)))
                e.Graphics.DrawLine(pen, 35, 3, 35, this.Height-3);
            this.PaintCabecalho(e.Graphics);
            this.PaintHoras(e.Graphics);
        }

        private void PaintCabecalho(Graphics g)
        {
            Brush brush = Brushes.Black;
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            Font font = new Font("Arial", 11);
            Pen pen = new Pen(Color.FromArgb(180, 180, 180));
            RectangleF recthora;
            for (int i=0;i<_local.SubEspacos.Count;i++)
            {
                recthora = new RectangleF(35 +(largura *i), 3, largura, LinhaHeight);
                g.DrawString(_local.SubEspacos[i].Nome, font, brush, recthora, sf);
            }
            // Separators start at the second column, because OnPaint already draws the left border
            // of the first.
            for (int i = 1; i < _local.SubEspacos.Count; i++)
            {
                g.DrawLine(pen, 35 + (largura * i), 3, 35 +(largura * i), this.Height - 3);
            }
            sf.Dispose();
            font.Dispose();
            pen.Dispose();
        }

        private void UpdateHoras(Graphics g, int top, int LinhaHeight, int hora)
        {
            Brush brush = Brushes.Black;
            // The hour row starts below the header row; e.g. top 0 at LinhaHeight 51 places hour 8
            // at y 54.
            RectangleF recthora = new RectangleF(3, (top*LinhaHeight + LinhaHeight + 3), 35, LinhaHeight);
            using (Pen pen = new Pen(Color.FromArgb(180, 180, 180)))
                g.DrawLine(pen, 5, top * LinhaHeight + LinhaHeight + 3, this.Width - 5, top * LinhaHeight + LinhaHeight + 3);
            using (StringFormat sf = new StringFormat())
            using (Font font = new Font("Arial", 11))
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                g.DrawString(hora.ToString(), font, brush, recthora, sf);
            }
        }

        private GestaoEspacoHorarioList Lista
        {
            get
            {
                // Created once on first use and reused for every later query.
                if (_lista != null)
                    return _lista;
                else
                {
                    _lista = new GestaoEspacoHorarioList(Sige3AppBase.Database);
                    return _lista;
                }
            }
        }

        public void UpdateInfo(DateTime dia,AcessoLocal local)
        {
            _dia = dia;
            _local = local;
            // Loads the schedules of this single day.
            Lista.SelectByLocalDate(local, _dia, _dia);
            this.RepaintHoras();
        }

        private void RepaintHoras()
        {
            this.ClearLabels();
            if (Lista.Count == 0)
                return;
            for (int i = 0; i < Lista.Count; i++)
            {
                // One block for each sub-space entry of the schedule.
                for (int j = 0; j < Lista[i].Locais.Count; j++)
                {
                    this.CreateLabel(Lista[i],Lista[i].Locais[j].refAcessoSubLocal);
                }
            }
        }

        private int factor
        {
            get { 
                // Pixels per 5-minute step, rounded down; e.g. 51 / 12 gives 4, so 12 steps fill
                // 48 of the 51 px.
                return LinhaHeight / 12; 
            }
        }

        private void CreateLabel(GestaoEspacoHorario item,long sublocal)
        {
            // The column comes from the sub-space's position in SubEspacos.
            int pos = _local.SubEspacos.IndexOfID(sublocal);
            int tempo = item.Horaf.Hour * 60 + item.Horaf.Minute - (item.HoraI.Hour * 60 + item.HoraI.Minute);
            // Height counts factor per 5 minutes plus one extra factor per whole hour; e.g. 90
            // min at factor 4 gives 18*4 + 1*4 = 76 px.
            int height = tempo/5 * factor + tempo/60 * factor;
            ucGestaoEspacosItem lb = new ucGestaoEspacosItem(this, item,height,this.largura);
            // Start row plus the 4 px margin and whole 5-minute steps; e.g. 9:30 at factor 4 gives
            // 102 + 4 + 24 = 130.
            lb.Top = ((item.HoraI.Hour- horai +1) * LinhaHeight) + 4 + ((item.HoraI.Minute / 5) * factor);
            lb.Left = 35 + (pos * largura);
            this.Controls.Add(lb);
        }

        public void CallHorario(GestaoEspacoHorario item)
        {
            parent.CallHorario(item);
        }

        private void ClearLabels()
        {
            // Runs backwards so removing a block does not skip the next control; Dispose removes it.
            for (int i = this.Controls.Count - 1; i >= 0; i--)
            {
                if (this.Controls[i].GetType().Equals(typeof(ucGestaoEspacosItem)))
                    this.Controls[i].Dispose();
            }
        }

        internal void UpdateItem(GestaoEspacoHorario item)
        {
            // Switches the parent to the Piscina view on the item's date.
            parent.UpdateBots(item.Data, TipoSelected.Piscina);
        }
    }
}
