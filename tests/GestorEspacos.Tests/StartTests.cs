/*
 * Starts the real program through its entry point on a newly created database file, logs in
 * through frmLogin, and then checks the main window with Ui steps. The first test checks the
 * facility buttons, the default page and the bookings shown on each page. The second test goes
 * through the Sair dialog: Cancelar keeps the session, Terminar sessão clears the selected member,
 * and Desligar ends the program and records a shutdown.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuabeLor.Forms.Common;
using QuabeLor.Forms.SIGE3;
using QuabeLor.SIGE3.Gestor;
using QuabeLor.Sige3.GestorEspacos;
using QuabeLor.Sige3.GestorEspacos.Classes;
using QuabeLor.Sige3.GestorEspacos.Panels.Opcoes;
using QuabeLor.Sige3.GestorEspacos.Panels.Pages;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using Xunit;

namespace GestorEspacos.Tests
{
    public class StartTests
    {
        /// <summary>Program.Main on a new database file, as the program starts.</summary>
        static void StartProgram()
        {
            // Deleting the file makes the program start on a new database. File.Delete does not
            // throw when the file is missing.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GestorEspacos.db"));
            // Main is static, so it is invoked with no target and an empty argument array.
            typeof(frmMain).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
        }

        static Ui.Step Login()
        {
            return Ui.On<frmLogin>(f =>
            {
                // The user name and the password are the first two text boxes, in control-tree
                // order.
                TextBox[] boxes = Ui.All<TextBox>(f).ToArray();
                boxes[0].Text = "Rececao";
                boxes[1].Text = "1234";
                Ui.Click(f, "OK");
            });
        }

        static string[] Bookings(frmMain f)
        {
            // Booking names are listed once each, in alphabetical order.
            return Ui.Tiles(f).Select(t => t.GestaoEspacoHorario.Nome).Distinct().OrderBy(n => n).ToArray();
        }

        [Fact]
        public void LoginShowsTheMainWindowWithTheStationsFacilities()
        {
            Ui.Run(StartProgram, Login(), Ui.On<frmMain>(f =>
            {
                // Facility buttons with no text are left out.
                Assert.Equal(new[] { "Pavilhão", "Piscina" }, Ui.All<MioBotaoPOS>(f).Where(b => b.Text != "").Select(b => b.Text));
                Assert.Equal("Pavilhão", frmMain.PanelDesktop.SelectedPage.Nome);
                Assert.Equal(new[] { "Futsal Amigos", "Treino Escola" }, Bookings(f));
                Assert.Equal(new[] { "Lista", "Opções", "Adicionar", "Sair" },
                    Ui.All<MioBotao>(f).Where(b => b.Visible).Select(b => b.Text));

                // Clicking a facility button switches the page, and with it the bookings shown.
                Ui.All<MioBotaoPOS>(f).First(b => b.Text == "Piscina").PerformClick();
                Assert.Equal("Piscina", frmMain.PanelDesktop.SelectedPage.Nome);
                Assert.Equal(new[] { "Natação livre" }, Bookings(f));
                f.Close();
            }));
        }

        [Fact]
        public void SairCancelsLogsOutLeavingNoMemberCurrentAndEnds()
        {
            Ui.Run(StartProgram, Login(),
                Ui.On<frmMain>(f => Ui.Click(f, "Sair")),
                Ui.On<frmMensagem>(m => Ui.Click(m, "Cancelar")),
                Ui.On<frmMain>(f =>
                {
                    Ui.Tap(Ui.Tile(f, "Futsal Amigos"));
                    gridx grid = Ui.All<gridx>(f).First();
                    // Selecting a cell in row 1 of the booking's grid makes Bruno Costa the
                    // current member.
                    grid.CurrentCell = grid[1, 1];
                    Assert.Equal("Bruno Costa", frmMain.Utilizador.Nome);
                    Ui.Click(f, "Voltar");
                    Ui.Click(f, "Sair");
                }),
                Ui.On<frmMensagem>(m => Ui.Click(m, "Terminar sessão")),
                Login(),
                Ui.On<frmMain>(f =>
                {
                    // Ending the session leaves no member selected, and the photo panel no longer
                    // shows Bruno.
                    Assert.Null(frmMain.Utilizador);
                    Assert.DoesNotContain("Bruno Costa", Ui.All<fotografia>(f).First().texto_detalhes);
                    // With no member selected, tapping a calendar cell asks for one through
                    // SeleccionarManual.
                    CalendarTests.TapCell(Ui.All<PageSemana>(f).First(p => p.Visible), 3, 15);
                }),
                Ui.On<SeleccionarManual>(s => Ui.Click(s, "Cancelar")),
                Ui.On<frmMain>(f => Ui.Click(f, "Sair")),
                Ui.On<frmMensagem>(m => Ui.Click(m, "Desligar")));
            // Read after Run returns, once Desligar has closed the program.
            Assert.Equal(ShutdownOptions.Shutdown, frmMain.ShutdownOptions);
        }
    }
}
