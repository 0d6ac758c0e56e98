/*
 * Shows one Documento read-only in a modal grid, one row per DocumentoLinha, with a strip under
 * the grid whose two bold labels show the document's two totals. The constructor only stores the
 * document and the strip height. The overridden hooks then build the columns, fill the rows, add a
 * close button and lay the strip out. InitTotals must create l1 and l2 before LoadGrid writes
 * their text or ResizeTotals positions them.
 */
using QuabeLor.Forms.SIGE3;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;
using System.Windows.Forms;
using QuabeLor.Sige3.GestorEspacos.Panels;
using QuabeLor.Sige3.Pos;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Sige3.GestorEspacos.Properties;
using QuabeLor.Business.Documentos;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    class frmDocumentView : frmBaseGrid
    {
        private Documento doc;

        private POSPanel panelTotals;


        private Label l1, l2;

        /// <summary>
        /// The window title is the description and the date joined by " - ". A null doc fails here,
        /// because the base call reads it before the body runs.
        /// </summary>
        public frmDocumentView(Documento doc)
            : base( doc.Descricao + " - " + doc.DataAsStr )
        {
            this.doc = doc;
            // Set after the base constructor runs; the layout reads it at Load.
            this.totalsSize = 80;
        }

        #region InitDesktop

        protected override void InitTotals()
        {
            base.InitTotals();

            // The strip goes straight into panelDesktop, and ResizeTotals places it over the
            // bottom totalsSize pixels.
            panelTotals = new POSPanel();
            panelTotals.drawBorderLine = true;
            panelDesktop.Controls.Add(panelTotals);

            l1 = new Label();
            l2 = new Label();
            l1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            l2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            l1.Font = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Bold);
            l1.ForeColor = System.Drawing.Color.Black;
            l2.Font = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Bold);
            l2.ForeColor = System.Drawing.Color.Black;
            panelTotals.Controls.Add(l1);
            panelTotals.Controls.Add(l2);
        }

        /// <summary>
        /// With totalsSize 80, the strip is 70 high and its bottom edge meets panelDesktop's
        /// bottom. Each label is (70 - 20) / 2 = 25 high and inset 10 on each side. l1 sits at top
        /// 10 and l2 at 70 - 10 - 25 = 35.
        /// </summary>
        private void ResizeTotals()
        {
            panelTotals.Width = panelDesktop.Width;
            panelTotals.Height = totalsSize - 10;
            panelTotals.Left = 0;
            panelTotals.Top = panelDesktop.Height - totalsSize + 10;

            l1.Left = 10; l2.Left = 10;
            l1.Width = panelTotals.Width - 20; l2.Width = panelTotals.Width - 20;
            l1.Height = (panelTotals.Height - 20) / 2; l2.Height = l1.Height;
            l1.Top = 10; l2.Top = panelTotals.Height - 10 - l2.Height;
        }

        #endregion

        protected override void AddCols()
        {
            grid.AddCol(QuabeLor.Strings.CalteviaResources.Obj, false);
            grid.AddCol(QuabeLor.Strings.CalteviaResources.Qtd, Gridx2.Align.Right);
            grid.AddCol(QuabeLor.Strings.CalteviaResources.Descricao, Gridx2.Align.Left);
            grid.AddCol(QuabeLor.Strings.CalteviaResources.Total, Gridx2.Align.Right);
            grid.AddCol(QuabeLor.Strings.CalteviaResources.Sub, Gridx2.Align.Right);
        }

        protected override void ResizeColumns()
        {
            // Only the quantity (1) and the two total columns (3, 4) get fixed widths; the
            // description column keeps its default.
            grid.Columns[1].Width = 30;
            grid.Columns[3].Width = 100;
            grid.Columns[4].Width = 100;
        }

        protected override void LoadGrid()
        {
            // Column 0 holds the DocumentoLinha object itself. The last two cells show
            // Total1ComIvaAsStr and Total2ComIvaAsStr under the Total and Sub headers.
            foreach (DocumentoLinha l in doc.Linhas)
                grid.Rows.Add( new object[] { l, l.Quant, l.Descricao, l.Total1ComIvaAsStr, l.Total2ComIvaAsStr });

            l1.Text = QuabeLor.Strings.CalteviaResources.Total + ": " + doc.Totais.Total1ComIvaAsStr;
            l2.Text = QuabeLor.Strings.CalteviaResources.TotalSub_ + " " + doc.Totais.Total2ComIvaAsStr;
        }

        protected override void AddBots()
        {
            NewBotao(QuabeLor.Strings.CalteviaResources.Fechar, QuabeLor.Forms.Resources.Resources.GetIcon("icon_ok"), new BotTag(botOk));
        }

        protected override void ResizeDesktop()
        {
            // The base layout runs first, and ResizeTotals then reads panelDesktop's width and
            // height as they stand after it.
            base.ResizeDesktop();
            ResizeTotals();
        }

        private void botOk()
        {
            this.Close();
        }

        /// <summary>
        /// Saves frmMain.Active, clears it while the dialog is open and restores the saved value,
        /// so a caller that had it off keeps it off. Dispose follows ShowDialog because a form
        /// shown as a dialog is hidden, not disposed, when it returns.
        /// </summary>
        internal static void Run(Documento doc)
        {
            bool wasActive = frmMain.Active;
            frmMain.Active = false;
            {
                frmDocumentView f = new frmDocumentView(doc);
                f.ShowDialog();
                f.Close();
                f.Dispose();
            }
            frmMain.Active = wasActive;
        }
    }
}
