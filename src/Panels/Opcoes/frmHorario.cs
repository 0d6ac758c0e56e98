/*
 * A modal dialog for editing one booked session of a space: its series name, which is held on the
 * base record, its day, start and end time and product, plus buttons to change the paying user,
 * cancel sessions or save the new times. Run hands the user and session to a new instance,
 * switches the main form inactive while the dialog is shown, and restores its earlier state
 * afterwards. InitDesktop builds an outer panel, and InitPanelInfo fills an inner panel with
 * fixed-position labels and pickers seeded from the session. Each button action writes through
 * Sige3AppBase.Database inside a transaction and commits or rolls back on the outcome, closing the
 * form only on success.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using QuabeLor;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;
using QuabeLor.Forms;
using QuabeLor.Forms.Common;
using QuabeLor.Forms.SIGE3;
using QuabeLor.Sige3.Business;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;
using QuabeLor.Strings;





using QuabeLor.Business;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Business.Produtos;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    class frmHorario : frmBase
    {


        #region Variaveis de instancia

        /// <summary>
        /// User passed to Run; it is read only to work out the remaining-accesses count shown on
        /// the form.
        /// </summary>
        Utilizador _utilizador;
        /// <summary>
        /// Session being edited, set by Run before ShowDialog; the layout code and the action
        /// methods all read it.
        /// </summary>
        GestaoEspacoHorario _horario;

        #endregion

        #region Construção

        public frmHorario()
            : base(MioResources.AlterarHorario)
        {
            // With KeyPreview the form receives key events before the focused control does.
            KeyPreview = true;
        }

        #endregion

        #region Inicializar

        /// <summary>
        /// Outer panel filling the desktop area; it must exist before InitPanelInfo runs, because
        /// that method adds the inner panel to it.
        /// </summary>
        POSPanel panel;

        protected override void InitDesktop()
        {
            // The panel is created first, then filled, then attached to panelDesktop; reversing
            // the first two steps would make InitPanelInfo add to a null panel.
            panel = new POSPanel();

            InitPanelInfo();
            panelDesktop.Controls.Add(panel);
        }

        POSPanel panelnome;
        MioTextBox tbnome;
        MioDateTimePicker dpinicio;
        MioDateTimePicker dpfim;
        MioDateTimePicker dpdata;
        MioComboBox cbProduto;

        /// <summary>
        /// Lays out rows mostly 50 pixels apart, with labels at x=20 and inputs at x=180, each
        /// seeded from the session so that saving an untouched form writes back the same values.
        /// AlterarHorario and AlterarTitular later read tbnome, dpdata, dpinicio and dpfim, so
        /// these controls have to be built before any button can act.
        /// </summary>
        void InitPanelInfo()
        {
            panelnome = new POSPanel();

            panel.Controls.Add(panelnome);

            MioLabel lbtitle = new MioLabel();
            lbtitle.Text = MioResources.Horario + ": ";
            lbtitle.Font = new Font("Arial", 14);
            lbtitle.Top = 20;
            lbtitle.Left = 20;
            lbtitle.AutoSize = true;

            panelnome.Controls.Add(lbtitle);

            tbnome = new MioTextBox();
            tbnome.Text = _horario.Nome;
            tbnome.Font = new Font("Arial", 14);
            tbnome.Top = 20;
            tbnome.Left = 180;
            tbnome.Width = 400;

            panelnome.Controls.Add(tbnome);

            lbtitle = new MioLabel();
            lbtitle.Text = MioResources.Acessos + ": ";
            lbtitle.Font = new Font("Arial", 14);
            lbtitle.Top = 70;
            lbtitle.Left = 20;
            lbtitle.AutoSize = true;

            panelnome.Controls.Add(lbtitle);

            lbtitle = new MioLabel();
            // Shows the count of sessions still left for the given user, as reported by the
            // session; it is a plain label and is not refreshed after an action.
            lbtitle.Text = _horario.NumeroSessoesFalta(_utilizador).ToString();
            lbtitle.Font = new Font("Arial", 14);
            lbtitle.Top = 70;
            lbtitle.Left = 180;
            lbtitle.AutoSize = true;

            panelnome.Controls.Add(lbtitle);

            // Datas possiveis de alterar
            if (_horario.GestaoEspacoBase != null && _horario.GestaoEspacoBase.Horarios.Count > 0)
            {
                // Shows the span of the series: the date of the first schedule of the base record
                // and, when there is more than one, " A " and the date of the last. With a single
                // schedule only the "De:" part appears, and with no base record or no schedules
                // the label is not added at all.
                String tStr = MioResources.De + ": " + MioConv.DateToStr(_horario.GestaoEspacoBase.Horarios[0].Data, "");
                if (_horario.GestaoEspacoBase.Horarios.Count > 1)
                    tStr += " " + MioResources.A + " " + MioConv.DateToStr(_horario.GestaoEspacoBase.Horarios[_horario.GestaoEspacoBase.Horarios.Count - 1].Data, "");

                lbtitle = new MioLabel();
                lbtitle.Text = tStr;
                lbtitle.Font = new Font("Arial", 14);
                lbtitle.Top = 120;
                lbtitle.Left = 20;
                lbtitle.AutoSize = true;

                panelnome.Controls.Add(lbtitle);
            }

            lbtitle = new MioLabel();
            lbtitle.Text = MioResources.Dia + ": ";
            lbtitle.Font = new Font("Arial", 14);
            lbtitle.Top = 170;
            lbtitle.Left = 20;
            lbtitle.AutoSize = true;

            panelnome.Controls.Add(lbtitle);

            dpdata = new MioDateTimePicker();
            // Date picker for the session day; its value minus the stored date gives the whole-day
            // shift that AlterarHorario applies to later sessions.
            dpdata.Value = _horario.Data;
            dpdata.Font = new Font("Arial", 16);
            dpdata.ShowUpDown = false;
            dpdata.Format = DateTimePickerFormat.Short;
            dpdata.Top = 170;
            dpdata.Left = 180;
            dpdata.Width = 160;

            panelnome.Controls.Add(dpdata);

            lbtitle = new MioLabel();
            lbtitle.Text = MioResources.HoraInicio + ": ";
            lbtitle.Font = new Font("Arial", 14);
            lbtitle.Top = 220;
            lbtitle.Left = 20;
            lbtitle.AutoSize = true;

            panelnome.Controls.Add(lbtitle);

            dpinicio = new MioDateTimePicker();
            dpinicio.Value = _horario.HoraI;
            dpinicio.Font = new Font("Arial", 16);
            dpinicio.ShowUpDown = true;
            dpinicio.Format = DateTimePickerFormat.Time;
            dpinicio.Top = 220;
            dpinicio.Left = 180;
            dpinicio.Width = 160;

            // Moving the start makes dpinicio_ValueChanged recompute the end picker, so the
            // session length stays the same unless the end is edited afterwards.
            dpinicio.ValueChanged += new EventHandler(dpinicio_ValueChanged);

            panelnome.Controls.Add(dpinicio);

            lbtitle = new MioLabel();
            lbtitle.Text = MioResources.HoraFim + ": ";
            lbtitle.Font = new Font("Arial", 14);
            lbtitle.Top = 270;
            lbtitle.Left = 20;
            lbtitle.AutoSize = true;

            panelnome.Controls.Add(lbtitle);

            dpfim = new MioDateTimePicker();
            dpfim.Value = _horario.Horaf;
            dpfim.Font = new Font("Arial", 16);
            dpfim.ShowUpDown = true;
            dpfim.Format = DateTimePickerFormat.Time;
            dpfim.Top = 270;
            dpfim.Left = 180;
            dpfim.Width = 160;

            panelnome.Controls.Add(dpfim);

            lbtitle = new MioLabel();
            lbtitle.Text = MioResources.Produto + ": ";
            lbtitle.Font = new Font("Arial", 14);
            lbtitle.Top = 310;
            lbtitle.Left = 20;
            lbtitle.AutoSize = true;

            panelnome.Controls.Add(lbtitle);


            cbProduto = new MioComboBox();
            cbProduto.Font = new Font("Arial", 15);
            cbProduto.Top = 310;
            cbProduto.Left = 180;
            cbProduto.Width = 400;

            panelnome.Controls.Add(cbProduto);

            // Binds the product combo to the base record's refProduto member. The list holds the
            // products of the groups returned by the session's access location, shown by Descricao
            // and keyed by ProdutoID.
            cbProduto.DataBind(_horario.GestaoEspacoBase, "refProduto", ProdutoList.SelectByGrupo(Sige3AppBase.Database, _horario.AcessoLocal.GetGruposProdutosGE()).AsGeneric, "Descricao", "ProdutoID");
        }

        /// <summary>
        /// The duration comes from the stored session, not from the pickers. For example, stored
        /// 10:00 to 11:30 gives 90 minutes, so moving the start to 14:00 sets the end to 15:30, and
        /// any earlier hand edit of the end picker is overwritten.
        /// </summary>
        void dpinicio_ValueChanged(object sender, EventArgs e)
        {
            TimeSpan duracao = _horario.Horaf - _horario.HoraI;
            dpfim.Value = dpinicio.Value.AddMinutes(duracao.TotalMinutes);
        }

        #endregion

        #region Desktop

        /// <summary>
        /// Stretches both panels to the full desktop on every resize; the controls inside keep
        /// their fixed pixel positions and widths.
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
            panelnome.Height = panel.Height;
        }

        #endregion

        #region Botoes

        void Cancelar()
        {
            Close();
        }

        /// <summary>
        /// Runs the action stored in a button's BotTag. Buttons without a tag or a click action are
        /// ignored. Otherwise the button is disabled, the optional tester is asked first and the
        /// action is skipped when it returns false, then the action runs and the button is enabled
        /// again.
        /// </summary>
        void bot_Click(object sender, EventArgs e)
        {
            MioBotao bot = (MioBotao)sender;
            if (bot == null) return;
            if (bot.Tag == null) return;

            BotTag tag = (BotTag)bot.Tag;
            if (tag.OnClick == null) return;

            bot.Enabled = false;
            if (tag.OnTester != null && !tag.OnTester()) return;

            tag.OnClick();
            bot.Enabled = true;
        }

        /// <summary>
        /// Each button gets a BotTag pairing its action with an optional test. Cancel has no test,
        /// and the change-holder button is not added at all for monthly-fee sessions.
        /// </summary>
        protected override void AddBots()
        {
            NewBotao(MioResources.Cancel, Sige3.GestorEspacos.Properties.Resources.btn_MsgCancel, new BotTag(Cancelar, null));
            if(!_horario.IsMensalidade)
                NewBotao(MioResources.Alterar_titular, Sige3.GestorEspacos.Properties.Resources.icon_utilizadores_pesquisa, new BotTag(AlterarTitular, AlterarTitularTest));
            NewBotao(MioResources.Cancelar_horario, Sige3.GestorEspacos.Properties.Resources.cancelar_horario1, new BotTag(CancelarHorario, CancelarHorarioTest));
            NewBotao(MioResources.AlterarHorario, Sige3.GestorEspacos.Properties.Resources.alterar_horario1, new BotTag(AlterarHorario, AlterarHorarioTest));
        }

        /// <summary>
        /// After a user is picked, the Yes answer moves the payments of this session and of every
        /// following session in the series to that user, while No moves only this session's
        /// payments. A false result from any reassignment or an exception rolls the transaction
        /// back and shows an error, and the form stays open. Success commits, reports and closes.
        /// </summary>
        void AlterarTitular()
        {
            Utilizador u = SeleccionarManual.Run();
            if (u != null)
            {
                if (MsgBox.GoPOS(MsgTipo.Question, MioResources.Deseja_promover_alteracao_horarios_condicionados_a_este_, MsgBots.Yes | MsgBots.No) == DialogResult.Yes)
                {
                    Sige3AppBase.Database.StartTransactionIfStartedByMe();
                    try
                    {
                        TimeSpan dif = dpdata.Value - _horario.Data;
                        TimeSpan difInicio = dpinicio.Value - _horario.HoraI;
                        TimeSpan difFim = dpfim.Value - _horario.Horaf;

                        // The cut-off point combines the day of Data with the hour, minute and
                        // second of HoraI, so only the date part of one and the time part of the
                        // other count.
                        GestaoEspacoHorarioList hosg = GestaoEspacoBase.GetHorariosSeguintes(_horario.refHorarioBase, new DateTime(_horario.Data.Year, _horario.Data.Month, _horario.Data.Day, _horario.HoraI.Hour, _horario.HoraI.Minute, _horario.HoraI.Second));

                        foreach (GestaoEspacoHorario h in hosg)
                        {
                            bool ok = h.Pagamentos.AlteraUtilizador(u.UtilizadorID);
                            if (!ok)
                            {
                                Sige3AppBase.Database.RollbackIfStartedByMe();
                                MsgBox.GoPOS(MsgTipo.Erro, MioResources.Nao_foi_possivel_resgistar_a_operacao, MsgBots.Ok);
                                return;
                            }
                        }

                        Sige3AppBase.Database.CommitIfStartedByMe();
                        MsgBox.GoPOS(MsgTipo.OpSucess, MioResources.OperacaoEfectuadaComSucesso, MsgBots.Ok);
                        Close();
                    }
                    catch (Exception ex)
                    {
                        Sige3AppBase.Database.RollbackIfStartedByMe();
                        MsgBox.GoPOS(MsgTipo.Erro, MioResources.Nao_foi_possivel_resgistar_a_operacao + " " + ex.Message, MsgBots.Ok);
                    }
                }
                else
                {
                    Sige3AppBase.Database.StartTransactionIfStartedByMe();
                    try
                    {
                        bool ok = _horario.Pagamentos.AlteraUtilizador(u.UtilizadorID);
                        if (!ok)
                        {
                            Sige3AppBase.Database.RollbackIfStartedByMe();
                            MsgBox.GoPOS(MsgTipo.Erro, MioResources.Nao_foi_possivel_resgistar_a_operacao, MsgBots.Ok);
                            return;
                        }
                        Sige3AppBase.Database.CommitIfStartedByMe();
                        MsgBox.GoPOS(MsgTipo.OpSucess, MioResources.OperacaoEfectuadaComSucesso, MsgBots.Ok);
                        Close();
                    }
                    catch (Exception ex)
                    {
                        Sige3AppBase.Database.RollbackIfStartedByMe();
                        MsgBox.GoPOS(MsgTipo.Erro, MioResources.Nao_foi_possivel_resgistar_a_operacao + " " + ex.Message, MsgBots.Ok);
                    }
                }
            }
        }

        /// <summary>
        /// The holder can be changed only for sessions that are neither monthly-fee nor already
        /// paid.
        /// </summary>
        bool AlterarTitularTest()
        {
            return !_horario.IsMensalidade && !_horario.IsPago();
        }

        /// <summary>
        /// Refuses with the reason given by CanCancelar. Otherwise it cancels this and the
        /// following sessions in one transaction, and on success commits, closes this form and then
        /// calls frmMain.CancelarRun. A false result rolls back and leaves the form open.
        /// </summary>
        void CancelarHorario()
        {
            Result res = _horario.CanCancelar();
            if (!res.Ok)
            {
                MsgBox.GoPOS(MsgTipo.Erro, res.Message, MsgBots.Ok);
                return;
            }
           
            Sige3AppBase.Database.StartTransactionIfStartedByMe();
            bool ok = _horario.CancelarSeguintes();
            if (ok)
            {
                Sige3AppBase.Database.CommitIfStartedByMe();
                MsgBox.GoPOS(MsgTipo.OpSucess, MioResources.OperacaoEfectuadaComSucesso, MsgBots.Ok);
                Close();
                frmMain.CancelarRun();
            }
            else
            {
                Sige3AppBase.Database.RollbackIfStartedByMe();
                MsgBox.GoPOS(MsgTipo.Erro, MioResources.Nao_foi_possivel_resgistar_a_operacao, MsgBots.Ok);
            }
        }

        /// <summary>
        /// Cancelling is offered only when the session reports itself as paid.
        /// </summary>
        bool CancelarHorarioTest()
        {
            return _horario.IsPago();
        }

        /// <summary>
        /// The Yes answer shifts this and all following sessions of the series by the deltas
        /// between the pickers and the stored values, and No writes the picker values into this
        /// session only. Both paths first save the name on the base record and then the session
        /// data, and they commit only when every update succeeds.
        /// </summary>
        void AlterarHorario()
        {
            bool ok = false;
            String msg = "";
            if (MsgBox.GoPOS(MsgTipo.Question, MioResources.Deseja_promover_alteracao_horarios_condicionados_a_este_, MsgBots.Yes | MsgBots.No) == DialogResult.Yes)
            {
                Sige3AppBase.Database.StartTransactionIfStartedByMe();
                try
                {

                    // dif supplies whole days only through dif.Days, while the start and end
                    // deltas are applied in minutes. For example, moving a 10:00 to 11:00 session
                    // two days later to 10:30 to 11:30 shifts each following session by 2 days and
                    // by 30 minutes at both ends.
                    TimeSpan dif = dpdata.Value - _horario.Data;
                    TimeSpan difInicio = dpinicio.Value - _horario.HoraI;
                    TimeSpan difFim = dpfim.Value - _horario.Horaf;

                    GestaoEspacoHorarioList hosg = GestaoEspacoBase.GetHorariosSeguintes(_horario.refHorarioBase, new DateTime(_horario.Data.Year, _horario.Data.Month, _horario.Data.Day, _horario.HoraI.Hour, _horario.HoraI.Minute, _horario.HoraI.Second));


                    //base
                    if (_horario.GestaoEspacoBase != null)
                    {
                        _horario.GestaoEspacoBase.nome = tbnome.Text;
                        ok = _horario.GestaoEspacoBase.Update();
                    }


                    if (ok)
                    {
                        for (int i = 0; i < hosg.Count; i++)
                        {
                            // The new date is computed before HoraI and Horaf change and is
                            // assigned last, so every session moves by the same offsets as the one
                            // being edited.
                            DateTime nd = hosg[i].Data.AddDays(dif.Days);
                            hosg[i].HoraI = hosg[i].HoraI.AddMinutes(difInicio.TotalMinutes);
                            hosg[i].Horaf = hosg[i].Horaf.AddMinutes(difFim.TotalMinutes);
                            hosg[i].Data = nd;
                            ok = hosg[i].Update();
                            if (!ok)
                            {
                                // The error text of the first session that fails is kept for the
                                // message, and the loop stops, so no later session is touched
                                // before the rollback.
                                msg = hosg[i].ErrorMsg();
                                break;
                            }
                        }
                    }

                    if (ok)
                    {
                        Sige3AppBase.Database.CommitIfStartedByMe();
                        MsgBox.GoPOS(MsgTipo.OpSucess, MioResources.OperacaoEfectuadaComSucesso, MsgBots.Ok);
                        Close();
                    }
                    else
                    {
                        Sige3AppBase.Database.RollbackIfStartedByMe();
                        MsgBox.GoPOS(MsgTipo.Erro, MioResources.Nao_foi_possivel_resgistar_a_operacao + " " + msg, MsgBots.Ok);
                    }
                }
                catch (Exception ex)
                {
                    Sige3AppBase.Database.RollbackIfStartedByMe();
                    MsgBox.GoPOS(MsgTipo.Erro, MioResources.Nao_foi_possivel_resgistar_a_operacao + " " + ex.Message, MsgBots.Ok);
                }
            }
            else
            {
                // Single-session path: the picker values replace the stored date and times
                // directly. When there is no base record, only the session update decides the
                // result.
                Sige3AppBase.Database.StartTransactionIfStartedByMe();
                try
                {
                    _horario.Data = dpdata.Value;
                    _horario.HoraI = dpinicio.Value;
                    _horario.Horaf = dpfim.Value;

                    //base
                    if (_horario.GestaoEspacoBase != null)
                    {
                        _horario.GestaoEspacoBase.nome = tbnome.Text;
                        ok = _horario.GestaoEspacoBase.Update();
                    }
                    else
                        ok = true;

                    // The base record, when there is one, is saved first, so a failure there leaves
                    // the session untouched before the rollback.
                    if (ok)
                    {
                        ok = _horario.Update();
                        if (!ok)
                            msg = _horario.ErrorMsg();
                    }

                    if (ok)
                    {
                        Sige3AppBase.Database.CommitIfStartedByMe();
                        MsgBox.GoPOS(MsgTipo.OpSucess, MioResources.OperacaoEfectuadaComSucesso, MsgBots.Ok);
                        Close();
                    }
                    else
                    {
                        Sige3AppBase.Database.RollbackIfStartedByMe();
                        MsgBox.GoPOS(MsgTipo.Erro, MioResources.Nao_foi_possivel_resgistar_a_operacao + " " + msg, MsgBots.Ok);
                    }
                }
                catch (Exception ex)
                {
                    Sige3AppBase.Database.RollbackIfStartedByMe();
                    MsgBox.GoPOS(MsgTipo.Erro, MioResources.Nao_foi_possivel_resgistar_a_operacao + " " + ex.Message, MsgBots.Ok);
                }
            }
        }

        /// <summary>
        /// Saving is always offered; any checks are done by the updates themselves.
        /// </summary>
        bool AlterarHorarioTest()
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Sets both fields before showing the dialog, because the layout code and the actions read
        /// them. The main form's Active flag is saved, cleared while the modal dialog is open and
        /// restored afterwards, and the form is closed and disposed once ShowDialog returns.
        /// </summary>
        internal static void Run(Utilizador ut, GestaoEspacoHorario horario)
        {
            bool isactive = frmMain.Active;
            frmMain.Active = false;

            frmHorario f = new frmHorario();
            f._utilizador = ut;
            f._horario = horario;
            f.ShowDialog();
            f.Close();
            f.Dispose();

            frmMain.Active = isactive;
        }


    }
}
