/*
 * Shows the items of frmPagar.ListaporPagar in a read-only, single-selection grid, with four
 * buttons below it. The buttons pass the selected item to frmPagar's AddParaProcessarMeio,
 * AddParaProcessar or RetirarParaProcessar, or list its payments. Each grid row keeps the PorPagar
 * object itself in a hidden first column, and every action reads the selection back from there.
 * RefreshPanel resizes the layout, rebuilds the rows from the list and re-runs the testers. A
 * selection change re-runs them too, so the button states track the selected item's ParaProcessar
 * and IsPago flags. The panel fills its parent and adds itself to it when constructed.
 */
using System;

using System.Collections.Generic;

using System.Linq;

using System.Windows.Forms;
using System.Drawing;

using QuabeLor.Strings;
using QuabeLor.Sige3.GestorEspacos.Panels.Opcoes;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;
using QuabeLor.Sige3.GestorEspacos.Classes;
using QuabeLor.Forms;
using QuabeLor.Forms.Common;
using QuabeLor.Sige3.GestorEspacos.Properties;

namespace QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids
{
    class PanelGridPagamento:POSPanel
    {

        POSPanel parent;
        frmPagar _pagar;
        POSPanel panelBots;
        EventHandler ClickHandler;

        /// <summary>
        /// The cell pitch is 80 pixels, so the four buttons start at Left 0, 80, 160 and 240.
        /// </summary>
        int botSize = 75;
        int botMargin = 5;

        /// <summary>
        /// grid only exists after InitPanel, so the SelectionChanged subscription has to follow it.
        /// </summary>
        public PanelGridPagamento(POSPanel parent,frmPagar pagar)
            : base()
        {

            this.parent = parent;
            _pagar = pagar;

            InitPanel();

            grid.SelectionChanged += new EventHandler(grid_SelectionChanged);

        }

        void grid_SelectionChanged(object sender, EventArgs e)
        {
            RunTester();
        }

        /// <summary>
        /// Unlike the bottom strip's tester, a button here stays disabled when it has no tester.
        /// Only controls whose exact type is MioBotao are considered, and each is cast to BotTag
        /// through its Tag.
        /// </summary>
        internal void RunTester()
        {

            for (int c = 0; c < panelBots.Controls.Count; c++)
            {

                if (panelBots.Controls[c].GetType().Equals(typeof(MioBotao)))
                {
                    MioBotao bot = (MioBotao)panelBots.Controls[c];
                    BotTag tag = (BotTag)bot.Tag;
                    bot.Enabled = false;
                    if (tag.OnTester != null)
                        if (tag.OnTester())
                            bot.Enabled = true;

                }


            }




        }

        /// <summary>
        /// ClickHandler is created before InitPanelBotoes because NewBot subscribes it to each
        /// button; the grid panel is added before the button panel.
        /// </summary>
        void InitPanel()
        {


            drawBorderLine = true;

            ClickHandler = new EventHandler(bot_Click);

            parent.Controls.Add(this);

            InitPanelGridx();
            InitPanelBotoes();


        }

        void InitPanelBotoes()
        {

            panelBots = new POSPanel();

            // Each button takes one 75-pixel cell at top 5, so the row needs at least 315 by 80
            // pixels; ResizePanelBotoes later sets the panel's size outright.
            NewBot(panelBots, 0, MioResources.Adicionar_meio, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.add_pagar1, new BotTag(AdicionarMeio, AdicionarMeioTest));
            NewBot(panelBots, 1, MioResources.Adicionar, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.add_pagar1, new BotTag(Adicionar, AdicionarTest));
            NewBot(panelBots, 2, MioResources.Retirar, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.rem_pagar1, new BotTag(Retirar, RetirarTest));
            NewBot(panelBots, 3, MioResources.Lista, global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.IconDocumento, new BotTag(Listar, ListarTest));


            Controls.Add(panelBots);

        }


