/*
 * Borderless form that serves as a page over a Desktop, stacking a title panel above a bordered
 * main panel and keeping its size tied to the Desktop's bounds. The constructor that takes a
 * Desktop subscribes to its Resize event, sizes the form, and then builds both panels; Dispose
 * removes the subscription. Callers put content on the page through AddControl and RemoveControl,
 * which act on the main panel only.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    /// <summary>
    /// Summary description for frmPageBase.
    /// </summary>
    internal class frmPageBase : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set only by the Desktop constructor; when it is null, ResizeForm returns at once, but
        /// the panels are still built.
        /// </summary>
        protected Desktop parent;
        private POSPanelTitle panelTitle;
        private POSPanel panelMain;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public frmPageBase()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        public frmPageBase(Desktop parent)
            : this()
        {
            this.parent = parent;
            if (parent != null)
                parent.Resize += parent_Resize;
            StartPosition = FormStartPosition.Manual;
            // ResizeForm runs before InitPanels, so its ResizeMain call returns early here, and
            // InitPanelMain sizes the main panel itself.
            ResizeForm();
            InitPanels();
        }

        private void InitPanels()
        {
            InitPanelTitle();
            InitPanelMain();
        }

        private void parent_Resize(object sender, EventArgs e)
        {
            ResizeForm();
        }

        private void ResizeForm()
        {
            if (parent == null)
                return;
            Location = new Point(10, 10);
            // The form sits at 10,10 and reaches 10 pixels past the Desktop's bottom edge, e.g.
            // parent Top 0 and Height 600 give Height 610.
            Height = parent.Top + parent.Height + 10;
            Width = parent.Left + parent.Width + 10;
            ResizeMain();
        }
        public void AddControl(Control control)
        {
            if (panelMain != null)
                panelMain.Controls.Add(control);
        }
        public void RemoveControl(Control control)
        {
            if (panelMain != null)
                panelMain.Controls.Remove(control);
        }

        public Size MainSize
        {
            get
            {
                // Before the panels exist, as after the parameterless constructor alone, a fixed
                // 500 by 500 size is returned.
                if (panelMain == null)
                    return new Size(500, 500);
                return new Size(panelMain.Width, panelMain.Height);
            }
        }

        public string Title
        {
            // panelTitle exists only after the Desktop constructor has run InitPanels.
            get { return panelTitle.Title; }
            set { panelTitle.Title = value; }
        }

        private void InitPanelTitle()
        {
            panelTitle = new POSPanelTitle(this, Desktop.PageTitleHeigth);
            Controls.Add(panelTitle);
        }

        private void InitPanelMain()
        {
            panelMain = new POSPanel();
            ResizeMain();
            panelMain.Left = 0;
            panelMain.drawBorderLine = true;
            Controls.Add(panelMain);
        }

        private void ResizeMain()
        {
            if (panelTitle == null)
                return;
            if (panelMain == null)
                return;
            if (panelMain != null)
            {
                // The main panel starts 10 pixels below the title and fills the rest of the form,
                // e.g. title height 40 and form height 610 give Top 50 and Height 560.
                panelMain.Top = panelTitle.Height + 10;
                panelMain.Width = this.Width;
                panelMain.Height = this.Height - panelMain.Top;
            }
        }

        public int MainWidth
        {
            get { return panelMain.Width; }
        }

        public int MainHeigth
        {
            get { return panelMain.Height; }
        }



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Removing the handler stops the Desktop from keeping a reference to this form through
            // its Resize event after disposal.
            if (disposing && parent != null)
                parent.Resize -= parent_Resize;
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPageBase";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "frmPageBase";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
