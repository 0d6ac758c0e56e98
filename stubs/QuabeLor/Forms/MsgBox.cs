// Stand-in for the maker's framework: the modal touch message box.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QuabeLor.Forms.Common;

namespace QuabeLor.Forms
{
    public enum MsgTipo { Alerta, Erro, Error, Info, OK, OpSucess, Pergunta, Question, Warning }

    [Flags]
    public enum MsgBots { Ok = 1, Yes = 2, No = 4 }

    /// <summary>
    /// A modal dialog with the text and one button per flag of MsgBots (OK, Sim, Não); it returns
    /// DialogResult.OK, Yes or No. The MsgTipo is the window title.
    /// </summary>
    public static class MsgBox
    {
        public static DialogResult GoPOS(MsgTipo t, string text, MsgBots b)
        {
            return Show(t, text, b, 0);
        }

        /// <summary>As GoPOS, but closes itself with OK after n milliseconds without a press.</summary>
        public static DialogResult GoPOS(MsgTipo t, string text, MsgBots b, int n)
        {
            return Show(t, text, b, n);
        }

        public static DialogResult Go(MsgTipo t, string text, MsgBots b)
        {
            return Show(t, text, b, 0);
        }

        /// <summary>Shows the error and returns @continue.</summary>
        public static bool ShowError(string message, bool @continue)
        {
            Show(MsgTipo.Erro, message, MsgBots.Ok, 0);
            return @continue;
        }

        static string Titulo(MsgTipo t)
        {
            switch (t)
            {
                case MsgTipo.Alerta: return "Alerta";
                case MsgTipo.Erro:
                case MsgTipo.Error: return "Erro";
                case MsgTipo.Info: return "Informação";
                case MsgTipo.OK:
                case MsgTipo.OpSucess: return "Sucesso";
                case MsgTipo.Pergunta:
                case MsgTipo.Question: return "Pergunta";
                default: return "Aviso";
            }
        }

        static DialogResult Show(MsgTipo t, string text, MsgBots b, int n)
        {
            const int width = 460, botW = 95, botH = 75, gap = 10;
            List<KeyValuePair<string, DialogResult>> bots = new List<KeyValuePair<string, DialogResult>>();
            if ((b & MsgBots.Ok) != 0 || b == 0) bots.Add(new KeyValuePair<string, DialogResult>("OK", DialogResult.OK));
            if ((b & MsgBots.Yes) != 0) bots.Add(new KeyValuePair<string, DialogResult>("Sim", DialogResult.Yes));
            if ((b & MsgBots.No) != 0) bots.Add(new KeyValuePair<string, DialogResult>("Não", DialogResult.No));

            using (Form f = new Form())
            using (Timer timer = new Timer())
            {
                f.Text = Titulo(t);
                f.FormBorderStyle = FormBorderStyle.FixedDialog;
                f.StartPosition = FormStartPosition.CenterScreen;
                f.ControlBox = false;
                f.ShowInTaskbar = false;
                f.TopMost = true;

                Label label = new Label();
                label.Font = new Font("Arial", 14F);
                label.Text = text ?? "";
                int height;
                using (Bitmap bmp = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(bmp))
                    height = (int)Math.Ceiling(g.MeasureString(label.Text, label.Font, width - 2 * gap).Height) + 6;
                label.SetBounds(gap, 2 * gap, width - 2 * gap, Math.Max(height, 30));
                label.TextAlign = ContentAlignment.MiddleCenter;
                f.Controls.Add(label);

                int left = (width - bots.Count * botW - (bots.Count - 1) * gap) / 2;
                foreach (KeyValuePair<string, DialogResult> kv in bots)
                {
                    MioBotao bot = new MioBotao();
                    bot.Formato = MioBotao.Formatos.SoTexto;
                    bot.Font = new Font("Arial", 12F, FontStyle.Bold);
                    bot.Text = kv.Key;
                    bot.DialogResult = kv.Value;
                    bot.SetBounds(left, label.Bottom + 2 * gap, botW, botH);
                    left += botW + gap;
                    f.Controls.Add(bot);
                    if (f.AcceptButton == null) f.AcceptButton = bot;
                    if (kv.Value != DialogResult.Yes) f.CancelButton = bot;
                }
                f.ClientSize = new Size(width, label.Bottom + 3 * gap + botH + gap);

                if (n > 0)
                {
                    timer.Interval = n;
                    timer.Tick += (s, e) => { timer.Stop(); f.DialogResult = DialogResult.OK; };
                    f.Shown += (s, e) => timer.Start();
                }
                DialogResult r = f.ShowDialog();
                return r == DialogResult.Cancel ? bots[bots.Count - 1].Value : r;
            }
        }
    }
}
