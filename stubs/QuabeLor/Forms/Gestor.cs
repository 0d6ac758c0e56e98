// Stand-in for the maker's framework: the splash window and the sign-in (an operator name and
// password checked against the Operador table).
using System.Drawing;
using System.Windows.Forms;
using QuabeLor.Business.Config.Operadores;
using QuabeLor.Forms;
using QuabeLor.Forms.Common;
using QuabeLor.Sige3.Business;
using QuabeLor.Strings;
using QuabeLor.Types.Enums2;

namespace QuabeLor.SIGE3.Gestor
{
    public class frmSplash : Form
    {
        public frmSplash(AplicacaoTipos app, bool b)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 160);
            BackColor = Color.FromArgb(85, 115, 145);
            Label titulo = new Label();
            titulo.Text = MioResources.GestaoEspacos;
            titulo.Font = new Font("Arial", 24F, FontStyle.Bold);
            titulo.ForeColor = Color.White;
            titulo.TextAlign = ContentAlignment.MiddleCenter;
            titulo.Dock = DockStyle.Fill;
            Controls.Add(titulo);
        }
    }

    /// <summary>Signs an operator in; on success Sige3AppBase.Info.Operator is set and the result is OK.</summary>
    public class frmLogin : Form
    {
        readonly TextBox nome = new TextBox();
        readonly TextBox senha = new TextBox();

        public frmLogin(AplicacaoTipos app)
        {
            Text = MioResources.GestaoEspacos;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(420, 210);
            Font = new Font("Arial", 14F);
            Campo("Operador:", nome, 20);
            Campo("Senha:", senha, 65);
            senha.PasswordChar = '*';
            MioBotao ok = Botao(MioResources.Ok, 220);
            ok.Click += (s, e) => Entrar();
            AcceptButton = ok;
            MioBotao cancel = Botao(MioResources.Cancel, 315);
            cancel.DialogResult = DialogResult.Cancel;
            CancelButton = cancel;
        }

        void Campo(string texto, TextBox box, int top)
        {
            Label l = new Label();
            l.Text = texto;
            l.SetBounds(15, top + 3, 120, 30);
            box.SetBounds(140, top, 260, 30);
            Controls.Add(l);
            Controls.Add(box);
        }

        MioBotao Botao(string texto, int left)
        {
            MioBotao b = new MioBotao();
            b.Formato = MioBotao.Formatos.SoTexto;
            b.Font = new Font("Arial", 10F, FontStyle.Bold);
            b.Text = texto;
            b.SetBounds(left, 120, 85, 75);
            Controls.Add(b);
            return b;
        }

        void Entrar()
        {
            Operador op = Operador.Login(Sige3AppBase.Database, nome.Text, senha.Text);
            if (op == null)
            {
                MsgBox.GoPOS(MsgTipo.Erro, "Operador ou senha inválidos", MsgBots.Ok);
                senha.Text = "";
                senha.Focus();
                return;
            }
            Sige3AppBase.Info.Operator = op;
            DialogResult = DialogResult.OK;
        }
    }
}