        private MioBotao NewBot(POSPanel panel, int x, string texto, Icon icon, BotTag tag)
        {


            return NewBot(panel, x, 1, texto, icon, tag);



        }
        /// <summary>
        /// Lays out a single row: each button sits x * 80 pixels across and botMargin down, and the
        /// panel only grows to fit.
        /// </summary>
        private MioBotao NewBot(POSPanel panel, int x, int colunas, string texto, Icon icon, BotTag tag)
        {


            MioBotao mio = new MioBotao();

            mio.Formato = MioBotao.Formatos.Icon_and_Text;
            // Width spans colunas button cells minus one trailing margin, so with colunas = 1 it
            // is 75 and with colunas = 2 it is 2 * 80 - 5 = 155.
            mio.Size = new Size(colunas * (botSize + botMargin) - botMargin, botSize);
            mio.BackgroundImage = QuabeLor.Sige3.GestorEspacos.Properties.Resources.POSButtonLightBlue;

            mio.Icone = icon;
            mio.Text = texto;

            mio.Left = x * (botSize + botMargin);
            mio.Top = botMargin;

            mio.Tag = tag;

            mio.Click += ClickHandler;

            if (panel.Width < mio.Left + mio.Width)
                panel.Width = mio.Left + mio.Width;

            if (panel.Height < mio.Top + mio.Height)
                panel.Height = mio.Top + mio.Height;

            panel.Controls.Add(mio);

            return mio;

        }

        /// <summary>
        /// The clicked button is disabled and is not re-enabled here, even when the tester fails
        /// and nothing runs. It becomes enabled again only through RunTester, which runs on a
        /// selection change, in RefreshGrid and after Listar.
        /// </summary>
        void bot_Click(object sender, EventArgs e)
        {

            MioBotao mio = (MioBotao)sender;
            if (mio == null)
                return;

            if (mio.Tag == null)
                return;

            BotTag tag = (BotTag)mio.Tag;

            if (tag.OnClick == null)
                return;


            mio.Enabled = false;

            // Checking the tester first keeps an action from running without a selection, since
            // each action dereferences GetGestaoEspacoPagar without a null check.
            if ((tag.OnTester != null) && (!tag.OnTester()))
            {

                return;

            }

            tag.OnClick();




        }

        /// <summary>
        /// Returns null when gridx reports SelectedRowIndex -1; otherwise returns the PorPagar
        /// stored in hidden column 0 of the selected row.
        /// </summary>
        internal QuabeLor.Sige3.GestorEspacos.Classes.PorPagar GetGestaoEspacoPagar()
        {

            if (grid.SelectedRowIndex == -1)
                return null;

            return (PorPagar)grid[0, grid.SelectedRowIndex].Value;
        }

        /// <summary>
        /// Reads the selection anew on each call. The IsPago check repeats the tester's, so a paid
        /// item is never passed to frmPagar.
        /// </summary>
        private void Adicionar()
        {

            if (GetGestaoEspacoPagar().IsPago)
                return;

            _pagar.AddParaProcessar(GetGestaoEspacoPagar());
        }

        bool AdicionarTest()
        {

            return ((GetGestaoEspacoPagar() != null) && (!GetGestaoEspacoPagar().ParaProcessar) && (!GetGestaoEspacoPagar().IsPago));

        }
        private void AdicionarMeio()
        {

            if (GetGestaoEspacoPagar().IsPago)
                return;

            _pagar.AddParaProcessarMeio(GetGestaoEspacoPagar());

        }

        /// <summary>
        /// Same as AdicionarTest plus IsFirstOrLast(), so the button is enabled only for items that
        /// method accepts.
        /// </summary>
        bool AdicionarMeioTest()
        {

            return ((GetGestaoEspacoPagar() != null) && (!GetGestaoEspacoPagar().ParaProcessar) && (GetGestaoEspacoPagar().IsFirstOrLast()) && (!GetGestaoEspacoPagar().IsPago));

        }
        private void Retirar()
        {

            if (GetGestaoEspacoPagar().IsPago)
                return;

            _pagar.RetirarParaProcessar(GetGestaoEspacoPagar());

        }

