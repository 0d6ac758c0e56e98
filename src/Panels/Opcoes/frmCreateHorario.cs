/*
 * Modal dialog that creates a schedule for an access location. The user enters a name, picks
 * sub-locations, a periodicity (single day, daily or weekly), a date range, start and end times
 * and a product, and Confirmar passes these to one of three GestaoEspacoBase creation methods
 * inside a database transaction. Run sets the context fields (user, access location, initial date
 * and hour, optional preselected sub-location) before showing the form, and the panel builders
 * read those fields directly. Selected sub-locations live in a lazily created list that the
 * sub-location toggle handlers keep in step, and _individual follows a toggle that is shown only
 * while more than one sub-location is selected.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Business.Produtos;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Forms;
using QuabeLor.Forms.Common;
using QuabeLor.Forms.NewForms;
using QuabeLor.ManagedTypes;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;
using QuabeLor.Strings;
using System.Windows.Forms;
using QuabeLor.SIGE3.Reports;
using QuabeLor.SIGE3.Gestor;
using QuabeLor.Forms.SIGE3;
using QuabeLor.Sige3.Business;
using QuabeLor.Business.ControloAcessos;
using QuabeLor.Business.Alunos;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    using QuabeLor.Sige3.GestorEspacos.Properties;
    class frmCreateHorario : frmBase
    {
        EventHandler ClickHandler;
        /// <summary>
        /// Sub-location to preselect when its toggle is built; null means no preselection.
        /// </summary>
        private GestaoEspacoSubLocal _sublocal;
        AcessoLocal _acessoLocal;
        Utilizador _utilizador;
        /// <summary>
        /// Passed to every creation call. It starts true and stays true when the location has zero
        /// or one sub-location; with more than one, InitPanelHorario resets it from the hidden,
        /// unchecked toggle, so it becomes false.
        /// </summary>
        private bool _individual = true;
        /// <summary>
        /// Initial date and time. They seed the pickers and decide which sub-locations already hold
        /// a schedule.
        /// </summary>
        DateTime _datai, _horai;
        POSPanel panel;
        POSPanel panelhorario;
        POSPanel panelnome;
        MioLabel lbnome;
        MioLabel lbnome2;
        MioTextBox tbnome;
        MioDateTimePicker dpdata;
        MioDateTimePicker dpdataf;
        MioDateTimePicker dpinicio;
        MioDateTimePicker dpfim;
        MioComboBox cbProduto;
        MioRadioButton chkHoje;
        MioRadioButton chkRepetido;
        MioRadioButton chkdiario;
        MioLabel lbate;
        /// <summary>
        /// Backing field for SubLocaisSelecionados; use the property so the list is created on
        /// first access.
        /// </summary>
        GestaoEspacoSubLocalList _SubLocaisSelecionados;
        /// <summary>
        /// Created only when the location has more than one sub-location; otherwise it stays null,
        /// which cb_CheckedChanged checks for.
        /// </summary>
        MioCheckBox cb3;
        MioBotao btcopia;

        public frmCreateHorario()
            : base(MioResources.Criar_horario)
        {
            // Lets the form see key presses before the focused child control does.
            this.KeyPreview = true;
        }

        protected override void InitDesktop()
        {
            // Both sub-panels are added to panel before panel joins the desktop; their sizes and
            // positions are set later in ResizeDesktop.
            panel = new POSPanel();
            InitPanelNome();
            InitPanelHorario();
            this.panelDesktop.Controls.Add(panel);
        }

        /// <summary>
        /// Header row with a caption and the user's name. It reads _utilizador.Nome, so Run must
        /// set _utilizador before the desktop is built.
        /// </summary>
        private void InitPanelNome()
        {
            panelnome = new POSPanel();
            panelnome.Top = 0;
            panelnome.Left = 0;
            panelnome.Height = 40;
            panelnome.drawBorderLine = true;
            panel.Controls.Add(panelnome);

            lbnome = new MioLabel();
            lbnome.Font = new Font("Arial", 14);
            lbnome.Text = MioResources.Nome;
            lbnome.AutoSize = true;
            lbnome.Top = 5;
            lbnome.Left = 10;
            lbnome.Height = panelnome.Height;
            lbnome.Width = 70;
            lbnome.TextAlign = ContentAlignment.MiddleLeft;
            panelnome.Controls.Add(lbnome);


            lbnome2 = new MioLabel();
            lbnome2.Font = new Font("Arial", 14);
            lbnome2.Text = _utilizador.Nome;
            lbnome2.AutoSize = true;
            lbnome2.Top = 5;
            // Places the name after the caption: 10 + 70 + 10 puts it at x = 90.
            lbnome2.Left = lbnome.Left + lbnome.Width + 10;
            lbnome2.Height = panelnome.Height;
            lbnome2.Width = panelnome.Width - 70;
            lbnome2.TextAlign = ContentAlignment.MiddleLeft;
            panelnome.Controls.Add(lbnome2);
        }
        GestaoEspacoSubLocalList SubLocaisSelecionados
        {
            get
            {
                // Created on demand against the shared database, so callers get a list even if no
                // toggle was ever clicked.
                if (_SubLocaisSelecionados == null) _SubLocaisSelecionados = new GestaoEspacoSubLocalList(Sige3AppBase.Database);
                return _SubLocaisSelecionados;
            }
        }
        /// <summary>
        /// Builds the main form rows. When the sub-location row is shown, every later row shifts
        /// down by melhorario (60), so the periodicity label moves from y = 100 to y = 160.
        /// </summary>
        private void InitPanelHorario()
        {
            panelhorario = new POSPanel();
            panelhorario.drawBorderLine = true;
            panel.Controls.Add(panelhorario);

            MioLabel mio = new MioLabel();
            mio.Text = MioResources.Nome + ": ";
            mio.Font = new Font("Arial", 14);
            mio.Top = 20;
            mio.Left = 20;
            mio.AutoSize = true;
            panelhorario.Controls.Add(mio);



            tbnome = new MioTextBox();
            tbnome.Text = "";
            tbnome.Font = new Font("Arial", 14);
            tbnome.Top = 20;
            tbnome.Left = 200;
            tbnome.Width = 440;
            panelhorario.Controls.Add(tbnome);


            btcopia = new MioBotao();
            btcopia.Text = "Copiar Nome";
            btcopia.Font = new Font("Arial", 14);
            btcopia.Top = 20;
            btcopia.Left = 660;
            btcopia.Width = 200;
            btcopia.Click += new EventHandler(btcopia_Click);
            panelhorario.Controls.Add(btcopia);

            int melhorario = 0;
            // Only locations with more than one sub-location get selectable toggles.
            if (_acessoLocal.SubEspacos.Count > 1)
            {
                melhorario = 60;
                mio = new MioLabel();
                mio.Text = MioResources.Sub_locais + ": ";
                mio.Font = new Font("Arial", 14);
                mio.Top = 75;
                mio.Left = 20;
                mio.AutoSize = true;
                panelhorario.Controls.Add(mio);





                // One button-style toggle per sub-location, spaced 120 px apart: index 2 sits at x
                // = 200 + 2*120 = 440. Tag carries the sub-location object that the handler adds
                // or removes.
                for (int i = 0; i < _acessoLocal.SubEspacos.Count; i++)
                {
                    MioCheckBox cb = new MioCheckBox();
                    cb.Text = _acessoLocal.SubEspacos[i].Nome;
                    cb.CheckedChanged += new EventHandler(cb_CheckedChanged);
                    cb.Appearance = Appearance.Button;
                    cb.Font = new Font("Arial", 8);
                    cb.TextAlign = ContentAlignment.MiddleCenter;
                    cb.UseVisualStyleBackColor = true;

                    cb.Top = 60;
                    cb.Height = 50;
                    cb.Width = 80;
                    cb.Left = 200 + (i) * 120;
                    cb.Tag = _acessoLocal.SubEspacos[i];
                    // Sub-locations that already have a schedule at _datai/_horai are disabled.
                    // Otherwise the one matching _sublocal by ID is pre-checked. Because the
                    // handler is attached above, this fires cb_CheckedChanged and adds it to the
                    // selection while cb3 is still null.
                    if (GestaoEspacoHorarioList.ExistsHorario(_acessoLocal.SubEspacos[i], _datai, _horai))
                        cb.Enabled = false;
                    else if (_sublocal != null && _sublocal.ID == _acessoLocal.SubEspacos[i].ID)
                        cb.Checked = true;
                    panelhorario.Controls.Add(cb);
                }

                // The Individual toggle sits right after the last sub-location toggle (3
                // sub-locations: 200 + 3*120 = 560). It stays hidden until cb_CheckedChanged sees
                // two or more selected.
                cb3 = new MioCheckBox();
                cb3.Text = MioResources.Individual;
                cb3.Appearance = Appearance.Button;
                cb3.Font = new Font("Arial", 8);
                cb3.TextAlign = ContentAlignment.MiddleCenter;
                cb3.Top = 60;
                cb3.Height = 50;
                cb3.Width = 80;
                cb3.Left = 200 + (_acessoLocal.SubEspacos.Count) * 120;
                cb3.Visible = false;
                cb3.CheckedChanged += new EventHandler(cb3_CheckedChanged);
                panelhorario.Controls.Add(cb3);
                // The flag follows the toggle, which starts unchecked.
                _individual = cb3.Checked;
            }
            else if (_acessoLocal.SubEspacos.Count == 1)
            {
                // A single sub-location is selected automatically with no toggle, so Confirmar's
                // at-least-one check passes. With zero sub-locations the list stays empty and that
                // check is skipped.
                SubLocaisSelecionados.Add( _acessoLocal.SubEspacos[0]);
            }

            mio = new MioLabel();
            mio.Text = MioResources.Periodicidade + ": ";
            mio.Font = new Font("Arial", 14);
            mio.Top = 100 + melhorario;
            mio.Left = 20;
            mio.AutoSize = true;
            panelhorario.Controls.Add(mio);


            // Three periodicity choices. Confirmar tests them in the order single day, daily,
            // weekly.
            chkHoje = new MioRadioButton();
            chkHoje.Text = MioResources.Dia;
            chkHoje.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            chkHoje.Top = 70+melhorario;
            chkHoje.Left = 200;
            chkHoje.Height = 80;
            chkHoje.Width = 80;
            chkHoje.Image = BitmapCache.GetBitmap(Resources.icon_movimentos, 0);
            chkHoje.ImageAlign = ContentAlignment.TopCenter;
            chkHoje.Appearance = Appearance.Button;
            chkHoje.CheckedChanged += new EventHandler(chkHoje_CheckedChanged);
            panelhorario.Controls.Add(chkHoje);

            chkdiario = new MioRadioButton();
            chkdiario.Text = MioResources.Diario;
            chkdiario.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            chkdiario.Top = 70 + melhorario;
            chkdiario.Left = 320;
            chkdiario.Height = 80;
            chkdiario.Width = 80;
            chkdiario.Image = BitmapCache.GetBitmap(Resources.icon_movimentos, 0);
            chkdiario.ImageAlign = ContentAlignment.TopCenter;
            chkdiario.Appearance = Appearance.Button;
            chkdiario.CheckedChanged += new EventHandler(chkdiario_CheckedChanged);
            panelhorario.Controls.Add(chkdiario);

            chkRepetido = new MioRadioButton();
            chkRepetido.Text = MioResources.Semanal;
            chkRepetido.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            chkRepetido.Top = 70 + melhorario;
            chkRepetido.Left = 440;
            chkRepetido.Height = 80;
            chkRepetido.Width = 80;
            // Weekly is the default. Its handler is attached afterwards, so no event fires here;
            // the end-date picker and its label keep their default visibility.
            chkRepetido.Checked = true;
            chkRepetido.Image = Resources.icon_movimentos.ToBitmap();
            chkRepetido.ImageAlign = ContentAlignment.TopCenter;
            chkRepetido.Appearance = Appearance.Button;
            chkRepetido.CheckedChanged += new EventHandler(chkRepetido_CheckedChanged);
            panelhorario.Controls.Add(chkRepetido);



            mio = new MioLabel();
            mio.Text = MioResources.De + ": ";
            mio.Font = new Font("Arial", 14);
            mio.Top = 160 + melhorario;
            mio.Left = 20;
            mio.AutoSize = true;
            panelhorario.Controls.Add(mio);

            dpdata = new MioDateTimePicker();
            dpdata.Value = _datai;
            dpdata.Font = new Font("Arial", 16);
            dpdata.ShowUpDown = false;
            dpdata.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            dpdata.Top = 160 + melhorario;
            dpdata.Left = 200;
            dpdata.Width = 180;
            panelhorario.Controls.Add(dpdata);


            lbate = new MioLabel();
            lbate.Text = MioResources.Ate;
            lbate.Font = new Font("Arial", 14);
            lbate.Top = 160 + melhorario;
            lbate.Left = 410;
            lbate.AutoSize = true;
            panelhorario.Controls.Add(lbate);

            dpdataf = new MioDateTimePicker();
            // The end date defaults to the end of the active school year, or to _datai when none
            // is active.
            dpdataf.Value = GetDataFim();
            dpdataf.Font = new Font("Arial", 16);
            dpdataf.ShowUpDown = false;
            dpdataf.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            dpdataf.Top = 160 + melhorario;
            dpdataf.Left = 470;
            dpdataf.Width = 180;
            panelhorario.Controls.Add(dpdataf);

            mio = new MioLabel();
            mio.Text = MioResources.HoraInicio + ": ";
            mio.Font = new Font("Arial", 14);
            mio.Top = 210 + melhorario;
            mio.Left = 20;
            mio.AutoSize = true;
            panelhorario.Controls.Add(mio);

            dpinicio = new MioDateTimePicker();
            dpinicio.Value = _horai;
            dpinicio.Font = new Font("Arial", 16);
            dpinicio.ShowUpDown = true;
            dpinicio.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            dpinicio.Top = 210 + melhorario;
            dpinicio.Left = 200;
            dpinicio.Width = 160;
            // Changing the start time pushes the end time to one hour later. Editing the end time
            // alone leaves the start time unchanged.
            dpinicio.ValueChanged += new EventHandler(dpinicio_ValueChanged);
            panelhorario.Controls.Add(dpinicio);

            mio = new MioLabel();
            mio.Text = MioResources.HoraFim + ": ";
            mio.Font = new Font("Arial", 14);
            mio.Top = 260 + melhorario;
            mio.Left = 20;
            mio.AutoSize = true;
            panelhorario.Controls.Add(mio);

            dpfim = new MioDateTimePicker();
            // Default duration is one hour from _horai.
            dpfim.Value = _horai.AddHours(1);
            dpfim.Font = new Font("Arial", 16);
            dpfim.ShowUpDown = true;
            dpfim.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            dpfim.Top = 260 + melhorario;
            dpfim.Left = 200;
            dpfim.Width = 160;
            panelhorario.Controls.Add(dpfim);

            mio = new MioLabel();
            mio.Text = MioResources.Produto + ": ";
            mio.Font = new Font("Arial", 14);
            mio.Top = 310 + melhorario;
            mio.Left = 20;
            mio.AutoSize = true;
            panelhorario.Controls.Add(mio);

            cbProduto = new MioComboBox();
            cbProduto.Font = new Font("Arial", 15);
            cbProduto.ValueMember = "Descricao";
            cbProduto.DisplayMember = "Descricao";
            // Offers only products in the location's schedule product groups, shown and valued by
            // Descricao. Confirmar casts SelectedItem back to Produto.
            cbProduto.DataSource = ProdutoList.SelectByGrupo(Sige3AppBase.Database, _acessoLocal.GetGruposProdutosGE());
            cbProduto.Top = 310 + melhorario;
            cbProduto.Left = 200;
            cbProduto.Width = 400;
            panelhorario.Controls.Add(cbProduto);
        }
        void btcopia_Click(object sender, EventArgs e)
        {
            // Copies the user's name shown in the header into the schedule name box.
            this.tbnome.Text = lbnome2.Text;
        }
        /// <summary>
        /// Keeps _individual equal to the toggle, and shades the button gray while it is on.
        /// </summary>
        void cb3_CheckedChanged(object sender, EventArgs e)
        {
            MioCheckBox cb = sender as MioCheckBox;
            this._individual = cb.Checked;
            if (cb.Checked)
            {
                cb.BackColor = Color.FromKnownColor(KnownColor.Gray);
            }
            else
            {
                cb.BackColor = Color.FromKnownColor(KnownColor.Control);
            }

        }

        /// <summary>
        /// Adds or removes the toggle's Tag sub-location from the selection, then decides whether
        /// the Individual option applies. Example: select A and B and the count is 2, so cb3
        /// appears. Uncheck B and the count is 1, so cb3 is hidden, unchecked and _individual is
        /// false.
        /// </summary>
        void cb_CheckedChanged(object sender, EventArgs e)
        {
            MioCheckBox cb = sender as MioCheckBox;
            GestaoEspacoSubLocal s = cb.Tag as GestaoEspacoSubLocal;
            if (cb.Checked)
            {
                cb.BackColor = Color.FromKnownColor(KnownColor.Gray);
                SubLocaisSelecionados.Add(s);
            }
            else
            {
                cb.BackColor = Color.FromKnownColor(KnownColor.Control);
                SubLocaisSelecionados.Remove(s);
            }
            // cb3 can still be null when this runs from a preselection inside the toggle-building
            // loop.
            if (cb3 != null && SubLocaisSelecionados.Count > 1)
            {
                cb3.Visible = true;
            }
            else if(cb3 != null)
            {
                _individual = false;
                cb3.Visible = false;
                // Unchecking here can itself raise cb3_CheckedChanged, which sets _individual
                // again to the same false value.
                cb3.Checked = false;
            }

        }

        /// <summary>
        /// Falls back to the start date so the end is never left undefined when no school year is
        /// active.
        /// </summary>
        private DateTime GetDataFim()
        {
            AnoLectivo alactivo = AnoLectivo.GetActivo();
            if (alactivo == null) return _datai;
            return alactivo.Fim;
        }

        /// <summary>
        /// A single-day schedule has no end date, so the end picker and its label are hidden; the
        /// daily and weekly handlers show them again.
        /// </summary>
        void chkHoje_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkHoje.Checked)
            {
                this.dpdataf.Visible = false;
                this.lbate.Visible = false;
            }
        }
        void chkdiario_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkdiario.Checked)
            {
                this.dpdataf.Visible = true;
                this.lbate.Visible = true;
            }
        }

        void chkRepetido_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkRepetido.Checked)
            {
                this.dpdataf.Visible = true;
                this.lbate.Visible = true;
            }
        }

        void dpinicio_ValueChanged(object sender, EventArgs e)
        {
            dpfim.Value = dpinicio.Value.AddHours(1);
        }
        /// <summary>
        /// Fills the desktop with panel, keeps the 40 px name row at the top and gives the rest of
        /// the height to the schedule panel.
        /// </summary>
        protected override void ResizeDesktop()
        {
            panel.Left = 0;
            panel.Top = 0;
            panel.Height = panelDesktop.Height;
            panel.Width = panelDesktop.Width;

            panelnome.Top = 0;
            panelnome.Left = 0;
            panelnome.Width = panel.Width;

            panelhorario.Top = panelnome.Height;
            panelhorario.Left = 0;
            panelhorario.Height = panel.Height - panelnome.Height;
            panelhorario.Width = panel.Width;
        }

        /// <summary>
        /// Validates the name, the date order (skipped for single day, whose end picker is hidden)
        /// and the sub-location selection, returning early with an alert before any database work.
        /// Only after the user answers Yes does it open a transaction and call the creator for the
        /// checked periodicity.
        /// </summary>
        void Confirmar()
        {
            string resp="";
            if (string.IsNullOrEmpty(tbnome.Text))
            {
                MsgBox.GoPOS(MsgTipo.Alerta, MioResources.Tem_de_preencher_o_nome_do_horario, MsgBots.Ok);
                return;
            }
            // Rejects the range when MioCompare.Dates returns -1 for start versus end.
            if (!chkHoje.Checked && MioCompare.Dates(dpdata.Value, dpdataf.Value) == -1)
            {
                MsgBox.GoPOS(MsgTipo.Alerta, MioResources.A_data_de_inicio_nao_pode_ser_superior_a_data_de_fim, 
                    MsgBots.Ok);
                return ;
            }
            // Applies only when the location has sub-locations; with none, an empty selection is
            // accepted.
            if (_acessoLocal.SubEspacos.Count > 0 && SubLocaisSelecionados.Count == 0)
            {
                MsgBox.GoPOS(MsgTipo.Alerta, MioResources.Tem_de_escolher_pelo_menos_um_sub_local, 
                    MsgBots.Ok);
                return;
            }
            if (MsgBox.GoPOS(MsgTipo.Pergunta, MioResources.Deseja_prosseguir_com_a_criacao_do_horario_,
                MsgBots.Yes | MsgBots.No) == DialogResult.Yes)
            {
                // The transaction covers the whole creation call, so a failed creation leaves
                // nothing behind after the rollback below.
                Sige3AppBase.Database.StartTransactionIfStartedByMe(true);
                Produto produto = (Produto)cbProduto.SelectedItem;

                if (chkHoje.Checked)
                {                
                    resp = GestaoEspacoBase.CreateHorarioHoje(_acessoLocal, _utilizador, tbnome.Text, dpdata.Value,
                        dpinicio.Value, dpfim.Value, produto, SubLocaisSelecionados, _individual);
                }
                else if (chkdiario.Checked)
                {                
                    resp = GestaoEspacoBase.CreateHorarioDiario(_acessoLocal, _utilizador, tbnome.Text, dpdata.Value,
                        dpdataf.Value, dpinicio.Value, dpfim.Value, produto, SubLocaisSelecionados, _individual);
                }
                else if (chkRepetido.Checked)
                {             
                    resp = GestaoEspacoBase.CreateHorarioSemanal(_acessoLocal, _utilizador, tbnome.Text, dpdata.Value,
                        dpdataf.Value, dpinicio.Value, dpfim.Value, produto, SubLocaisSelecionados, _individual);
                }

                // Creators report success with an empty or null string; any other text is an error
                // message shown to the user.
                if (String.IsNullOrEmpty(resp))
                {
                    Sige3AppBase.Database.CommitIfStartedByMe(true);
                    MsgBox.GoPOS(MsgTipo.Info, MioResources.OperacaoEfectuadaComSucesso, MsgBots.Ok);
                    // The dialog closes only on success. On failure it stays open with the entered
                    // values so the user can correct them.
                    Close();
                }
                else
                {

                    // Rolls back before the alert, so nothing from the failed attempt stays
                    // pending while the message is shown.
                    Sige3AppBase.Database.RollbackIfStartedByMe(true);
                    MsgBox.GoPOS(MsgTipo.Alerta, MioResources.Nao_foi_possivel_resgistar_a_operacao + "\n" + resp,
                       MsgBots.Ok);
                }
            }
 
        }
        void Cancelar()
        {
            Close();
        }

        protected override void AddBots()
        {
            // Buttons call Cancelar and Confirmar through BotTag delegates; both Close and
            // Confirmar's success path end the modal ShowDialog in Run.
            NewBotao(MioResources.Cancel, Resources.btn_MsgCancel,
           new BotTag(new BotTag.Event_Click(this.Cancelar), null));
            NewBotao(MioResources.Confirmar, Forms.Resources.Resources.GetIcon("icon_ok"), new BotTag(new BotTag.Event_Click(this.Confirmar), null));
        }
        /// <summary>
        /// Disables frmMain while the modal dialog is open and restores the previous Active value
        /// afterwards. Context fields are assigned after construction and before ShowDialog, which
        /// is when the panel builders read them.
        /// </summary>
        internal static void Run(AcessoLocal ac, Utilizador ut,DateTime datai, DateTime horai, GestaoEspacoSubLocal sublocal)
        {
            bool a = frmMain.Active;
            frmMain.Active = false;
            frmCreateHorario frm = new frmCreateHorario();
            frm._utilizador = ut;
            frm._acessoLocal = ac;
            frm._datai = datai;
            frm._horai = horai;
            frm._sublocal = sublocal;
            frm.ShowDialog();
            frm.Close();
            frm.Dispose();
            frmMain.Active = a;
        }
        /// <summary>
        /// Same as the overload above but with no sub-location to preselect.
        /// </summary>
        internal static void Run(AcessoLocal ac, Utilizador ut, DateTime datai, DateTime horai)
        {
            bool a = frmMain.Active;
            frmMain.Active = false;
            frmCreateHorario frm = new frmCreateHorario();
            frm._sublocal = null;
            frm._utilizador = ut;
            frm._acessoLocal = ac;
            frm._datai = datai;
            frm._horai = horai;
            frm.ShowDialog();
            frm.Close();
            frm.Dispose();
            frmMain.Active = a;
        }
    }
}
