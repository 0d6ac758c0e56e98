/*
 * Shows a modal dialog for one schedule and one user, lets the operator cancel or suspend that
 * schedule's session today or from today on, and writes the change inside a database transaction.
 * Run fills the user and schedule fields before showing the form, and both the label panel and the
 * button set read them. Each action button pairs an action with a test, and every test refuses
 * once the schedule is paid. On success an action commits, reports, and closes with OK. On failure
 * it rolls back, warns, and leaves the dialog open so another choice can be made.
 */
using System;
using System.Windows.Forms;
using QuabeLor.Forms;
using QuabeLor.Forms.Common;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Sige3.Business;
using System.Drawing;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    using Strings = QuabeLor.Strings.MioResources;
    class frmSuster : frmBase
    {
        /// <summary>
        /// User whose remaining sessions are shown and who is passed to the monthly-payment
        /// suspension calls; Run sets it.
        /// </summary>
        private Utilizador _utilizador;
        /// <summary>
        /// Schedule every action works on; Run sets it, and the caller gets it back when the result
        /// is OK.
        /// </summary>
        private GestaoEspacoHorario _horario;
        private POSPanel panel;
        private POSPanel panelnome;

        public frmSuster()
            : base(Strings.Suspender_registo)
        {
            this.KeyPreview = true;
        }

        /// <summary>
        /// Builds the outer panel and fills it with the information labels before adding it to the
        /// desktop, so the labels exist when ResizeDesktop sizes the panels.
        /// </summary>
        protected override void InitDesktop()
        {
            panel = new POSPanel();
            InitPanelInfo();
            this.panelDesktop.Controls.Add(panel);
        }

        /// <summary>
        /// Lays out three caption/value rows: captions at left 20, values at left 140, and rows at
        /// tops 20, 70 and 120, which spaces them 50 pixels apart.
        /// </summary>
        private void InitPanelInfo()
        {
            panelnome = new POSPanel();
            panel.Controls.Add(panelnome);

            MioLabel lbl = new MioLabel();
            lbl.Text = Strings.Horario + ": ";
            lbl.Font = new Font("Arial", 14);
            lbl.Top = 20;
            lbl.Left = 20;
            lbl.AutoSize = true;
            panelnome.Controls.Add(lbl);


            lbl = new MioLabel();
            lbl.Text = _horario.Nome;
            lbl.Font = new Font("Arial", 14);
            lbl.Top = 20;
            lbl.Left = 140;
            lbl.AutoSize = true;
            panelnome.Controls.Add(lbl);

            lbl = new MioLabel();
            lbl.Text = Strings.Acessos + ": ";
            lbl.Font = new Font("Arial", 14);
            lbl.Top = 70;
            lbl.Left = 20;
            lbl.AutoSize = true;
            panelnome.Controls.Add(lbl);


            lbl = new MioLabel();
            // Remaining session count for this user on this schedule, shown as plain text.
            lbl.Text = _horario.NumeroSessoesFalta(_utilizador).ToString();
            lbl.Font = new Font("Arial", 14);
            lbl.Top = 70;
            lbl.Left = 140;
            lbl.AutoSize = true;
            panelnome.Controls.Add(lbl);

            lbl = new MioLabel();
            lbl.Text = Strings.Dia + ": ";
            lbl.Font = new Font("Arial", 14);
            lbl.Top = 120;
            lbl.Left = 20;
            lbl.AutoSize = true;
            panelnome.Controls.Add(lbl);


            lbl = new MioLabel();
            lbl.Text = MioConv.DateToStr(_horario.Data, "");
            lbl.Font = new Font("Arial", 14);
            lbl.Top = 120;
            lbl.Left = 140;
            lbl.AutoSize = true;
            panelnome.Controls.Add(lbl);

        }

        /// <summary>
        /// Makes the outer panel fill the desktop and the inner panel fill the outer one; the
        /// labels keep their fixed positions inside.
        /// </summary>
        protected override void ResizeDesktop()
        {
            panel.Left = 0;
            panel.Top = 0;
            panel.Height = this.panelDesktop.Height;
            panel.Width = this.panelDesktop.Width;

            panelnome.Top = 0;
            panelnome.Left = 0;
            panelnome.Width = panel.Width;
            panelnome.Height = panel.Height;
        }

        private void Cancelar()
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Runs the BotTag stored in a button's Tag: it skips buttons with no tag or no action,
        /// runs the tester first if there is one, and runs the action only when the tester passes.
        /// </summary>
        private void bot_Click(object sender, EventArgs e)
        {
            MioBotao bot = (MioBotao)sender;
            if (bot == null) return;
            if (bot.Tag == null) return;
            RightSide.Botoes.BotTag tag = (RightSide.Botoes.BotTag)bot.Tag;
            if (tag.OnClick == null) return;
            // The button stays disabled while the action runs, so a second click cannot start it
            // again; if the tester refuses, the method returns here with the button still
            // disabled.
            bot.Enabled = false;
            if (tag.OnTester != null)
                if (!tag.OnTester())
                {
                    return;
                }
            tag.OnClick();
            bot.Enabled = true;
        }

        protected override void AddBots()
        {
            this.NewBotao(Strings.Cancel, Sige3.GestorEspacos.Properties.Resources.btn_MsgCancel, new RightSide.Botoes.BotTag(this.Cancelar, null));

            // Cancelling is offered only for schedules that are not monthly; suspending is offered
            // for both kinds.
            if (!_horario.IsMensalidade)
            {
                this.NewBotao(Strings.Anular_hoje, Properties.Resources.hoje1, new RightSide.Botoes.BotTag(this.AnularHoje, this.AnularHojeTest));
                this.NewBotao(Strings.Anular_seguintes, Properties.Resources.horario1, new RightSide.Botoes.BotTag(this.AnularSeguintes, this.AnularSeguintesTest));
            }
            this.NewBotao(Strings.Suspender_hoje, Properties.Resources.hoje1, new RightSide.Botoes.BotTag(this.ConfirmarHoje, this.ConfirmarHojeTest));
            this.NewBotao(Strings.Suspender_seguintes, Properties.Resources.horario1, new RightSide.Botoes.BotTag(this.ConfirmarSeguintes, this.ConfirmarSeguintesTest));
        }

        /// <summary>
        /// Cancels the following sessions with the same commit-or-rollback pattern as the other
        /// three actions; only the business call differs between them.
        /// </summary>
        private void AnularSeguintes()
        {
            bool ok = false;
            // The true argument and the IfStartedByMe calls pair the begin with the later commit
            // or rollback, so only the side that opened the transaction ends it.
            Sige3AppBase.Database.StartTransactionIfStartedByMe(true);
            ok = _horario.CancelarSeguintes();
            if (ok)
            {
                Sige3AppBase.Database.CommitIfStartedByMe(true);
                MsgBox.GoPOS(MsgTipo.Info, Strings.OperacaoEfectuadaComSucesso, MsgBots.Ok);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // Rolls back whatever the failed call wrote, then warns; DialogResult stays unset,
                // so the dialog remains open.
                Sige3AppBase.Database.RollbackIfStartedByMe(true);
                MsgBox.GoPOS(MsgTipo.Warning, Strings.Nao_foi_possivel_resgistar_a_operacao, MsgBots.Ok);
            }
        }

        /// <summary>
        /// The same check, not paid, gates all four actions.
        /// </summary>
        private bool AnularSeguintesTest()
        {
            return !_horario.IsPago();
        }

        private void AnularHoje()
        {
            bool ok = false;
            Sige3AppBase.Database.StartTransactionIfStartedByMe(true);
            ok = _horario.Cancelar();
            if (ok)
            {
                Sige3AppBase.Database.CommitIfStartedByMe(true);
                MsgBox.GoPOS(MsgTipo.Info, Strings.OperacaoEfectuadaComSucesso, MsgBots.Ok);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                Sige3AppBase.Database.RollbackIfStartedByMe(true);
                MsgBox.GoPOS(MsgTipo.Warning, Strings.Nao_foi_possivel_resgistar_a_operacao, MsgBots.Ok);
            }
        }

        private bool AnularHojeTest()
        {
            return !_horario.IsPago();
        }

        private void ConfirmarHoje()
        {
            bool ok = false;
            Sige3AppBase.Database.StartTransactionIfStartedByMe(true);
            // Monthly schedules suspend the user's payment; other schedules suspend the session
            // itself.
            if (_horario.IsMensalidade)
                ok = _horario.SuspenderPagamento(_utilizador);
            else
                ok = _horario.Suspender();
            if (ok)
            {
                Sige3AppBase.Database.CommitIfStartedByMe(true);
                MsgBox.GoPOS(MsgTipo.Info, Strings.OperacaoEfectuadaComSucesso, MsgBots.Ok);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                Sige3AppBase.Database.RollbackIfStartedByMe(true);
                MsgBox.GoPOS(MsgTipo.Warning, Strings.Nao_foi_possivel_resgistar_a_operacao, MsgBots.Ok);
            }
        }

        private bool ConfirmarHojeTest()
        {
            return !_horario.IsPago();
        }

        private void ConfirmarSeguintes()
        {
            bool ok = false;
            Sige3AppBase.Database.StartTransactionIfStartedByMe(true);

            // Same split as ConfirmarHoje, for the following sessions: monthly schedules suspend
            // the user's later payments, others suspend the later sessions.
            if (_horario.IsMensalidade)
                ok = _horario.SuspenderPagamentoSeguintes(_utilizador);
            else
                ok = _horario.SuspenderSeguintes();
            if (ok)
            {
                Sige3AppBase.Database.CommitIfStartedByMe(true);
                MsgBox.GoPOS(MsgTipo.Info, Strings.OperacaoEfectuadaComSucesso, MsgBots.Ok);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                Sige3AppBase.Database.RollbackIfStartedByMe(true);
                MsgBox.GoPOS(MsgTipo.Warning, Strings.Nao_foi_possivel_resgistar_a_operacao, MsgBots.Ok);
            }
        }

        private bool ConfirmarSeguintesTest()
        {
            return !_horario.IsPago();
        }

        /// <summary>
        /// Shows the dialog modally for the given user and schedule while the main window is marked
        /// inactive, then restores its earlier state.
        /// </summary>
        internal static void Run(Utilizador ut, GestaoEspacoHorario horario)
        {
            // The previous Active value is saved and restored, not forced to true, so a call made
            // while the main window was already inactive leaves it inactive.
            bool MainOk = frmMain.Active;
            frmMain.Active = false;
            frmSuster frm = new frmSuster();
            frm._utilizador = ut;
            frm._horario = horario;
            // Any OK result copies the schedule back into the main window.
            if (frm.ShowDialog() == DialogResult.OK)
            {
                frmMain.GestaoEspacoHorario = frm._horario;
            }
            // Close is called again after ShowDialog returns, then Dispose releases the form,
            // since a modal form is not disposed on close.
            frm.Close();
            frm.Dispose();
            frmMain.Active = MainOk;
        }
    }
}
