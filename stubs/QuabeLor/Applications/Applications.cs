// Stand-in for the maker's framework: the application host's interfaces and registries.
using System.Collections.Generic;
using System.Windows.Forms;
using QuabeLor.Business.Cartoes;
using QuabeLor.Business.Utilizadores;

namespace QuabeLor.Applications
{
    public interface IMioAppForms
    {
        Form GetFormSplash();
        Form GetFormMain();
        Form GetFormLogin();
        void DuringSplash();
    }

    /// <summary>One card read: the card, and its holder.</summary>
    public class ConnectCardResponse
    {
        public ConnectCardResponse(Cartao cartao, Utilizador utilizador) { Cartao = cartao; Utilizador = utilizador; }
        public Cartao Cartao { get; private set; }
        public Utilizador Utilizador { get; private set; }
    }

    /// <summary>The dialogs open, newest last.</summary>
    public static class MioApplicationBase
    {
        static readonly List<Form> forms = new List<Form>();
        public static void AddForm(Form f) { forms.Add(f); }
        public static void RemoveForm() { if (forms.Count > 0) forms.RemoveAt(forms.Count - 1); }
    }
}
