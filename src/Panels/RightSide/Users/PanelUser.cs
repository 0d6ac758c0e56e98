/*
 * Shows the current frmMain.Utilizador's image and details in a fotografia control, inside a panel
 * placed at the top-left of a PanelRightSide parent. The constructor sizes the panel to the
 * parent's width, creates and centres the fotografia, sets the height from it, fills it through
 * RefreshUser and adds itself to the parent. ResizePanel repeats the width, centring and height
 * steps after the parent changes size. RefreshUser and RefreshPanel re-read frmMain.Utilizador to
 * update what is shown.
 */
#region

using System.Drawing;
using System.Windows.Forms;
using QuabeLor.Forms.SIGE3;

#endregion

namespace QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Users
{
    internal class PanelUser : POSPanel
    {
        #region Privates

        private PanelRightSide parent;
        private fotografia panelUser;

        #endregion

        #region Constructors

        public PanelUser(PanelRightSide parent)
        {
            this.parent = parent;
            InitPanel();
        }

        #endregion

        #region Methods


        private void InitPanel()
        {
            SuspendLayout();
            Width = parent.Width;
            // Width must be set before this call because the centring reads it, and this call must
            // come before Height because Height reads panelUser.Height.
            InitPanelUser();
            drawBorderLine = true;
            Top = 0;
            Left = 0;
            // Gives a 10-pixel margin above and below the control, e.g. 110 + 20 = 130.
            Height = panelUser.Height + 20;
            RefreshUser();
            parent.Controls.Add(this);
            ResumeLayout();
        }

        /// <summary>
        /// Recomputes width, centring and height in the same order as InitPanel, and puts the panel
        /// back at the parent's top-left corner.
        /// </summary>
        public void ResizePanel()
        {
            Width = parent.Width;
            ResizePanelUser();
            Location = new Point(0, 0);
            Height = panelUser.Height + 20;
        }

        #region UserPanel

        private void InitPanelUser()
        {
            SuspendLayout();
            panelUser = new fotografia();
            panelUser.cor_fundo_detalhe_1 = Color.FromArgb(175, 188, 208);
            panelUser.cor_fundo_detalhe_2 = Color.FromArgb(85, 115, 145);
            panelUser.cor_fundo_texto = Color.White;
            panelUser.cor_texto = Color.Empty;
            panelUser.cor_texto_detalhes = Color.Black;
            panelUser.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            panelUser.icone_imagem = null;
            panelUser.imagem = null;
            panelUser.Margin = new Padding(4, 3, 4, 3);
            panelUser.mostra_detalhes = true;
            panelUser.Name = "foto_actual";
            panelUser.opacidade = 100;
            panelUser.posicao_detalhe = fotografia.posicao_detalhes.idle;
            panelUser.posicao_texto = fotografia.posicoes_texto.esquerda;
            panelUser.Size = new Size(285, 110);
            panelUser.TabIndex = 1;
            panelUser.tamanho_foto = new SizeF(90F, 110F);
            panelUser.texto = null;
            panelUser.texto_detalhes = null;
            panelUser.utilizador = null;
            // Centres horizontally within this panel, e.g. a width of 305 gives (305 - 285) / 2 =
            // 10; a width under 285 gives a negative Left.
            panelUser.Left = (Width - panelUser.Width) / 2;
            panelUser.Top = 10;
            Controls.Add(panelUser);
            ResumeLayout();
        }

        private void ResizePanelUser()
        {
            SuspendLayout();
            panelUser.Left = (Width - panelUser.Width) / 2;
            panelUser.Top = 10;
            ResumeLayout();
        }

        #endregion

        /// <summary>
        /// With no current user, the image is cleared and the details set to empty; otherwise both
        /// come from frmMain.Utilizador.
        /// </summary>
        public void RefreshUser()
        {
            if (frmMain.Utilizador == null)
            {
                panelUser.imagem = null;
                panelUser.texto_detalhes = "";
            }
            else
            {
                panelUser.imagem = frmMain.Utilizador.ImagemBmp;
                panelUser.texto_detalhes = GetTextDetails(frmMain.Utilizador);
            }
        }

        #endregion

        #region PrivateMethods

        #endregion

        #region FunctionalProcedures

        #endregion

        #region Handlers

        #endregion

        #region FormExtended

        #endregion

        #region fotografia

        /// <summary>
        /// Joins Nome and GrupoNome on separate lines, then a blank line, then the Escalao resource
        /// label, ": " and EscalaoNome; ut must not be null, which RefreshUser ensures.
        /// </summary>
        internal string GetTextDetails(QuabeLor.Business.Utilizadores.Utilizador ut)
        {
            var label = ut.Nome + "\r\n";
            label += ut.GrupoNome + "\r\n";
            label += "\r\n" + Strings.MioResources.Escalao + ": " + ut.EscalaoNome;

            return label;
        }

        #endregion

        #region Panel

        /// <summary>
        /// Only refreshes content; the size and position are left as they are.
        /// </summary>
        internal void RefreshPanel()
        {
            RefreshUser();
        }

        #endregion
    }
}