        /// <summary>
        /// The mirror of AdicionarTest: the item must already be ParaProcessar and still unpaid.
        /// </summary>
        bool RetirarTest()
        {

            return ((GetGestaoEspacoPagar() != null) && (GetGestaoEspacoPagar().ParaProcessar) && (!GetGestaoEspacoPagar().IsPago));

        }

        private void Listar()
        {
            PorPagar e = GetGestaoEspacoPagar();

            frmListaHorarios.Run(e.Pagamentos);
            // Lista changes neither the selection nor the grid, so its button is re-enabled here.
            RunTester();

        }
        /// <summary>
        /// Needs only a selection, so payments can be listed for paid items too.
        /// </summary>
        bool ListarTest()
        {

            return ((GetGestaoEspacoPagar() != null));

        }

        /// <summary>
        /// Fills the parent. The grid panel is sized first because the button panel is positioned
        /// from its bottom edge.
        /// </summary>
        public void ResizePanel()
        {


            Left = 0;
            Top = 0;
            Width = parent.Width;
            Height = parent.Height;

            ResizePanelGridx();
            ResizePanelBotoes();

        }

        /// <summary>
        /// Sits directly under the grid panel. In a 500-pixel-high panel the grid panel runs from
        /// 10 to 390, so the buttons get Top 390 and Height 100, leaving 10 pixels at the bottom.
        /// The left inset is 30 and the right inset is 20.
        /// </summary>
        void ResizePanelBotoes()
        {

            panelBots.Top = panelGridx.Height + panelGridx.Top;
            panelBots.Left = 30;
            panelBots.Width = base.Width - 50;

            panelBots.Height = 100;

        }



        public void RefreshPanel()
        {

            ResizePanel();


            RefreshPanelGridx();



        }


        POSPanel panelGridx;

        void InitPanelGridx()
        {

            panelGridx = new POSPanel();

            this.Controls.Add(panelGridx);

            InitGrid();

        }
        /// <summary>
        /// Keeps a 10-pixel margin on the top, left and right. Below the grid panel 110 pixels
        /// remain: 100 for the button panel and 10 of margin. For example, a 600 by 500 panel gives
        /// a 580 by 380 grid panel.
        /// </summary>
        void ResizePanelGridx()
        {

            SuspendLayout();
            panelGridx.Location = new Point(10, 10);

            panelGridx.Width = base.Width - 20;

            panelGridx.Height = base.Height - 100 - 20;
            ResizeGrid();

            ResumeLayout();

        }
        void RefreshPanelGridx()
        {

            RefreshGrid();

        }


        gridx grid;
        void InitGrid()
        {

            SuspendLayout();

            grid = new gridx();

            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();

            grid.AllowUserToAddRows = false;
            grid.AllowUserToResizeColumns = false;
            grid.AllowUserToResizeRows = false;
            grid.ArrowsBackColor = Color.FromArgb(82, 164, 0);
            grid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            grid.ColumnHeadersHeight = 40;
            // The column order must match the values RefreshGrid adds per row: the PorPagar
            // object, then Nome, HorasAsStr, PrecoBase and the status image.
            grid.Columns.AddRange(new DataGridViewColumn[] {
                NewCol(MioResources.Obj),
                NewCol(MioResources.Horario),
                NewCol(MioResources.Quant),
                NewCol(MioResources.Preco),
                NewImageCol("")});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            grid.DefaultCellStyle = dataGridViewCellStyle3;
            // With MultiSelect off and full-row selection, a single row index identifies the
            // selection that GetGestaoEspacoPagar reads.
            grid.MultiSelect = false;
            grid.ReadOnly = true;
            grid.RowHeadersVisible = false;
            grid.RowTemplate.DefaultCellStyle.SelectionBackColor = Color.DimGray;
            grid.RowTemplate.DefaultCellStyle.SelectionForeColor = Color.White;
            grid.RowTemplate.Height = 40;
            grid.ScrollBars = ScrollBars.None;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;


            // Hidden because it only carries the PorPagar object for GetGestaoEspacoPagar.
            grid.Columns[0].Visible = false;

            panelGridx.Controls.Add(grid);

            ResumeLayout();

        }

