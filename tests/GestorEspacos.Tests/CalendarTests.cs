/*
 * Drives the main window through chains of steps and checks each result on screen and in the
 * database. On screen it checks tile positions, painted colours, button captions and grid rows.
 * Most steps act on a window of a given type. The steps are passed in order to Ui.Main, with typed
 * process numbers and message answers between them. The helpers turn a column and an hour into
 * pixel coordinates and sample the colour a control paints. They also open next week's Futsal
 * session and its Horário dialog, and render a booking's sessions as one comparable string. Tests
 * that write data then compare counts and schedules with SQL queries.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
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
    /// <summary>Browse, create, open and change bookings from the main window.</summary>
    public class CalendarTests
    {
        /// <summary>Presses the middle of a day column (week) or sub-space column (day) at the hour.</summary>
        internal static void TapCell(Control page, int column, int hour)
        {
            // The column width and row height are read from the page's own fields, so taps follow
            // whatever layout the page computed for its current size.
            int largura = Ui.Field<int>(page, "largura"), linha = Ui.Field<int>(page, "LinhaHeight");
            // The x skips a 35-pixel left margin and lands in the middle of the column. The y
            // counts one row above the 8 o'clock row, matching the 8-to-22 span asserted in the
            // browse test. For example, hour 15 gives (15 - 8 + 1) * linha + linha / 2, which is
            // 8.5 rows down.
            Ui.Tap(page, 35 + column * largura + largura / 2, (hour - 8 + 1) * linha + linha / 2);
        }

        static T Visible<T>(Control f) where T : Control
        {
            // Several instances of a page type can sit in the window at once, and the first
            // visible one is the one being tested. First throws when none is visible, which fails
            // the test.
            return Ui.All<T>(f).First(c => c.Visible);
        }

        static Color Fill(Control c)
        {
            // The control is rendered into a bitmap of its own size and the centre pixel is read.
            // The bitmap is disposed when the block ends.
            using (Bitmap b = new Bitmap(c.Width, c.Height))
            {
                c.DrawToBitmap(b, new Rectangle(0, 0, c.Width, c.Height));
                return b.GetPixel(c.Width / 2, c.Height / 2);
            }
        }

        static string[] Buttons(Control f)
        {
            // Only visible MioBotao captions are kept, so the arrays compared in the tests
            // describe the action bar as shown, in the order the controls are found.
            return Ui.All<MioBotao>(f).Where(b => b.Visible).Select(b => b.Text).ToArray();
        }

        static void Page(Form f, string nome)
        {
            // Pages are switched by clicking the MioBotaoPOS whose caption is the page name. First
            // throws if no such button exists.
            Ui.All<MioBotaoPOS>(f).First(b => b.Text == nome).PerformClick();
        }

        static string Dia(DateTime d)
        {
            // The yyyy-MM-dd form in the invariant culture matches what SQLite's date() returns,
            // so results compare directly with the query columns.
            return d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>A MsgBox whose text holds that part, answered with OK.</summary>
        static Ui.Step Aviso(string parte)
        {
            // The message text can go on past the given part, so the check uses Contains on the
            // first Label rather than equality before answering OK.
            return Ui.On<Form>(m =>
            {
                Assert.Contains(parte, Ui.All<Label>(m).First().Text);
                Ui.Click(m, "OK");
            });
        }

        /// <summary>The MsgBox saying the space is taken (its text goes on with the clash).</summary>
        static readonly Ui.Step Ocupado = Aviso("O espaço já está ocupado");

        [Fact]
        public void BrowseTheWeekMonthAndDayOfAFacility()
        {
            Ui.Main(Ui.On<frmMain>(f =>
            {
                // The caption label and the next-page button belong to the visible PanelNormal and
                // drive the week, month and day navigation for the rest of the test.
                PanelNormal normal = Visible<PanelNormal>(f);
                Label caption = Ui.Field<Label>(normal, "informacao");
                Button next = Ui.Field<Button>(normal, "botPageNext");
                PageSemana semana = Visible<PageSemana>(f);
                PageMes pagemes = Ui.All<PageMes>(f).First();
                // This call only exercises painting of the month page before it is shown; the
                // returned colour is discarded.
                Fill(pagemes);
                // The week grid runs from hour 8 to hour 22, which TapCell's hour arithmetic
                // relies on.
                Assert.Equal(new[] { 8, 22 }, new[] { Ui.Field<int>(semana, "_horai"), Ui.Field<int>(semana, "_horaf") });
                Assert.Equal(new[] { "Futsal Amigos", "Treino Escola" }, Ui.Tiles(f).Select(t => t.GestaoEspacoHorario.Nome).OrderBy(n => n));
                Assert.All(Ui.Tiles(f), t => Assert.InRange(t.GestaoEspacoHorario.Data, Ui.Monday, Ui.Monday.AddDays(6)));
                // ToArgb compares only the channel values, not how each Color instance was
                // created.
                Assert.Equal(Color.FromArgb(0, 143, 0).ToArgb(), Fill(Ui.Tile(f, "Treino Escola", Ui.Monday.AddDays(2))).ToArgb());
                Assert.Equal(Color.FromArgb(0, 160, 176).ToArgb(), Fill(Ui.Tile(f, "Futsal Amigos", Ui.Monday.AddDays(1))).ToArgb());

                // This suspends next week's Tuesday session through the business layer before
                // navigating, so the tile built after the next click must paint in a different
                // colour. Single throws unless exactly one session exists on that day at the
                // selected facility.
                GestaoEspacoHorarioList livre = new GestaoEspacoHorarioList(Sige3AppBase.Database);
                livre.SelectByLocalDate(frmMain.PanelDesktop.SelectedPage.GetLocal(), Ui.Monday.AddDays(8), Ui.Monday.AddDays(8));
                Assert.True(livre.Single().Suspender());
                // A tile is kept from before navigating, and the next click must dispose it rather
                // than leave it behind.
                ucGestaoEspacosItem velho = Ui.Tiles(f)[0];
                next.PerformClick();
                Assert.True(velho.IsDisposed);
                Assert.All(Ui.Tiles(f), t => Assert.InRange(t.GestaoEspacoHorario.Data, Ui.Monday.AddDays(7), Ui.Monday.AddDays(13)));
                Assert.Equal(Color.FromArgb(204, 51, 63).ToArgb(), Fill(Ui.Tile(f, "Futsal Amigos", Ui.Monday.AddDays(8))).ToArgb());
                // After switching to Piscina the page stays on the week reached by next, and that
                // week's sessions all fall on its Monday.
                Page(f, "Piscina");
                Assert.Equal(new[] { Ui.Monday.AddDays(7) }, Ui.Tiles(f).Select(t => t.GestaoEspacoHorario.Data).Distinct());
                // Pressing the Monday column at 9 opens the day view for that Monday.
                TapCell(semana, 0, 9);
                PagePiscina dia = Visible<PagePiscina>(f);
                // This taps near the right edge, three rows down. The assertions after it show the
                // day view stays in place with the same tiles.
                Ui.Tap(dia, dia.Width - 3, 3 * Ui.Field<int>(dia, "LinhaHeight"));
                // The day view has four sub-space columns. The two tiles sit at 35 and 35 +
                // largura, the same margin TapCell uses, so they occupy the first two columns.
                Assert.Equal(new[] { "Pista 1", "Pista 2", "Pista 3", "Pista 4" }, Ui.Field<AcessoLocal>(dia, "_local").SubEspacos.Select(s => s.Nome));
                Assert.Equal(new[] { 35, 35 + Ui.Field<int>(dia, "largura") }, Ui.Tiles(f).Select(t => t.Left).OrderBy(x => x));
                Assert.All(Ui.Tiles(f), t => Assert.Equal(Ui.Monday.AddDays(7), t.GestaoEspacoHorario.Data));
                velho = Ui.Tiles(f)[0];
                // In the day view the next button leaves no tiles and disposes the old ones.
                next.PerformClick();
                Assert.Empty(Ui.Tiles(f));
                Assert.True(velho.IsDisposed);

                // Each tap on the caption moves up one level: from the day view to the week, then
                // from the week to the month.
                Ui.Tap(caption, 1, 1);
                Assert.True(semana.Visible);
                Ui.Tap(caption, 1, 1);
                Assert.True(Visible<PageMes>(f).Visible);
                // The month shown is the one holding Monday+8, the week reached earlier, and the
                // caption is the month name followed by the year.
                DateTime mes = Ui.Monday.AddDays(8);
                Assert.Equal(QuabeLor.MioConv.MonthToStr(mes.Month) + " " + mes.Year, caption.Text);
                Assert.NotEmpty(Ui.Tiles(f));
                Assert.All(Ui.Tiles(f), t => Assert.Equal(mes.Month, t.GestaoEspacoHorario.Data.Month));
                velho = Ui.Tiles(f)[0];
                // In the month view, next advances one calendar month. AddMonths keeps the
                // expected caption and month right across a year end.
                next.PerformClick();
                Assert.True(velho.IsDisposed);
                Assert.Equal(QuabeLor.MioConv.MonthToStr(mes.AddMonths(1).Month) + " " + mes.AddMonths(1).Year, caption.Text);
                Assert.All(Ui.Tiles(f), t => Assert.Equal(mes.AddMonths(1).Month, t.GestaoEspacoHorario.Data.Month));

                // A press right of the last day of a 30-day month opens no day.
                pagemes.UpdateInfo(new DateTime(2027, 4, 1), new DateTime(2027, 4, 30), frmMain.PanelDesktop.SelectedPage.GetLocal());
                // Columns are numbered from 0, so 35 + 30 * largura + 1 is one pixel into where a
                // 31st column would start. The range check proves the tap still lands on the page,
                // so the month page staying visible comes from the day check and not from a missed
                // tap.
                int x = 35 + 30 * Ui.Field<int>(pagemes, "largura") + 1;
                Assert.InRange(x, 0, pagemes.Width - 1);
                Ui.Tap(pagemes, x, 100);
                Assert.True(pagemes.Visible);
                f.Close();
            }));
        }

        [Fact]
        public void AnEmptyWeekCellAsksForAUserAndCreatesADailyBooking()
        {
            // Column 3 at hour 15 is Monday+3 at 15:00, as the dialog's date and start hour
            // confirm. The typed process number picks the member before the create dialog appears.
            Ui.Main(
                Ui.On<frmMain>(f => TapCell(Visible<PageSemana>(f), 3, 15)),
                Ui.Typed("Processo", "101"),
                Ui.On<frmCreateHorario>(c =>
                {
                    Assert.Equal(Ui.Monday.AddDays(3), Ui.Field<DateTimePicker>(c, "dpdata").Value.Date);
                    Assert.Equal(15, Ui.Field<DateTimePicker>(c, "dpinicio").Value.Hour);
                    // The first MioTextBox in the dialog is used as the booking's name box.
                    Ui.All<MioTextBox>(c).First().Text = "Ténis";
                    // Daily repetition up to Monday+5 gives sessions on Monday+3, +4 and +5, three
                    // in all.
                    Ui.Field<RadioButton>(c, "chkdiario").Checked = true;
                    Ui.Field<DateTimePicker>(c, "dpdataf").Value = Ui.Monday.AddDays(5);
                    Ui.Click(c, "Confirmar");
                }),
                Ui.Msg("Sim"),
                Ui.Msg("OK", "Operação efetuada com sucesso"),
                Ui.On<frmMain>(f =>
                {
                    // The typed process number made that member the program's current user.
                    Assert.Equal("Ana Silva", frmMain.Utilizador.Nome);
                    Assert.Equal(new[] { Ui.Monday.AddDays(3), Ui.Monday.AddDays(4), Ui.Monday.AddDays(5) },
                        Ui.Tiles(f).Where(t => t.GestaoEspacoHorario.Nome == "Ténis").Select(t => t.GestaoEspacoHorario.Data).OrderBy(d => d));
                    // Each of the three sessions runs one hour, 15:00 to 16:00, under product 1.
                    // Each has one payment row for user 1 with Estado 0, so the payment count is
                    // also 3.
                    Assert.Equal(3L, Ui.Db("SELECT COUNT(*) FROM GestaoEspacoHorario h JOIN GestaoEspacoBase b ON b.ID=h.refHorarioBase " +
                        "WHERE b.nome='Ténis' AND b.refProduto=1 AND time(h.HoraI)='15:00:00' AND time(h.Horaf)='16:00:00'"));
                    Assert.Equal(3L, Ui.Db("SELECT COUNT(*) FROM GestaoEspacoPagamento p JOIN GestaoEspacoHorario h ON h.ID=p.refGestaoEspacoHorario " +
                        "WHERE h.Nome='Ténis' AND p.refUtilizador=1 AND p.Estado=0"));
                    f.Close();
                }));
        }

        /// <summary>Opens Piscina's Monday in the day view and presses Pista 3 at the hour.</summary>
        static Ui.Step Pista3(int hour)
        {
            // Piscina's Monday column at 9 opens the day view, and column 2 there is the third
            // sub-space, Pista 3.
            return Ui.On<frmMain>(f =>
            {
                Page(f, "Piscina");
                TapCell(Visible<PageSemana>(f), 0, 9);
                TapCell(Visible<PagePiscina>(f), 2, hour);
            });
        }

        [Fact]
        public void ADayViewCellCreatesAWeeklyBookingOnAFreeSubSpace()
        {
            Ui.Main(
                Pista3(18),
                Ui.Typed("Processo", "102"),
                Ui.On<frmCreateHorario>(c =>
                {
                    // At 18:00 on that Monday only the third and fourth sub-spaces can be chosen,
                    // and the pressed one comes pre-checked.
                    CheckBox[] pistas = Ui.All<CheckBox>(c).Where(b => b.Text.StartsWith("Pista")).ToArray();
                    Assert.Equal(new[] { false, false, true, true }, pistas.Select(b => b.Enabled));
                    Assert.Equal(new[] { false, false, true, false }, pistas.Select(b => b.Checked));
                    // A press in the day view defaults to weekly repetition.
                    Assert.True(Ui.Field<RadioButton>(c, "chkRepetido").Checked);
                    // This also checks the fourth sub-space, so every session books two lanes,
                    // which the two tile positions below confirm.
                    pistas[3].Checked = true;
                    Assert.False(Ui.All<CheckBox>(c).First(b => b.Text == "Individual").Checked);
                    Ui.All<MioTextBox>(c).First().Text = "Hidroginástica";
                    // An end date of Monday+16 covers the Mondays at +0, +7 and +14, which gives
                    // three weekly sessions.
                    Ui.Field<DateTimePicker>(c, "dpdataf").Value = Ui.Monday.AddDays(16);
                    Ui.Click(c, "Confirmar");
                }),
                Ui.Msg("Sim"),
                Ui.Msg("OK"),
                Ui.On<frmMain>(f =>
                {
                    int largura = Ui.Field<int>(Visible<PagePiscina>(f), "largura");
                    // The two tiles sit in the third and fourth columns, with the same 35-pixel
                    // margin plus two and three column widths.
                    Assert.Equal(new[] { 35 + 2 * largura, 35 + 3 * largura },
                        Ui.Tiles(f).Where(t => t.GestaoEspacoHorario.Nome == "Hidroginástica").Select(t => t.Left).OrderBy(x => x));
                    // The Individual box left unchecked is stored as PagamentoIndividual 0.
                    Assert.Equal(0L, Ui.Db("SELECT PagamentoIndividual FROM GestaoEspacoBase WHERE nome='Hidroginástica'"));
                    // The inner select orders the sessions by date so that group_concat lists them
                    // in that order. Only sessions linked to sub-space 3 are counted.
                    Assert.Equal(Dia(Ui.Monday) + "," + Dia(Ui.Monday.AddDays(7)) + "," + Dia(Ui.Monday.AddDays(14)),
                        Ui.Db("SELECT group_concat(date(h.Data)) FROM (SELECT * FROM GestaoEspacoHorario WHERE Nome='Hidroginástica' ORDER BY Data) h " +
                        "JOIN GestaoEspacoHorarioLocal l ON l.refGestaoEspacoHorario=h.ID WHERE l.refAcessoSubLocal=3"));
                    f.Close();
                }));
        }

        [Fact]
        public void CreateRefusesAnEmptyNameReversedDatesNoSubSpaceOrAClash()
        {
            Ui.Main(
                Pista3(9),
                Ui.Typed("Processo", "101"),
                Ui.On<frmCreateHorario>(c => Ui.Click(c, "Confirmar")),
                Ui.Msg("OK", "Tem de preencher o nome do horário"),
                Ui.On<frmCreateHorario>(c =>
                {
                    Ui.All<MioTextBox>(c).First().Text = "Aula";
                    // An end date one day before the Monday start is refused.
                    Ui.Field<DateTimePicker>(c, "dpdataf").Value = Ui.Monday.AddDays(-1);
                    Ui.Click(c, "Confirmar");
                }),
                Ui.Msg("OK", "A data de início não pode ser superior à data de fim"),
                Ui.On<frmCreateHorario>(c =>
                {
                    // Choosing chkHoje and then unchecking Pista 3 leaves no sub-space checked.
                    Ui.Field<RadioButton>(c, "chkHoje").Checked = true;
                    Ui.All<CheckBox>(c).First(b => b.Text == "Pista 3").Checked = false;
                    Ui.Click(c, "Confirmar");
                }),
                Ui.Msg("OK", "Tem de escolher pelo menos um sublocal"),
                Ui.On<frmCreateHorario>(c =>
                {
                    // Pista 2 from 18:30 gets past the checks and the confirmation, but the save
                    // is refused with the taken-space message.
                    Ui.All<CheckBox>(c).First(b => b.Text == "Pista 2").Checked = true;
                    DateTimePicker inicio = Ui.Field<DateTimePicker>(c, "dpinicio");
                    inicio.Value = inicio.Value.Date.AddHours(18).AddMinutes(30);
                    Ui.Click(c, "Confirmar");
                }),
                Ui.Msg("Sim"),
                Ocupado,
                Ui.On<frmCreateHorario>(c => Ui.Click(c, "Cancelar")),
                Ui.On<frmMain>(f =>
                {
                    // The counts equal the starting data, so none of the refused attempts left any
                    // base, session or payment row behind.
                    Assert.Equal(3L, Ui.Db("SELECT COUNT(*) FROM GestaoEspacoBase"));
                    Assert.Equal(12L, Ui.Db("SELECT COUNT(*) FROM GestaoEspacoHorario"));
                    Assert.Equal(20L, Ui.Db("SELECT COUNT(*) FROM GestaoEspacoPagamento"));
                    f.Close();
                }));
        }

        [Fact]
        public void ATileOpensTheBookingAndAParticipantBecomesTheUser()
        {
            Ui.Main(Ui.On<frmMain>(f =>
            {
                ucGestaoEspacosItem tile = Ui.Tile(f, "Futsal Amigos", Ui.Monday.AddDays(1));
                // Tapping a tile makes its session the open one held in
                // frmMain.GestaoEspacoHorario.
                Ui.Tap(tile);
                Assert.Equal(tile.GestaoEspacoHorario.ID, frmMain.GestaoEspacoHorario.ID);
                // The opened tile repaints in a different colour from the one checked in the
                // browse test.
                Assert.Equal(Color.FromArgb(255, 128, 0).ToArgb(), Fill(Ui.Tile(f, "Futsal Amigos", Ui.Monday.AddDays(1))).ToArgb());
                Assert.Equal(new[] { "Pagar", "Registar", "Voltar", "Juntar", "Suster", "Horário" }, Buttons(f));
                gridx grid = Visible<gridx>(f);
                // Grid columns 1 and 2 hold the process number and the name of each participant.
                Assert.Equal(new[] { "101 Ana Silva", "102 Bruno Costa" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value + " " + r.Cells[2].Value));

                // Moving the current cell to the second row makes that participant the current
                // user and updates the photo panel's details.
                grid.CurrentCell = grid[1, 1];
                Assert.Equal("Bruno Costa", frmMain.Utilizador.Nome);
                Assert.Contains("Bruno Costa", Ui.All<fotografia>(f).First().texto_detalhes);
                Assert.True(Ui.All<MioBotao>(f).First(b => b.Text == "Horário").Enabled);

                // With no selection, a row past the end selects nothing and the grid, shorter
                // than its rows, still paints.
                grid.ClearSelection();
                grid.SelectedRowIndex = 5;
                Assert.Equal(-1, grid.SelectedRowIndex);
                grid.Height = grid.ColumnHeadersHeight + 10;
                Fill(grid);

                // Voltar closes the booking: no session stays open, the default action bar
                // returns, and the panel hosting the grid is hidden.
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
            // The hook runs with the session open and just before Horário is clicked, so a test
            // can prepare data that the dialog will read.
            return Ui.On<frmMain>(f =>
            {
                Ui.Field<Button>(Visible<PanelNormal>(f), "botPageNext").PerformClick();
                Ui.Tap(Ui.Tile(f, "Futsal Amigos", Ui.Monday.AddDays(8)));
                if (before != null) before(f);
                Ui.Click(f, "Horário");
            });
        }

        static string Membros(DateTime dia)
        {
            // This lists the names of members with Estado-0 payments in base 1's session on that
            // day, in payment-ID order and joined by commas. The day is passed as a parameter in
            // the same yyyy-MM-dd form that date() returns.
            return (string)Ui.Db("SELECT group_concat(u.Nome) FROM (SELECT p.refUtilizador FROM GestaoEspacoPagamento p JOIN GestaoEspacoHorario h " +
                "ON h.ID=p.refGestaoEspacoHorario WHERE h.refHorarioBase=1 AND date(h.Data)=@p0 AND p.Estado=0 ORDER BY p.ID) x JOIN Utilizador u ON u.ID=x.refUtilizador", Dia(dia));
        }

        [Fact]
        public void HorarioChangesTheHolderOfThisOrTheFollowingSessions()
        {
            Ui.Main(
                OpenNextFutsal(),
                Ui.On<frmHorario>(h => Ui.Click(h, "Alterar titular")),
                Ui.Typed("Processo", "105"),
                Ui.Msg("Não"),
                Ui.Msg("OK"),
                Ui.On<frmMain>(f =>
                {
                    Assert.Equal("Filipe Sousa", Membros(Ui.Monday.AddDays(8)));
                    Assert.Equal("Ana Silva,Bruno Costa", Membros(Ui.Monday.AddDays(15)));
                    Assert.Equal(new[] { "Filipe Sousa" }, Visible<gridx>(f).Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value));
                    Ui.Click(f, "Horário");
                }),
                Ui.On<frmHorario>(h => Ui.Click(h, "Alterar titular")),
                Ui.Typed("Processo", "104"),
                Ui.Msg("Sim"),
                Ui.Msg("OK"),
                Ui.On<frmMain>(f =>
                {
                    Assert.Equal("Ana Silva,Bruno Costa", Membros(Ui.Monday.AddDays(1)));
                    Assert.Equal("Eva Rocha", Membros(Ui.Monday.AddDays(8)));
                    Assert.Equal("Eva Rocha", Membros(Ui.Monday.AddDays(22)));
                    f.Close();
                }));
        }

        [Fact]
        public void HorarioCancelsAPaidSessionAndTheFollowingOnes()
        {
            Ui.Main(
                OpenNextFutsal(),
                Ui.On<frmHorario>(h =>
                {
                    // A first attempt while the payments have no document line cancels nothing,
                    // and the dialog is then closed with Cancelar.
                    Ui.Click(h, "Cancelar horário");
                    Assert.Equal(0L, Ui.Db("SELECT COUNT(*) FROM GestaoEspacoHorario WHERE Estado=3"));
                    Ui.Click(h, "Cancelar");
                }),
                Ui.On<frmMain>(f =>
                {
                    foreach (GestaoEspacoPagamento p in frmMain.GestaoEspacoHorario.Pagamentos)
                    {
                        // Giving each payment a document line sets up the case the test name calls
                        // paid for the second attempt.
                        p.refDocumentolinha = 1;
                        p.Update();
                    }
                    Ui.Click(f, "Horário");
                }),
                Ui.On<frmHorario>(h => Ui.Click(h, "Cancelar horário")),
                Ui.Msg("OK", "Operação efetuada com sucesso"),
                Ui.On<frmMain>(f =>
                {
                    Assert.Null(frmMain.GestaoEspacoHorario);
                    Assert.Equal(new[] { "Lista", "Opções", "Adicionar", "Sair" }, Buttons(f));
                    Assert.DoesNotContain(Ui.Tiles(f), t => t.GestaoEspacoHorario.Nome == "Futsal Amigos");
                    // Sessions are listed in date order. The earlier Tuesday keeps 2, and the
                    // opened session and the two after it read 3.
                    Assert.Equal("2,3,3,3", Ui.Db("SELECT group_concat(Estado) FROM (SELECT Estado FROM GestaoEspacoHorario WHERE refHorarioBase=1 ORDER BY Data)"));
                    // The members' payment rows of the cancelled session remain with Estado 0.
                    Assert.Equal("Ana Silva,Bruno Costa", Membros(Ui.Monday.AddDays(8)));
                    f.Close();
                }));
        }

        static string Sessoes()
        {
            // Each session becomes name, day of month and start-to-end times, and the sessions are
            // joined by ';' in date order, so a whole schedule compares in one assertion.
            return (string)Ui.Db("SELECT group_concat(x, ';') FROM (SELECT Nome || ' ' || strftime('%d %H:%M', HoraI) || '-' || strftime('%H:%M', Horaf) AS x " +
                "FROM GestaoEspacoHorario WHERE refHorarioBase=1 ORDER BY Data)");
        }

        static string Sessao(string nome, DateTime dia, string horas)
        {
            // This builds one entry in the same shape as Sessoes. The "dd" format gives the same
            // zero-padded day as strftime's %d.
            return nome + " " + dia.ToString("dd", CultureInfo.InvariantCulture) + " " + horas;
        }

        [Fact]
        public void HorarioMovesThisSessionOrShiftsTheFollowingOnes()
        {
            Ui.Main(
                OpenNextFutsal(),
                Ui.On<frmHorario>(h =>
                {
                    // The dialog renames the booking, picks the product at index 1 and starts 90
                    // minutes later, so 19:00 becomes 20:30.
                    Ui.Field<TextBox>(h, "tbnome").Text = "Futsal Novo";
                    Ui.Field<ComboBox>(h, "cbProduto").SelectedIndex = 1;
                    DateTimePicker inicio = Ui.Field<DateTimePicker>(h, "dpinicio");
                    inicio.Value = inicio.Value.AddMinutes(90);
                    Ui.Click(h, "Alterar horário");
                }),
                Ui.Msg("Não"),
                Ui.Msg("OK"),
                Ui.On<frmMain>(f =>
                {
                    // With Não only the opened session moves to 20:30. The new name reaches every
                    // session, and the product is stored on the base row.
                    Assert.Equal(string.Join(";", Sessao("Futsal Novo", Ui.Monday.AddDays(1), "19:00-20:00"), Sessao("Futsal Novo", Ui.Monday.AddDays(8), "20:30-21:30"),
                        Sessao("Futsal Novo", Ui.Monday.AddDays(15), "19:00-20:00"), Sessao("Futsal Novo", Ui.Monday.AddDays(22), "19:00-20:00")), Sessoes());
                    Assert.Equal(2L, Ui.Db("SELECT refProduto FROM GestaoEspacoBase WHERE ID=1"));
                    Ui.Click(f, "Horário");
                }),
                Ui.On<frmHorario>(h =>
                {
                    DateTimePicker data = Ui.Field<DateTimePicker>(h, "dpdata");
                    // A two-day move answered with Sim shifts the opened session and the ones
                    // after it by two days and keeps their own times. The earlier Tuesday stays
                    // where it was.
                    data.Value = data.Value.AddDays(2);
                    Ui.Click(h, "Alterar horário");
                }),
                Ui.Msg("Sim"),
                Ui.Msg("OK"),
                Ui.On<frmMain>(f =>
                {
                    Assert.Equal(string.Join(";", Sessao("Futsal Novo", Ui.Monday.AddDays(1), "19:00-20:00"), Sessao("Futsal Novo", Ui.Monday.AddDays(10), "20:30-21:30"),
                        Sessao("Futsal Novo", Ui.Monday.AddDays(17), "19:00-20:00"), Sessao("Futsal Novo", Ui.Monday.AddDays(24), "19:00-20:00")), Sessoes());
                    f.Close();
                }));
        }

        [Fact]
        public void AShiftThatClashesLaterRollsBackEverySessionOrOnAnyFailure()
        {
            string antes = null;
            Ui.Main(
                OpenNextFutsal(f =>
                {
                    // The schedule snapshot is taken before anything changes, so the final check
                    // can prove every failed attempt was fully undone.
                    antes = Sessoes();
                    // This books another event on Monday+16 from 19:30 to 21:00 at the same
                    // facility. A one-day shift then moves the Monday+15 session onto Monday+16 at
                    // 19:00-20:00, where it overlaps and is refused.
                    GestaoEspacoBase.CreateHorarioHoje(frmMain.PanelDesktop.SelectedPage.GetLocal(), Utilizador.GetByID(Sige3AppBase.Database, 2), "Torneio",
                        Ui.Monday.AddDays(16), Ui.Monday.AddHours(19).AddMinutes(30), Ui.Monday.AddHours(21), null, null, false);
                }),
                Ui.On<frmHorario>(h =>
                {
                    Ui.Field<TextBox>(h, "tbnome").Text = "Futsal Novo";
                    DateTimePicker data = Ui.Field<DateTimePicker>(h, "dpdata");
                    data.Value = data.Value.AddDays(1);
                    Ui.Click(h, "Alterar horário");
                }),
                Ui.Msg("Sim"),
                Ocupado,
                Ui.On<frmHorario>(h =>
                {
                    // The trigger aborts every update of GestaoEspacoBase, so the save fails with
                    // the trigger's text under both Sim and Não.
                    Sige3AppBase.Database.Execute("CREATE TRIGGER falha BEFORE UPDATE ON GestaoEspacoBase BEGIN SELECT RAISE(ABORT, 'disco cheio'); END");
                    Ui.Click(h, "Alterar horário");
                }),
                Ui.Msg("Sim"),
                Aviso("disco cheio"),
                Ui.On<frmHorario>(h => Ui.Click(h, "Alterar horário")),
                Ui.Msg("Não"),
                Aviso("disco cheio"),
                Ui.On<frmHorario>(h => Ui.Click(h, "Cancelar")),
                Ui.On<frmMain>(f =>
                {
                    // The schedule and the name both equal the state before the first attempt, so
                    // neither the clash nor the failing saves changed any session.
                    Assert.Equal(antes, Sessoes());
                    Assert.Equal("Futsal Amigos", Ui.Db("SELECT nome FROM GestaoEspacoBase WHERE ID=1"));
                    f.Close();
                }));
        }
    }
}
