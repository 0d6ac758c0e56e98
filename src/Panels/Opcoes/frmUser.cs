/*
 * Lets the operator pick one user from a sorted grid, filled either from a group or from a class
 * depending on which constructor ran. Column 0 carries the Utilizador object, and OK wraps the
 * selected one in a UserSearchResult. Cancel, or OK with nothing selected, yields an empty result.
 * Each Run overload disables the main window while the dialog is up, then restores its previous
 * Active state and returns the result.
 */
using QuabeLor.Forms;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Business;
using QuabeLor.Sige3.Business;
using QuabeLor.Business.Utilizadores.Grupos;
using QuabeLor.Business.Turmas;
using QuabeLor.Forms.Common;
using MioRes = QuabeLor.Forms.Resources.Resources;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    using Strings = QuabeLor.Strings.MioResources;
    class frmUser : frmBaseGrid
    {
        private UtilizadorGrupo _grupo;
        private Turma _turma;
        UserSearchResult result;

        /// <summary>
        /// Shared private constructor that sets the title; each public constructor sets just one of
        /// the group and class fields.
        /// </summary>
        private frmUser()
            : base(Strings.EscolherUtilizador)
        {
        }

        public frmUser(UtilizadorGrupo grupo) : this()
        {
            this._grupo = grupo;
        }

        public frmUser(Turma turma) : this()
        {
            this._turma = turma;
        }

        protected override void LoadGrid()
        {
            base.OrdemLista = false;
            UtilizadorList list;
            // The class takes precedence: the group is used only when no class was given.
            if (_turma == null)
                list = UtilizadorList.SelectByGrupo(Sige3AppBase.Database, _grupo);
            else
                list = UtilizadorList.SelectByTurma(Sige3AppBase.Database, _turma);
            list.SortByNome();

            // Rows are added in name order; column 0 keeps the Utilizador object for GetSelected.
            foreach (Utilizador u in list)
                grid.Rows.Add(new object[] { u, u.Nome, u.CardNumberAsStr });
        }

        protected override void AddCols()
        {
            grid.AddCol(Strings.Obj, false);
            grid.AddCol(Strings.Nome, RightSide.grids.Gridx2.Align.Left);
            grid.AddCol(Strings.Cartao, RightSide.grids.Gridx2.Align.Center);
        }

        protected override void ResizeColumns()
        {
        }

        protected override void AddBots()
        {
            this.NewBotao(Strings.Ok, MioRes.GetIcon("icon_ok"), new RightSide.Botoes.BotTag(this.botOk, null));
            this.NewBotao(Strings.Cancel, Sige3.GestorEspacos.Properties.Resources.btn_MsgCancel, new RightSide.Botoes.BotTag(this.botCancel, null));
        }

        /// <summary>
        /// Returns null when no row is selected, which botOk treats as a cancel.
        /// </summary>
        private Utilizador GetSelected()
        {
            int i = grid.SelectedRowIndex;
            if (i < 0) return null;
            return (Utilizador)grid[0, i].Value;
        }

        /// <summary>
        /// Stores the chosen user in a result and closes; with no row selected it falls through to
        /// the empty cancel result.
        /// </summary>
        private void botOk()
        {
            Utilizador u = GetSelected();
            if (u == null)
            {
                botCancel();
                return;
            }

            result = new UserSearchResult(u);
            this.Close();
        }

        private void botCancel()
        {
            result = new UserSearchResult();
            this.Close();
        }

        /// <summary>
        /// Group variant. The result is copied before Close and Dispose, so it outlives the form.
        /// It is null if the dialog closed without using either button.
        /// </summary>
        internal static UserSearchResult Run(UtilizadorGrupo grupo)
        {
            bool MainOk = frmMain.Active;
            frmMain.Active = false;
            frmUser v = new frmUser(grupo);
            v.ShowDialog();
            frmMain.Active = MainOk;
            var r = v.result;
            v.Close();
            v.Dispose();
            return r;
        }

        /// <summary>
        /// Class variant; it matches the group variant except that LoadGrid reads users by class.
        /// </summary>
        internal static UserSearchResult Run(Turma turma)
        {
            bool MainOk = frmMain.Active;
            frmMain.Active = false;
            frmUser v = new frmUser(turma);
            v.ShowDialog();
            frmMain.Active = MainOk;
            var r = v.result;
            v.Close();
            v.Dispose();
            return r;
        }
    }
}
