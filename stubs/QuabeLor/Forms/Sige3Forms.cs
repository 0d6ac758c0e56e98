// Stand-in for the maker's framework: the person's photo card and the chooser for people who
// share an enrolment number.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Forms.Common;
using QuabeLor.Strings;

namespace QuabeLor.Forms.SIGE3
{
    /// <summary>
    /// A card with the photo (or nothing) on the left and the lines of texto_detalhes on the
    /// right, over a gradient of the two detail colours.
    /// </summary>
    public class fotografia : UserControl
    {
        public enum posicao_detalhes { idle }
        public enum posicoes_texto { esquerda }

        Image _imagem;
        string _texto;
        string _texto_detalhes;

        public fotografia()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public Color cor_fundo_detalhe_1 { get; set; }
        public Color cor_fundo_detalhe_2 { get; set; }
        public Color cor_fundo_texto { get; set; }
        public Color cor_texto { get; set; }
        public Color cor_texto_detalhes { get; set; }
        public Image icone_imagem { get; set; }
        public bool mostra_detalhes { get; set; }
        public int opacidade { get; set; } = 100;
        public posicao_detalhes posicao_detalhe { get; set; }
        public posicoes_texto posicao_texto { get; set; }
        public SizeF tamanho_foto { get; set; } = new SizeF(90F, 110F);
        public Utilizador utilizador { get; set; }

        public Image imagem
        {
            get { return _imagem; }
            set { _imagem = value; Invalidate(); }
        }

        public string texto
        {
            get { return _texto; }
            set { _texto = value; Invalidate(); }
        }

        /// <summary>The detail lines, separated by "\r\n".</summary>
        public string texto_detalhes
        {
            get { return _texto_detalhes; }
            set { _texto_detalhes = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle r = ClientRectangle;
            if (r.Width < 1 || r.Height < 1) return;
            using (Brush b = new LinearGradientBrush(r, cor_fundo_detalhe_1, cor_fundo_detalhe_2, LinearGradientMode.Vertical))
                g.FillRectangle(b, r);
            Rectangle foto = new Rectangle(0, 0, (int)tamanho_foto.Width, Math.Min(r.Height, (int)tamanho_foto.Height));
            if (_imagem != null) DrawFoto(g, foto);
            if (!string.IsNullOrEmpty(_texto))
            {
                Rectangle band = new Rectangle(foto.X, foto.Bottom - Font.Height - 4, foto.Width, Font.Height + 4);
                using (Brush b = new SolidBrush(cor_fundo_texto)) g.FillRectangle(b, band);
                using (Brush b = new SolidBrush(cor_texto.IsEmpty ? ForeColor : cor_texto)) g.DrawString(_texto, Font, b, band);
            }
            if (icone_imagem != null) g.DrawImage(icone_imagem, r.Right - 20, 4, 16, 16);
            if (!mostra_detalhes || string.IsNullOrEmpty(_texto_detalhes)) return;
            using (Brush b = new SolidBrush(cor_texto_detalhes))
            using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
            {
                sf.Trimming = StringTrimming.EllipsisCharacter;
                int y = 6;
                foreach (string line in _texto_detalhes.Split(new[] { "\r\n" }, StringSplitOptions.None))
                {
                    g.DrawString(line, Font, b, new RectangleF(foto.Right + 8, y, r.Width - foto.Right - 12, Font.Height + 2), sf);
                    y += Font.Height + 4;
                }
            }
        }

        void DrawFoto(Graphics g, Rectangle foto)
        {
            using (ImageAttributes ia = new ImageAttributes())
            {
                ColorMatrix m = new ColorMatrix();
                m.Matrix33 = Math.Max(0, Math.Min(100, opacidade)) / 100f;
                ia.SetColorMatrix(m);
                g.DrawImage(_imagem, foto, 0, 0, _imagem.Width, _imagem.Height, GraphicsUnit.Pixel, ia);
            }
        }
    }

    /// <summary>Lets the operator pick one of several people (name and enrolment number).</summary>
    public class frmChooseTipoUtilizador : Form
    {
        readonly ListBox lista = new ListBox();

        frmChooseTipoUtilizador(UtilizadorList utilizadores)
        {
            Text = MioResources.EscolherUtilizador;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(480, 400);
            lista.Font = new Font("Arial", 16F);
            lista.IntegralHeight = false;
            lista.SetBounds(10, 10, 460, 290);
            foreach (Utilizador u in utilizadores) lista.Items.Add(new Item(u));
            if (lista.Items.Count > 0) lista.SelectedIndex = 0;
            lista.DoubleClick += (s, e) => { if (lista.SelectedItem != null) DialogResult = DialogResult.OK; };
            Controls.Add(lista);
            MioBotao ok = Botao(MioResources.Ok, DialogResult.OK, 290);
            ok.Click += (s, e) => { if (lista.SelectedItem != null) DialogResult = DialogResult.OK; };
            AcceptButton = ok;
            CancelButton = Botao(MioResources.Cancel, DialogResult.Cancel, 385);
        }

        MioBotao Botao(string texto, DialogResult r, int left)
        {
            MioBotao b = new MioBotao();
            b.Formato = MioBotao.Formatos.SoTexto;
            b.Text = texto;
            b.SetBounds(left, 310, 85, 75);
            if (r == DialogResult.Cancel) b.DialogResult = r;
            Controls.Add(b);
            return b;
        }

        /// <summary>The person chosen, or null.</summary>
        public static Utilizador Run(UtilizadorList lista)
        {
            using (frmChooseTipoUtilizador f = new frmChooseTipoUtilizador(lista))
            {
                if (f.ShowDialog() != DialogResult.OK || f.lista.SelectedItem == null) return null;
                return ((Item)f.lista.SelectedItem).Utilizador;
            }
        }

        class Item
        {
            public Item(Utilizador u) { Utilizador = u; }
            public Utilizador Utilizador { get; private set; }
            public override string ToString() { return Utilizador.Nome + "  (" + Utilizador.Processo + ")"; }
        }
    }
}
