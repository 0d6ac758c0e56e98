// Stand-in for the maker's framework: the application roots and their settings, read from
// App.config (one object serves SIGE.Params, SIGE.GestorEspacos.Params and SIGE.POS.Params).
using System;
using System.Globalization;
using System.Windows.Forms;
using QuabeLor.Business.Planos;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Business
{
    public static class MioApplication
    {
        public static void DoEvents() { Application.DoEvents(); }
        public static SigeSettings SIGE { get { return SigeSettings.Current; } }
    }

    public static class CalteviaApplication
    {
        public static SigeSettings SIGE { get { return SigeSettings.Current; } }
        public static string PostoPC { get { return Sige3AppBase.Info.Computer; } }
    }

    public class SigeSettings
    {
        internal static readonly SigeSettings Current = new SigeSettings();

        public SigeSettings Params { get { return this; } }
        public SigeSettings GestorEspacos { get { return this; } }
        public SigeSettings POS { get { return this; } }

        /// <summary>The till: the ledger account whose code the setting "Caixa" gives.</summary>
        public Plano Caixa { get { return Plano.GetByCodigo(Sige3AppBase.Database, Sige3AppBase.Setting("Caixa")); } }

        public bool BotaoBackColor { get { return Flag("BotaoBackColor"); } }
        public bool CanPrint { get { return Flag("CanPrint"); } }
        public int HorarioInicio { get { return int.Parse(Sige3AppBase.Setting("HorarioInicio")); } }
        public int HorarioFim { get { return int.Parse(Sige3AppBase.Setting("HorarioFim")); } }
        public bool MensalidadeUnicaPorUtilizador { get { return Flag("MensalidadeUnicaPorUtilizador"); } }
        public bool PrintTicketA4 { get { return Flag("PrintTicketA4"); } }
        public int ReImpressaoQuisqueDocumentos { get { return int.Parse(Sige3AppBase.Setting("ReImpressaoQuisqueDocumentos")); } }
        public bool FechoCaixaIdentificar { get { return Flag("FechoCaixaIdentificar"); } }
        public decimal FechoCaixaValorBaseLevantamento { get { return decimal.Parse(Sige3AppBase.Setting("FechoCaixaValorBaseLevantamento"), CultureInfo.InvariantCulture); } }

        static bool Flag(string key) { return bool.Parse(Sige3AppBase.Setting(key)); }
    }

    public static class CalteviaConv
    {
        public static decimal Arredondamento(decimal v) { return Math.Round(v, 2, MidpointRounding.AwayFromZero); }
    }
}
