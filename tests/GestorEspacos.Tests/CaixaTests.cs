/*
 * Drives the till options window end to end. Each test books data through the business layer
 * (openings, payments, closings) and then follows Opções → Opções de caixa → one button. It then
 * meets each window that opens with a scripted step, in order. Run puts three navigation steps
 * ahead of the test's own, and Fim ends every script by checking the last window and closing all
 * windows. Printed output is checked by reading the text files that Impressao.Imprimir writes, and
 * Run deletes the earlier prints before each test. Tests that change a setting set it back in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuabeLor.Business;
using QuabeLor.Business.Config.Operadores;
using QuabeLor.Business.Documentos;
using QuabeLor.Business.Documentos.FechosCaixa;
using QuabeLor.Business.Planos;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Forms.Common;
using QuabeLor.Sige3.Business;
using QuabeLor.Sige3.GestorEspacos;
using QuabeLor.Sige3.GestorEspacos.Panels.Opcoes;
using QuabeLor.Types.Enums;
using Xunit;

namespace GestorEspacos.Tests
{
    /// <summary>The till: Opções → Opções de caixa (frmFechoCaixa) and what it opens.</summary>
    public class CaixaTests
    {
        /// <summary>
        /// A getter, so each use looks the till up again; the tests read its Saldo and open state
        /// after the windows have acted.
        /// </summary>
        static Plano Caixa { get { return MioApplication.SIGE.Params.Caixa; } }

        [Fact]
        public void ConsultarSaldoShowsTheTillsBalanceAndPrintsIt()
        {
            // Two payments of 20 and 12,50 give the 32,50 € balance that both the window and the
            // printed ticket must show.
            Run(() => { Pagar(1, 20); Pagar(2, 12.5m); }, "Consultar saldo",
                Fim<frmSaldo>(s =>
                {
                    Assert.Contains("CX1\r\nCaixa da receção\r\n32,50 €", Ui.All<MioLabel>(s).Select(l => l.Text));
                    Ui.Click(s, "Imprimir");
                    // Single() holds because Run emptied the prints first, so exactly one balance
                    // ticket means this click printed once.
                    string t = Impressos("SaldoCaixa").Single();
                    Assert.Matches(@"Código:\s+CX1", t);
                    Assert.Matches(@"Saldo:\s+32,50 €", t);
                }));
        }

        [Fact]
        public void VerExtratoListsWhatNoClosingCoversFromTheBalanceAtTheLastClosing()
        {
            // Kept so the document window's title can be compared with this sale's own date text.
            Documento bruno = null;
            Run(() =>
            {
                // The first period takes 20, and the closing counts two 10 notes, leaving 5. After
                // the reopening the extract must start from that 5 and add only later sales: 5 +
                // 12,50 = 17,50, then + 7 = 24,50.
                Abrir();
                Pagar(1, 20);
                Fechar(2, 5);
                Abrir();
                bruno = Pagar(2, 12.5m);
                Pagar(3, 7);
            }, "Ver extrato",
                Ui.On<frmExtracto>(e =>
                {
                    // Linhas already dropped one cell and Skip(1) drops another, leaving
                    // description, amount and running balance.
                    Assert.Equal(new[] { "Saldo anterior|5,00 €|5,00 €", "Venda - Bruno Costa|12,50 €|17,50 €", "Venda - Carla Mendes|7,00 €|24,50 €" },
                        Linhas(e).Select(r => string.Join("|", r.Skip(1))));
                    // Row 1 is the first sale after the reopening, the one kept in bruno.
                    Seleccionar(e, 1);
                    Ui.Click(e, "Ver documento");
                }),
                Ui.On<frmDocumentView>(d =>
                {
                    Assert.Equal("Venda - Bruno Costa - " + bruno.DataAsStr, d.Title);
                    Ui.Click(d, "Fechar");
                }),
                Fim<frmExtracto>(e =>
                {
                    Ui.Click(e, "Imprimir");
                    // From the extract, Imprimir prints the selected document's ticket, whose
                    // Total line is laid out by Impressao.Linha.
                    Assert.Matches(@"Venda - Bruno Costa[\s\S]*Total:\s+12,50 €", Impressos("Documento").Single());
                }));
        }

        [Fact]
        public void AbrirCaixaMakesTheBalanceTheAmountEntered()
        {
            // The till already holds 20 from a payment when 100 is typed as its opening amount.
            Run(() => Pagar(1, 20), "Abrir caixa",
                Ui.On<frmMensagem>(m => Ui.Click(m, "Sim")),
                Ui.On<frmFechoCaixaLevantamento>(l => Teclado(l, Box(l, null))),
                Tecla("100"),
                Ui.On<frmFechoCaixaLevantamento>(l =>
                {
                    // The keypad's digits must have landed in the amount box before Confirmar.
                    Assert.Equal("100", Box(l, null).Text);
                    Ui.Click(l, "Confirmar");
                }),
                Ui.On<frmMensagem>(m => Ui.Click(m, "OK")),
                Fim<frmOpcoes>(o =>
                {
                    Assert.True(Caixa.IsInCaixaAberta());
                    Assert.Equal(100m, Caixa.Saldo);
                    // The opening is stored as a closing row with Abertura = 1. Its Saldo is the
                    // 20 held before, and its Diferenca is the 80 needed to reach 100.
                    FechoCaixa abertura = FechoCaixa.Select(Sige3AppBase.Database, "WHERE f.Abertura = 1").Single();
                    Assert.Equal(new[] { 20m, 80m }, new[] { abertura.Saldo, abertura.Diferenca });
                }));
        }

        [Fact]
        public void FecharCaixaBooksTheCountedDifferenceAndTakesOutAllButWhatStays()
        {
            // Opening, then 20 + 12,50, so the count is compared with a balance of 32,50.
            Run(() => { Abrir(); Pagar(1, 20); Pagar(2, 12.5m); }, "Fechar caixa",
                Ui.On<frmFechoCaixaIdentificar>(i =>
                {
                    // Counted: two 5 notes (10), three 0,50 coins (1,50), 12 by MB and one 10 note
                    // typed on the keypad. That makes cash 21,50 and the total 33,50.
                    Box(i, "5").Text = "2";
                    Box(i, "0,50").Text = "3";
                    Box(i, "MB").Text = "12";
                    Teclado(i, Box(i, "10"));
                }),
                Tecla("1"),
                Ui.On<frmFechoCaixaIdentificar>(i =>
                {
                    Assert.Equal("1", Box(i, "10").Text);
                    Ui.Click(i, "Confirmar");
                }),
                Ui.On<frmFechoCaixaLevantamento>(l =>
                {
                    // 20 is what stays, so the withdrawal is 33,50 − 20 = 13,50 and the till's
                    // balance afterwards is 20.
                    Box(l, null).Text = "20";
                    Ui.Click(l, "Confirmar");
                }),
                Ui.On<frmMensagem>(m => Ui.Click(m, "OK")),
                Ui.On<frmMensagem>(m => Ui.Click(m, "Sim")),
                Fim<frmFechoCaixa>(c =>
                {
                    Assert.False(Caixa.IsInCaixaAberta());
                    Assert.Equal(20m, Caixa.Saldo);
                    string t = Impressos("FechoCaixaResumo").Single();
                    // Diferença is counted minus balance: 33,50 − 32,50 = 1,00. Numerário and MB
                    // are the per-kind totals from Impressao.Numerario.
                    foreach (string linha in new[] { @"Saldo da caixa:\s+32,50 €", @"Valor contado:\s+33,50 €", @"Diferença:\s+1,00 €",
                        @"Levantamento:\s+13,50 €", @"Fica em caixa:\s+20,00 €", @"Numerário:\s+21,50 €", @"MB:\s+12,00 €" })
                        Assert.Matches(linha, t);
                }));
        }

        [Fact]
        public void CancellingTheCountOrTheAmountOrLeavingMoreThanCountedStopsTheClosing()
        {
            // Reused steps: contar counts two 10 notes (20) and confirms; aberta checks that the
            // till is still open and starts the closing again.
            Ui.Step contar = Ui.On<frmFechoCaixaIdentificar>(i =>
            {
                Box(i, "10").Text = "2";
                Ui.Click(i, "Confirmar");
            });
            Ui.Step aberta = Ui.On<frmFechoCaixa>(c =>
            {
                Assert.True(Caixa.IsInCaixaAberta());
                Ui.Click(c, "Fechar caixa");
            });
            // Three attempts: cancel the count, cancel the amount, then leave 30 when only 20 was
            // counted. Each must leave the till open with its 20.
            Run(() => { Abrir(); Pagar(1, 20); }, "Fechar caixa",
                Ui.On<frmFechoCaixaIdentificar>(i => Ui.Click(i, "Cancelar")),
                aberta,
                contar,
                Ui.On<frmFechoCaixaLevantamento>(l => Ui.Click(l, "Cancelar")),
                aberta,
                contar,
                Ui.On<frmFechoCaixaLevantamento>(l =>
                {
                    // 30 is more than the 20 counted, so only a message follows and no closing is
                    // stored.
                    Box(l, null).Text = "30";
                    Ui.Click(l, "Confirmar");
                }),
                Ui.On<frmMensagem>(m => Ui.Click(m, "OK")),
                Fim<frmFechoCaixa>(c =>
                {
                    Assert.True(Caixa.IsInCaixaAberta());
                    Assert.Equal(20m, Caixa.Saldo);
                    Assert.Empty(FechoCaixaList.SelectByPlano(Sige3AppBase.Database, Caixa));
                }));
        }

        [Fact]
        public void WithoutCountingTheClosingTakesOutTheWholeBalance()
        {
            // Turns the count window off, so Fechar caixa goes straight to its messages; finally
            // sets it back to true.
            Ui.Setting("FechoCaixaIdentificar", "false");
            try
            {
                Run(() => { Abrir(); Pagar(1, 20); }, "Fechar caixa",
                    Ui.On<frmMensagem>(m => Ui.Click(m, "OK")),
                    Ui.On<frmMensagem>(m => Ui.Click(m, "Não")),
                    Fim<frmFechoCaixa>(c =>
                    {
                        Assert.False(Caixa.IsInCaixaAberta());
                        Assert.Equal(0m, Caixa.Saldo);
                        FechoCaixa f = FechoCaixaList.SelectByPlano(Sige3AppBase.Database, Caixa).Single();
                        // With nothing counted, the whole 20 is withdrawn: Saldo 20, Diferenca 0,
                        // Levantamento 20, leaving the till at 0.
                        Assert.Equal(new[] { 20m, 0m, 20m }, new[] { f.Saldo, f.Diferenca, f.Levantamento });
                        // Answered Não, so no summary file is expected, unlike the Sim answer in
                        // the closing test above.
                        Assert.Empty(Impressos("FechoCaixaResumo"));
                    }));
            }
            finally { Ui.Setting("FechoCaixaIdentificar", "true"); }
        }

        [Fact]
        public void ImprimirFechoListsTheClosingsAndPrintsTheSelectedOne()
        {
            // Two closings. The first counts 20 and leaves 5. The second has 5 + 12,50 = 17,50 and
            // counts one 10 note leaving 10, so its difference is 10 − 17,50 = −7,50 and nothing
            // is withdrawn.
            Run(() => { Abrir(); Pagar(1, 20); Fechar(2, 5); Abrir(); Pagar(2, 12.5m); Fechar(1, 10); }, "Imprimir fecho",
                Fim<frmPrint>(p =>
                {
                    // Both closings were booked under the operator logged in by Run, whose name is
                    // column 1 of Linhas.
                    Assert.Equal(new[] { "Rececao", "Rececao" }, Linhas(p).Select(r => r[1]));
                    // A press on the operator's heading leaves the rows in the order of the closings.
                    DataGridView g = Ui.All<DataGridView>(p).First();
                    // OnColumnHeaderMouseClick is protected, so it is reached by reflection; row
                    // index -1 makes this a click on column 2's header.
                    typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(g, new object[] { new DataGridViewCellMouseEventArgs(2, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)) });
                    Assert.Null(g.SortedColumn);
                    // Row 1 is the second closing. Its detailed ticket shows each counted entry as
                    // quantity x value, from Impressao.Numerario.
                    Seleccionar(p, 1);
                    // With PrintTicketA4 off, Listagem gives the detailed FechoCaixa ticket rather
                    // than the A4 listing.
                    Ui.Click(p, "Listagem");
                    Ui.Click(p, "Resumo");
                    string ticket = Impressos("FechoCaixa").Single();
                    foreach (string linha in new[] { @"Saldo da caixa:\s+17,50 €", @"Diferença:\s+-7,50 €", @"1 x 10,00 €\s+10,00 €" })
                        Assert.Matches(linha, ticket);
                    Assert.Matches(@"Fica em caixa:\s+10,00 €", Impressos("FechoCaixaResumo").Single());
                }));
        }

        [Fact]
        public void PrintTicketA4PrintsTheListingOfWhatTheClosingCoversAndNoBalanceTicket()
        {
            // On, the closing prints as the A4 listing and the balance window prints nothing;
            // finally switches it back off.
            Ui.Setting("PrintTicketA4", "true");
            try
            {
                // The 12,50 payment comes after the closing, so row 0's listing must hold the 20
                // sale and the 15 withdrawal (20 counted − 5 left), but not that payment.
                Run(() => { Abrir(); Pagar(1, 20); Fechar(2, 5); Pagar(2, 12.5m); }, "Imprimir fecho",
                    Ui.On<frmPrint>(p =>
                    {
                        Seleccionar(p, 0);
                        Ui.Click(p, "Listagem");
                        string t = Impressos("FechoCaixaListagem").Single();
                        Assert.Matches(@"Venda - Ana Silva\s+20,00 €", t);
                        Assert.Matches(@"Levantamento no fecho de caixa\s+-15,00 €", t);
                        Assert.DoesNotContain("Bruno", t);
                        Assert.Empty(Impressos("FechoCaixa"));
                        Ui.Click(p, "Fechar");
                    }),
                    Ui.On<frmFechoCaixa>(c => Ui.Click(c, "Consultar saldo")),
                    Fim<frmSaldo>(s =>
                    {
                        Ui.Click(s, "Imprimir");
                        Assert.Empty(Impressos("SaldoCaixa"));
                    }));
            }
            finally { Ui.Setting("PrintTicketA4", "false"); }
        }

        [Fact]
        public void ReimpressaoListsTheLatestDocumentsToViewAndPrint()
        {
            // The list is expected newest first, so row 1 is the earlier payment of 20.
            Run(() => { Pagar(1, 20); Pagar(2, 12.5m); }, "Reimpressão de documentos",
                Ui.On<frmReImprimirDocumentos>(r =>
                {
                    Assert.Equal(new[] { "Venda - Bruno Costa", "Venda - Ana Silva" }, Linhas(r).Select(x => x[1]));
                    Seleccionar(r, 1);
                    Ui.Click(r, "Ver documento");
                }),
                Ui.On<frmDocumentView>(d =>
                {
                    Assert.StartsWith("Venda - Ana Silva - ", d.Title);
                    Ui.Click(d, "Fechar");
                }),
                Fim<frmReImprimirDocumentos>(r =>
                {
                    Ui.Click(r, "Imprimir documento");
                    Assert.Matches(@"Venda - Ana Silva[\s\S]*Total:\s+20,00 €", Impressos("Documento").Single());
                }));
        }

        /// <summary>Opens the main window, runs setup on the new data, then Opções → Opções de caixa → botao.</summary>
        static void Run(Action setup, string botao, params Ui.Step[] steps)
        {
            // Deletes the earlier prints so that each test's Impressos(...).Single() counts only
            // its own files.
            foreach (string f in Ui.Prints()) File.Delete(f);
            Ui.Main(new[]
            {
                Ui.On<frmMain>(f =>
                {
                    // An operator is signed in before setup, since Abrir and Fechar book their
                    // rows under Sige3AppBase.Info.Operator.
                    Sige3AppBase.Info.Operator = Operador.Login(Sige3AppBase.Database, "Rececao", "1234");
                    // Setup runs once the main window is up, so the till windows opened next read
                    // its data.
                    setup?.Invoke();
                    Ui.Click(f, "Opções");
                }),
                Ui.On<frmOpcoes>(o => Ui.Click(o, "Opções de caixa")),
                Ui.On<frmFechoCaixa>(c => Ui.Click(c, botao)),
            }.Concat(steps).ToArray());
        }

        /// <summary>The last step: checks, then closes every window, the main one last.</summary>
        static Ui.Step Fim<T>(Action<T> check) where T : Form
        {
            return Ui.On<T>(f =>
            {
                check(f);
                // The forms are copied and reversed before any Close, since each Close takes a
                // form out of OpenForms. The last opened closes first and the main window closes
                // last.
                foreach (Form x in Application.OpenForms.Cast<Form>().Reverse().ToList()) x.Close();
            });
        }

        /// <summary>A payment as the payments job records it: a sale to the member, its amount into the till.</summary>
        static Documento Pagar(long utilizador, decimal valor)
        {
            // A single line of quantity 1 priced valor with 23% VAT. The member's ID picks the
            // name that the lists above show after Venda -.
            return Documento.Vender(Sige3AppBase.Database, Utilizador.GetByID(Sige3AppBase.Database, utilizador),
                new List<DocumentoLinha> { new DocumentoLinha { Quant = 1, Descricao = "Aluguer", PrecoComIva = valor, TaxaIva = 23 } });
        }

        static void Abrir()
        {
            // The amount is 0. The extract and closing tests expect a balance left by an earlier
            // closing to carry over this opening.
            Assert.True(FechoCaixa.ExecutaAbertura(true, Caixa, Sige3AppBase.Now, Sige3AppBase.Info.Operator, 0).Ok);
        }

        /// <summary>Closes the till with notas10 notes of 10 counted, leaving fica in it.</summary>
        static void Fechar(int notas10, decimal fica)
        {
            FechoCaixaNumerarioList l = new FechoCaixaNumerarioList(Sige3AppBase.Database);
            l.Add(new FechoCaixaNumerario(Sige3AppBase.Database));
            // One entry of notas10 notes of value 10, with both value and quantity given as text.
            l[0].InsertMoney("10", notas10.ToString(), FechoCaixaNumerarioTipos.numerario);
            decimal saldo = Caixa.Saldo;
            // The third argument is the balance less the withdrawal, where the withdrawal is
            // notas10 × 10 − fica. Fechar(2, 5) on 20 passes 20 − (20 − 5) = 5, and Fechar(1, 10)
            // on 17,50 passes 17,50 − 0 = 17,50.
            Assert.True(FechoCaixa.Executa(true, Caixa, saldo - (notas10 * 10 - fica), saldo, Sige3AppBase.Now, Sige3AppBase.Info.Operator, l, false, "", Sige3AppBase.Info.Computer).Ok);
        }

        static string[] Impressos(string tipo)
        {
            // Reads the text of each print of that kind.
            return Ui.Prints(tipo).Select(File.ReadAllText).ToArray();
        }

        static string[][] Linhas(Form f)
        {
            // Skips each row's first cell, so index 0 of a result is the grid's second column.
            return Ui.All<DataGridView>(f).First().Rows.Cast<DataGridViewRow>()
                .Select(r => r.Cells.Cast<DataGridViewCell>().Skip(1).Select(c => Convert.ToString(c.Value)).ToArray()).ToArray();
        }

        /// <summary>Selects the row as a click on it does.</summary>
        static void Seleccionar(Form f, int linha)
        {
            DataGridView g = Ui.All<DataGridView>(f).First();
            // Setting CurrentCell moves the selection as a click would. The assert checks that
            // this one row, and only it, ends up selected.
            g.CurrentCell = g.Rows[linha].Cells[1];
            Assert.Equal(new[] { linha }, g.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index));
        }

        static MioTextBox Box(Form f, string tag)
        {
            // Boxes are told apart by Tag: a denomination such as "5" or "MB", or null for a
            // form's single amount box.
            return Ui.All<MioTextBox>(f).First(t => (string)t.Tag == tag);
        }

        /// <summary>Clicks the keypad button beside the box.</summary>
        static void Teclado(Form f, MioTextBox box)
        {
            // The keypad button has no text, sits on the box's Top, and starts at most 20 pixels
            // right of the box.
            Ui.All<MioBotao>(f).First(b => b.Text == "" && b.Top == box.Top && b.Left >= box.Right && b.Left - box.Right < 20).PerformClick();
        }

        static Ui.Step Tecla(string n)
        {
            return Ui.On<frmQuantidade>(q =>
            {
                // Each character of n is a button caption on frmQuantidade. OK then hands the
                // number back to the box.
                foreach (char c in n) Ui.Click(q, c.ToString());
                Ui.Click(q, "OK");
            });
        }
    }
}
