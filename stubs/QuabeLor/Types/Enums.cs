// Stand-in for the maker's framework: shared enumerations.
namespace QuabeLor.Types.Enums2
{
    public enum AplicacaoTipos { GestorEspacos = 0 }

    public static class AppTypesDef
    {
        public enum Sige3AppTypes { GestorEspacos = AplicacaoTipos.GestorEspacos }
    }
}

namespace QuabeLor.Types.Enums
{
    public enum FechoCaixaNumerarioTipos { numerario, MB, cheques, senhas }
}
