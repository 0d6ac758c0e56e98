/*
 * Draws a seven-column week grid headed by the MioResources day strings, with one row per hour
 * from _horai up to _horaf, and adds a ucGestaoEspacosItem control for each schedule entry loaded
 * for the week. PanelNormal drives it. UpdateInfo loads entries for a date range and place, and
 * ResizePanel fits the page below the parent's selector strip; both rebuild the item controls
 * through RepaintHoras. OnPaint draws only the grid, header and hour labels, while the entries are
 * child controls that are cleared and recreated on each rebuild. A click on the grid asks the
 * parent either to open the day view for the clicked day, when the place has sub-spaces, or to
 * create a schedule at the clicked day and hour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Business.ControloAcessos;
using QuabeLor.Business;
using QuabeLor.Sige3.Business;
using QuabeLor.Strings;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Pages
{
    class PageSemana : POSPanel
    {
        /// <summary>
        /// Hour range shown. The constructor replaces these defaults with the HorarioInicio and
        /// HorarioFim parameters, so LinhaHeight, the click mapping and the label positions all
        /// follow those parameters.
        /// </summary>
        private int _horai = 8;
        private int _horaf = 22;
        /// <summary>
        /// Owning panel, used for sizing in ResizePanel and as the target of the UpdateBots,
        /// CreateHorario and CallHorario callbacks.
        /// </summary>
        PanelNormal parent;
        /// <summary>
        /// Week range set by UpdateInfo; _datai is the first column's day and the base for the day
        /// column of a click.
        /// </summary>
        DateTime _datai;
        DateTime _dataf;
        /// <summary>
        /// _lista holds the entries loaded for the range, and listaitems is built from it.
        /// RepaintHoras reads listaitems, so UpdateInfo must set it before ResizePanel or
        /// RepaintHoras runs.
        /// </summary>
        GestaoEspacoHorarioList _lista;
        ItemLabelList listaitems;
        /// <summary>
        /// Place the week is shown for; it stays null until UpdateInfo, which makes HaveSubLocais
        /// false.
        /// </summary>
        AcessoLocal _local=null;
        public PageSemana(PanelNormal parent)
        {
            this.parent = parent;
            _horai = MioConv.ToInt(MioApplication.SIGE.GestorEspacos.Params.HorarioInicio);
            _horaf = MioConv.ToInt(MioApplication.SIGE.GestorEspacos.Params.HorarioFim);
            InitPanel();
        }


        private void InitPanel()
        {
            Left = 0;
            Top = 0;
            Width = 694;
            Height = 768;
            // Clicks on an item control go to that control, so this handler only sees clicks on
            // empty parts of the page.
            MouseDown+= new MouseEventHandler(PageSemana_MouseDown);
            parent.Controls.Add(this);

        }

        void PageSemana_MouseDown(object sender, MouseEventArgs e)
        {
            int MouseX = e.X;
            int MouseY = e.Y;
            // Clicks in the 35 px hour gutter or in the header row are ignored.
            if (MouseX <= 35) return;
            if (MouseY <= LinhaHeight) return;
            // Day column under the click: the hour gutter is 35 px wide and each column is largura
            // px, so with largura 93 a click at x=230 gives (230-35)/93 = 2, the third day after
            // _datai. A click in the right margin past the seventh column starts nothing.
            int linhax = (MouseX - 35) / largura;
            if (linhax > 6) return;
            if (HaveSubLocais)
            {
                // Opens the day view for the clicked day with its time set to midnight, and the
                // parent switches to TipoSelected.Piscina.
                DateTime data = _datai.AddDays(linhax);
                parent.UpdateBots(new DateTime(data.Year,data.Month,data.Day),TipoSelected.Piscina);
            }
            else
            {
                // n is the smallest row count with n*LinhaHeight at or beyond the click's distance
                // below the header. With LinhaHeight 51 and _horai 8, a click at y=130 is 79 px
                // below the header, so n=2 and hora is 9; this matches the band UpdateHoras draws
                // for hour 9 from y=105.
                int n = 1;
                while ((n * LinhaHeight) < MouseY - LinhaHeight) n++;
                int linhay = MouseY - (n * LinhaHeight);
                int hora = _horai+(n-1);
                // Five-minute slots, twelve per hour, each factor px tall; factor is 0 when
                // LinhaHeight is under 12, and the division then throws.
                int minutos = linhay/factor*5;
                if (minutos >= 60)
                {
                    hora ++;
                    minutos = 0;
                }
                // Only the hour of Horai is set, with minutes zero and today's date; the clicked
                // day goes in the separate first argument.
                DateTime Horai = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, hora, 0, 0);
                parent.CreateHorario(_datai.AddDays(linhax), Horai);
            }
        }

        /// <summary>
        /// True only when a place is set and it has at least one sub-space; on a click this chooses
        /// between opening the day view and creating an entry.
        /// </summary>
        public bool HaveSubLocais
        {
            get 
            {
                if (_local == null) return false;
                return _local.SubEspacos.Count > 0;
            }
        }
        /// <summary>
        /// Fills the area PanelNormal leaves below its selector strip, then rebuilds the item
        /// controls, because their size and position depend on Width and Height.
        /// </summary>
        internal void ResizePanel()
        {
            Left = 0;
            if (parent == null) return;
            Top = parent.FilhoTop;
            Width = parent.Width;
            Height = parent.FilhoHeight;
            RepaintHoras();
        }

        /// <summary>
        /// Width of one day column, with 41 px kept for the gutter and margins, so Width 694 gives
        /// (694-41)/7 = 93.
        /// </summary>
        int largura { get { return (Width -41) / 7; } }
        /// <summary>
        /// Height of one row, counting one header row plus one row per hour, so 768 px for hours 8
        /// to 22 gives 768/15 = 51.
        /// </summary>
        int LinhaHeight { get { return Height / (_horaf - _horai + 1); } }
        void PaintHoras(Graphics g)
        {
            // Draws _horaf-_horai rows labelled _horai to _horaf-1, so with 8 and 22 the last
            // label is 21 and _horaf marks the end of the last row.
            for (int i = 0; i < _horaf-_horai; i++)
            {
                UpdateHoras(g, i, LinhaHeight, i+_horai);
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Vertical line between the hour gutter and the first day column; PaintCabecalho draws
            // the other six separators.
            using (Pen p = new Pen(Color.FromArgb(180, 180, 180)))
                e.Graphics.DrawLine(p, 35, 3, 35, Height - 3);
            PaintCabecalho(e.Graphics);
            PaintHoras(e.Graphics);
        }

        /// <summary>
        /// Header row: each day string is centred in its column's cell at the top, and lines are
        /// drawn at the left edges of columns two to seven.
        /// </summary>
        private void PaintCabecalho(Graphics g)
        {

            Brush b = Brushes.Black;
            Font f = new Font("Arial", 11);
            Pen p = new Pen(Color.FromArgb(180, 180, 180));
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            RectangleF r = new RectangleF(35, 3, largura, LinhaHeight);
            g.DrawString(MioResources.Segunda, f, b, r, format);
            r = new RectangleF(35 + largura, 3, largura, LinhaHeight);
            g.DrawString(MioResources.Terca, f, b, r, format);
            r = new RectangleF(35 + largura * 2, 3, largura, LinhaHeight);
            g.DrawString(MioResources.Quarta, f, b, r, format);
            r = new RectangleF(35 + largura * 3, 3, largura, LinhaHeight);
            g.DrawString(MioResources.Quinta, f, b, r, format);
            r = new RectangleF(35 + largura * 4, 3, largura, LinhaHeight);
            g.DrawString(MioResources.Sexta, f, b, r, format);
            r = new RectangleF(35 + largura * 5, 3, largura, LinhaHeight);
            g.DrawString(MioResources.Sabado, f, b, r, format);
            r = new RectangleF(35 + largura * 6, 3, largura, LinhaHeight);
            g.DrawString(MioResources.Domingo, f, b, r, format);
            g.DrawLine(p, 35 + largura, 3, 35 + largura, Height - 3);
            g.DrawLine(p, 35 + largura * 2, 3, 35 + largura * 2, Height - 3);
            g.DrawLine(p, 35 + largura * 3, 3, 35 + largura * 3, Height - 3);
            g.DrawLine(p, 35 + largura * 4, 3, 35 + largura * 4, Height - 3);
            g.DrawLine(p, 35 + largura * 5, 3, 35 + largura * 5, Height - 3);
            g.DrawLine(p, 35 + largura * 6, 3, 35 + largura * 6, Height - 3);
            format.Dispose();
            f.Dispose();
            p.Dispose();
        }
        /// <summary>
        /// top is the zero-based hour row. Adding one LinhaHeight skips the header row, and the 3
        /// px matches the header's top margin, so row 0 with LinhaHeight 51 starts at y=54.
        /// </summary>
        void UpdateHoras(Graphics g, int top, int LinhaHeight,int hora)
        {
            int y;
            y = (top * LinhaHeight )+ LinhaHeight + 3;
            Brush b = Brushes.Black;
            RectangleF r = new RectangleF(3, y, 35, LinhaHeight);
            using (Pen p = new Pen(Color.FromArgb(180, 180, 180)))
                g.DrawLine(p, 5, y, Width-5, y);
            using (StringFormat format = new StringFormat())
            using (Font f = new Font("Arial", 11))
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(hora.ToString(), f, b, r, format);
            }
        }

        /// <summary>
        /// Replaces the range and place, reloads their entries from the database and rebuilds the
        /// item controls; PanelNormal calls it on every navigation in week view.
        /// </summary>
        public void UpdateInfo(DateTime datai,DateTime dataf,AcessoLocal local)
        {
            _datai = datai;
            _dataf = dataf;
            _local= local;
            _lista = new GestaoEspacoHorarioList(Sige3AppBase.Database);
            _lista.SelectByLocalDate(local, datai, dataf);
            listaitems = new ItemLabelList();
            listaitems.Init(_lista);
            RepaintHoras();
        }

        private void RepaintHoras()
        {
            ClearLabels();
            if (listaitems.Count == 0) return;
            for (int i = 0; i < listaitems.Count;i++ )
            {
               CreateLabel(listaitems[i]);
            }
        }
        /// <summary>
        /// Pixels per five-minute slot, with twelve slots per hour. LinhaHeight 51 gives 4, so an
        /// hour of slots covers 48 of its 51 px.
        /// </summary>
        int factor
        {
            get { return LinhaHeight / 12; }
        }
        /// <summary>
        /// Places the entries of one ItemLabel side by side in their day column. The column width
        /// is split evenly among the entries and entry i is shifted by i shares, so two entries in
        /// a 93 px column get 46 px each, at offsets 0 and 46.
        /// </summary>
        private void CreateLabel(ItemLabel il)
        {
            // Top is the HoraI row below the header, plus its five-minute slots, plus 4 px. A 9:30
            // start with _horai 8, LinhaHeight 51 and factor 4 gives 2*51 + 6*4 + 4 = 130, inside
            // the hour-9 band drawn from y=105.
            for (int i = 0; i < il.Lista.Count;i++ )
            {
                //variaveis para criar labels
                GestaoEspacoHorario horario = il.Lista[i];
                //posição aux dia segunda sábado
                int dia = MioConv.DiaSemana(horario.Data.DayOfWeek);
                //tamanho da label
                int razao = ((horario.Horaf.Hour* 60) + horario.Horaf.Minute) - ((horario.HoraI.Hour * 60) + horario.HoraI.Minute);
                // Twelve slots per hour plus one extra factor per full hour; a 90-minute booking
                // with factor 5 gives 18*5 + 1*5 = 95 px. Minutes past midnight on Horaf are not
                // handled.
                int size = (razao / 5) * factor + (razao / 60) * factor;
                //FIM - variaveis para criar labels
                ucGestaoEspacosItem label = new ucGestaoEspacosItem(this,horario,size,largura/il.Lista.Count);
                //posição Top da label
                label.Top = (horario.HoraI.Hour - _horai + 1) * LinhaHeight + (horario.HoraI.Minute / 5) * factor + 4;
                //posição Left da label
                label.Left = 35+ dia * largura + (largura / il.Lista.Count) * i;
                Controls.Add(label);
            }
        }

        /// <summary>
        /// Redraws the existing item controls without reloading; only controls of exactly type
        /// ucGestaoEspacosItem are matched.
        /// </summary>
        public void RefreshControls()
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                if (Controls[i].GetType().Equals(typeof(ucGestaoEspacosItem)))
                    Controls[i].Refresh();
            }
        }
        /// <summary>
        /// Forwards a request from an item control through PanelNormal to its parent.
        /// </summary>
        public void CallHorario(GestaoEspacoHorario item)
        {
            parent.CallHorario(item);
        }
        private void ClearLabels()
        {
            // Removal runs backwards so that removing a label does not shift the controls still to
            // be checked; Dispose removes it.
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                if (Controls[i].GetType().Equals(typeof(ucGestaoEspacosItem)))
                {
                    Controls[i].Dispose();
                }
            }
        }

        /// <summary>
        /// Switches the parent to the day view (TipoSelected.Piscina) on the entry's date, passing
        /// item.Data unchanged.
        /// </summary>
        internal void UpdateItem(GestaoEspacoHorario item)
        {
            parent.UpdateBots(item.Data,TipoSelected.Piscina);
        }
    }
}
