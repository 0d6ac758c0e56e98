/*
 * Hosts a navigation strip and three calendar pages that share the area below it: a week grid, a
 * month page and a single-day Piscina page. Only one page is visible at a time. The current view
 * and date live in _TipoSelected and _dataselected. The prev and next buttons, the centre label
 * and calls from the pages all change this state and end in UpdateInfo, which computes the date
 * range, sets the label text and passes the range and the current place to the visible page.
 * RefreshLocal sets that place, and requests from the pages to open or create a schedule are
 * forwarded unchanged to the owning PageNormal.
 */
using System;
using System.Windows.Forms;
using QuabeLor.Forms.Common;
using System.Drawing;
using QuabeLor.Sige3.GestorEspacos;
using QuabeLor.Data;
using QuabeLor.Sige3.GestorEspacos.tags;
using QuabeLor.Business.ControloAcessos;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Business;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Pages
{
    class PanelNormal : POSPanel
    {
        /// <summary>
        /// View currently shown; _dataselected is the day it is built around. Only the scroll
        /// methods and UpdateBots change them.
        /// </summary>
        TipoSelected _TipoSelected;
        /// <summary>
        /// Side of the square scroll buttons, in pixels.
        /// </summary>
        int botSize = 75;
        int botMargin = 5;
        private PageNormal parent;
        private PageSemana _pagesemana;
        private PageMes _pagemes;
        private PagePiscina _pagepiscina;

        private POSPanel panelSelect;

        private QuabeLor.Forms.Common.MioLabel informacao;
        private POSPanel panelDisplay;
        private MioBotaoPOS botPagePrev;
        private MioBotaoPOS botPageNext;
        DateTime _dataselected;
        /// <summary>
        /// Place passed to every page; it stays null until RefreshLocal runs.
        /// </summary>
        AcessoLocal _acessoLocal;

        /// <summary>
        /// InitPanel must run before UpdateInfo, because UpdateInfo writes to informacao and to the
        /// three pages that InitPanel creates. The panel starts on the week containing
        /// Sige3AppBase.Now.
        /// </summary>
        public PanelNormal(PageNormal parent)
        {
            this.parent = parent;
            _TipoSelected = TipoSelected.Semana;
            _dataselected= Sige3AppBase.Now;
            InitPanel();
            UpdateInfo();
        }

        /// <summary>
        /// Top of the page area, 5 px below the selector strip; with panelSelect at Top 1 and
        /// Height 85 this is 91.
        /// </summary>
        public int FilhoTop
        {
            get { return panelSelect.Top + panelSelect.Height + 5; }
        }
        /// <summary>
        /// Height left for the pages below that point; Height 768 gives 768-91 = 677.
        /// </summary>
        public int FilhoHeight
        {
            get { return Height - (panelSelect.Top + panelSelect.Height + 5); }
        }

        private void InitPanel()
        {
            Left = 0;
            Top = 0;
            Width = 694;
            Height = 768;
            parent.Controls.Add(this);
            InitPanelSelect();
            InitPanelSemana();
        }

        /// <summary>
        /// All three pages are created up front and kept; UpdateInfo only changes which one is
        /// visible.
        /// </summary>
        private void InitPanelSemana()
        {
            _pagesemana = new PageSemana(this);
            _pagesemana.drawBorderLine = true;
            Controls.Add(_pagesemana);

            _pagemes = new PageMes(this);
            _pagemes.drawBorderLine = true;
            Controls.Add(_pagemes);

            _pagepiscina = new PagePiscina(this);
            _pagepiscina.drawBorderLine = true;
            Controls.Add(_pagepiscina);
        }

        /// <summary>
        /// The scroll buttons are created before the display because ResizeDisplay places the
        /// display between them.
        /// </summary>
        private void InitPanelSelect()
        {
            panelSelect = new POSPanel();
            panelSelect.Height = 85;
            panelSelect.drawBorderLine = true;
            Controls.Add(panelSelect);
            InitPanelPagesScroll();
            InitPanelDisplay();
        }

        private void InitPanelDisplay()
        {
            panelDisplay = new POSPanel();
            panelDisplay.Height = 75;
            panelDisplay.drawBorderLine = false;
            panelSelect.Controls.Add(panelDisplay);
            informacao = new MioLabel();
            informacao.Font = new Font("Arial", 14);
            informacao.Text = "";
            informacao.TextAlign = ContentAlignment.MiddleCenter;
            informacao.Click+= new EventHandler(informacao_Click);
            panelDisplay.Controls.Add(informacao);
        }

        /// <summary>
        /// Toggles between week and month view; from the Piscina view a click goes to week view,
        /// since only Semana maps to Mes.
        /// </summary>
        void informacao_Click(object sender, EventArgs e)
        {
            if (_TipoSelected == TipoSelected.Semana) _TipoSelected = TipoSelected.Mes;
            else _TipoSelected = TipoSelected.Semana;
            UpdateInfo();
        }

        private void InitPanelPagesScroll()
        {
            botPagePrev = NewBot(panelSelect, Properties.Resources.POSScrollLeft75, new BotTag(BotTag.Tipos.Prev));
            botPageNext = NewBot(panelSelect, Properties.Resources.POSScrollRight75, new BotTag(BotTag.Tipos.Next));
        }
        /// <summary>
        /// Creates a square image button whose Tag carries the BotTag that bot_Click dispatches on.
        /// </summary>
        private MioBotaoPOS NewBot(POSPanel panel, Bitmap back, BotTag tag)
        {
            MioBotaoPOS newbot;
            newbot = new MioBotaoPOS();
            newbot.Size = new Size(botSize, botSize);
            newbot.Image = back;
            newbot.Text = "";
            newbot.Tag = tag;
            newbot.Visible = true;
            newbot.Click += new EventHandler(bot_Click);
            panel.Controls.Add(newbot);
            return newbot;
        }
        /// <summary>
        /// A button with no Tag, or with a BotTag type other than Prev or Next, does nothing.
        /// </summary>
        void bot_Click(object sender, EventArgs e)
        {
            MioBotaoPOS tBot = (MioBotaoPOS)sender;
            if (tBot.Tag == null) return;
            BotTag tag = (BotTag)tBot.Tag;
            switch (tag.Tipo)
            {
                case BotTag.Tipos.Prev:
                    ScrollLeft();
                    break;
                case BotTag.Tipos.Next:
                    ScrollRight();
                    break;
            }
        }

        /// <summary>
        /// Steps the selected date forward by the view's unit: a day, a month or a week. AddMonths
        /// keeps the day but clamps it to the target month's length, so a 31st can move to the 30th
        /// or earlier; the month view still starts at day 1.
        /// </summary>
        private void ScrollRight()
        {
            switch (_TipoSelected)
            {
                case TipoSelected.Piscina:
                    _dataselected= _dataselected.AddDays(1);
                break;
                case TipoSelected.Mes:
                    _dataselected = _dataselected.AddMonths(1);
                break;
                case TipoSelected.Semana:
                default:
                    _dataselected = _dataselected.AddDays(7);
                    break;
            }
            UpdateBots();
        }
        public void UpdateBots()
        {
            UpdateBots(_dataselected,_TipoSelected);
        }
        /// <summary>
        /// PageSemana also calls this. It sets both view and date before refreshing, which is how a
        /// click in the week grid opens the day view.
        /// </summary>
        public void UpdateBots(DateTime data, TipoSelected tipo)
        {
            _TipoSelected = tipo;
            _dataselected = data;
            UpdateInfo();
        }
        /// <summary>
        /// Shows exactly one page and loads it with the range for the current view and the current
        /// place.
        /// </summary>
        private void UpdateInfo()
        {
            DateTime daifrom;
            DateTime daito;
            DateTime nextMonth;
            switch (_TipoSelected)
            {
                case TipoSelected.Piscina:
                    informacao.Text = _dataselected.Day.ToString() + " / " + MioConv.MonthToStr(_dataselected.Month);
                _pagepiscina.UpdateInfo(_dataselected,_acessoLocal);
                    _pagepiscina.Invalidate();
                    _pagepiscina.Visible = true;
                    _pagesemana.Visible = false;
                    _pagemes.Visible = false;
                    break;
                case TipoSelected.Mes:
                    // Month range runs from day 1 to the last day, found as the first of the
                    // following month minus one day. A day in a 30-day month therefore ends on the
                    // 30th, and AddMonths carries the year over from December.
                    daifrom = new DateTime(_dataselected.Year, _dataselected.Month, 1);
                    nextMonth = _dataselected.AddMonths(1);
                    daito = new DateTime(nextMonth.Year, nextMonth.Month, 1).AddDays(-1);
                    informacao.Text = MioConv.MonthToStr(_dataselected.Month) + " " + _dataselected.Year.ToString();
                    _pagemes.UpdateInfo(daifrom, daito,_acessoLocal);
                    _pagemes.Invalidate();
                    _pagemes.Visible = true;
                    _pagesemana.Visible = false;
                    _pagepiscina.Visible = false;
                    break;
                case TipoSelected.Semana:
                default:
                    // Week range runs Monday to Sunday around the selected day and keeps its time
                    // of day. The label reads the first day and month, MioResources.A, then the
                    // last day and month.
                    daifrom = GetSegundaFeira(_dataselected);
                    daito = GetDomingo(_dataselected);
                    informacao.Text = daifrom.Day.ToString() + " / " + MioConv.MonthToStr(daifrom.Month) + " " + QuabeLor.Strings.MioResources.A + " " + daito.Day.ToString() + " / " + MioConv.MonthToStr(daito.Month);
                    _pagesemana.UpdateInfo(daifrom, daito,_acessoLocal);
                    _pagemes.Visible = false;
                    _pagesemana.Visible = true;
                    _pagepiscina.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Walks forward to the first Sunday on or after the given day, taking at most six steps; a
        /// Sunday returns itself.
        /// </summary>
        private DateTime GetDomingo(DateTime _dataselected)
        {
            DateTime aux = _dataselected;
            bool is_ok = false;
            while (!is_ok)
            {
                if (aux.DayOfWeek == DayOfWeek.Sunday)
                    is_ok = true;
                else
                    aux = aux.AddDays(1);
            }
            return aux;
        }

        /// <summary>
        /// Walks back to the Monday on or before the given day, taking at most six steps, so a
        /// Sunday maps to the Monday six days earlier.
        /// </summary>
        private DateTime GetSegundaFeira(DateTime _dataselected)
        {
            DateTime aux = _dataselected;
            bool is_ok = false;
            while (!is_ok)
            {
                if (aux.DayOfWeek == DayOfWeek.Monday)
                    is_ok = true;
                else
                    aux = aux.AddDays(-1);
            }
            return aux;
        }

        /// <summary>
        /// Mirror of ScrollRight, stepping back by the view's unit.
        /// </summary>
        private void ScrollLeft()
        {
            switch (_TipoSelected)
            {
                case TipoSelected.Piscina:
                    _dataselected = _dataselected.AddDays(-1);
                    break;
                case TipoSelected.Mes:
                    _dataselected = _dataselected.AddMonths(-1);
                    break;
                case TipoSelected.Semana:
                default:
                    _dataselected = _dataselected.AddDays(-7);
                    break;
            }
            UpdateBots();
        }

        /// <summary>
        /// Order matters here. ResizeBots places panelSelect, which FilhoTop and FilhoHeight read
        /// when each page resizes, and ResizeDisplay uses the button positions that ResizeBots
        /// sets.
        /// </summary>
        internal void ResizePanel()
        {
            Left = 0;
            Top = 0;
            if (parent == null) return;
            Width = parent.Width;
            Height = parent.Height;
            ResizeBots();
            ResizeDisplay();
            _pagesemana.ResizePanel();
            _pagemes.ResizePanel();
            _pagepiscina.ResizePanel();
        }

        /// <summary>
        /// With Width 694 the strip is 692 wide and the next button sits at 692-75-8 = 609; its
        /// offset uses botPagePrev.Width, which has the same botSize.
        /// </summary>
        private void ResizeBots()
        {
            panelSelect.Top = 1;
            panelSelect.Left = 1;
            panelSelect.Width = Width-2;
            botPageNext.Top = 4;
            botPageNext.Left = panelSelect.Width - botPagePrev.Width - 8;
            botPagePrev.Top = 4;
            botPagePrev.Left = 8;
        }

        /// <summary>
        /// The display fills the gap between the buttons with 8 px on each side: left is 8+75+8 =
        /// 91 and width is 609-91-8 = 510 for the example above.
        /// </summary>
        private void ResizeDisplay()
        {
            panelDisplay.Top = 4;
            panelDisplay.Left = botPagePrev.Left + botPagePrev.Width + 8;
            panelDisplay.Width = botPageNext.Left -panelDisplay.Left - 8;
            informacao.Left = 0;
            informacao.Top = 0;
            informacao.Height = panelDisplay.Height;
            informacao.Width = panelDisplay.Width;
        }

        /// <summary>
        /// The panel is hidden with layout suspended while the pages reload for the new place. The
        /// view always returns to week, keeping the selected date.
        /// </summary>
        internal void RefreshLocal(AcessoLocal acessoLocal)
        {
            SuspendLayout();
            Visible = false;
            _acessoLocal = acessoLocal;
            UpdateBots(_dataselected,TipoSelected.Semana);
            Visible = true;
            ResumeLayout();
        }

        internal void CallHorario(GestaoEspacoHorario item)
        {
            parent.CallHorario(item);
        }

        /// <summary>
        /// Rebuilds the current view with the same date and place.
        /// </summary>
        internal void Repaint()
        {
            UpdateInfo();
        }

        /// <summary>
        /// Called by PageSemana for a click on an empty slot, and forwarded unchanged.
        /// </summary>
        internal void CreateHorario(DateTime data, DateTime Horai)
        {
            parent.CreateHorario(data,Horai);
        }

        /// <summary>
        /// Overload that also takes a sub-space, forwarded unchanged.
        /// </summary>
        internal void CreateHorario(DateTime data, DateTime Horai, GestaoEspacoSubLocal sublocal)
        {
            parent.CreateHorario(data, Horai,sublocal);
        }
    }
}
