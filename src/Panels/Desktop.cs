/*
 * Builds a bordered panel on the main form and places itself inside it, offset 10 pixels, with one
 * page view that renders the chosen Page. SelectPage records the page and hides the view, then
 * shows it again, refreshed, only when the page type is POS; RefreshPanel re-renders the view for
 * any selected type. ResizePanel derives every size from the main form's static layout values, so
 * it must run after construction, when panelMain and the view exist. The CallHorario overloads
 * forward unchanged to the main form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

// GestaoEspacos
using QuabeLor.Business.GestaoEspacos;


namespace QuabeLor.Sige3.GestorEspacos.Panels
{
    class Desktop : POSPanel
    {
        private frmMain main;
        //
        // Páginas
        private Pages.PageNormal pagenormal;
        private Pages.PagePiscina pagepiscina;
        //
        // subPainéis
        private POSPanel panelMain;

        //
        // opção selecionada
        private Page _SelectedPage = null;


        public Desktop(frmMain main)
        {
            this.main = main;

            InitPanel();
        }

        private void InitPanel()
        {
            InitPanelMain();
            // Desktop becomes a child of panelMain, so InitPanelMain must run first or panelMain
            // is still null here.
            panelMain.Controls.Add(this);
            this.Location = new Point(10, 10);
            //
            pagenormal = new Pages.PageNormal(this);
        }

        internal void ResizePanel()
        {
            ResizePanelMain();
            // The 20-pixel reduction matches the (10, 10) location, leaving a 10-pixel gap on
            // every side, e.g. panelMain 800 wide gives 780.
            this.Width = panelMain.Width - 20;
            this.Height = panelMain.Height - 20;

            pagenormal.ResizePanel();
        }

        internal void RefreshPanel()
        {
            // With no selected page there is nothing to render, and layout is never suspended.
            if (SelectedPage == null) return;

            // Layout is suspended around the refresh so child changes are applied in one pass;
            // ResumeLayout(false) does not force an immediate layout.
            base.SuspendLayout();

            switch (SelectedPage.Tipo)
            {
                case GestaoEspacoTipos.POS:
                    pagenormal.RefreshPanel();
                    break;
                default:
                    pagenormal.RefreshPanel();
                    break;
            }
            base.ResumeLayout(false);
        }


        private void InitPanelMain()
        {
            panelMain = new POSPanel();
            panelMain.drawBorderLine = true;
            main.Controls.Add(panelMain);

            panelMain.Location = new Point(frmMain.Margin, frmMain.Margin);
            
        }
        private void ResizePanelMain()
        {
            // Three margins are subtracted along with the right side width, e.g. 1024 - 200 - 30 =
            // 794.
            panelMain.Width = frmMain.MainWidth - frmMain.RightSideWidth - (frmMain.Margin * 3);
            // The panel starts one margin down, so its bottom edge sits one margin above
            // PageSelectorTop.
            panelMain.Height = frmMain.PageSelectorTop - (frmMain.Margin * 2);
        }

        public Page SelectedPage
        { get { return _SelectedPage; } }
        internal void SelectPage(Page page)
        {
            // Stored before the null check, so passing null clears the selection and RefreshPanel
            // then does nothing.
            _SelectedPage = page;
            //
            pagenormal.Visible = false;
            
            if (page == null) return;


            switch (page.Tipo)
            {
                case GestaoEspacoTipos.POS:
                    SelectPageNormal(page);
                    break;

            }
        }
        private void SelectPageNormal(Page page)
        {
            pagenormal.RefreshPage(page);
            pagenormal.Visible = true;
        }
        private void SelectPagePiscina(Page page)
        {

        }

        internal void CallHorario(GestaoEspacoHorario item)
        {
            main.CallHorario(item);
        }

        public static int PageTitleHeigth
        { get { return 80; } }

        internal void CallHorario(DateTime data, DateTime Horai)
        {
            main.CallHorario(data, Horai);
        }

        internal void CallHorario(DateTime data, DateTime Horai, GestaoEspacoSubLocal sublocal)
        {
            main.CallHorario(data, Horai, sublocal);
        }
    }
}
