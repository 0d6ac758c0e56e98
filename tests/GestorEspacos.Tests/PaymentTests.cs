/*
 * End-to-end tests that drive the payment screens of the space manager through Ui steps and then
 * check the printed files and the database. Each test except the last one runs Ui.Main, which
 * opens a new database and shows the main window. The step lists are built by concatenating
 * AbrirPagar or PagarAna with the test's own steps, and the steps must follow the order in which
 * the forms appear. NewPrints finds new documents by comparing the print folder with a snapshot
 * taken earlier. The last test opens its own database and calls the PorPagar pricing directly,
 * without any forms.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuabeLor.Business;
using QuabeLor.Business.Documentos;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Sige3.Business;
using QuabeLor.Sige3.GestorEspacos;
using QuabeLor.Sige3.GestorEspacos.Classes;
using QuabeLor.Sige3.GestorEspacos.Panels;
using QuabeLor.Sige3.GestorEspacos.Panels.Opcoes;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using QuabeLor.Strings;
using Xunit;

namespace GestorEspacos.Tests
{
    /// <summary>Payments (Pagar), the documents they issue, their reversal and the account views.</summary>
    public class PaymentTests
    {
        /// <summary>The text of the files printed since before was taken.</summary>
        static string[] NewPrints(string[] before)
        {
            // Paths already in before are dropped, so only files written after the snapshot are
            // read. Reprints of an existing file name are not seen.
            return Ui.Prints().Except(before).Select(File.ReadAllText).ToArray();
        }

        /// <summary>The months (yyyy/MM) of the Treino Escola sessions, up to the month of ate.</summary>
        static string[] Meses(DateTime ate)
        {
            // Months are compared as Year*12+Month, so the day of ate does not matter. For
            // example, a session on 2024-03-28 is kept for ate = 2024-03-01. Because the sessions
            // are ordered by Data, Distinct leaves the months in ascending order.
            return Sige3AppBase.Database.Select<GestaoEspacoHorario>("SELECT * FROM GestaoEspacoHorario WHERE refHorarioBase = 2 ORDER BY Data")
                .Where(h => h.Data.Year * 12 + h.Data.Month <= ate.Year * 12 + ate.Month).Select(h => h.Data.Year + "/" + h.Data.Month.ToString("00")).Distinct().ToArray();
        }

        /// <summary>
        /// Reads the first gridx of the form, whose column 0 holds the PorPagar of each row, in
        /// grid order.
        /// </summary>
        static PorPagar[] Linhas(Form f)
        {
            return Ui.All<gridx>(f).First().Rows.Cast<DataGridViewRow>().Select(r => (PorPagar)r.Cells[0].Value).ToArray();
        }

        /// <summary>Selects the line whose name starts with nome and presses the button.</summary>
        static void Marcar(Form f, string nome, string botao)
        {
            gridx grid = Ui.All<gridx>(f).First();
            // Clearing the selection first makes the button act on this one line only, not on
            // lines marked before.
            grid.ClearSelection();
            // Picks the first row in grid order whose name matches.
            grid.SelectedRowIndex = Array.FindIndex(Linhas(f), p => p.Nome.StartsWith(nome));
            Ui.Click(f, botao);
        }

        /// <summary>Ana (card 1001) opens Futsal Amigos and presses Pagar.</summary>
        static Ui.Step[] AbrirPagar()
        {
            // Adicionar asks for a member through SeleccionarManual, which is answered with card
            // 1001. Pagar then opens frmPagar for that member.
            return new[]
            {
                Ui.On<frmMain>(f => Ui.Click(f, "Adicionar")),
                Ui.Typed(MioResources.Cartao, "1001"),
                Ui.On<frmMain>(f => { Ui.Tap(Ui.Tile(f, "Futsal Amigos")); Ui.Click(f, "Pagar"); })
            };
        }

        /// <summary>Ana pays Natação livre whole and Futsal Amigos half, then back to the POS strip.</summary>
        static Ui.Step[] PagarAna()
        {
            // Ends with Voltar on frmMain, so the steps that follow can start from the main
            // window.
            return AbrirPagar().Concat(new[]
            {
                Ui.On<frmPagar>(p =>
                {
                    Marcar(p, "Natação livre", "Adicionar");
                    Marcar(p, "Futsal Amigos", "Adicionar meio");
                    Ui.Click(p, "Confirmar");
                    Ui.Click(p, "Fechar");
                }),
                Ui.On<frmMain>(f => Ui.Click(f, "Voltar"))
            }).ToArray();
        }

        /// <summary>
        /// Flattens the step groups into one list, keeping their order.
        /// </summary>
        static Ui.Step[] Steps(params IEnumerable<Ui.Step>[] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        [Fact]
        public void PagarIssuesOneDocumentForTheMarkedChargesAndShowsThePaidMark()
        {
            // The snapshot is taken before the UI runs, so every document from this run counts as
            // new.
            string[] before = Ui.Prints();
            Ui.Main(Steps(AbrirPagar(), new[]
            {
                Ui.On<frmPagar>(p =>
                {
                    PorPagar[] l = Linhas(p);
                    Assert.Equal(new[] { "Natação livre", "Futsal Amigos" }, l.Select(x => x.Nome));
                    Assert.Equal(new[] { "2 h", "1 h" }, l.Select(x => x.HorasAsStr));
                    // Base prices per hour: Natação livre is 8 and Futsal Amigos is 20.
                    Assert.Equal(new[] { 8m, 20m }, l.Select(x => x.PrecoBase));

                    // With no line marked, Confirmar must print nothing and store no Documento.
                    Ui.Click(p, "Confirmar");
                    Assert.Empty(NewPrints(before));
                    Assert.Equal(0L, Ui.Db("SELECT COUNT(*) FROM Documento"));

                    Marcar(p, "Natação livre", "Adicionar");
                    Marcar(p, "Futsal Amigos", "Adicionar meio");
                    // Lista on the Natação livre line opens frmListaHorarios with that line's
                    // sessions.
                    Marcar(p, "Natação livre", "Lista");
                }),
                Ui.On<frmListaHorarios>(l =>
                {
                    Assert.Equal(new[] { "Natação livre" }, Ui.All<DataGridView>(l).First().Rows.Cast<DataGridViewRow>().Select(r => ((GestaoEspacoHorario)r.DataBoundItem).Nome));
                    Ui.Click(l, "Ok");
                }),
                Ui.On<frmPagar>(p =>
                {
                    // Lista is still enabled after the list dialog closes.
                    Assert.True(Ui.All<Button>(p).First(b => b.Text == "Lista").Enabled);
                    Ui.Click(p, "Confirmar");
                    string doc = NewPrints(before).Single();
                    Assert.Contains("Venda - Ana Silva", doc);
                    // 2 h × 8 = 16,00.
                    Assert.Matches(@"2 x Natação livre \d\d/\d\d +16,00 €", doc);
                    // Marked as half, 1 h × (20 / 2) = 10,00, so the total is 16 + 10 = 26,00.
                    Assert.Matches(@"1 x Futsal Amigos \d\d/\d\d +10,00 €", doc);
                    Assert.Matches(@"Total: +26,00 €", doc);
                    // The sale's total is added to the cash balance, which starts at 0 on the new
                    // database.
                    Assert.Equal(26m, MioApplication.SIGE.Params.Caixa.Saldo);
                    // After the sale, every line shows as paid and none is still waiting to be
                    // processed.
                    Assert.True(Linhas(p).All(x => x.IsPago && !x.ParaProcessar));
                    Ui.Click(p, "Fechar");
                }),
                Ui.On<frmMain>(f =>
                {
                    // Back on the main window, the grid holds the members of the open booking:
                    // Ana, who has now paid, and Bruno, who has not.
                    GestaoEspacoPagamento[] pg = Ui.All<gridx>(f).First().Rows.Cast<DataGridViewRow>().Select(r => (GestaoEspacoPagamento)r.Cells[0].Value).ToArray();
                    Assert.Equal(new[] { "Ana Silva:True", "Bruno Costa:False" }, pg.Select(x => x.UtilizadorNome + ":" + x.IsPago));
                    f.Close();
                })
            }));
        }

        [Fact]
        public void AFailedSaleWritesNothingAndLeavesTheChargesUnpaid()
        {
            string[] before = Ui.Prints();
            Ui.Main(Steps(AbrirPagar(), new[]
            {
                Ui.On<frmPagar>(p =>
                {
                    // Deleting every Plano row makes Confirmar end in an error message, which
                    // Ui.Msg("OK") dismisses.
                    Sige3AppBase.Database.Execute("DELETE FROM Plano");
                    Marcar(p, "Natação livre", "Adicionar");
                    Ui.Click(p, "Confirmar");
                }),
                Ui.Msg("OK"),
                Ui.On<frmPagar>(p =>
                {
                    // Nothing of the failed sale may remain: no document, no document lines and no
                    // payment linked to a document line.
                    Assert.Equal(0L, Ui.Db("SELECT COUNT(*) FROM Documento"));
                    Assert.Equal(0L, Ui.Db("SELECT COUNT(*) FROM DocumentoLinha"));
                    Assert.Equal(0L, Ui.Db("SELECT COUNT(*) FROM GestaoEspacoPagamento WHERE refDocumentolinha <> 0"));
                    Assert.DoesNotContain(Linhas(p), x => x.IsPago || x.ParaProcessar);
                    Assert.Empty(NewPrints(before));
                    Ui.Click(p, "Fechar");
                }),
                Ui.On<frmMain>(f => f.Close())
            }));
        }

        [Fact]
        public void AnularDocumentoPrintsTheReversalTakesTheAmountOutFreesThePaymentsAndIsOfferedOnce()
        {
            // The snapshot is taken only after PagarAna, so the sale's own print is not counted as
            // new.
            string[] before = null;
            Ui.Main(Steps(PagarAna(), new[]
            {
                Ui.On<frmMain>(f => { before = Ui.Prints(); Ui.Click(f, "Opções"); }),
                Ui.On<frmOpcoes>(o => Ui.Click(o, "Anular operações")),
                Ui.Typed(MioResources.Cartao, "1001"),
                Ui.On<frmExtornos>(e =>
                {
                    // The member's only document is the sale just made.
                    Assert.Equal(new[] { "Venda - Ana Silva" }, ((DocumentoList)Ui.All<gridx>(e).First().DataSource).Select(d => d.Descricao));
                    Ui.Click(e, "Anular documento");
                }),
                Ui.On<frmMensagem>(m => Ui.Click(m, "Sim")),
                Ui.On<frmMensagem>(m =>
                {
                    string doc = NewPrints(before).Single();
                    Assert.Contains("Estorno de Venda - Ana Silva", doc);
                    // The reversal repeats the lines with negative quantities and amounts: -2 × 8
                    // = -16,00.
                    Assert.Matches(@"-2 x Natação livre \d\d/\d\d +-16,00 €", doc);
                    Assert.Matches(@"Total: +-26,00 €", doc);
                    Ui.Click(m, "OK");
                }),
                Ui.On<frmOpcoes>(o =>
                {
                    // 26 in from the sale minus 26 from the reversal brings the cash back to 0.
                    Assert.Equal(0m, MioApplication.SIGE.Params.Caixa.Saldo);
                    // The payments are no longer linked to a document line, so the charges can be
                    // paid again.
                    Assert.Equal(0L, Ui.Db("SELECT COUNT(*) FROM GestaoEspacoPagamento WHERE refDocumentolinha <> 0"));
                    Ui.Click(o, "Anular operações");
                }),
                Ui.Typed(MioResources.Cartao, "1001"),
                Ui.On<frmExtornos>(e =>
                {
                    // A reversed document is no longer listed.
                    Assert.Empty((DocumentoList)Ui.All<gridx>(e).First().DataSource);
                    Ui.Click(e, "Fechar");
                }),
                Ui.On<frmOpcoes>(o => Ui.Click(o, "Fechar")),
                Ui.On<frmMain>(f => f.Close())
            }));
        }

        [Fact]
        public void VerDocumentoShowsTheLinesAndTotals()
        {
            Ui.Main(Steps(PagarAna(), new[]
            {
                Ui.On<frmMain>(f => Ui.Click(f, "Opções")),
                Ui.On<frmOpcoes>(o => Ui.Click(o, "Anular operações")),
                Ui.Typed(MioResources.Cartao, "1001"),
                Ui.On<frmExtornos>(e => Ui.Click(e, "Ver documento")),
                Ui.On<frmDocumentView>(v =>
                {
                    // Columns 1, 3 and 4 of each line. Column 4 of both lines adds up to the
                    // subtotal: 13,01 + 8,13 = 21,14.
                    Assert.Equal(new[] { "2|16,00 €|13,01 €", "1|10,00 €|8,13 €" }, Ui.All<gridx>(v).First().Rows.Cast<DataGridViewRow>()
                        .Select(r => r.Cells[1].Value + "|" + r.Cells[3].Value + "|" + r.Cells[4].Value));
                    Assert.Equal(new[] { "Total: 26,00 €", "Subtotal: 21,14 €" }, Ui.All<Label>(v).Where(l => l.Text.Contains("€")).Select(l => l.Text));
                    Assert.True(Ui.All<gridx>(v).First().ReadOnly);
                    Ui.Click(v, "Fechar");
                }),
                Ui.On<frmExtornos>(e => Ui.Click(e, "Fechar")),
                Ui.On<frmOpcoes>(o => Ui.Click(o, "Fechar")),
                Ui.On<frmMain>(f => f.Close())
            }));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PagamentosEmAtrasoListsTheUnpaidChargesUpToNow(bool mensalidadeUnica)
        {
            // The setting is changed for this run only. The finally block sets it back to "false"
            // for the tests that follow.
            Ui.Setting("MensalidadeUnicaPorUtilizador", mensalidadeUnica.ToString().ToLower());
            try
            {
                Ui.Main(
                    Ui.On<frmMain>(f => Ui.Click(f, "Opções")),
                    Ui.On<frmOpcoes>(o => Ui.Click(o, "Pagamentos em atraso")),
                    Ui.On<frmPagamentosAtraso>(a =>
                    {
                        DataGridViewRow[] rows = Ui.All<gridx>(a).First().Rows.Cast<DataGridViewRow>().ToArray();
                        // Column 1 of every row holds an image.
                        Assert.True(rows.All(r => r.Cells[1].Value is Bitmap));
                        string[] l = rows.Select(r => r.Cells[2].Value + "|" + r.Cells[3].Value + "|" + r.Cells[4].Value).ToArray();
                        Assert.Contains("Ana Silva|Natação livre|8", l);
                        // With one monthly fee per member, the line is named by the month alone.
                        // Otherwise the name of the booking comes first.
                        string nome = mensalidadeUnica ? "" : "Treino Escola ";
                        // Expects, for each month up to the current one, a line at 25 for Carla
                        // and then one for Duarte, in that order. Ana's only overdue line is
                        // Natação livre at 8.
                        Assert.Equal(Meses(DateTime.Now).SelectMany(m => new[] { "Carla Mendes|" + nome + m + "|25", "Duarte Mendes|" + nome + m + "|25" }),
                            l.Where(x => !x.StartsWith("Ana Silva")));
                        Ui.Click(a, "Fechar");
                    }),
                    Ui.On<frmOpcoes>(o => Ui.Click(o, "Fechar")),
                    Ui.On<frmMain>(f => f.Close()));
            }
            finally { Ui.Setting("MensalidadeUnicaPorUtilizador", "false"); }
        }

        [Fact]
        public void ContaCorrenteReprintsPaidChargesAndSuspendsUnpaidMonthlyOnes()
        {
            // The snapshot is taken after PagarAna, so both Imprimir clicks below are measured
            // against it.
            string[] before = null;
            Ui.Main(Steps(PagarAna(), new[]
            {
                Ui.On<frmMain>(f => { before = Ui.Prints(); Ui.Click(f, "Opções"); }),
                Ui.On<frmOpcoes>(o => Ui.Click(o, "Conta corrente")),
                Ui.Typed(MioResources.Cartao, "1001"),
                Ui.On<frmContaCorrente>(c =>
                {
                    // Column 4 of the grid is 24 pixels wide.
                    Assert.Equal(24, Ui.All<gridx>(c).First().Columns[4].Width);
                    // Futsal Amigos is already paid. The step goes on straight to Imprimir, so
                    // this click must not open a modal dialog, and the button stays enabled.
                    Marcar(c, "Futsal Amigos", "Cancelar pagamento");
                    Assert.True(Ui.All<Button>(c).First(b => b.Text == "Cancelar pagamento").Enabled);
                    Marcar(c, "Futsal Amigos", "Imprimir");
                    // Imprimir on a paid line prints the sale again, as one new file.
                    Assert.Contains("Venda - Ana Silva", NewPrints(before).Single());
                    Ui.Click(c, "Fechar");
                }),
                Ui.On<frmOpcoes>(o => Ui.Click(o, "Conta corrente")),
                Ui.Typed(MioResources.Cartao, "1006"),
                Ui.On<frmContaCorrente>(c =>
                {
                    // Every month of the sessions is listed, in date order, and all of them are
                    // unpaid.
                    Assert.Equal(Meses(DateTime.MaxValue).Select(m => "Treino Escola " + m + ":False"), Linhas(c).Select(p => p.Nome + ":" + p.IsPago));
                    Marcar(c, "Treino Escola", "Imprimir");
                    // Still a single new file: Imprimir on an unpaid line prints nothing.
                    Assert.Single(NewPrints(before));
                    Assert.True(Ui.All<Button>(c).First(b => b.Text == "Imprimir").Enabled);
                    // Cancelling an unpaid monthly charge asks for confirmation, answered with
                    // Sim.
                    Marcar(c, "Treino Escola", "Cancelar pagamento");
                }),
                Ui.Msg("Sim"),
                Ui.On<frmContaCorrente>(c =>
                {
                    string[] meses = Meses(DateTime.MaxValue);
                    // The first month, the one marked, is gone, and the later months stay.
                    Assert.Equal(meses.Skip(1).Select(m => "Treino Escola " + m), Linhas(c).Select(p => p.Nome));
                    // strftime('%Y/%m') gives the same yyyy/MM form as Meses. Each session of the
                    // cancelled month must have one payment of member 4 in Estado 1.
                    Assert.Equal(Ui.Db("SELECT COUNT(*) FROM GestaoEspacoHorario WHERE refHorarioBase = 2 AND strftime('%Y/%m', Data) = @p0", meses[0]),
                        Ui.Db("SELECT COUNT(*) FROM GestaoEspacoPagamento WHERE refUtilizador = 4 AND Estado = 1"));
                    Ui.Click(c, "Fechar");
                }),
                Ui.On<frmOpcoes>(o => Ui.Click(o, "Fechar")),
                Ui.On<frmMain>(f => f.Close())
            }));
        }

        static PorPagar Linha(IEnumerable<PorPagar> l, string nome)
        {
            // Single throws when no line, or more than one line, starts with nome.
            return l.Single(p => p.Nome.StartsWith(nome));
        }

        static void Preco(PorPagar p, string horas, decimal preco, decimal total)
        {
            Assert.Equal(horas, p.HorasAsStr);
            Assert.Equal(preco, p.PrecoBase);
            Assert.Equal(total, p.TotalLinha);
        }

        /// <summary>
        /// Read once when the class is set up. Sixty days ahead reaches charges beyond today.
        /// </summary>
        static readonly DateTime Tudo = DateTime.Now.AddDays(60);

        [Fact]
        public void PorPagarCountsWholeHoursPerSubSpaceAndPricesByMemberClass()
        {
            // Ui.Main is not used here, so the test opens its own new database.
            Ui.FreshDatabase();
            // Member 2's class change is what prices Futsal Amigos at 15 for that member below.
            Sige3AppBase.Database.Execute("UPDATE Utilizador SET refUtilizadorClasse = 1 WHERE ID = 2");
            // The IDs are in date order, so futsal[0..2] are the first three sessions.
            long[] futsal = Sige3AppBase.Database.Select<GestaoEspacoHorario>("SELECT * FROM GestaoEspacoHorario WHERE refHorarioBase = 1 ORDER BY Data").Select(h => h.ID).ToArray();
            // 1 h 10 min counts 1 h, 1 h 11 min counts 2 h, 23:00 to 01:00 crosses midnight: 2 h.
            Sige3AppBase.Database.Execute("UPDATE GestaoEspacoHorario SET Horaf = substr(Horaf, 1, 11) || '20:10:00' WHERE ID = @p0", futsal[0]);
            // substr(..., 1, 11) keeps the first 11 characters of the stored value and replaces
            // the rest with the new time.
            Sige3AppBase.Database.Execute("UPDATE GestaoEspacoHorario SET Horaf = substr(Horaf, 1, 11) || '20:11:00' WHERE ID = @p0", futsal[1]);
            Sige3AppBase.Database.Execute("UPDATE GestaoEspacoHorario SET HoraI = substr(HoraI, 1, 11) || '23:00:00', Horaf = substr(Horaf, 1, 11) || '01:00:00' WHERE ID = @p0", futsal[2]);

            // Charges for member 1 up to Tudo.
            PorPagarList ana = PorPagarList.SelectPorPagar(1, Tudo);
            PorPagar natacao = Linha(ana, "Natação livre"), fut = Linha(ana, "Futsal Amigos");
            // Natação livre: 8 h × 8 = 64.
            Preco(natacao, "8 h", 8, 64);
            // Futsal Amigos: 6 h × 20 = 120.
            Preco(fut, "6 h", 20, 120);
            Assert.Equal(15m, Linha(PorPagarList.SelectPorPagar(2, Tudo), "Futsal Amigos").PrecoBase);
            fut.Metade = true;
            // Metade halves the price per hour: 6 h × 10 = 60.
            Preco(fut, "6 h", 10, 60);

            PorPagarList duarte = new PorPagarList();
            duarte.AddMensalidades(4, Tudo);
            PorPagar mes = duarte[0];
            // A monthly charge counts as one month at 25.
            Preco(mes, "1 mês", 25, 25);
            // TotalLinhaBase is kept so the same amount can be checked after the product is
            // removed.
            decimal semIva = mes.TotalLinhaBase;
            mes.Metade = true;
            // Half of one month: 25 / 2 = 12.5.
            Preco(mes, "1/2 mês", 12.5m, 12.5m);

            // A monthly charge without its own product is priced from the booking's product.
            Sige3AppBase.Database.Execute("UPDATE GestaoEspacoPagamento SET refProduto = NULL WHERE refUtilizador = 4");
            // The list is rebuilt so it reads the changed rows.
            duarte = new PorPagarList();
            duarte.AddMensalidades(4, Tudo);
            Preco(duarte[0], "1 mês", 25, 25);
            Assert.Equal(semIva, duarte[0].TotalLinhaBase);
        }
    }
}
