/*
 * Lists every user group in a grid and, once one is confirmed, opens the turma or user picker for
 * that group and keeps the UserSearchResult it returns, which Run hands back. Cancelling, or
 * confirming with no row selected, yields an empty UserSearchResult instead. The main form is
 * deactivated while the window is shown and restored afterwards.
 */
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;
using QuabeLor.Strings;
using QuabeLor.Forms;
using QuabeLor.Sige3.Business;
using QuabeLor.Forms.Resources;
using QuabeLor.Business.Utilizadores.Grupos;
using QuabeLor.Types.Enums2;
using System.Windows.Forms;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    /// <summary>
    /// Escolher grupo de utilizadores
    /// </summary>
    class frmGrupo : frmBaseGrid
    {
        /// <summary>
        /// Set only by botOk or botCancel; if the window closes any other way, Run returns null.
        /// </summary>
        UserSearchResult result;

        public frmGrupo()
            : base(MioResources.EscolherGrupo)
        {
        }

        protected override void LoadGrid()
        {
            this.OrdemLista = false;
            UtilizadorGrupoList lista = UtilizadorGrupoList.SelectAll(Sige3AppBase.Database);

            foreach (UtilizadorGrupo o in lista)
            {
                // Column 0 holds the group object itself, which GetGrupoSelected casts back;
                // column 1 shows its name.
                grid.Rows.Add(new object[] { o, o.Nome, });
            }
        }

        protected override void AddCols()
        {
            grid.AddCol(MioResources.Obj, false);
            grid.AddCol(MioResources.Grupo, Gridx2.Align.Left);
        }

        protected override void ResizeColumns()
        {
        }

        protected override void AddBots()
        {
            this.NewBotao(MioResources.Ok, QuabeLor.Forms.Resources.Resources.GetIcon("icon_ok"), new BotTag(botOk));
            this.NewBotao(MioResources.Cancel, Properties.Resources.btn_MsgCancel, new BotTag(botCancel));
        }

        private UtilizadorGrupo GetGrupoSelected()
        {
            int index = grid.SelectedRowIndex;

            // A negative index means no row is selected, which botOk treats as a cancel.
            if (index < 0)
                return null;

            return (UtilizadorGrupo)grid[0, index].Value;
        }

        private void botOk()
        {
            UtilizadorGrupo grupo = GetGrupoSelected();

            if (grupo == null)
            {
                botCancel();
            }
            else
            {
                // Groups of type turma open the turma picker, every other type opens the user
                // picker, and the window closes after either one returns.
                switch (grupo.Tipo)
                {
                    case UtilizadorGrupoTipos.turma:
                        result = frmTurma.Run(grupo);
                        break;
                    default:
                        result = frmUser.Run(grupo);
                        break;
                }
                
                this.Close();
            }
        }

        private void botCancel()
        {
            result = new UserSearchResult();
            this.Close();
        }

        /// <summary>
        /// Apresenta a escolha do Grupo
        /// </summary>
        /// <returns></returns>
        internal static UserSearchResult Run()
        {
            bool old = frmMain.Active;
            frmMain.Active = false;

            frmGrupo form = new frmGrupo();
            
            form.ShowDialog();

            form.Close();
            form.Dispose();

            frmMain.Active = old;

            // Reading the field after Dispose still returns the value the buttons set, since it is
            // an ordinary field of this object.
            return form.result;
        }
    }
}
