/*
 * A borderless, topmost message box built entirely in code. The constructor stacks a title panel
 * above a message panel, which holds a centred row of buttons chosen by Tipos. It then sizes the
 * form to fit, centres it on frmMain's dimensions, and hooks Shown to start an optional auto-close
 * timer. Each button keeps its DialogResult in Tag, and a click copies that result to the form and
 * closes it. The static Run family funnels into RunLocal, which clears frmMain.Active while the
 * dialog is modal and restores the previous value afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QuabeLor.Business;
using QuabeLor.Forms.Common;
using QuabeLor.Strings;

namespace QuabeLor.Sige3.GestorEspacos
{
    /// <summary>
    /// Summary description for frmMensagem.
    /// </summary>
    public class frmMensagem : Form
    {
        /// <summary>
        /// Define tipos de mensagens possiveis.
        /// </summary>
        public enum Tipos
        {
            /// <summary>
            /// none adds no buttons at all; Open uses it to show a message the user cannot dismiss.
            /// </summary>
            none = 0,
            Ok = 1,
            YesNoCancel = 2,
            YesNo = 3,
            ShutdownWindowsCacel = 4,
            ShutdownWindowsCacelLogout = 5
        } ;

        /// <summary>
        /// Must be assigned before InitPanelMsg runs, because AddBots reads it to pick the buttons.
        /// </summary>
        private Tipos tipo;
        private Panels.POSPanel panelTitle;
        private MioLabel title;
        private Panels.POSPanel panelMsg;
        private MioLabel msg;
        private Panels.POSPanel bots;
        private System.Windows.Forms.Timer timeout;
        /// <summary>
        /// Set to 200 ms per message character and raised to at least 5000 in frmMensagem_Shown: 40
        /// characters give 8000 ms, 10 characters give 2000 ms, which becomes 5000.
        /// </summary>
        private int timeoutTime = 0;
        private bool _autoTranslate = true;
        /// <summary>
        /// When false the timer is still created but never enabled, so the form waits for a button.
        /// </summary>
        private bool timeoutActive = true;
        private System.ComponentModel.IContainer components = null;

        public frmMensagem()
        {
            // Leaves the form disabled and manually positioned; only the parameterised constructor
            // re-enables it.
            InitializeComponent();
        }

        /// <summary>
        /// Constructor da classe.
        /// </summary>
        /// <param name="title">Titulo da Mensagem</param>
        /// <param name="msg">Mensagem a apresentar</param>
        /// <param name="tipo">Tipo. Refere-se ao conjunto de botoes (Sim, Nao, Cancel)</param>
        /// <param name="timeout">se ativa timeout</param>
        public frmMensagem(string title, string msg, Tipos tipo, bool timeout)
            : this()
        {
            this.timeoutActive = timeout;
            // msg must not be null, since its Length is read here before anything else.
            timeoutTime = (msg.Length * 200);
            this.tipo = tipo;
            BackColor = Color.Gainsboro;
            // Width is set before InitTitle and InitPanelMsg, because both panels copy the form's
            // width; the title must exist first because the message panel is placed below it.
            Width = 400;
            InitTitle();
            InitPanelMsg();
            // With two message lines' worth of layout: title panel 50 high, message panel top 52,
            // buttons top 65 and height 65, so the message panel is 140 high and the form is 192.
            Height =
                this.panelMsg.Top + panelMsg.Height;
            // Centred on the main form's stored size rather than the screen; StartPosition is
            // Manual, so these values are kept.
            Left = (frmMain.MainWidth - Width)/2;
            Top = (frmMain.MainHeigth - Height)/2;
            this.title.Text = title;
            this.msg.Text = msg;
            Enabled = true;
            // The timer is built on Shown, so the delay counts from when the box appears, not from
            // construction.
            Shown += new EventHandler(frmMensagem_Shown);
        }

        public string TextMessage
        {
            get
            {
                // Returns an empty string for a form made with the parameterless constructor,
                // where no label exists.
                if (msg == null)
                    return "";
                return msg.Text;
            }
            set
            {
                if (msg != null)
                {
                    msg.Text = value;
                    // Pumps messages so the new text paints at once, useful on a non-modal form
                    // from Open while the caller keeps working.
                    MioApplication.DoEvents();
                }
            }
        }
        
        private void InitTitle()
        {
            panelTitle = new Panels.POSPanel();
            panelTitle.Location = new Point(0, 0);
            panelTitle.Width = Width;

            title = new MioLabel();
            title.AutoSize = false;
            title.BackColor = Color.Transparent;
            title.Location = new Point(10, 10);
            title.Width = panelTitle.Width - 20;
            title.Height = 30;
            title.TextAlign = ContentAlignment.MiddleCenter;
            title.Font = new Font("Arial", 15F,
                                                 FontStyle.Bold);
            title.ForeColor = Color.FromArgb(50, 50, 50);
            panelTitle.Controls.Add(title);

            // 30 px label plus 10 px margin above and below gives a 50 px title bar.
            panelTitle.Height = title.Height + 20;
            panelTitle.drawBorderLine = true;
            Controls.Add(panelTitle);
        }

        private void InitPanelMsg()
        {
            panelMsg = new Panels.POSPanel();
            // Leaves a 2 px gap under the title panel.
            panelMsg.Location = new Point(0, panelTitle.Height + 2);
            panelMsg.Width = Width;

            msg = new MioLabel();
            msg.AutoSize = false;
            msg.BackColor = Color.Transparent;
            msg.Location = new Point(10, 10);
            // Uses the title panel's width, which equals the message panel's since both copy the
            // form width.
            msg.Width = panelTitle.Width - 20;
            msg.Height = 50;
            msg.TextAlign = ContentAlignment.MiddleCenter;
            msg.Font = new Font("Arial", 10F,
                                                 FontStyle.Regular);
            msg.ForeColor = Color.Black;
            panelMsg.Controls.Add(msg);

            // Must run after the label is placed, since the button row's Top is derived from the
            // label's bottom.
            InitBots();

            panelMsg.Height = bots.Top + bots.Height + 10;
            panelMsg.drawBorderLine = true;
            Controls.Add(panelMsg);
        }

        private void InitBots()
        {
            bots = new Panels.POSPanel();
            bots.Height = 65;
            AddBots();
            // AddBots runs first so the row's width is known before centring. Three buttons span
            // 2*68+65 = 201 px, so Left is (400-201)/2 = 99.
            bots.Left = (panelMsg.Width - bots.Width)/2;
            bots.Top = msg.Top + msg.Height + 5;
            panelMsg.Controls.Add(bots);
        }

        private void AddBots()
        {
            // Buttons are placed left to right by index. The shutdown variants reuse standard
            // DialogResult values (Yes, Ignore, Abort, Retry) as codes for their actions, so
            // callers must map them back.
            switch (tipo)
            {
                case Tipos.none:
                    break;
                case Tipos.ShutdownWindowsCacelLogout:
                    NewBot(0, MioResources.Minimizar, Properties.Resources.minimizar, DialogResult.Yes,SecurityNS.Securities.Sistema.Sair.Minimizar.ActionName);
                    NewBot(1, MioResources.Windows, Properties.Resources.btn_MsgWindows, DialogResult.Ignore, SecurityNS.Securities.Sistema.Sair.Windows.ActionName);
                    NewBot(2, MioResources.Desligar, Properties.Resources.btn_MsgShutdown, DialogResult.Abort, SecurityNS.Securities.Sistema.Sair.Desligar.ActionName);
                    NewBot(3, MioResources.Logout, Properties.Resources.Logout, DialogResult.Retry, SecurityNS.Securities.Sistema.Sair.Logout.ActionName);
                    NewBot(4, MioResources.Cancel, Properties.Resources.btn_MsgCancel, DialogResult.Cancel);
                    break;
                case Tipos.ShutdownWindowsCacel:
                    NewBot(0, MioResources.Windows, Properties.Resources.btn_MsgWindows, DialogResult.Ignore, SecurityNS.Securities.Sistema.Sair.Windows.ActionName);
                    NewBot(1, MioResources.Desligar, Properties.Resources.btn_MsgShutdown, DialogResult.Abort, SecurityNS.Securities.Sistema.Sair.Desligar.ActionName);
                    NewBot(2, MioResources.Cancel, Properties.Resources.btn_MsgCancel, DialogResult.Cancel);
                    break;
                case Tipos.YesNoCancel:
                    NewBot(0, MioResources.Sim, Properties.Resources.icon_ok, DialogResult.Yes);
                    NewBot(1, MioResources.Nao, Properties.Resources.btn_MsgNo, DialogResult.No);
                    NewBot(2, MioResources.Cancel, Properties.Resources.btn_MsgCancel, DialogResult.Cancel);
                    break;
                case Tipos.YesNo:
                    NewBot(0, MioResources.Sim, Properties.Resources.icon_ok, DialogResult.Yes);
                    NewBot(1, MioResources.Nao, Properties.Resources.btn_MsgNo, DialogResult.No);
                    break;
                // Covers Tipos.Ok and any value not listed above, giving a single OK button.
                default:
                    NewBot(0, MioResources.Ok, Properties.Resources.icon_ok, DialogResult.OK);
                    break;
            }
        }

        private void NewBot(int x, string texto, Icon icon, DialogResult result)
        {
            // An empty SecID means the button gets no CommandKey.
            NewBot(x, texto, icon, result, "");
        }

        private void NewBot(int x, string texto, Icon icon, DialogResult result, string SecID)
        {
            MioBotao newBot = new MioBotao();
            // Only buttons tied to a security action name get a CommandKey; the Cancel buttons
            // never do.
            if (SecID != "")
                newBot.CommandKey = SecID;
            newBot.Formato = MioBotao.Formatos.PosMediumGreen;
            newBot.Size = new Size(65, 65);
            newBot.BackgroundImage = Properties.Resources.POSButtonLightBlue;
            newBot.BackgroundImageLayout = ImageLayout.Stretch;
            newBot.Icone = icon;
            newBot.Text = texto;
            // Buttons step by 68 px: 65 px wide plus a 3 px gap.
            newBot.Left = x * 68;
            newBot.Top = 0;
            newBot.Tag = result;
            newBot.Click += new EventHandler(bot_Click);
            // The row grows to enclose the rightmost button and never shrinks, so after the last
            // call its width fits all buttons.
            if (bots.Width < newBot.Left + newBot.Width)
                bots.Width = newBot.Left + newBot.Width;
            bots.Controls.Add(newBot);
        }

        private void bot_Click(object sender, EventArgs e)
        {
            MioBotao bot = (MioBotao) sender;
            if (bot == null) return;
            // A button without a Tag leaves the form open.
            if (bot.Tag == null) return;
            // This value is what ShowDialog returns to RunLocal or AskForPrint.
            DialogResult = (DialogResult) bot.Tag;
            Close();            
        }

        /// <summary>
        /// Pergunta se imprime
        /// </summary>
        public static bool AskForPrint()
        {
            // No timeout, so the question waits for an answer; any result other than Yes counts as
            // not printing.
            using (frmMensagem f = new frmMensagem(MioResources.Impressao, MioResources.QuerImprimirDocumento_, Tipos.YesNo, false))
            {
                if (f.ShowDialog() == DialogResult.Yes)
                    return true;
            }
            return false;
        }

        private void frmMensagem_Shown(object sender, EventArgs e)
        {
            // Enforces a minimum of five seconds however short the message is.
            if (timeoutTime < 5000)
                timeoutTime = 5000;
            timeout = new System.Windows.Forms.Timer();
            timeout.Interval =  timeoutTime;
            timeout.Tick += new EventHandler(timeout_Tick);
            timeout.Enabled = timeoutActive;
        }

        private void timeout_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            timeout.Enabled = false;
            DialogResult = DialogResult.None;
            Close();
        }

        private void timeout_Tick(object sender, EventArgs e)
        {
            // Disabled before closing so the tick handler acts only once.
            timeout.Enabled = false;
            DialogResult = DialogResult.None;
            Close();
        }

        /// <summary>
        /// Mostra mensagem
        /// </summary>
        /// <param name="title">Titulo da mensagem</param>
        /// <param name="msg">Mensagem</param>
        public static DialogResult Run(string title, string msg)
        {
            // The Ok variant never times out.
            return Run(title, msg, Tipos.Ok);
        }

        /// <summary>
        /// Mostra mensagem
        /// </summary>
        /// <param name="title">Titulo da mensagem</param>
        /// <param name="msg">Mensagem</param>
        /// <param name="tipo">Tipo de Mensagem</param>
        public static DialogResult Run(string title, string msg, Tipos tipo)
        {
            return Run(title, msg, tipo, false);
        }

        /// <summary>
        /// Mostra mensagem
        /// </summary>
        /// <param name="title">Titulo da mensagem</param>
        /// <param name="msg">Mensagem</param>
        public static DialogResult RunYesOrNo(string title, string msg)
        {
            // Unlike Run with Tipos.Ok, this one enables the auto-close timer.
            return Run(title, msg, Tipos.YesNo, true);
        }

        /// <summary>
        /// Mostra mensagem
        /// </summary>
        /// <param name="title">Titulo da mensagem</param>
        /// <param name="msg">Mensagem</param>
        /// <param name="tipo">Tipo de Mensagem</param>
        public static DialogResult RunAlreadyTranslatedMsg(string title, string msg, Tipos tipo)
        {
            // Saves and restores frmMain.Active around the dialog, as RunLocal also does, so the
            // outer value is the one restored.
            bool wasActive = frmMain.Active;
            frmMain.Active = false;
            DialogResult result = RunLocal(title, msg, tipo, false);
            frmMain.Active = wasActive;
            return result;
        }

        /// <summary>
        /// Mostra mensagem
        /// </summary>
        /// <param name="title">Titulo da mensagem</param>
        /// <param name="msg">Mensagem</param>
        /// <param name="tipo">Tipo de Mensagem</param>
        /// <param name="timeout">timeout</param>
        public static DialogResult Run(string title, string msg, Tipos tipo, bool timeout)
        {
            bool wasActive = frmMain.Active;
            frmMain.Active = false;
            DialogResult result = RunLocal(title, msg, tipo, timeout);
            frmMain.Active = wasActive;
            return result;
        }

        public static DialogResult RunSaldo(string saldo)
        {
            bool wasActive = frmMain.Active;
            frmMain.Active = false;
            // The balance text is appended to the resource prefix, and the timer is on, so the box
            // closes by itself after the computed delay.
            DialogResult result = RunLocal(MioResources.Conta, MioResources.OSaldoSuaContaE_ + saldo, Tipos.Ok, true);
            frmMain.Active = wasActive;
            return result;
        }


        private static DialogResult RunLocal(string title, string msg, Tipos tipo, bool timeout)
        {
            Boolean wasActive = frmMain.Active;
            
            frmMain.Active = false;            
            frmMensagem f = new frmMensagem(title, msg, tipo, timeout); 
            
            // Blocks until a button or the timer closes the form.
            DialogResult result = f.ShowDialog();
            f.Close();
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here;
            // the Dispose override also releases the timer.
            f.Dispose();    

            frmMain.Active = wasActive;
            return result;
        }

        /// <summary>
        /// Mostra mensagem sem esperar e sem botoes
        /// </summary>
        internal static frmMensagem Open(string title, string msg)
        {
            // No buttons and no timer, so the caller must close and dispose the returned form
            // itself.
            frmMensagem form = new frmMensagem(title, msg, Tipos.none, false);
            form.Show();
            // Show returns immediately, so pumping messages lets the form paint before the caller
            // continues.
            MioApplication.DoEvents();
            return form;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The timer is stopped with the form, also when a button closed it before the delay.
            if (disposing && timeout != null)
                timeout.Dispose();
            // Runs after the timer and components are released.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Disabled until the parameterised constructor sets Enabled, and manually positioned so
        /// the computed Left and Top are kept.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(300, 200);
            this.DoubleBuffered = true;
            this.Enabled = false;
            this.ForeColor = SystemColors.ControlText;
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMensagem";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "frmMensagem";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
