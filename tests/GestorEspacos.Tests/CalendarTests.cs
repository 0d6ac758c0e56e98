using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QuabeLor.Business.ControloAcessos;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Forms.Common;
using QuabeLor.Forms.SIGE3;
using QuabeLor.Sige3.Business;
using QuabeLor.Sige3.GestorEspacos;
using QuabeLor.Sige3.GestorEspacos.Panels.Opcoes;
using QuabeLor.Sige3.GestorEspacos.Panels.Pages;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using Xunit;

namespace GestorEspacos.Tests
{
    /// <summary>Issue 3: browse, create, open and change bookings from the main window.</summary>
    public class CalendarTests
    {
        static DateTime Monday { get { return DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7)); } }

        static int busy;
        static Exception late;

        /// <summary>Ui.Main, failing also when a waiting main-window step failed.</summary>
        static void Main(params Ui.Step[] steps)
        {
            late = null;
            try { Ui.Main(steps); }
            finally { if (late != null) throw new Exception("UI step failed", late); }
        }

        /// <summary>
        /// A step on the main window that runs only once the main window's earlier action has
        /// returned (its dialogs closed and the main window refreshed after them).
        /// </summary>
        static Ui.Step OnMain(Action<frmMain> act)
        {
            return Ui.On<frmMain>(f => WhenIdle(f, act));
        }

        static void WhenIdle(frmMain f, Action<frmMain> act)
        {
            if (busy > 0)
            {
                f.BeginInvoke((Action)(() => WhenIdle(f, act)));
                return;
            }
            busy++;
            try { act(f); }
            catch (Exception ex)
            {
                late = late ?? ex;
                foreach (Form o in Application.OpenForms.Cast<Form>().Reverse().ToList()) o.Close();
            }
            finally { busy--; }
        }

        static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (f != null) return (T)f.GetValue(o);
            }
            PropertyInfo p = o.GetType().GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance);
            return (T)p.GetValue(o);
        }

        /// <summary>A press at (x, y) of the control, as the mouse gives it.</summary>
        static void Tap(Control c, int x, int y)
        {
            BindingFlags any = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(Control).GetMethod("OnMouseDown", any).Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
            typeof(Control).GetMethod("OnClick", any).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>Presses the middle of a day column (week) or sub-space column (day) at the hour.</summary>
        static void TapCell(Control page, int column, int hour)
        {
            int largura = Field<int>(page, "largura"), linha = Field<int>(page, "LinhaHeight");
            Tap(page, 35 + column * largura + largura / 2, (hour - 8 + 1) * linha + linha / 2);
        }

        static T Visible<T>(Control f) where T : Control
        {
            return Ui.All<T>(f).First(c => c.Visible);
        }

        static List<ucGestaoEspacosItem> Tiles(Control f)
        {
            return Ui.All<ucGestaoEspacosItem>(f).Where(t => t.Visible).ToList();
        }

        static ucGestaoEspacosItem Tile(Control f, string nome, DateTime dia)
        {
            return Tiles(f).First(t => t.GestaoEspacoHorario.Nome == nome && t.GestaoEspacoHorario.Data == dia);
        }

        static Color Fill(Control c)
        {
            using (Bitmap b = new Bitmap(c.Width, c.Height))
            {
                c.DrawToBitmap(b, new Rectangle(0, 0, c.Width, c.Height));
                return b.GetPixel(c.Width / 2, c.Height / 2);
            }
        }

        static string[] Buttons(Control f)
        {
            return Ui.All<MioBotao>(f).Where(b => b.Visible).Select(b => b.Text).ToArray();
        }

        static void Page(Form f, string nome)
        {
            Ui.All<MioBotaoPOS>(f).First(b => b.Text == nome).PerformClick();
        }

        static object Db(string sql, params object[] args)
        {
            return Sige3AppBase.Database.Scalar(sql, args);
        }

        static string Dia(DateTime d)
        {
            return d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>The MsgBox of the framework (a plain Form): checks its text, then presses a button.</summary>
        static Ui.Step Msg(string button, string text = null)
        {
            return new Ui.Step
            {
                Form = new PlainForm(),
                Act = f =>
                {
                    if (text != null) Assert.Contains(text, Ui.All<Label>(f).First().Text);
                    Ui.Click(f, button);
                }
            };
        }

        class PlainForm : TypeDelegator
        {
            public PlainForm() : base(typeof(Form)) { }
            public override bool IsInstanceOfType(object o) { return o != null && o.GetType() == typeof(Form); }
        }

        /// <summary>SeleccionarManual: "Processo", the number on the keypad, OK.</summary>
        static Ui.Step Processo(string n)
        {
            return Ui.On<SeleccionarManual>(s =>
            {
                Ui.All<RadioButton>(s).First(r => r.Text == "Processo").Checked = true;
                foreach (char c in n) Ui.Click(s, c.ToString());
                Ui.Click(s, "OK");
            });
        }

        [Fact]
        public void BrowseTheWeekMonthAndDayOfAFacility()
        {
            Main(OnMain(f =>
            {
                PanelNormal normal = Visible<PanelNormal>(f);
                Label caption = Field<Label>(normal, "informacao");
                Button next = Field<Button>(normal, "botPageNext");
                PageSemana semana = Visible<PageSemana>(f);
                Assert.Equal(new[] { 8, 22 }, new[] { Field<int>(semana, "_horai"), Field<int>(semana, "_horaf") });
                Assert.Equal(new[] { "Futsal Amigos", "Treino Escola" }, Tiles(f).Select(t => t.GestaoEspacoHorario.Nome).OrderBy(n => n));
                Assert.All(Tiles(f), t => Assert.InRange(t.GestaoEspacoHorario.Data, Monday, Monday.AddDays(6)));
                Assert.Equal(Color.FromArgb(0, 143, 0).ToArgb(), Fill(Tile(f, "Treino Escola", Monday.AddDays(2))).ToArgb());
                Assert.Equal(Color.FromArgb(0, 160, 176).ToArgb(), Fill(Tile(f, "Futsal Amigos", Monday.AddDays(1))).ToArgb());

                GestaoEspacoHorarioList livre = new GestaoEspacoHorarioList(Sige3AppBase.Database);
                livre.SelectByLocalDate(frmMain.PanelDesktop.SelectedPage.GetLocal(), Monday.AddDays(8), Monday.AddDays(8));
                Assert.True(livre.Single().Suspender());
                next.PerformClick();
                Assert.All(Tiles(f), t => Assert.InRange(t.GestaoEspacoHorario.Data, Monday.AddDays(7), Monday.AddDays(13)));
                Assert.Equal(Color.FromArgb(204, 51, 63).ToArgb(), Fill(Tile(f, "Futsal Amigos", Monday.AddDays(8))).ToArgb());
                Page(f, "Piscina");
                Assert.Equal(new[] { Monday.AddDays(7) }, Tiles(f).Select(t => t.GestaoEspacoHorario.Data).Distinct());
                TapCell(semana, 0, 9);
                PagePiscina dia = Visible<PagePiscina>(f);
                Assert.Equal(new[] { "Pista 1", "Pista 2", "Pista 3", "Pista 4" }, Field<AcessoLocal>(dia, "_local").SubEspacos.Select(s => s.Nome));
                Assert.Equal(new[] { 35, 35 + Field<int>(dia, "largura") }, Tiles(f).Select(t => t.Left).OrderBy(x => x));
                Assert.All(Tiles(f), t => Assert.Equal(Monday.AddDays(7), t.GestaoEspacoHorario.Data));
                next.PerformClick();
                Assert.Empty(Tiles(f));

                Tap(caption, 1, 1);
                Assert.True(semana.Visible);
                Tap(caption, 1, 1);
                Assert.True(Visible<PageMes>(f).Visible);
                DateTime mes = Monday.AddDays(8);
                Assert.Equal(QuabeLor.MioConv.MonthToStr(mes.Month) + " " + mes.Year, caption.Text);
                Assert.NotEmpty(Tiles(f));
                Assert.All(Tiles(f), t => Assert.Equal(mes.Month, t.GestaoEspacoHorario.Data.Month));
                next.PerformClick();
                Assert.Equal(QuabeLor.MioConv.MonthToStr(mes.AddMonths(1).Month) + " " + mes.AddMonths(1).Year, caption.Text);
                Assert.All(Tiles(f), t => Assert.Equal(mes.AddMonths(1).Month, t.GestaoEspacoHorario.Data.Month));
                f.Close();
            }));
        }

        [Fact]
        public void AnEmptyWeekCellAsksForAUserAndCreatesADailyBooking()
        {
            Main(
                OnMain(f => TapCell(Visible<PageSemana>(f), 3, 15)),
                Processo("101"),
                Ui.On<frmCreateHorario>(c =>
                {
                    Assert.Equal(Monday.AddDays(3), Field<DateTimePicker>(c, "dpdata").Value.Date);
                    Assert.Equal(15, Field<DateTimePicker>(c, "dpinicio").Value.Hour);
                    Ui.All<MioTextBox>(c).First().Text = "Ténis";
                    Field<RadioButton>(c, "chkdiario").Checked = true;
                    Field<DateTimePicker>(c, "dpdataf").Value = Monday.AddDays(5);
                    Ui.Click(c, "Confirmar");
                }),
                Msg("Sim"),
                Msg("OK", "Operação efetuada com sucesso"),
                OnMain(f =>
                {
                    Assert.Equal("Ana Silva", frmMain.Utilizador.Nome);
                    Assert.Equal(new[] { Monday.AddDays(3), Monday.AddDays(4), Monday.AddDays(5) },
                        Tiles(f).Where(t => t.GestaoEspacoHorario.Nome == "Ténis").Select(t => t.GestaoEspacoHorario.Data).OrderBy(d => d));
                    Assert.Equal(3L, Db("SELECT COUNT(*) FROM GestaoEspacoHorario h JOIN GestaoEspacoBase b ON b.ID=h.refHorarioBase " +
                        "WHERE b.nome='Ténis' AND b.refProduto=1 AND time(h.HoraI)='15:00:00' AND time(h.Horaf)='16:00:00'"));
                    Assert.Equal(3L, Db("SELECT COUNT(*) FROM GestaoEspacoPagamento p JOIN GestaoEspacoHorario h ON h.ID=p.refGestaoEspacoHorario " +
                        "WHERE h.Nome='Ténis' AND p.refUtilizador=1 AND p.Estado=0"));
                    f.Close();
                }));
        }

        [Fact]
        public void ADayViewCellCreatesAWeeklyBookingOnAFreeSubSpace()
        {
            Main(
                OnMain(f =>
                {
                    Page(f, "Piscina");
                    TapCell(Visible<PageSemana>(f), 0, 9);
                    TapCell(Visible<PagePiscina>(f), 2, 18);
                }),
                Processo("102"),
                Ui.On<frmCreateHorario>(c =>
                {
                    CheckBox[] pistas = Ui.All<CheckBox>(c).Where(b => b.Text.StartsWith("Pista")).ToArray();
                    Assert.Equal(new[] { false, false, true, true }, pistas.Select(b => b.Enabled));
                    Assert.Equal(new[] { false, false, true, false }, pistas.Select(b => b.Checked));
                    Assert.True(Field<RadioButton>(c, "chkRepetido").Checked);
                    Ui.All<MioTextBox>(c).First().Text = "Hidroginástica";
                    Field<DateTimePicker>(c, "dpdataf").Value = Monday.AddDays(16);
                    Ui.Click(c, "Confirmar");
                }),
                Msg("Sim"),
                Msg("OK"),
                OnMain(f =>
                {
                    ucGestaoEspacosItem novo = Tiles(f).Single(t => t.GestaoEspacoHorario.Nome == "Hidroginástica");
                    Assert.Equal(35 + 2 * Field<int>(Visible<PagePiscina>(f), "largura"), novo.Left);
                    Assert.Equal(Dia(Monday) + "," + Dia(Monday.AddDays(7)) + "," + Dia(Monday.AddDays(14)),
                        Db("SELECT group_concat(date(h.Data)) FROM (SELECT * FROM GestaoEspacoHorario WHERE Nome='Hidroginástica' ORDER BY Data) h " +
                        "JOIN GestaoEspacoHorarioLocal l ON l.refGestaoEspacoHorario=h.ID WHERE l.refAcessoSubLocal=3"));
                    f.Close();
                }));
        }

        [Fact]
        public void TwoSubSpacesArePaidTogetherUnlessIndividualIsPressed()
        {
            Main(
                OnMain(f =>
                {
                    Page(f, "Piscina");
                    TapCell(Visible<PageSemana>(f), 0, 9);
                    TapCell(Visible<PagePiscina>(f), 2, 18);
                }),
                Processo("102"),
                Ui.On<frmCreateHorario>(c =>
                {
                    Ui.All<CheckBox>(c).First(b => b.Text == "Pista 4").Checked = true;
                    Assert.False(Ui.All<CheckBox>(c).First(b => b.Text == "Individual").Checked);
                    Ui.All<MioTextBox>(c).First().Text = "Aula de grupo";
                    Ui.Click(c, "Confirmar");
                }),
                Msg("Sim"),
                Msg("OK"),
                OnMain(f =>
                {
                    Assert.Equal(0L, Db("SELECT PagamentoIndividual FROM GestaoEspacoBase WHERE nome='Aula de grupo'"));
                    f.Close();
                }));
        }

        [Fact]
        public void CreateRefusesAnEmptyNameReversedDatesNoSubSpaceOrAClash()
        {
            Main(
                OnMain(f =>
                {
                    Page(f, "Piscina");
                    TapCell(Visible<PageSemana>(f), 0, 9);
                    TapCell(Visible<PagePiscina>(f), 2, 9);
                }),
                Processo("101"),
                Ui.On<frmCreateHorario>(c => Ui.Click(c, "Confirmar")),
                Msg("OK", "Tem de preencher o nome do horário"),
                Ui.On<frmCreateHorario>(c =>
                {
                    Ui.All<MioTextBox>(c).First().Text = "Aula";
                    Field<DateTimePicker>(c, "dpdataf").Value = Monday.AddDays(-1);
                    Ui.Click(c, "Confirmar");
                }),
                Msg("OK", "A data de início não pode ser superior à data de fim"),
                Ui.On<frmCreateHorario>(c =>
                {
                    Field<RadioButton>(c, "chkHoje").Checked = true;
                    Ui.All<CheckBox>(c).First(b => b.Text == "Pista 3").Checked = false;
                    Ui.Click(c, "Confirmar");
                }),
                Msg("OK", "Tem de escolher pelo menos um sublocal"),
                Ui.On<frmCreateHorario>(c =>
                {
                    Ui.All<CheckBox>(c).First(b => b.Text == "Pista 2").Checked = true;
                    DateTimePicker inicio = Field<DateTimePicker>(c, "dpinicio");
                    inicio.Value = inicio.Value.Date.AddHours(18).AddMinutes(30);
                    Ui.Click(c, "Confirmar");
                }),
                Msg("Sim"),
                Msg("OK", "O espaço já está ocupado"),
                Ui.On<frmCreateHorario>(c => Ui.Click(c, "Cancelar")),
                OnMain(f =>
                {
                    Assert.Equal(3L, Db("SELECT COUNT(*) FROM GestaoEspacoBase"));
                    Assert.Equal(12L, Db("SELECT COUNT(*) FROM GestaoEspacoHorario"));
                    Assert.Equal(20L, Db("SELECT COUNT(*) FROM GestaoEspacoPagamento"));
                    f.Close();
                }));
        }

        [Fact]
        public void CreateRunsInsideTheCallersTransaction()
        {
            Main(
                OnMain(f =>
                {
                    Sige3AppBase.Database.StartTransactionIfStartedByMe();
                    TapCell(Visible<PageSemana>(f), 4, 9);
                }),
                Processo("101"),
                Ui.On<frmCreateHorario>(c =>
                {
                    Ui.All<MioTextBox>(c).First().Text = "Reunião";
                    Field<RadioButton>(c, "chkHoje").Checked = true;
                    Ui.Click(c, "Confirmar");
                }),
                Msg("Sim"),
                Msg("OK"),
                OnMain(f =>
                {
                    Assert.Contains(Tiles(f), t => t.GestaoEspacoHorario.Nome == "Reunião");
                    Sige3AppBase.Database.RollbackIfStartedByMe();
                    Assert.Equal(0L, Db("SELECT COUNT(*) FROM GestaoEspacoBase WHERE nome='Reunião'"));
                    f.Close();
                }));
        }

        [Fact]
        public void ATileOpensTheBookingAndAParticipantBecomesTheUser()
        {
            Main(OnMain(f =>
            {
                ucGestaoEspacosItem tile = Tile(f, "Futsal Amigos", Monday.AddDays(1));
                Tap(tile, 5, 5);
                Assert.Equal(tile.GestaoEspacoHorario.ID, frmMain.GestaoEspacoHorario.ID);
                Assert.Equal(Color.FromArgb(255, 128, 0).ToArgb(), Fill(Tile(f, "Futsal Amigos", Monday.AddDays(1))).ToArgb());
                Assert.Equal(new[] { "Pagar", "Registar", "Voltar", "Juntar", "Suster", "Horário" }, Buttons(f));
                gridx grid = Visible<gridx>(f);
                Assert.Equal(new[] { "101 Ana Silva", "102 Bruno Costa" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value + " " + r.Cells[2].Value));

                grid.CurrentCell = grid[1, 1];
                Assert.Equal("Bruno Costa", frmMain.Utilizador.Nome);
                Assert.Contains("Bruno Costa", Ui.All<fotografia>(f).First().texto_detalhes);
                Assert.True(Ui.All<MioBotao>(f).First(b => b.Text == "Horário").Enabled);

                Ui.Click(f, "Voltar");
                Assert.Null(frmMain.GestaoEspacoHorario);
                Assert.Equal(new[] { "Lista", "Opções", "Adicionar", "Sair" }, Buttons(f));
                Assert.False(grid.Parent.Parent.Visible);
                f.Close();
            }));
        }

        /// <summary>Opens next week's Futsal Amigos session (it has not started) and its Horário dialog.</summary>
        static Ui.Step OpenNextFutsal(Action<frmMain> before = null)
        {
            return OnMain(f =>
            {
                Field<Button>(Visible<PanelNormal>(f), "botPageNext").PerformClick();
                Tap(Tile(f, "Futsal Amigos", Monday.AddDays(8)), 5, 5);
                if (before != null) before(f);
                Ui.Click(f, "Horário");
            });
        }

        static string Membros(DateTime dia)
        {
            return (string)Db("SELECT group_concat(u.Nome) FROM (SELECT p.refUtilizador FROM GestaoEspacoPagamento p JOIN GestaoEspacoHorario h " +
                "ON h.ID=p.refGestaoEspacoHorario WHERE h.refHorarioBase=1 AND date(h.Data)=@p0 AND p.Estado=0 ORDER BY p.ID) x JOIN Utilizador u ON u.ID=x.refUtilizador", Dia(dia));
        }

        [Fact]
        public void HorarioChangesTheHolderOfThisOrTheFollowingSessions()
        {
            Main(
                OpenNextFutsal(),
                Ui.On<frmHorario>(h => Ui.Click(h, "Alterar titular")),
                Processo("105"),
                Msg("Não"),
                Msg("OK"),
                OnMain(f =>
                {
                    Assert.Equal("Filipe Sousa", Membros(Monday.AddDays(8)));
                    Assert.Equal("Ana Silva,Bruno Costa", Membros(Monday.AddDays(15)));
                    Assert.Equal(new[] { "Filipe Sousa" }, Visible<gridx>(f).Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value));
                    Ui.Click(f, "Horário");
                }),
                Ui.On<frmHorario>(h => Ui.Click(h, "Alterar titular")),
                Processo("104"),
                Msg("Sim"),
                Msg("OK"),
                OnMain(f =>
                {
                    Assert.Equal("Ana Silva,Bruno Costa", Membros(Monday.AddDays(1)));
                    Assert.Equal("Eva Rocha", Membros(Monday.AddDays(8)));
                    Assert.Equal("Eva Rocha", Membros(Monday.AddDays(22)));
                    f.Close();
                }));
        }

        [Fact]
        public void HorarioCancelsAPaidSessionAndTheFollowingOnes()
        {
            Main(
                OpenNextFutsal(),
                Ui.On<frmHorario>(h =>
                {
                    Button cancelar = Ui.All<MioBotao>(h).First(b => b.Text == "Cancelar horário");
                    cancelar.PerformClick();
                    Assert.False(cancelar.Enabled);
                    Assert.Equal(0L, Db("SELECT COUNT(*) FROM GestaoEspacoHorario WHERE Estado=3"));
                    Ui.Click(h, "Cancelar");
                }),
                OnMain(f =>
                {
                    foreach (GestaoEspacoPagamento p in frmMain.GestaoEspacoHorario.Pagamentos)
                    {
                        p.refDocumentolinha = 1;
                        p.Update();
                    }
                    Ui.Click(f, "Horário");
                }),
                Ui.On<frmHorario>(h => Ui.Click(h, "Cancelar horário")),
                Msg("OK", "Operação efetuada com sucesso"),
                OnMain(f =>
                {
                    Assert.Null(frmMain.GestaoEspacoHorario);
                    Assert.Equal(new[] { "Lista", "Opções", "Adicionar", "Sair" }, Buttons(f));
                    Assert.DoesNotContain(Tiles(f), t => t.GestaoEspacoHorario.Nome == "Futsal Amigos");
                    Assert.Equal("2,3,3,3", Db("SELECT group_concat(Estado) FROM (SELECT Estado FROM GestaoEspacoHorario WHERE refHorarioBase=1 ORDER BY Data)"));
                    Assert.Equal("Ana Silva,Bruno Costa", Membros(Monday.AddDays(8)));
                    f.Close();
                }));
        }

        static string Sessoes()
        {
            return (string)Db("SELECT group_concat(x, ';') FROM (SELECT Nome || ' ' || strftime('%d %H:%M', HoraI) || '-' || strftime('%H:%M', Horaf) AS x " +
                "FROM GestaoEspacoHorario WHERE refHorarioBase=1 ORDER BY Data)");
        }

        static string Sessao(string nome, DateTime dia, string horas)
        {
            return nome + " " + dia.ToString("dd", CultureInfo.InvariantCulture) + " " + horas;
        }

        [Fact]
        public void HorarioMovesThisSessionOrShiftsTheFollowingOnes()
        {
            Main(
                OpenNextFutsal(),
                Ui.On<frmHorario>(h =>
                {
                    Field<TextBox>(h, "tbnome").Text = "Futsal Novo";
                    Field<ComboBox>(h, "cbProduto").SelectedIndex = 1;
                    DateTimePicker inicio = Field<DateTimePicker>(h, "dpinicio");
                    inicio.Value = inicio.Value.AddMinutes(90);
                    Ui.Click(h, "Alterar horário");
                }),
                Msg("Não"),
                Msg("OK"),
                OnMain(f =>
                {
                    Assert.Equal(string.Join(";", Sessao("Futsal Novo", Monday.AddDays(1), "19:00-20:00"), Sessao("Futsal Novo", Monday.AddDays(8), "20:30-21:30"),
                        Sessao("Futsal Novo", Monday.AddDays(15), "19:00-20:00"), Sessao("Futsal Novo", Monday.AddDays(22), "19:00-20:00")), Sessoes());
                    Assert.Equal(2L, Db("SELECT refProduto FROM GestaoEspacoBase WHERE ID=1"));
                    Ui.Click(f, "Horário");
                }),
                Ui.On<frmHorario>(h =>
                {
                    DateTimePicker data = Field<DateTimePicker>(h, "dpdata");
                    data.Value = data.Value.AddDays(2);
                    Ui.Click(h, "Alterar horário");
                }),
                Msg("Sim"),
                Msg("OK"),
                OnMain(f =>
                {
                    Assert.Equal(string.Join(";", Sessao("Futsal Novo", Monday.AddDays(1), "19:00-20:00"), Sessao("Futsal Novo", Monday.AddDays(10), "20:30-21:30"),
                        Sessao("Futsal Novo", Monday.AddDays(17), "19:00-20:00"), Sessao("Futsal Novo", Monday.AddDays(24), "19:00-20:00")), Sessoes());
                    f.Close();
                }));
        }

        [Fact]
        public void AShiftThatClashesLaterRollsBackEverySession()
        {
            string antes = null;
            Main(
                OpenNextFutsal(f =>
                {
                    antes = Sessoes();
                    GestaoEspacoBase.CreateHorarioHoje(frmMain.PanelDesktop.SelectedPage.GetLocal(), Utilizador.GetByID(Sige3AppBase.Database, 2), "Torneio",
                        Monday.AddDays(16), Monday.AddHours(19).AddMinutes(30), Monday.AddHours(21), null, null, false);
                }),
                Ui.On<frmHorario>(h =>
                {
                    Field<TextBox>(h, "tbnome").Text = "Futsal Novo";
                    DateTimePicker data = Field<DateTimePicker>(h, "dpdata");
                    data.Value = data.Value.AddDays(1);
                    Ui.Click(h, "Alterar horário");
                }),
                Msg("Sim"),
                Msg("OK", "O espaço já está ocupado"),
                Ui.On<frmHorario>(h => Ui.Click(h, "Cancelar")),
                OnMain(f =>
                {
                    Assert.Equal(antes, Sessoes());
                    Assert.Equal("Futsal Amigos", Db("SELECT nome FROM GestaoEspacoBase WHERE ID=1"));
                    f.Close();
                }));
        }

        static GestaoEspacoHorario NaPiscina(string nome, DateTime dia)
        {
            GestaoEspacoHorarioList l = new GestaoEspacoHorarioList(Sige3AppBase.Database);
            l.SelectByLocalDate(GestaoEspacoList.SelectByPosto(Sige3AppBase.Database, "RECECAO")[1].AcessoLocal, dia, dia);
            return l.Single(h => h.Nome == nome);
        }

        [Fact]
        public void CanCancelarRefusesStartedOrCancelledSessionsButNotPaidOnes()
        {
            Ui.FreshDatabase();
            GestaoEspacoHorario seguinte = NaPiscina("Natação livre", Monday.AddDays(7));
            Assert.True(seguinte.CanCancelar().Ok);
            foreach (GestaoEspacoPagamento p in seguinte.Pagamentos)
            {
                p.refDocumentolinha = 1;
                p.Update();
            }
            Assert.True(seguinte.IsPago());
            Assert.True(seguinte.CanCancelar().Ok);
            Assert.True(seguinte.CancelarSeguintes());
            Assert.False(seguinte.CanCancelar().Ok);

            AcessoLocal piscina = GestaoEspacoList.SelectByPosto(Sige3AppBase.Database, "RECECAO")[1].AcessoLocal;
            GestaoEspacoSubLocalList pista = new GestaoEspacoSubLocalList(Sige3AppBase.Database) { piscina.SubEspacos[3] };
            Assert.Null(GestaoEspacoBase.CreateHorarioHoje(piscina, Utilizador.GetByID(Sige3AppBase.Database, 1), "Ontem", DateTime.Today.AddDays(-1),
                DateTime.Today.AddHours(10), DateTime.Today.AddHours(11), null, pista, false));
            Assert.False(NaPiscina("Ontem", DateTime.Today.AddDays(-1)).CanCancelar().Ok);
        }

        [Fact]
        public void ExistsHorarioIsTrueWhileALiveSessionCoversTheHour()
        {
            Ui.FreshDatabase();
            GestaoEspacoSubLocalList pistas = GestaoEspacoList.SelectByPosto(Sige3AppBase.Database, "RECECAO")[1].AcessoLocal.SubEspacos;
            DateTime dia = Monday.AddDays(7);
            Assert.True(GestaoEspacoHorarioList.ExistsHorario(pistas[0], dia, DateTime.Today.AddHours(18)));
            Assert.True(GestaoEspacoHorarioList.ExistsHorario(pistas[1], dia, DateTime.Today.AddHours(18).AddMinutes(59)));
            Assert.False(GestaoEspacoHorarioList.ExistsHorario(pistas[0], dia, DateTime.Today.AddHours(19)));
            Assert.False(GestaoEspacoHorarioList.ExistsHorario(pistas[0], dia, DateTime.Today.AddHours(17).AddMinutes(59)));
            Assert.False(GestaoEspacoHorarioList.ExistsHorario(pistas[2], dia, DateTime.Today.AddHours(18)));
            Assert.False(GestaoEspacoHorarioList.ExistsHorario(pistas[0], dia.AddDays(1), DateTime.Today.AddHours(18)));
            Assert.True(NaPiscina("Natação livre", dia).Cancelar());
            Assert.False(GestaoEspacoHorarioList.ExistsHorario(pistas[0], dia, DateTime.Today.AddHours(18)));
        }
    }
}
