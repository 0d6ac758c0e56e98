namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    partial class frmCancelaHorariosDia
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cLocal = new QuabeLor.Forms.NewForms.CommonControls.CComboBox(this.components);
            this.cDia = new QuabeLor.Forms.NewForms.CommonControls.CDateTime(this.components);
            this.lLocal = new QuabeLor.Forms.NewForms.CommonControls.CLabel(this.components);
            this.lDia = new QuabeLor.Forms.NewForms.CommonControls.CLabel(this.components);
            this.bCancel = new QuabeLor.Forms.Common.MioBotao();
            this.bOK = new QuabeLor.Forms.Common.MioBotao();
            this.SuspendLayout();
            // 
            // cLocal
            // 
            this.cLocal.AutoSort = true;
            this.cLocal.CanHaveNull = false;
            this.cLocal.ConstrutorVazio = false;
            this.cLocal.DisableSearch = false;
            this.cLocal.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cLocal.FormattingEnabled = true;
            this.cLocal.InListRefresh = false;
            this.cLocal.Location = new System.Drawing.Point(117, 31);
            this.cLocal.Name = "cLocal";
            this.cLocal.NullName = "Nenhum";
            this.cLocal.Size = new System.Drawing.Size(260, 37);
            this.cLocal.TabIndex = 0;
            // 
            // cDia
            // 
            this.cDia.CustomFormat = "dd-MM-yyyy HH:mm:ss";
            this.cDia.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cDia.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.cDia.Location = new System.Drawing.Point(117, 98);
            this.cDia.Name = "cDia";
            this.cDia.NullToToday = true;
            this.cDia.Size = new System.Drawing.Size(200, 35);
            this.cDia.TabIndex = 1;
            // 
            // lLocal
            // 
            this.lLocal.AutoSize = true;
            this.lLocal.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lLocal.Location = new System.Drawing.Point(34, 34);
            this.lLocal.Name = "lLocal";
            this.lLocal.Size = new System.Drawing.Size(77, 29);
            this.lLocal.TabIndex = 2;
            this.lLocal.Text = "Local:";
            // 
            // lDia
            // 
            this.lDia.AutoSize = true;
            this.lDia.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lDia.Location = new System.Drawing.Point(34, 103);
            this.lDia.Name = "lDia";
            this.lDia.Size = new System.Drawing.Size(55, 29);
            this.lDia.TabIndex = 3;
            this.lDia.Text = "Dia:";
            // 
            // bCancel
            // 
            this.bCancel.CheckPermission = false;
            this.bCancel.CommandID = ((long)(0));
            this.bCancel.CommandKey = "";
            this.bCancel.DefaultButton = true;
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Enabled2 = true;
            this.bCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCancel.Formato = QuabeLor.Forms.Common.MioBotao.Formatos.SoTexto;
            this.bCancel.Hash = "Ok";
            this.bCancel.Icone = null;
            this.bCancel.IconKey = null;
            this.bCancel.Image = null;
            this.bCancel.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.bCancel.IsTranslated = false;
            this.bCancel.Location = new System.Drawing.Point(330, 160);
            this.bCancel.Name = "bCancel";
            this.bCancel.ShortcutText = "";
            this.bCancel.ShowShortcut = false;
            this.bCancel.Size = new System.Drawing.Size(75, 75);
            this.bCancel.TabIndex = 5;
            this.bCancel.Text = "Cancelar";
            this.bCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.bCancel.Tipo = QuabeLor.Forms.Common.MioBotao.Tipos.Cancel;
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // bOK
            // 
            this.bOK.CheckPermission = false;
            this.bOK.CommandID = ((long)(0));
            this.bOK.CommandKey = "";
            this.bOK.DefaultButton = true;
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Enabled2 = true;
            this.bOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bOK.Formato = QuabeLor.Forms.Common.MioBotao.Formatos.SoTexto;
            this.bOK.Hash = "Ok";
            this.bOK.Icone = null;
            this.bOK.IconKey = null;
            this.bOK.Image = null;
            this.bOK.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.bOK.IsTranslated = false;
            this.bOK.Location = new System.Drawing.Point(225, 160);
            this.bOK.Name = "bOK";
            this.bOK.ShortcutText = "";
            this.bOK.ShowShortcut = false;
            this.bOK.Size = new System.Drawing.Size(75, 75);
            this.bOK.TabIndex = 6;
            this.bOK.Text = "Ok";
            this.bOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.bOK.Tipo = QuabeLor.Forms.Common.MioBotao.Tipos.OK;
            this.bOK.UseVisualStyleBackColor = true;
            // 
            // frmCancelaHorariosDia
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(417, 247);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.lDia);
            this.Controls.Add(this.lLocal);
            this.Controls.Add(this.cDia);
            this.Controls.Add(this.cLocal);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCancelaHorariosDia";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmCancelaHorariosDia";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Forms.NewForms.CommonControls.CComboBox cLocal;
        private Forms.NewForms.CommonControls.CDateTime cDia;
        private Forms.NewForms.CommonControls.CLabel lLocal;
        private Forms.NewForms.CommonControls.CLabel lDia;
        private Forms.Common.MioBotao bCancel;
        private Forms.Common.MioBotao bOK;
    }
}