        DataGridViewImageColumn NewImageCol(string texto)
        {

            DataGridViewImageColumn column = new DataGridViewImageColumn();

            column.HeaderText = texto;
            column.Name = texto;
            column.ReadOnly = true;
            column.Visible = true;

            return column;

        }

        DataGridViewTextBoxColumn NewCol(string texto)
        {

            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();

            column.HeaderText = texto;
            column.Name = texto;
            column.ReadOnly = true;
            column.Visible = true;

            return column;

        }

        void ResizeGrid()
        {

            grid.SuspendLayout();


            if (grid.Columns.Count <= 0)
                return;


            grid.Location = new Point(0, 0);

            grid.Width = panelGridx.Width;
            grid.Height = panelGridx.Height;

            // The fixed columns take 90 + 90 + 40 = 220 pixels and column 1 gets the rest, so a
            // 580-pixel grid leaves it 360. Column 0 is hidden and needs no width.
            grid.Columns[1].Width = grid.Width - 220;
            grid.Columns[2].Width = 90;
            grid.Columns[3].Width = 90;
            grid.Columns[4].Width = 40;



            grid.ResumeLayout(true);


        }

        /// <summary>
        /// Rebuilds every row from ListaporPagar in list order, so the grid reflects changes to the
        /// list only after this runs.
        /// </summary>
        void RefreshGrid()
        {

            


            grid.SuspendLayout();

            // The index is saved before clearing and reapplied only if that row still exists, so
            // with 3 rows left a saved index of 3 is dropped. When nothing was selected, the saved
            // -1 is reapplied as is.
            int sel = grid.SelectedRowIndex;
            grid.Rows.Clear();

            for (int c = 0; c < _pagar.ListaporPagar.Count; c++)
            {

                Icon icon = null;

                // ParaProcessar and IsPago both show the money2 image, with ParaProcessar checked
                // first; all other items get icon_empty.
                if (_pagar.ListaporPagar[c].ParaProcessar)
                    icon = global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.money2;
                else
                    if(_pagar.ListaporPagar[c].IsPago)
                        icon = global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.money2;
                    else
                    icon = global::QuabeLor.Sige3.GestorEspacos.Properties.Resources.icon_empty;

                // Mono's image cells take no Icon, only an Image.
                grid.Rows.Add(new object[]{    
                         _pagar.ListaporPagar[c],
                         _pagar.ListaporPagar[c].Nome,
                         _pagar.ListaporPagar[c].HorasAsStr,
                         _pagar.ListaporPagar[c].PrecoBase,
                         icon.ToBitmap()
                     });

            }

            if (sel < grid.Rows.Count)
                grid.SelectedRowIndex = sel;

            grid.ResumeLayout();

            // The testers run after the selection is restored, so the buttons match the final
            // selection.
            RunTester();


        }

        /// <summary>
        /// Does nothing when the grid isn't built yet or has no rows.
        /// </summary>
        public void SelectFirstRow()
        {

            if (grid == null)
                return;
            if (grid.RowCount == 0)
                return;

            grid.SelectedRowIndex = 0;

        }

        /// <summary>
        /// Selects index RowCount - 1 (for example 3 for four rows), with the same guards as
        /// SelectFirstRow.
        /// </summary>
        public void SelectLastRow()
        {

            if (grid == null)
                return;
            if (grid.RowCount == 0)
                return;

            grid.SelectedRowIndex = grid.RowCount - 1;


        }






    }
}
