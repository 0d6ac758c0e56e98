/*
 * Hosts a full-size page inside the Desktop and owns a PanelNormal. It passes resize, refresh and
 * schedule requests between the two, and Open and Close only toggle its visibility.
 */
using System;
using System.Windows.Forms;
using QuabeLor.Business.ControloAcessos;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Pages
{
    internal class PageNormal : POSPanel, IPageBase
    {
        private Desktop parent;
        private PanelNormal panelnormal;

        public PageNormal(Desktop parent)
        {
            this.parent = parent;            
            // Adds itself to the Desktop before the PanelNormal is built with this page as its
            // parent.
            this.InitPanel();
            panelnormal = new PanelNormal(this);
        }

        public void Open()
        {
            this.Visible = true;
        }

        public void Close()
        {
            this.Visible = false;
        }

        private void InitPanel()
        {
            this.parent.Controls.Add(this);
        }       

        internal void ResizePanel()
        {
            // Fills the Desktop, then lets PanelNormal resize, with layout suspended until both
            // steps are done.
            this.SuspendLayout();
            this.Left = 0;
            this.Top = 0;
            this.Width = parent.Width;
            this.Height = parent.Height;
            panelnormal.ResizePanel();           
            this.ResumeLayout();
        }

        internal void RefreshPanel()
        {
            panelnormal.Repaint();
        }

        internal void RefreshPage(Page page)
        {
            // Shows in PanelNormal the local chosen on the given page.
            panelnormal.RefreshLocal(page.GetLocal());
        }

        internal void CallHorario(GestaoEspacoHorario item)
        {
            parent.CallHorario(item);
        }

        /// <summary>
        /// Both CreateHorario overloads ask the Desktop to open a new schedule at a date and hour,
        /// one of them for a single sub-space.
        /// </summary>
        internal void CreateHorario(DateTime data, DateTime Horai)
        {
            parent.CallHorario(data, Horai);
        }

        internal void CreateHorario(DateTime data, DateTime Horai,GestaoEspacoSubLocal sublocal)
        {
            parent.CallHorario(data, Horai,sublocal);
        }

        #region IPageBase Members

        /// <summary>
        /// The explicit IPageBase members map directly to the control's own size.
        /// </summary>
        int IPageBase.Width
        {
            get
            {
                return this.Width;
            }
            set
            {
                this.Width = value;
            }
        }

        int IPageBase.Height
        {
            get
            {
                return this.Height;
            }
            set
            {
                this.Height = value;
            }
        }

        #endregion
    }
}
