/*
 * Shows a modal cash-closing window where the user enters a value for each coin, note, MB and
 * cheque line, by typing digits or through the quantity dialog opened by the small button beside
 * each box. InitPanel lays out two columns of label, text box and button rows, and every text box
 * is kept in ListaValores with its denomination string in Tag. Run shows the window with the main
 * form deactivated. Only when Confirmar closes it with OK does GetListaValor turn the filled boxes
 * into a FechoCaixaNumerarioList, before the form is disposed.
 */
using System;
using System.Collections.Generic;
using QuabeLor.Forms.Common;
using System.Drawing;
using System.Windows.Forms;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;
using QuabeLor.Business;
using QuabeLor.Strings;
using QuabeLor.Types.Enums;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;
using QuabeLor.Business.Documentos.FechosCaixa;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    /// <summary>
    /// Janela Para Identificar Moedas
    /// </summary>
    class frmFechoCaixaIdentificar : frmBase
    {
        List<MioTextBox> _ListaValores;

        /// <summary>
        /// Created on first use, when AddTextBox registers the first box while InitDesktop runs at
        /// Load.
        /// </summary>
        private List<MioTextBox> ListaValores
        {
            get
            {
                if (_ListaValores == null)
                {
                    _ListaValores = new List<MioTextBox>();
                }
                return _ListaValores;
            }
        }

        /// <summary>
        /// Holds every label, text box and button; the Add helpers all call panel.Controls.Add, so
        /// they depend on InitDesktop creating it first.
        /// </summary>
        POSPanel panel;

        public frmFechoCaixaIdentificar()
            : base(MioResources.Fecho_de_caixa + " - " + MioResources.Identificar_moedas_e_notas)
        {
        }

        /// <summary>
        /// Builds the fixed 650 by 350 panel, fills it through InitPanel and only then adds it to
        /// panelDesktop; ResizeDesktop centres it using these sizes.
        /// </summary>
        protected override void InitDesktop()
        {
            panel = new POSPanel();
            panel.Width = 650;
            panel.Height = 350;

            InitPanel();
            this.panelDesktop.Controls.Add(panel);
        }

        private void InitPanel()
        {
            // linha is the row and coluna the column; each helper turns them into pixels as row
            // times 45 for Top and a 280-pixel step per column for Left.
            int linha = 0;
            int coluna = 0;

            this.AddLabel("0,01" + MioResources.SimboloMoeda, linha, coluna);
            // The denomination string passed here becomes the text box Tag, which GetListaValor
            // later uses either as the face value or to pick the MB, Cheques or Senhas type.
            MioTextBox tb = this.AddTextBox(linha, coluna, "0,01");
            this.AddButtonKey(tb, linha, coluna);
            linha++;
            this.AddLabel("0,05" + MioResources.SimboloMoeda, linha, coluna);
            tb = this.AddTextBox(linha, coluna, "0,05");
            this.AddButtonKey(tb, linha, coluna);
            linha++;
            this.AddLabel("0,10" + MioResources.SimboloMoeda, linha, coluna);
            tb = this.AddTextBox(linha, coluna, "0,10");
            this.AddButtonKey(tb, linha, coluna);
            linha++;
            this.AddLabel("0,20" + MioResources.SimboloMoeda, linha, coluna);
            tb = this.AddTextBox(linha, coluna, "0,20");
            this.AddButtonKey(tb, linha, coluna);
            linha++;
            this.AddLabel("0,50" + MioResources.SimboloMoeda, linha, coluna);
            tb = this.AddTextBox(linha, coluna, "0,50");
            this.AddButtonKey(tb, linha, coluna);
            linha++;
            this.AddLabel("1" + MioResources.SimboloMoeda, linha, coluna);
            tb = this.AddTextBox(linha, coluna, "1");
            this.AddButtonKey(tb, linha, coluna);
            linha++;
            this.AddLabel("2" + MioResources.SimboloMoeda, linha, coluna);
            tb = this.AddTextBox(linha, coluna, "2");
            this.AddButtonKey(tb, linha, coluna);
            linha++;
            this.AddLabel(MioResources.MB, linha, coluna);
            tb = this.AddTextBox(linha, coluna, "MB");
            this.AddButtonKey(tb, linha, coluna);
            // Restarts at the top row for the second column, which holds the notes 5 to 500 and
            // the cheques line, again eight rows.
            linha = 0;
            coluna = 1;
            this.AddLabel("5" + MioResources.SimboloMoeda, linha, coluna);
            tb = this.AddTextBox(linha, coluna, "5");
            this.AddButtonKey(tb, linha, coluna);
            linha++;
            this.AddLabel("10" + MioResources.SimboloMoeda, linha, coluna);
            tb = this.AddTextBox(linha, coluna, "10");
            this.AddButtonKey(tb, linha, coluna);
            linha++;
            this.AddLabel("20" + MioResources.SimboloMoeda, linha, coluna);
            tb = this.AddTextBox(linha, coluna, "20");
            this.AddButtonKey(tb, linha, coluna);
            linha++;
            this.AddLabel("50" + MioResources.SimboloMoeda, linha, coluna);
            tb = this.AddTextBox(linha, coluna, "50");
            this.AddButtonKey(tb, linha, coluna);
            linha++;
            this.AddLabel("100" + MioResources.SimboloMoeda, linha, coluna);
            tb = this.AddTextBox(linha, coluna, "100");
            this.AddButtonKey(tb, linha, coluna);
            linha++;
            this.AddLabel("200" + MioResources.SimboloMoeda, linha, coluna);
            tb = this.AddTextBox(linha, coluna, "200");
            this.AddButtonKey(tb, linha, coluna);
            linha++;
            this.AddLabel("500" + MioResources.SimboloMoeda, linha, coluna);
            tb = this.AddTextBox(linha, coluna, "500");
            this.AddButtonKey(tb, linha, coluna);
            linha++;
            this.AddLabel(MioResources.Cheques, linha, coluna);
            tb = this.AddTextBox(linha, coluna, "Cheques");
            this.AddButtonKey(tb, linha, coluna);
        }

        /// <summary>
        /// Places the quantity button to the right of its text box and stores the box in the button
        /// Tag, so the shared mb_Click handler knows which box to fill; row 2, column 1 gives Top
        /// 90 and Left 520.
        /// </summary>
        private void AddButtonKey(MioTextBox tb, int pos, int coluna)
        {
            MioBotao mb = new MioBotao();

            mb.Top = pos * 45;
            mb.Left = 240 + coluna * 280;
            mb.Width = 35;
            mb.Height = 25;
            mb.Icone = Properties.Resources.IconAlterarQuantidade;
            mb.Click += new EventHandler(mb_Click);
            mb.Tag = tb;
            panel.Controls.Add(mb);
        }

        /// <summary>
        /// Shared KeyPress filter for every value box: only the digits 0 to 9 and backspace (char
        /// 8) pass, and any other key is swallowed by replacing it with the null character, so a
        /// comma or dot cannot be typed.
        /// </summary>
        private void tb_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != (char)8)
            {
                e.KeyChar = '\0';
            }
        }

        /// <summary>
        /// Takes the text box that AddButtonKey stored in the button Tag and replaces its text with
        /// the frmQuantidade.Run result converted by MioConv.ToStr.
        /// </summary>
        void mb_Click(object sender, EventArgs e)
        {
            MioBotao mb = (MioBotao)sender;

            MioTextBox txtBox = (MioTextBox)mb.Tag;

            txtBox.Text = MioConv.ToStr(frmQuantidade.Run());
        }

        /// <summary>
        /// Creates a value box, keeps the denomination in Tag, hooks the digit filter and registers
        /// it in ListaValores so botApagar and GetListaValor reach it; row 0, column 1 gives Top 0
        /// and Left 400.
        /// </summary>
        private MioTextBox AddTextBox(int pos, int coluna, string valor)
        {
            MioTextBox mtb = new MioTextBox();

            mtb.Top = pos * 45;
            mtb.Font = new Font("Arial", 11);
            mtb.Left = 120 + coluna * 280;
            mtb.Width = 110;
            mtb.Tag = valor;
            mtb.KeyPress += new KeyPressEventHandler(tb_KeyPress);

            panel.Controls.Add(mtb);
            this.ListaValores.Add(mtb);
            return mtb;
        }

        /// <summary>
        /// Row 7, column 0 gives Top 315 and Left 10, which with a height of 25 still fits inside
        /// the 350-pixel panel.
        /// </summary>
        private void AddLabel(string nome, int pos, int coluna)
        {
            MioLabel lb = new MioLabel();

            lb.Text = nome;
            lb.Top = pos * 45;
            lb.Font = new Font("Arial", 14);
            lb.Left = 10 + coluna * 280;
            lb.Width = 100;
            lb.Height = 25;
            lb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            panel.Controls.Add(lb);
        }

        /// <summary>
        /// Centres the panel: a desktop of 1000 by 600 puts it at Left 175 and Top 125, and a
        /// desktop smaller than the panel gives negative offsets.
        /// </summary>
        protected override void ResizeDesktop()
        {
            panel.Left = (panelDesktop.Width - panel.Width) / 2;
            panel.Top = (panelDesktop.Height - panel.Height) / 2;
        }

        protected override void AddBots()
        {
            this.NewBotao(MioResources.Apagar, Properties.Resources.document_plain, new BotTag(botApagar));
            this.NewBotao(MioResources.Cancel, Properties.Resources.btn_MsgCancel, new BotTag(botCancelar));
            this.NewBotao(MioResources.Confirmar, Properties.Resources.icon_ok, new BotTag(botSeguir));
        }

        /// <summary>
        /// Empties every registered box without closing; GetListaValor skips empty boxes.
        /// </summary>
        private void botApagar()
        {
            for (int i = 0; i < ListaValores.Count; i++)
            {
                ListaValores[i].Text = "";
            }
        }

        private void botCancelar()
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Closing with OK is what makes Run read the values; any other result leaves Run returning
        /// null.
        /// </summary>
        private void botSeguir()
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Metodo para criar e aceder a esta janela
        /// </summary>
        /// <returns></returns>
        internal static FechoCaixaNumerarioList Run()
        {
            FechoCaixaNumerarioList lista = null;

            // The main form's Active flag is saved and cleared while this modal window is open,
            // then set back to the saved value.
            bool old = frmMain.Active;
            frmMain.Active = false;

            frmFechoCaixaIdentificar frm = new frmFechoCaixaIdentificar();
            DialogResult result = frm.ShowDialog();

            // Values are read before the Close and Dispose below.
            if (result == DialogResult.OK)
                lista = frm.GetListaValor();

            frmMain.RefreshPanels2();
            frmMain.Active = old;

            frm.Close();
            frm.Dispose();

            return lista;
        }

        /// <summary>
        /// Builds one FechoCaixaNumerario per non-empty box, in ListaValores order: first column
        /// top to bottom, then the second. A box whose Tag equals the MB, Cheques or Senhas
        /// resource text passes its entered text first and "1" second, with the matching type. Any
        /// other box passes its Tag as the face value and its entered text second, as numerario.
        /// For example, "3" typed in the "0,50" box gives InsertMoney("0,50", "3", numerario).
        /// </summary>
        private FechoCaixaNumerarioList GetListaValor()
        {
            FechoCaixaNumerario fc;
            FechoCaixaNumerarioList lista = new FechoCaixaNumerarioList(Sige3AppBase.Database);

            for (int i = 0; i < ListaValores.Count; i++)
            {
                if(!string.IsNullOrEmpty(ListaValores[i].Text))
                {
                    fc = new FechoCaixaNumerario(Sige3AppBase.Database);

                    if((string)ListaValores[i].Tag == MioResources.MB)
                        fc.InsertMoney(ListaValores[i].Text, "1", FechoCaixaNumerarioTipos.MB);
                    else if((string)ListaValores[i].Tag == MioResources.Cheques)
                        fc.InsertMoney(ListaValores[i].Text, "1", FechoCaixaNumerarioTipos.cheques);
                    else if((string)ListaValores[i].Tag == MioResources.Senhas)
                        fc.InsertMoney(ListaValores[i].Text, "1", FechoCaixaNumerarioTipos.senhas);
                    else
                        fc.InsertMoney((string)ListaValores[i].Tag, ListaValores[i].Text, FechoCaixaNumerarioTipos.numerario);

                    lista.Add(fc);                    
                }
            }

            return lista;
        }
    }
}
