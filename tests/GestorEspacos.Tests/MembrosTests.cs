/*
 * Exercises the member actions of a booking from the main window and checks each outcome against
 * the database. Most tests go through WithAna. It clicks Adicionar, answers process 101 and then
 * runs the test's own steps, after an optional setup that changes data before any booking is
 * opened. The helpers address a base's sessions by offset in date order and turn one member's
 * places into a four-element Estado array, so one assertion covers four weeks.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Business.Produtos;
using QuabeLor.Forms.NewForms.CommonControls;
using QuabeLor.Sige3.GestorEspacos;
using QuabeLor.Sige3.GestorEspacos.Panels.Opcoes;
using QuabeLor.Sige3.GestorEspacos.Panels.Pages;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using QuabeLor.Strings;
using Xunit;

namespace GestorEspacos.Tests
{
    /// <summary>
    /// The members of a booking, from the main window: Juntar, Suster, Registar, Lista and the
    /// options' "Cancelar horários do dia". Starting data: Futsal Amigos (Tuesdays, Ana and Bruno),
    /// Treino Escola (Wednesdays, monthly, Carla and Duarte), four weeks from this one.
    /// </summary>
    public class MembrosTests : IDisposable
    {
        /// <summary>Leaves no booking or member selected for the tests that start the program afresh.</summary>
        public void Dispose()
        {
            // xUnit disposes the test class instance after each test, so this runs once per test.
            Ui.Deselect();
        }

        /// <summary>
        /// These are the user IDs and booking base IDs that the queries in these tests filter on.
        /// </summary>
        const long Ana = 1, Bruno = 2, Carla = 3, Duarte = 4, Eva = 5, Futsal = 1, Treino = 2;

        static long Sessao(long baseId, int semana)
        {
            // Offset 0 is the base's earliest session. The offset counts sessions in date order,
            // not calendar weeks.
            return (long)Ui.Db("SELECT ID FROM GestaoEspacoHorario WHERE refHorarioBase=@p0 ORDER BY Data LIMIT 1 OFFSET @p1", baseId, semana);
        }

        /// <summary>The Estado of the member's place in each session of the booking, week by week (-1: none).</summary>
        static long[] Lugares(long baseId, long ut)
        {
            // MIN picks one Estado when a member has several rows in a session, and IFNULL turns
            // no row into -1. For example, {0, -1, -1, -1} means a place in the first session
            // only.
            return Enumerable.Range(0, 4).Select(w => Convert.ToInt64(Ui.Db("SELECT IFNULL(MIN(Estado),-1) FROM GestaoEspacoPagamento WHERE refGestaoEspacoHorario=@p0 AND refUtilizador=@p1",
                Sessao(baseId, w), ut))).ToArray();
        }

        static long Estado(long sessao)
        {
            return (long)Ui.Db("SELECT Estado FROM GestaoEspacoHorario WHERE ID=@p0", sessao);
        }

        static void NextWeek(Form f)
        {
            // This clicks the next-page button of whichever PanelNormal is visible.
            Ui.Field<Button>(Ui.All<PanelNormal>(f).First(p => p.Visible), "botPageNext").PerformClick();
        }

        static gridx Grid(Control f)
        {
            return Ui.All<gridx>(f).First();
        }

        /// <summary>The names in the participants grid (empty while it is hidden).</summary>
        static string[] Participantes(Form f)
        {
            gridx g = Grid(f);
            // Visibility is judged on the grid's grandparent, the panel that shows or hides it, so
            // rows of a hidden grid are never counted.
            return g.Parent.Parent.Visible ? g.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value).ToArray() : new string[0];
        }

        static string[] Textos(Control f)
        {
            return Ui.All<Label>(f).Select(l => l.Text).ToArray();
        }

        /// <summary>
        /// Runs the setup on the new database, makes Ana Silva (process 101) the current member with
        /// Adicionar, then runs the steps; opening a booking then selects its first participant.
        /// </summary>
        static void WithAna(Action setup, params Ui.Step[] steps)
        {
            // The two fixed steps go before the caller's steps, so the caller's first step starts
            // with the member already chosen.
            Ui.Main(new[]
            {
                Ui.On<frmMain>(f =>
                {
                    if (setup != null) setup();
                    Ui.Click(f, "Adicionar");
                }),
                Ui.Typed(MioResources.Processo, "101")
            }.Concat(steps).ToArray());
        }

        /// <summary>
        /// These shared steps answer the success message and type process 104 when a member is
        /// asked for.
        /// </summary>
        static readonly Ui.Step Sucesso = Ui.Msg("OK", MioResources.OperacaoEfectuadaComSucesso);

        static readonly Ui.Step EscolheEva = Ui.Typed(MioResources.Processo, "104");

        [Fact]
        public void JuntarAsksForTheMemberAndEnrolsThemInTheOpenSession()
        {
            WithAna(null,
                Ui.On<frmMain>(f =>
                {
                    // With a member already current, Juntar still asks for a process number, and
                    // 104 is typed.
                    Ui.Tap(Ui.Tile(f, "Futsal Amigos"));
                    Assert.Equal("Ana Silva", frmMain.Utilizador.Nome);
                    Ui.Click(f, "Juntar");
                }),
                EscolheEva,
                Ui.On<frmJuntar>(j => Ui.Click(j, MioResources.Confirmar)),
                Sucesso,
                Ui.On<frmMain>(f =>
                {
                    // The joined member appears in the grid and gets Estado 0 in this week's
                    // session only.
                    Assert.Equal(new[] { "Ana Silva", "Bruno Costa", "Eva Rocha" }, Participantes(f));
                    Assert.Equal(new long[] { 0, -1, -1, -1 }, Lugares(Futsal, Eva));
                    // A second Juntar brings up SeleccionarManual, and cancelling it adds nothing.
                    Ui.Click(f, "Juntar");
                }),
                Ui.On<SeleccionarManual>(m => Ui.Click(m, MioResources.Cancel)),
                Ui.On<frmMain>(f =>
                {
                    // Nine payments in all: two members across four sessions, plus the one added.
                    Assert.Equal(9L, Ui.Db("SELECT COUNT(*) FROM GestaoEspacoPagamento WHERE refGestaoEspacoHorario IN (SELECT ID FROM GestaoEspacoHorario WHERE refHorarioBase=@p0)", Futsal));
                    f.Close();
                }));
        }

        [Fact]
        public void JuntarMensalidadeChargesTheChosenProductFromTheStartToTheEndDate()
        {
            WithAna(null,
                Ui.On<frmMain>(f =>
                {
                    Ui.Tap(Ui.Tile(f, "Treino Escola"));
                    Ui.Click(f, "Juntar");
                }),
                EscolheEva,
                Ui.On<frmJuntarMensalidade>(j =>
                {
                    // The range Monday+9 to Monday+16 covers the Wednesdays at +9 and +16, which
                    // are Treino's weeks 1 and 2.
                    Ui.Field<CDateTime>(j, "_datai").Value = Ui.Monday.AddDays(9);
                    Ui.Field<CDateTime>(j, "_dataf").Value = Ui.Monday.AddDays(16);
                    CComboBox cb = Ui.Field<CComboBox>(j, "cb");
                    // The combo box's items are products, and the test picks the second one.
                    Assert.Equal(new[] { "Mensalidade futsal", "Mensalidade natação" }, cb.Items.Cast<Produto>().Select(p => p.Descricao));
                    cb.SelectedIndex = 1;
                    Ui.Click(j, MioResources.Confirmar);
                }),
                Sucesso,
                Ui.On<frmMain>(f =>
                {
                    Assert.Equal(new long[] { -1, 0, 0, -1 }, Lugares(Treino, Eva));
                    // Both new payments carry the chosen product, stored as refProduto 3.
                    Assert.Equal(2L, Ui.Db("SELECT COUNT(*) FROM GestaoEspacoPagamento WHERE refUtilizador=@p0 AND refProduto=3", Eva));
                    f.Close();
                }));
        }

        [Fact]
        public void JuntarHorarioRunsFromTodayToTheEndOfTheBookingAndRefusesAnEndBeforeTheStart()
        {
            // The setup gives the member Estado 2 in every Futsal session except week 0, so
            // joining again has three weeks to restore.
            WithAna(() => Ui.Db("UPDATE GestaoEspacoPagamento SET Estado=2 WHERE refUtilizador=@p0 AND refGestaoEspacoHorario<>@p1", Ana, Sessao(Futsal, 0)),
                Ui.On<frmMain>(f =>
                {
                    Ui.Tap(Ui.Tile(f, "Futsal Amigos"));
                    Ui.Click(f, "Juntar");
                }),
                Ui.Typed(MioResources.Processo, "101"),
                Ui.On<frmJuntar>(j =>
                {
                    Ui.Click(j, MioResources.Horario);
                    // The Horario choice fills the start with today and the end with the booking's
                    // last session date, Monday+22.
                    Assert.Equal(new[] { DateTime.Today, Ui.Monday.AddDays(22) },
                        new[] { Ui.Field<CDateTime>(j, "_datai").Value.Date, Ui.Field<CDateTime>(j, "_dataf").Value.Date });
                    // An end date before the start is refused, the dialog stays open and the
                    // places are unchanged.
                    Ui.Field<CDateTime>(j, "_dataf").Value = DateTime.Today.AddDays(-1);
                    Ui.Click(j, MioResources.Confirmar);
                }),
                Ui.Msg("OK", "A data de início não pode ser superior à data de fim."),
                Ui.On<frmJuntar>(j =>
                {
                    Assert.Equal(new long[] { 0, 2, 2, 2 }, Lugares(Futsal, Ana));
                    // Choosing Horario again refills both dates before the confirmation, which
                    // then restores all four weeks to 0.
                    Ui.Click(j, MioResources.Horario);
                    Ui.Click(j, MioResources.Confirmar);
                }),
                Sucesso,
                Ui.On<frmMain>(f =>
                {
                    Assert.Equal(new long[] { 0, 0, 0, 0 }, Lugares(Futsal, Ana));
                    f.Close();
                }));
        }

        [Fact]
        public void SusterShowsTheSessionAndAnularHojeCancelsIt()
        {
            WithAna(null,
                Ui.On<frmMain>(f =>
                {
                    Ui.Tap(Ui.Tile(f, "Futsal Amigos"));
                    Ui.Click(f, "Suster");
                }),
                Ui.On<frmSuster>(s =>
                {
                    // Subset ignores any other labels; each expected text only has to appear among
                    // them.
                    Assert.Subset(Textos(s).ToHashSet(), new[] { "Futsal Amigos", "4", Ui.Monday.AddDays(1).ToString("dd-MM-yyyy") }.ToHashSet());
                    Assert.Equal(new[] { "Cancelar", "Anular hoje", "Anular seguintes", "Suspender hoje", "Suspender seguintes" },
                        Ui.All<Button>(s).Select(b => b.Text));
                    // Anular hoje sets this session's Estado to 3 and the places in it to 2, while
                    // later weeks keep 0.
                    Ui.Click(s, "Anular hoje");
                }),
                Sucesso,
                Ui.On<frmMain>(f =>
                {
                    Assert.Equal(3L, Estado(Sessao(Futsal, 0)));
                    Assert.Equal(new long[] { 2, 0, 0, 0 }, Lugares(Futsal, Bruno));
                    Assert.DoesNotContain(Ui.Tiles(f), t => t.GestaoEspacoHorario.Nome == "Futsal Amigos");
                    f.Close();
                }));
        }

        [Fact]
        public void SusterSuspendsTheMonthlyMembersPaymentOrTheWholeSessionAndCancelsTheFollowing()
        {
            WithAna(null,
                Ui.On<frmMain>(f =>
                {
                    // This opens next week's Treino session, week 1, whose first participant
                    // becomes the current user.
                    NextWeek(f);
                    Ui.Tap(Ui.Tile(f, "Treino Escola"));
                    Ui.Click(f, "Suster");
                }),
                Ui.On<frmSuster>(s =>
                {
                    Assert.Contains("3", Textos(s));
                    // The monthly booking offers no Anular actions.
                    Assert.DoesNotContain(Ui.All<Button>(s), b => b.Text.StartsWith("Anular"));
                    Ui.Click(s, "Suspender seguintes");
                }),
                Sucesso,
                Ui.On<frmMain>(f =>
                {
                    // Suspender seguintes gives the current participant Estado 1 from week 1 on.
                    // The other participant is unchanged and remains the only row in the grid.
                    Assert.Equal(new long[] { 0, 1, 1, 1 }, Lugares(Treino, Carla));
                    Assert.Equal(new long[] { 0, 0, 0, 0 }, Lugares(Treino, Duarte));
                    Assert.Equal(new[] { "Duarte Mendes" }, Participantes(f));
                    Ui.Tap(Ui.Tile(f, "Futsal Amigos"));
                    Ui.Click(f, "Suster");
                }),
                Ui.On<frmSuster>(s => Ui.Click(s, "Suspender hoje")),
                Sucesso,
                Ui.On<frmMain>(f =>
                {
                    // Suspender hoje on Futsal's week-1 session sets both members' week-1 places
                    // to 1 and the session to GestaoLivre, which empties the grid.
                    Assert.Equal(new long[] { 0, 1, 0, 0 }, Lugares(Futsal, Ana));
                    Assert.Equal(new long[] { 0, 1, 0, 0 }, Lugares(Futsal, Bruno));
                    Assert.Equal((long)GestaoEspacoEstados.GestaoLivre, Estado(Sessao(Futsal, 1)));
                    Assert.Empty(Participantes(f));
                    Ui.Click(f, "Suster");
                }),
                Ui.On<frmSuster>(s => Ui.Click(s, "Anular seguintes")),
                Sucesso,
                Ui.On<frmMain>(f =>
                {
                    // Anular seguintes from week 1 leaves week 0 at 2 and sets weeks 1 to 3 to 3.
                    Assert.Equal(new long[] { 2, 3, 3, 3 }, Enumerable.Range(0, 4).Select(w => Estado(Sessao(Futsal, w))));
                    f.Close();
                }));
        }

        [Fact]
        public void SusterRefusesAPaidSessionAndStaysOpenWhenAnActionFails()
        {
            // The setup gives every payment of Futsal's week-0 session a document line.
            WithAna(() => Ui.Db("UPDATE GestaoEspacoPagamento SET refDocumentolinha=1 WHERE refGestaoEspacoHorario=@p0", Sessao(Futsal, 0)),
                Ui.On<frmMain>(f =>
                {
                    Ui.Tap(Ui.Tile(f, "Futsal Amigos"));
                    Ui.Click(f, "Suster");
                }),
                Ui.On<frmSuster>(s =>
                {
                    // Every action is tried in turn with no message step between them. None of
                    // them changes the places or the session's Estado.
                    foreach (string acao in new[] { "Anular hoje", "Anular seguintes", "Suspender hoje", "Suspender seguintes" })
                        Ui.Click(s, acao);
                    Assert.Equal(new long[] { 0, 0, 0, 0 }, Lugares(Futsal, Ana));
                    Assert.Equal(2L, Estado(Sessao(Futsal, 0)));
                    Ui.Click(s, "Cancelar");
                }),
                Ui.On<frmMain>(f =>
                {
                    // The trigger aborts every payment update, so the next action fails in the
                    // database.
                    Ui.Db("CREATE TRIGGER falha BEFORE UPDATE ON GestaoEspacoPagamento BEGIN SELECT RAISE(ABORT, 'bloqueado'); END");
                    Ui.Tap(Ui.Tile(f, "Treino Escola"));
                    Ui.Click(f, "Suster");
                }),
                Ui.On<frmSuster>(s => Ui.Click(s, "Suspender hoje")),
                Ui.Msg("OK", MioResources.Nao_foi_possivel_resgistar_a_operacao),
                Ui.On<frmSuster>(s =>
                {
                    // After the failure message the dialog is still open and no place changed.
                    Assert.Equal(new long[] { 0, 0, 0, 0 }, Lugares(Treino, Carla));
                    Ui.Click(s, "Cancelar");
                }),
                Ui.On<frmMain>(f => f.Close()));
        }

        [Fact]
        public void RegistarRecordsTheMembersEntryAndTheGridMarksIt()
        {
            WithAna(null,
                Ui.On<frmMain>(f =>
                {
                    Ui.Tap(Ui.Tile(f, "Futsal Amigos"));
                    Ui.Click(f, "Registar");
                    // Cell 0 of each row holds the payment. Only the current member's row is
                    // marked registered.
                    Assert.Equal(new[] { true, false }, Grid(f).Rows.Cast<DataGridViewRow>().Select(r => ((GestaoEspacoPagamento)r.Cells[0].Value).IsRegistado));
                    // Exactly one entry exists today for that session and member.
                    Assert.Equal(1L, Ui.Db("SELECT COUNT(*) FROM GestaoEspacoRegisto WHERE refGestaoEspacoHorario=@p0 AND refUtilizador=@p1 AND date(UPD)=date('now','localtime')",
                        Sessao(Futsal, 0), Ana));
                    f.Close();
                }));
        }

        [Fact]
        public void ListaShowsTheFacilitysLast100EntriesNewestFirst()
        {
            // The setup inserts 100 entries for Treino's first session, one minute apart, plus one
            // far-future entry for base 3's first session.
            WithAna(() => Ui.Db("WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 100) " +
                    "INSERT INTO GestaoEspacoRegisto (refGestaoEspacoHorario, refUtilizador, UPD) SELECT @p0, 2, datetime('2020-01-01', '+' || i || ' minutes') FROM n " +
                    "UNION ALL SELECT @p1, 1, '2030-01-01 00:00:00'", Sessao(Treino, 0), Sessao(3, 0)),
                Ui.On<frmMain>(f =>
                {
                    Ui.Tap(Ui.Tile(f, "Futsal Amigos"));
                    Ui.Click(f, "Registar");
                    // After registering the current member, the second row is selected and
                    // registered too, and then Lista is opened from the default bar.
                    Grid(f).SelectedRowIndex = 1;
                    Ui.Click(f, "Registar");
                    Ui.Click(f, "Voltar");
                    Ui.Click(f, "Lista");
                }),
                Ui.On<ListarAcessos>(l =>
                {
                    DataGridViewRow[] rows = Grid(l).Rows.Cast<DataGridViewRow>().ToArray();
                    // The list stops at 100 rows from 102 matching entries, newest first: the two
                    // new ones, then the latest old one at 100 minutes, 01:40. The far-future
                    // base-3 entry is not among them.
                    Assert.Equal(100, rows.Length);
                    Assert.Equal(new[] { "Bruno Costa Futsal Amigos", "Ana Silva Futsal Amigos", "Bruno Costa Treino Escola" },
                        rows.Take(3).Select(r => r.Cells[2].Value + " " + r.Cells[3].Value));
                    Assert.Equal(DateTime.Today, ((DateTime)rows[0].Cells[1].Value).Date);
                    Assert.Equal(new DateTime(2020, 1, 1, 1, 40, 0), rows[2].Cells[1].Value);
                    Ui.Click(l, MioResources.Fechar);
                }),
                Ui.On<frmMain>(f => f.Close()));
        }

        /// <summary>Options, "Cancelar horários do dia" for the Pavilhão on that day, then the answer to the question.</summary>
        static Ui.Step[] CancelaDia(DateTime dia, string resposta)
        {
            // The three steps are returned as an array so tests can chain several runs with
            // Concat.
            return new[]
            {
                Ui.On<frmOpcoes>(o => Ui.Click(o, MioResources.CancelaHorarariosDia)),
                Ui.On<frmCancelaHorariosDia>(d =>
                {
                    CComboBox local = Ui.All<CComboBox>(d).First();
                    // The facility is picked by its button text, and FindIndex gives -1 if it is
                    // absent.
                    local.SelectedIndex = local.Items.Cast<GestaoEspaco>().ToList().FindIndex(g => g.TextoBotao == "Pavilhão");
                    Ui.All<CDateTime>(d).First().Value = dia;
                    Ui.Click(d, "Ok");
                }),
                Ui.Msg(resposta, "Deseja cancelar o horário do dia seleccionado?")
            };
        }

        [Fact]
        public void CancelaHorariosDiaCancelsTheSessionsOfTheDayThatMayBeCancelled()
        {
            Ui.Main(new[]
            {
                Ui.On<frmMain>(f =>
                {
                    // This moves Treino's week-1 session to yesterday from 10:00 to 12:00, before
                    // the options are opened.
                    DateTime ontem = DateTime.Today.AddDays(-1);
                    Ui.Db("UPDATE GestaoEspacoHorario SET Data=@p0, HoraI=@p1, Horaf=@p2 WHERE ID=@p3", ontem, ontem.AddHours(10), ontem.AddHours(12), Sessao(Treino, 1));
                    Ui.Click(f, "Opções");
                })
            }.Concat(CancelaDia(Ui.Monday.AddDays(8), "Não"))
            .Concat(new[] { Ui.On<frmOpcoes>(o => Assert.Equal(2L, Estado(Sessao(Futsal, 1)))) })
            .Concat(CancelaDia(Ui.Monday.AddDays(8), "Sim"))
            .Concat(CancelaDia(Ui.Monday.AddDays(10), "Sim"))
            .Concat(CancelaDia(DateTime.Today.AddDays(-1), "Sim"))
            .Concat(new[]
            {
                Ui.On<frmOpcoes>(o =>
                {
                    // Only Futsal's week-1 session reads 3 and its places become 2. Treino keeps 2
                    // in every week, including the session moved to yesterday, and the
                    // cancellation on Monday+10 found nothing to change.
                    Assert.Equal(new long[] { 2, 3, 2, 2 }, Enumerable.Range(0, 4).Select(w => Estado(Sessao(Futsal, w))));
                    Assert.Equal(new long[] { 0, 2, 0, 0 }, Lugares(Futsal, Bruno));
                    Assert.Equal(new long[] { 2, 2, 2, 2 }, Enumerable.Range(0, 4).Select(w => Estado(Sessao(Treino, w))));
                    Ui.Click(o, MioResources.Fechar);
                }),
                Ui.On<frmMain>(f => f.Close())
            }).ToArray());
        }
    }
}
