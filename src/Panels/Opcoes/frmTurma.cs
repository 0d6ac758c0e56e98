/*
 * Lists a group's classes, sorted by year, in a modal grid, and chains into the user picker for
 * the chosen class. OK with a selected row hands the class to frmUser.Run and keeps its result as
 * this dialog's result. Cancel, or OK with nothing selected, stores an empty UserSearchResult. If
 * the form closes some other way, the result stays null.
 */
using QuabeLor.Forms;
using QuabeLor.Business.Utilizadores.Grupos;
using QuabeLor.Business.Turmas;
using QuabeLor.Business;
using QuabeLor.Forms.Common;
using MioRes = QuabeLor.Forms.Resources.Resources;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes

{
    using Strings = QuabeLor.Strings.MioResources;
    class frmTurma : frmBaseGrid
    {
        private UtilizadorGrupo _grupo;
        UserSearchResult result;

        public frmTurma(UtilizadorGrupo grupo)
            : base(Strings.EscolherTurma)
        {
            this._grupo = grupo;
        }

        protected override void LoadGrid()
        {
            base.OrdemLista = false;
            // Classes are read from the group's own database, not the application-wide one that
            // frmUser uses.
            TurmaList list = new TurmaList(_grupo.Database);
            list.SelectByGrupo(_grupo);
            list.SortByAno();

            // Column 0 holds the Turma object itself; GetSelected casts it back from the selected
            // row.
            foreach (Turma u in list)
                grid.Rows.Add(new object[] { u, u.AnoNome, u.Nome });

        }

        protected override void AddCols()
        {
            grid.AddCol(Strings.Obj, false);
            grid.AddCol(Strings.Ano, RightSide.grids.Gridx2.Align.Center);
            grid.AddCol(Strings.Turma, RightSide.grids.Gridx2.Align.Center);
        }

        protected override void ResizeColumns()
        {
        }

        protected override void AddBots()
        {
            this.NewBotao(Strings.Ok, MioRes.GetIcon("icon_ok"), new RightSide.Botoes.BotTag(this.botOk, null));
            this.NewBotao(Strings.Cancel, Sige3.GestorEspacos.Properties.Resources.btn_MsgCancel, new RightSide.Botoes.BotTag(this.botCancel, null));
        }

        private Turma GetSelected()
        {
            int i = grid.SelectedRowIndex;
            if (i < 0) return null;
            return (Turma)grid[0, i].Value;
        }

        /// <summary>
        /// With no row selected, OK behaves exactly like Cancel.
        /// </summary>
        private void botOk()
        {
            Turma u = GetSelected();
            if (u == null)
            {
                botCancel();
                return;
            }

            // The user picker opens on top of this dialog before it closes, so the user chosen
            // there becomes this dialog's result.
            result = frmUser.Run(u);
            this.Close();
        }

        private void botCancel()
        {
            result = new UserSearchResult();
            this.Close();
        }

        /// <summary>
        /// The result is read before Dispose; the main window's Active flag is restored right after
        /// ShowDialog returns.
        /// </summary>
        internal static UserSearchResult Run(UtilizadorGrupo grupo)
        {
            bool MainOk = frmMain.Active;
            frmMain.Active = false;
            frmTurma v = new frmTurma(grupo);
            v.ShowDialog();
            frmMain.Active = MainOk;
            var r = v.result;
            v.Dispose();
            return r;
        }
    }
}
