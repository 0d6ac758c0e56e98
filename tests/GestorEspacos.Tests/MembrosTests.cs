using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Business.Produtos;
using QuabeLor.Forms.NewForms.CommonControls;
using QuabeLor.Sige3.Business;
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
            foreach (string name in new[] { "utilizador", "gestaoEspacoHorario" })
                typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        const long Ana = 1, Bruno = 2, Carla = 3, Duarte = 4, Futsal = 1, Treino = 2;

        static DateTime Monday { get { return DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7)); } }

        static long Sessao(long baseId, int semana)
        {
            return (long)Db("SELECT ID FROM GestaoEspacoHorario WHERE refHorarioBase=@p0 ORDER BY Data LIMIT 1 OFFSET @p1", baseId, semana);
        }

        static object Db(string sql, params object[] args)
        {
            return Sige3AppBase.Database.Scalar(sql, args);
        }

        /// <summary>The Estado of the member's place in each session of the booking, week by week (-1: none).</summary>
        static long[] Lugares(long baseId, long ut)
        {
            return Enumerable.Range(0, 4).Select(w => Convert.ToInt64(Db("SELECT IFNULL(MIN(Estado),-1) FROM GestaoEspacoPagamento WHERE refGestaoEspacoHorario=@p0 AND refUtilizador=@p1",
                Sessao(baseId, w), ut))).ToArray();
        }

        static long Estado(long sessao)
        {
            return (long)Db("SELECT Estado FROM GestaoEspacoHorario WHERE ID=@p0", sessao);
        }

        static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        /// <summary>Clicks the booking's tile in the week shown, as a press on it does.</summary>
        static void Tile(Form f, string nome)
        {
            ucGestaoEspacosItem tile = Ui.All<ucGestaoEspacosItem>(f).First(t => t.Visible && t.GestaoEspacoHorario.Nome == nome);
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tile, new object[] { EventArgs.Empty });
        }

        static void NextWeek(Form f)
        {
            Field<Button>(Ui.All<PanelNormal>(f).First(p => p.Visible), "botPageNext").PerformClick();
        }

        static gridx Grid(Control f)
        {
            return Ui.All<gridx>(f).First();
        }

        /// <summary>The names in the participants grid (empty while it is hidden).</summary>
        static string[] Participantes(Form f)
        {
            gridx g = Grid(f);
            return g.Parent.Parent.Visible ? g.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value).ToArray() : new string[0];
        }

        static string[] Textos(Control f)
        {
            return Ui.All<Label>(f).Select(l => l.Text).ToArray();
        }

        /// <summary>
        /// A step on the form of type T once it is the last visible form (every dialog it opened
        /// has closed and the code after it has run), and for the main window once it is active.
        /// </summary>
        static Ui.Step Top<T>(Action<T> act) where T : Form
        {
            return new Ui.Step { Form = new Topo(typeof(T)), Act = f => act((T)f) };
        }

        /// <summary>The framework's MsgBox (a plain Form): checks its text, then presses the button.</summary>
        static Ui.Step Msg(string button, string text)
        {
            return new Ui.Step
            {
                Form = new Topo(typeof(Form)),
                Act = f =>
                {
                    Assert.Contains(text, Textos(f));
                    Ui.Click(f, button);
                }
            };
        }

        class Topo : TypeDelegator
        {
            public Topo(Type t) : base(t) { }

            public override bool IsInstanceOfType(object o)
            {
                bool tipo = typeImpl == typeof(Form) ? o.GetType() == typeof(Form) : typeImpl.IsInstanceOfType(o);
                return tipo && o == Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible) && (!(o is frmMain) || frmMain.Active);
            }
        }

        /// <summary>
        /// Runs the setup on the new database, makes Ana Silva (process 101) the current member with
        /// Adicionar, then runs the steps; opening a booking then selects its first participant.
        /// </summary>
        static void Main(Action setup, params Ui.Step[] steps)
        {
            Ui.Main(new[]
            {
                Top<frmMain>(f =>
                {
                    if (setup != null) setup();
                    Ui.Click(f, "Adicionar");
                }),
                Top<SeleccionarManual>(s =>
                {
                    Ui.All<RadioButton>(s).First(r => r.Text == MioResources.Processo).Checked = true;
                    foreach (char c in "101") Ui.Click(s, c.ToString());
                    Ui.Click(s, MioResources.Ok);
                })
            }.Concat(steps).ToArray());
        }

        static readonly Ui.Step Sucesso = Msg("OK", MioResources.OperacaoEfectuadaComSucesso);

        [Fact]
        public void JuntarHojeEnrolsTheMemberInTheOpenSession()
        {
            Main(() => Db("UPDATE GestaoEspacoPagamento SET Estado=1 WHERE refGestaoEspacoHorario=@p0", Sessao(Futsal, 0)),
                Top<frmMain>(f =>
                {
                    Tile(f, "Futsal Amigos");
                    Assert.Empty(Participantes(f));
                    Ui.Click(f, "Juntar");
                }),
                Top<frmJuntar>(j => Ui.Click(j, MioResources.Confirmar)),
                Sucesso,
                Top<frmMain>(f =>
                {
                    Assert.Equal(new[] { "Ana Silva" }, Participantes(f));
                    Assert.Equal(new long[] { 0, 0, 0, 0 }, Lugares(Futsal, Ana));
                    Assert.Equal(1L, Db("SELECT COUNT(*) FROM GestaoEspacoPagamento WHERE refGestaoEspacoHorario=@p0 AND Estado=0", Sessao(Futsal, 0)));
                    f.Close();
                }));
        }

        [Fact]
        public void JuntarMensalidadeChargesTheChosenProductFromTheStartToTheEndDate()
        {
            Main(() => Db("UPDATE GestaoEspacoPagamento SET Estado=2 WHERE refUtilizador=@p0 AND refGestaoEspacoHorario<>@p1", Carla, Sessao(Treino, 0)),
                Top<frmMain>(f =>
                {
                    Tile(f, "Treino Escola");
                    Assert.Equal("Carla Mendes", frmMain.Utilizador.Nome);
                    Ui.Click(f, "Juntar");
                }),
                Top<frmJuntarMensalidade>(j =>
                {
                    Field<CDateTime>(j, "_datai").Value = Monday.AddDays(9);
                    Field<CDateTime>(j, "_dataf").Value = Monday.AddDays(16);
                    CComboBox cb = Field<CComboBox>(j, "cb");
                    Assert.Equal(new[] { "Mensalidade futsal", "Mensalidade natação" }, cb.Items.Cast<Produto>().Select(p => p.Descricao));
                    cb.SelectedIndex = 1;
                    Ui.Click(j, MioResources.Confirmar);
                }),
                Sucesso,
                Top<frmMain>(f =>
                {
                    Assert.Equal(new long[] { 0, 0, 0, 2 }, Lugares(Treino, Carla));
                    Assert.Equal(2L, Db("SELECT COUNT(*) FROM GestaoEspacoPagamento WHERE refUtilizador=@p0 AND Estado=0 AND refProduto=3", Carla));
                    f.Close();
                }));
        }

        [Fact]
        public void JuntarHorarioRunsFromTodayToTheEndOfTheBookingAndRefusesAnEndBeforeTheStart()
        {
            Main(() => Db("UPDATE GestaoEspacoPagamento SET Estado=2 WHERE refUtilizador=@p0 AND refGestaoEspacoHorario<>@p1", Ana, Sessao(Futsal, 0)),
                Top<frmMain>(f =>
                {
                    Tile(f, "Futsal Amigos");
                    Ui.Click(f, "Juntar");
                }),
                Top<frmJuntar>(j =>
                {
                    Ui.Click(j, MioResources.Horario);
                    Assert.Equal(new[] { DateTime.Today, Monday.AddDays(22) },
                        new[] { Field<CDateTime>(j, "_datai").Value.Date, Field<CDateTime>(j, "_dataf").Value.Date });
                    Field<CDateTime>(j, "_dataf").Value = DateTime.Today.AddDays(-1);
                    Ui.Click(j, MioResources.Confirmar);
                }),
                Msg("OK", "A data de início não pode ser superior à data de fim."),
                Top<frmJuntar>(j =>
                {
                    Assert.Equal(new long[] { 0, 2, 2, 2 }, Lugares(Futsal, Ana));
                    Ui.Click(j, MioResources.Horario);
                    Ui.Click(j, MioResources.Confirmar);
                }),
                Sucesso,
                Top<frmMain>(f =>
                {
                    Assert.Equal(new long[] { 0, 0, 0, 0 }, Lugares(Futsal, Ana));
                    f.Close();
                }));
        }

        [Fact]
        public void SusterShowsTheSessionAndAnularHojeCancelsIt()
        {
            Main(null,
                Top<frmMain>(f =>
                {
                    Tile(f, "Futsal Amigos");
                    Ui.Click(f, "Suster");
                }),
                Top<frmSuster>(s =>
                {
                    Assert.Subset(Textos(s).ToHashSet(), new[] { "Futsal Amigos", "4", Monday.AddDays(1).ToString("dd-MM-yyyy") }.ToHashSet());
                    Assert.Equal(new[] { "Cancelar", "Anular hoje", "Anular seguintes", "Suspender hoje", "Suspender seguintes" },
                        Ui.All<Button>(s).Select(b => b.Text));
                    Ui.Click(s, "Anular hoje");
                }),
                Sucesso,
                Top<frmMain>(f =>
                {
                    Assert.Equal(3L, Estado(Sessao(Futsal, 0)));
                    Assert.Equal(new long[] { 2, 0, 0, 0 }, Lugares(Futsal, Bruno));
                    Assert.DoesNotContain(Ui.All<ucGestaoEspacosItem>(f), t => t.Visible && t.GestaoEspacoHorario.Nome == "Futsal Amigos");
                    f.Close();
                }));
        }

        [Fact]
        public void SusterSuspendsTheMonthlyMembersPaymentOrTheWholeSessionAndCancelsTheFollowing()
        {
            Main(null,
                Top<frmMain>(f =>
                {
                    NextWeek(f);
                    Tile(f, "Treino Escola");
                    Ui.Click(f, "Suster");
                }),
                Top<frmSuster>(s =>
                {
                    Assert.Contains("3", Textos(s));
                    Assert.DoesNotContain(Ui.All<Button>(s), b => b.Text.StartsWith("Anular"));
                    Ui.Click(s, "Suspender seguintes");
                }),
                Sucesso,
                Top<frmMain>(f =>
                {
                    Assert.Equal(new long[] { 0, 1, 1, 1 }, Lugares(Treino, Carla));
                    Assert.Equal(new long[] { 0, 0, 0, 0 }, Lugares(Treino, Duarte));
                    Assert.Equal(new[] { "Duarte Mendes" }, Participantes(f));
                    Tile(f, "Futsal Amigos");
                    Ui.Click(f, "Suster");
                }),
                Top<frmSuster>(s => Ui.Click(s, "Suspender hoje")),
                Sucesso,
                Top<frmMain>(f =>
                {
                    Assert.Equal(new long[] { 0, 1, 0, 0 }, Lugares(Futsal, Ana));
                    Assert.Equal(new long[] { 0, 1, 0, 0 }, Lugares(Futsal, Bruno));
                    Assert.Equal((long)GestaoEspacoEstados.GestaoLivre, Estado(Sessao(Futsal, 1)));
                    Assert.Empty(Participantes(f));
                    Ui.Click(f, "Suster");
                }),
                Top<frmSuster>(s => Ui.Click(s, "Anular seguintes")),
                Sucesso,
                Top<frmMain>(f =>
                {
                    Assert.Equal(new long[] { 2, 3, 3, 3 }, Enumerable.Range(0, 4).Select(w => Estado(Sessao(Futsal, w))));
                    f.Close();
                }));
        }

        [Fact]
        public void SusterRefusesAPaidSessionAndStaysOpenWhenAnActionFails()
        {
            Main(() => Db("UPDATE GestaoEspacoPagamento SET refDocumentolinha=1 WHERE refGestaoEspacoHorario=@p0", Sessao(Futsal, 0)),
                Top<frmMain>(f =>
                {
                    Tile(f, "Futsal Amigos");
                    Ui.Click(f, "Suster");
                }),
                Top<frmSuster>(s =>
                {
                    foreach (string acao in new[] { "Anular hoje", "Anular seguintes", "Suspender hoje", "Suspender seguintes" })
                    {
                        Ui.Click(s, acao);
                        Assert.False(Ui.All<Button>(s).First(b => b.Text == acao).Enabled);
                    }
                    Assert.Equal(new long[] { 0, 0, 0, 0 }, Lugares(Futsal, Ana));
                    Assert.Equal(2L, Estado(Sessao(Futsal, 0)));
                    Ui.Click(s, "Cancelar");
                }),
                Top<frmMain>(f =>
                {
                    Db("CREATE TRIGGER falha BEFORE UPDATE ON GestaoEspacoPagamento BEGIN SELECT RAISE(ABORT, 'bloqueado'); END");
                    Tile(f, "Treino Escola");
                    Ui.Click(f, "Suster");
                }),
                Top<frmSuster>(s => Ui.Click(s, "Suspender hoje")),
                Msg("OK", MioResources.Nao_foi_possivel_resgistar_a_operacao),
                Top<frmSuster>(s =>
                {
                    Assert.Equal(new long[] { 0, 0, 0, 0 }, Lugares(Treino, Carla));
                    Ui.Click(s, "Cancelar");
                }),
                Top<frmMain>(f => f.Close()));
        }

        [Fact]
        public void RegistarRecordsTheMembersEntryAndTheGridMarksIt()
        {
            Main(null,
                Top<frmMain>(f =>
                {
                    Tile(f, "Futsal Amigos");
                    object antes = Grid(f)[3, 0].Value;
                    Ui.Click(f, "Registar");
                    Assert.NotSame(antes, Grid(f)[3, 0].Value);
                    Assert.Equal(new[] { true, false }, Grid(f).Rows.Cast<DataGridViewRow>().Select(r => ((GestaoEspacoPagamento)r.Cells[0].Value).IsRegistado));
                    Assert.Equal(1L, Db("SELECT COUNT(*) FROM GestaoEspacoRegisto WHERE refGestaoEspacoHorario=@p0 AND refUtilizador=@p1 AND date(UPD)=date('now','localtime')",
                        Sessao(Futsal, 0), Ana));
                    f.Close();
                }));
        }

        [Fact]
        public void ListaShowsTheFacilitysLast100EntriesNewestFirst()
        {
            Main(() => Db("WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 100) " +
                    "INSERT INTO GestaoEspacoRegisto (refGestaoEspacoHorario, refUtilizador, UPD) SELECT @p0, 2, datetime('2020-01-01', '+' || i || ' minutes') FROM n " +
                    "UNION ALL SELECT @p1, 1, '2030-01-01 00:00:00'", Sessao(Treino, 0), Sessao(3, 0)),
                Top<frmMain>(f =>
                {
                    Tile(f, "Futsal Amigos");
                    Ui.Click(f, "Registar");
                    Grid(f).SelectedRowIndex = 1;
                    Ui.Click(f, "Registar");
                    Ui.Click(f, "Voltar");
                    Ui.Click(f, "Lista");
                }),
                Top<ListarAcessos>(l =>
                {
                    DataGridViewRow[] rows = Grid(l).Rows.Cast<DataGridViewRow>().ToArray();
                    Assert.Equal(100, rows.Length);
                    Assert.Equal(new[] { "Bruno Costa Futsal Amigos", "Ana Silva Futsal Amigos", "Bruno Costa Treino Escola" },
                        rows.Take(3).Select(r => r.Cells[2].Value + " " + r.Cells[3].Value));
                    Assert.Equal(DateTime.Today, ((DateTime)rows[0].Cells[1].Value).Date);
                    Assert.Equal(new DateTime(2020, 1, 1, 1, 40, 0), rows[2].Cells[1].Value);
                    Ui.Click(l, MioResources.Fechar);
                }),
                Top<frmMain>(f => f.Close()));
        }

        /// <summary>Options, "Cancelar horários do dia" for the Pavilhão on that day, then the answer to the question.</summary>
        static Ui.Step[] CancelaDia(DateTime dia, string resposta)
        {
            return new[]
            {
                Top<frmOpcoes>(o => Ui.Click(o, MioResources.CancelaHorarariosDia)),
                Top<frmCancelaHorariosDia>(d =>
                {
                    CComboBox local = Ui.All<CComboBox>(d).First();
                    local.SelectedIndex = local.Items.Cast<GestaoEspaco>().ToList().FindIndex(g => g.TextoBotao == "Pavilhão");
                    Ui.All<CDateTime>(d).First().Value = dia;
                    Ui.Click(d, "Ok");
                }),
                Msg(resposta, "Deseja cancelar o horário do dia seleccionado?")
            };
        }

        [Fact]
        public void CancelaHorariosDiaCancelsTheSessionsOfTheDayThatMayBeCancelled()
        {
            Ui.Main(new[]
            {
                Top<frmMain>(f =>
                {
                    DateTime ontem = DateTime.Today.AddDays(-1);
                    Db("UPDATE GestaoEspacoHorario SET Data=@p0, HoraI=@p1, Horaf=@p2 WHERE ID=@p3", ontem, ontem.AddHours(10), ontem.AddHours(12), Sessao(Treino, 1));
                    Ui.Click(f, "Opções");
                })
            }.Concat(CancelaDia(Monday.AddDays(8), "Não"))
            .Concat(new[] { Top<frmOpcoes>(o => Assert.Equal(2L, Estado(Sessao(Futsal, 1)))) })
            .Concat(CancelaDia(Monday.AddDays(8), "Sim"))
            .Concat(CancelaDia(Monday.AddDays(10), "Sim"))
            .Concat(CancelaDia(DateTime.Today.AddDays(-1), "Sim"))
            .Concat(new[]
            {
                Top<frmOpcoes>(o =>
                {
                    Assert.Equal(new long[] { 2, 3, 2, 2 }, Enumerable.Range(0, 4).Select(w => Estado(Sessao(Futsal, w))));
                    Assert.Equal(new long[] { 0, 2, 0, 0 }, Lugares(Futsal, Bruno));
                    Assert.Equal(new long[] { 2, 2, 2, 2 }, Enumerable.Range(0, 4).Select(w => Estado(Sessao(Treino, w))));
                    Ui.Click(o, MioResources.Fechar);
                }),
                Top<frmMain>(f => f.Close())
            }).ToArray());
        }
    }
}
