/*
 * Shows a modal grid of the records returned by SelectRowByLocalLast100 for one AcessoLocal, with
 * a single close button. The overrides supply the columns, rows, widths and button to frmBaseGrid.
 * Run clears frmMain.Active while the dialog is open, then restores the saved value and disposes
 * the form.
 */
using System.Windows.Forms;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Business.ControloAcessos;
using QuabeLor.Strings;
using QuabeLor.Sige3.Business;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;


namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    internal class ListarAcessos : frmBaseGrid
    {
        private AcessoLocal al;

        public ListarAcessos(AcessoLocal al)
            : base(MioResources.Acessos)
        {
            this.al = al;
        }
        #region Override Grid Virtuals

        protected override void LoadGrid()
        {
            GestaoEspacoRegistoList gr = new GestaoEspacoRegistoList(Sige3AppBase.Database);
            // With no AcessoLocal the grid stays empty; the list object is still constructed
            // first.
            if (al == null)
                return;
            gr.SelectRowByLocalLast100(al.ID);
            // The values passed to Rows.Add must follow the column order in AddCols, so the record
            // object itself lands in the Obj column added with false.
            foreach (GestaoEspacoRegisto ger in gr)
                this.grid.Rows.Add(
                    ger,
                    ger.UPD,
                    ger.UtilizadorNome,
                    ger.HorarioNome );
        }

        protected override void AddCols()
        {
            this.grid.AddCol(MioResources.Obj, false);
            this.grid.AddCol(MioResources.Data, Gridx2.Align.Center);
            this.grid.AddCol(MioResources.Utilizador, Gridx2.Align.Left);
            this.grid.AddCol(MioResources.Horario, "Horario", Gridx2.Align.Right);
        }

        protected override void ResizeColumns()
        {
            // Index 1 is Data and index 3 is Horario; Utilizador at index 2 keeps its default
            // width.
            this.grid.Columns[1].Width = 150;
            this.grid.Columns[3].Width = 250;
        }

        protected override void AddBots()
        {
            this.NewBotao(MioResources.Fechar, Forms.Resources.Resources.GetIcon("icon_ok"), new BotTag(new BotTag.Event_Click(this.botOk), null));
        }


        #endregion


        #region Botoes
        private void botOk()
        {
            this.Close();
        }

        #endregion

        #region Public Methods
        public static void Run(AcessoLocal al)
        {
            // The previous flag is saved so a call made while frmMain is already inactive leaves
            // it inactive afterwards instead of forcing it back on.
            bool f = frmMain.Active;
            frmMain.Active = false;
            ListarAcessos frm = new ListarAcessos(al);
            frm.ShowDialog();
            frmMain.Active = f;
            frm.Close();
            frm.Dispose();
        }
        #endregion
    }
}
