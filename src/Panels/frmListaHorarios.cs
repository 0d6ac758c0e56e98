/*
 * Shows a borderless modal dialog that lists the distinct schedules referenced by a set of
 * payments. The constructor builds the layout, then InitGrid gathers each payment's schedule once
 * into a list bound to the grid. On Load, the title and column headers are replaced with localized
 * text. Run creates, shows and disposes the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Forms.NewForms.CommonControls;
using QuabeLor.Forms.NewForms.ToutchInterface;
using QuabeLor.Sige3.Business;
using QuabeLor.Strings;
using QuabeLor.Data.Sige3;
using QuabeLor.Forms.Common;

namespace QuabeLor.Sige3.GestorEspacos.Panels
{
    public class frmListaHorarios: Form
    {
        private RoundFrame roundFrame2;
        private CLabel cLabel1;
        private Panel panel1;
        private RoundFrame roundFrame3;
        private MioBotao mioBotao1;
        private Panel panel2;
        private RoundFrame roundFrame1;
        private DataGridView grid;
        private System.Windows.Forms.DataGridViewTextBoxColumn Nome;
        private System.Windows.Forms.DataGridViewTextBoxColumn Dia;
        private System.Windows.Forms.DataGridViewTextBoxColumn HoraI;
        private System.Windows.Forms.DataGridViewTextBoxColumn HoraF;
        private System.ComponentModel.IContainer components = null;

        
        public frmListaHorarios(GestaoEspacoPagamentoList pagamentos)
        {
            this.InitializeComponent();
            this.InitGrid(pagamentos);
        }


        private void InitGrid(GestaoEspacoPagamentoList pagamentos)
        {
            grid.AutoGenerateColumns = false;
            GestaoEspacoHorarioList lHorario = new GestaoEspacoHorarioList(Sige3AppBase.Database);
            foreach (GestaoEspacoPagamento d in pagamentos)
            {
                // IndexOfID returns -1 only for an id not yet in the list. For example, three
                // payments sharing one schedule id add a single row.
                if (lHorario.IndexOfID(d.refGestaoEspacoHorario) == -1)
                    lHorario.Add(d.GestaoEspacoHorario);
            }

            // With AutoGenerateColumns off, only the four designer columns show, each filled from
            // the property named in its DataPropertyName.
            grid.DataSource = lHorario;
        }

        private void frmListaHorarios_Load(object sender, EventArgs e)
        {
            grid.AutoGenerateColumns = false;
            cLabel1.Text = MioResources.ListaDeHorarios;
            // Indices 0–3 follow the AddRange order in InitializeComponent (Nome, Dia, HoraI,
            // HoraF). Reordering that array changes which header gets which text.
            grid.Columns[0].HeaderText = MioResources.Nome;
            grid.Columns[1].HeaderText = MioResources.Dia;
            grid.Columns[2].HeaderText = MioResources.Inicio;
            grid.Columns[3].HeaderText = MioResources.Fim;
        }

        internal static void Run(GestaoEspacoPagamentoList pagamentos)
        {
            frmListaHorarios frm = new frmListaHorarios(pagamentos);
            // The call blocks until the OK button's DialogResult closes the form. A form shown
            // with ShowDialog is not disposed on close, hence the explicit Dispose.
            frm.ShowDialog();
            frm.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.roundFrame2 = new QuabeLor.Forms.NewForms.ToutchInterface.RoundFrame();
            this.cLabel1 = new QuabeLor.Forms.NewForms.CommonControls.CLabel(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.roundFrame3 = new QuabeLor.Forms.NewForms.ToutchInterface.RoundFrame();
            this.mioBotao1 = new QuabeLor.Forms.Common.MioBotao();
            this.panel2 = new System.Windows.Forms.Panel();
            this.roundFrame1 = new QuabeLor.Forms.NewForms.ToutchInterface.RoundFrame();
            this.grid = new System.Windows.Forms.DataGridView();
            this.Nome = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Dia = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.HoraI = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.HoraF = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.roundFrame2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.roundFrame3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.roundFrame1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // roundFrame2
            // 
            this.roundFrame2.BackColor = System.Drawing.SystemColors.Control;
            this.roundFrame2.BorderTickness = 3F;
            this.roundFrame2.Controls.Add(this.cLabel1);
            this.roundFrame2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.roundFrame2.InnerBackColor = System.Drawing.SystemColors.Control;
            this.roundFrame2.Location = new System.Drawing.Point(0, 0);
            this.roundFrame2.Margin = new System.Windows.Forms.Padding(20);
            this.roundFrame2.Name = "roundFrame2";
            this.roundFrame2.Padding = new System.Windows.Forms.Padding(6);
            this.roundFrame2.Size = new System.Drawing.Size(619, 94);
            this.roundFrame2.TabIndex = 7;
            this.roundFrame2.Text = "roundFrame2";
            // 
            // cLabel1
            // 
            this.cLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cLabel1.ForeColor = System.Drawing.Color.Black;
            this.cLabel1.Location = new System.Drawing.Point(6, 6);
            this.cLabel1.Margin = new System.Windows.Forms.Padding(50);
            this.cLabel1.Name = "cLabel1";
            this.cLabel1.Size = new System.Drawing.Size(607, 82);
            this.cLabel1.TabIndex = 6;
            this.cLabel1.Text = "Lista de horários";
            this.cLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.roundFrame2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(619, 94);
            this.panel1.TabIndex = 8;
            // 
            // roundFrame3
            // 
            this.roundFrame3.BackColor = System.Drawing.SystemColors.Control;
            this.roundFrame3.BorderTickness = 3F;
            this.roundFrame3.Controls.Add(this.mioBotao1);
            this.roundFrame3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.roundFrame3.InnerBackColor = System.Drawing.SystemColors.Control;
            this.roundFrame3.Location = new System.Drawing.Point(0, 358);
            this.roundFrame3.Margin = new System.Windows.Forms.Padding(20);
            this.roundFrame3.Name = "roundFrame3";
            this.roundFrame3.Padding = new System.Windows.Forms.Padding(6);
            this.roundFrame3.Size = new System.Drawing.Size(619, 98);
            this.roundFrame3.TabIndex = 10;
            this.roundFrame3.Text = "roundFrame3";
            // 
            // mioBotao1
            // 
            this.mioBotao1.CheckPermission = false;
            this.mioBotao1.CommandID = ((long)(0));
            this.mioBotao1.CommandKey = "";
            this.mioBotao1.DefaultButton = true;
            this.mioBotao1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mioBotao1.Enabled2 = true;
            this.mioBotao1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mioBotao1.Formato = QuabeLor.Forms.Common.MioBotao.Formatos.Texto;
            this.mioBotao1.Hash = "Ok";
            this.mioBotao1.Icone = null;
            this.mioBotao1.IconKey = null;
            this.mioBotao1.Image = null;
            this.mioBotao1.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mioBotao1.IsTranslated = false;
            this.mioBotao1.Location = new System.Drawing.Point(539, 14);
            this.mioBotao1.Name = "mioBotao1";
            this.mioBotao1.ShortcutText = "";
            this.mioBotao1.ShowShortcut = false;
            this.mioBotao1.Size = new System.Drawing.Size(75, 75);
            this.mioBotao1.TabIndex = 7;
            this.mioBotao1.Text = "Ok";
            this.mioBotao1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.mioBotao1.Tipo = QuabeLor.Forms.Common.MioBotao.Tipos.Default;
            this.mioBotao1.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.roundFrame1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 94);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(619, 264);
            this.panel2.TabIndex = 11;
            // 
            // roundFrame1
            // 
            this.roundFrame1.BackColor = System.Drawing.SystemColors.Control;
            this.roundFrame1.BorderTickness = 3F;
            this.roundFrame1.Controls.Add(this.grid);
            this.roundFrame1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.roundFrame1.InnerBackColor = System.Drawing.SystemColors.Control;
            this.roundFrame1.Location = new System.Drawing.Point(0, 0);
            this.roundFrame1.Margin = new System.Windows.Forms.Padding(20);
            this.roundFrame1.Name = "roundFrame1";
            this.roundFrame1.Padding = new System.Windows.Forms.Padding(6);
            this.roundFrame1.Size = new System.Drawing.Size(619, 264);
            this.roundFrame1.TabIndex = 10;
            this.roundFrame1.Text = "roundFrame1";
            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToResizeColumns = false;
            this.grid.AllowUserToResizeRows = false;
            this.grid.ColumnHeadersHeight = 30;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Nome,
            this.Dia,
            this.HoraI,
            this.HoraF});
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.grid.Location = new System.Drawing.Point(6, 6);
            this.grid.MultiSelect = false;
            this.grid.Name = "grid";
            this.grid.RowHeadersVisible = false;
            this.grid.Size = new System.Drawing.Size(607, 252);
            this.grid.TabIndex = 0;
            // 
            // Nome
            // 
            this.Nome.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Nome.DataPropertyName = "Nome";
            this.Nome.FillWeight = 40F;
            this.Nome.HeaderText = "Nome";
            this.Nome.Name = "Nome";
            // 
            // Dia
            // 
            this.Dia.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Dia.DataPropertyName = "DiaAsStr";
            this.Dia.FillWeight = 20F;
            this.Dia.HeaderText = "Dia";
            this.Dia.Name = "Dia";
            // 
            // HoraI
            // 
            this.HoraI.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.HoraI.DataPropertyName = "InicioAsStr";
            this.HoraI.FillWeight = 20F;
            this.HoraI.HeaderText = "Inicio";
            this.HoraI.Name = "HoraI";
            // 
            // HoraF
            // 
            this.HoraF.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.HoraF.DataPropertyName = "FimAsStr";
            this.HoraF.FillWeight = 20F;
            this.HoraF.HeaderText = "Fim";
            this.HoraF.Name = "HoraF";
            // 
            // frmListaHorarios
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(619, 456);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.roundFrame3);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmListaHorarios";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmListaHorarios_Load);
            this.roundFrame2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.roundFrame3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.roundFrame1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion 

    }
}
