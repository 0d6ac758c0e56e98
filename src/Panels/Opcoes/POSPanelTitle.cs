/*
 * Builds a title strip at the parent's top-left that stays as wide as the parent and holds one
 * centred bold label, whose text Title gets and sets. The constructor sets Height before
 * InitPanel, so the label can be sized from it. The first ResizePanel runs before the label
 * exists, so ResizeLabel does nothing then. InitLabel sizes the label itself, and each later
 * parent Resize event resizes both the panel and the label.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using QuabeLor.Forms.Resources;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    internal class POSPanelTitle : POSPanel
    {
        private Control parent;
        private Label labelTitle;

        public POSPanelTitle(Control parent, int height)
        {
            this.parent = parent;
            this.Height = height;
            this.InitPanel();
        }

        public string Title
        {
            get { return this.labelTitle.Text; }
            set { this.labelTitle.Text = value; }
        }

        private void InitPanel()
        {
            this.Location = new Point(0,0);
            this.drawBorderLine = true;
            this.ResizePanel();
            this.InitLabel();
            this.parent.Resize += new EventHandler(this.parent_Resize);
        }

        private void parent_Resize(object sender, EventArgs e)
        {
            this.ResizePanel();
        }

        private void ResizePanel()
        {
            if (this.parent == null)
                return;
            this.Width = this.parent.Width;
            this.ResizeLabel();
        }

        private void InitLabel()
        {
            this.labelTitle = new Label();
            this.labelTitle.Location = new Point(10,10);
            this.labelTitle.AutoSize = false;
            this.ResizeLabel();
            this.labelTitle.Font = new Font("Arial", 15, FontStyle.Bold);
            this.labelTitle.ForeColor = Color.FromArgb(50,50,50);
            this.labelTitle.TextAlign = ContentAlignment.MiddleCenter;
            this.Controls.Add(this.labelTitle);
        }

        private void ResizeLabel()
        {
            if (this.labelTitle == null)
                return;
            // Leaves a 10 px margin on every side to match the label's (10,10) location; a 400x60
            // panel gives a 380x40 label.
            this.labelTitle.Size = new Size(this.Width -20,this.Height -20);
        }

    }
}
