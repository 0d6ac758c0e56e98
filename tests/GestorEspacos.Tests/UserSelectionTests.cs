/*
 * Tests that drive the main window's Adicionar button and check which member ends up in the static
 * frmMain.Utilizador. Each test gives Ui.Main a frmMain handler and then a queue of scripted
 * answers, such as typed values or handlers for specific forms. These answers are used in order by
 * the dialogs that each Adicionar call opens, so every call must be matched by the answers its
 * dialogs consume. Some tests change database rows before or during the dialogs. Present runs a
 * polling timer while pumping messages, so it can answer card-reader messages on the UI thread.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Forms.SIGE3;
using QuabeLor.Sige3.Business;
using QuabeLor.Sige3.GestorEspacos;
using QuabeLor.Sige3.GestorEspacos.Panels.Opcoes;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using QuabeLor.Strings;
using Xunit;

namespace GestorEspacos.Tests
{
    /// <summary>Choosing the current member: Adicionar on the main window opens SeleccionarManual.</summary>
    public class UserSelectionTests
    {
        /// <summary>Clicks Adicionar (its dialogs are answered by the later steps), then checks the member chosen.</summary>
        static void Adicionar(frmMain f, string expected)
        {
            Ui.Click(f, "Adicionar");
            // A null Utilizador compares as null, so tests can assert that no member was chosen.
            Assert.Equal(expected, frmMain.Utilizador == null ? null : frmMain.Utilizador.Nome);
        }

        /// <summary>Selects the grid row showing that text and presses the button.</summary>
        static void Pick(Form f, string text, string button)
        {
            gridx grid = Ui.All<gridx>(f).First();
            // First throws when no cell holds the text, which fails the test instead of pressing
            // the button on the wrong row. string.Equals(object) is false for null or non-string
            // cells, so those cells never match.
            grid.SelectedRowIndex = grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells.Cast<DataGridViewCell>().Any(c => text.Equals(c.Value))).Index;
            Ui.Click(f, button);
        }

        static string[] Column(Form f, int col)
        {
            // Cells are cast to string, so a column that holds anything other than strings or
            // nulls throws here.
            return Ui.All<gridx>(f).First().Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[col].Value).ToArray();
        }

        /// <summary>
        /// Presents a card to the reader and waits until the open dialog shows a message (answered
        /// with OK) or closes with OK; returns the message, or null when the dialog closed.
        /// </summary>
        static string Present(SeleccionarManual s, string card)
        {
            string shown = null;
            // This is the Windows Forms timer, which ticks on the UI thread only while messages
            // are pumped. The DoEvents loop below is what lets it fire.
            using (Timer answer = new Timer { Interval = 50 })
            {
                answer.Tick += (o, e) =>
                {
                    Form m = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible);
                    // Only a third form counts as a message. The selection dialog and the main
                    // window stay visible the whole time and are skipped.
                    if (m == null || m is SeleccionarManual || m is frmMain) return;
                    answer.Stop();
                    // The message text is read from the form's first label before OK dismisses it.
                    shown = Ui.All<Label>(m).First().Text;
                    Ui.Click(m, "OK");
                };
                answer.Start();
                // The card number is appended as one line to the file named by the FicheiroCartoes
                // setting, resolved against the test's base directory.
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Sige3AppBase.Setting("FicheiroCartoes")), card + "\n");
                // The wait ends after ten seconds at most. A timeout also returns null, the same
                // as a dialog that closed with OK.
                DateTime limit = DateTime.Now.AddSeconds(10);
                while (shown == null && s.DialogResult != DialogResult.OK && DateTime.Now < limit) Application.DoEvents();
            }
            return shown;
        }

        [Fact]
        public void TypedProcessNumberSharedByTwoLetsTheOperatorChoose()
        {
            Ui.Main(
                Ui.On<frmMain>(f => { Adicionar(f, "Duarte Mendes"); f.Close(); }),
                Ui.Typed(MioResources.Processo, "103"),
                Ui.On<frmChooseTipoUtilizador>(c =>
                {
                    ListBox lista = Ui.All<ListBox>(c).First();
                    // Two members share process number 103, so a chooser lists both as name, two
                    // spaces, then the number in parentheses. Index 1 picks Duarte Mendes.
                    Assert.Equal(new[] { "Carla Mendes  (103)", "Duarte Mendes  (103)" }, lista.Items.Cast<object>().Select(i => i.ToString()));
                    lista.SelectedIndex = 1;
                    Ui.Click(c, MioResources.Ok);
                }));
        }

        [Fact]
        public void TypedCardNumberPutsItsHolderOnTheUserCard()
        {
            Ui.Main(
                Ui.On<frmMain>(f =>
                {
                    using (MemoryStream png = new MemoryStream())
                    {
                        // A blank 4×4 PNG is stored as member 1's photo. Reloading the photo list
                        // lets the chosen member carry that image.
                        new Bitmap(4, 4).Save(png, ImageFormat.Png);
                        Sige3AppBase.Database.Execute("UPDATE Utilizador SET Foto = @p0 WHERE ID = 1", png.ToArray());
                    }
                    Utilizador.LoadFotoList(Sige3AppBase.Database);
                    Adicionar(f, "Ana Silva");
                    fotografia card = Ui.All<fotografia>(f).First();
                    Assert.Equal("Ana Silva\r\nSócios\r\n\r\nEscalão: Sénior", card.texto_detalhes);
                    Assert.NotNull(card.imagem);
                    // The card must show the very same Bitmap instance as the member's ImagemBmp,
                    // not just an equal image.
                    Assert.Same(frmMain.Utilizador.ImagemBmp, card.imagem);
                    f.Close();
                }),
                Ui.Typed(MioResources.Cartao, "1001"));
        }

        [Fact]
        public void NothingFoundGivesNoUser()
        {
            Ui.Main(
                Ui.On<frmMain>(f =>
                {
                    // The four calls use the four answers in order: unknown card 9999, unknown
                    // process 999, an empty process number, and process 103 with the chooser
                    // cancelled. Each of these leaves no member chosen.
                    Adicionar(f, null);
                    Adicionar(f, null);
                    Adicionar(f, null);
                    Adicionar(f, null);
                    f.Close();
                }),
                Ui.Typed(MioResources.Cartao, "9999"),
                Ui.Typed(MioResources.Processo, "999"),
                Ui.Typed(MioResources.Processo, ""),
                Ui.Typed(MioResources.Processo, "103"),
                Ui.On<frmChooseTipoUtilizador>(c => Ui.Click(c, MioResources.Cancel)));
        }

        [Fact]
        public void CardReadSelectsItsHolder()
        {
            Ui.Main(
                Ui.On<frmMain>(f => { Adicionar(f, "Duarte Mendes"); f.Close(); }),
                Ui.On<SeleccionarManual>(s => Assert.Null(Present(s, "1006"))));
        }

        [Fact]
        public void CardReaderRefusesEachCheckWithItsMessage()
        {
            Ui.Main(
                Ui.On<frmMain>(f => { Adicionar(f, "Filipe Sousa"); f.Close(); }),
                Ui.On<SeleccionarManual>(s =>
                {
                    // Each refused card keeps the dialog open, so the next card can be presented
                    // in the same dialog. The blocked-card message is the resource text followed
                    // by "Bloqueado".
                    Assert.Equal(MioResources.CartaoBloquear + "Bloqueado", Present(s, "1003"));
                    Assert.Equal(MioResources.CartaoComValidadeExpirada, Present(s, "1002"));
                    Assert.Equal(MioResources.UtilizadorInvalido, Present(s, "1004"));
                    Assert.Equal(MioResources.UtilizadorSuspenso, Present(s, "1005"));
                    // A suspended member who is inside passes.
                    Sige3AppBase.Database.Execute("UPDATE Utilizador SET Dentro = 1 WHERE ID = 6");
                    // After member 6 is marked inside, card 1005 is accepted, the dialog closes,
                    // and Filipe Sousa becomes the member.
                    Assert.Null(Present(s, "1005"));
                }));
        }

        [Fact]
        public void SearchByGroupAndClassReturnsTheMemberOrNone()
        {
            Ui.Main(
                Ui.On<frmMain>(f =>
                {
                    // The first call searches Sócios, cancels the member list and then the dialog,
                    // which leaves no member. The second call searches Escola, which adds a class
                    // step before the member list.
                    Adicionar(f, null);
                    Adicionar(f, "Duarte Mendes");
                    f.Close();
                }),
                Ui.On<SeleccionarManual>(s => Ui.Click(s, MioResources.Pesquisar)),
                Ui.On<frmGrupo>(g => Pick(g, "Sócios", MioResources.Ok)),
                Ui.On<frmUser>(u =>
                {
                    Assert.Equal(new[] { "Ana Silva", "Bruno Costa", "Eva Rocha", "Filipe Sousa" }, Column(u, 1));
                    Pick(u, "Ana Silva", MioResources.Cancel);
                }),
                Ui.On<SeleccionarManual>(s => Ui.Click(s, MioResources.Cancel)),
                Ui.On<SeleccionarManual>(s => Ui.Click(s, MioResources.Pesquisar)),
                Ui.On<frmGrupo>(g => Pick(g, "Escola", MioResources.Ok)),
                Ui.On<frmTurma>(t =>
                {
                    Assert.Equal(new[] { "5.º ano", "6.º ano" }, Column(t, 1));
                    // The row is found by the "B" shown in another of its cells, not by the class
                    // name in column 1.
                    Pick(t, "B", MioResources.Ok);
                }),
                Ui.On<frmUser>(u =>
                {
                    Assert.Equal(new[] { "Duarte Mendes" }, Column(u, 1));
                    Pick(u, "Duarte Mendes", MioResources.Ok);
                }));
        }
    }
}
