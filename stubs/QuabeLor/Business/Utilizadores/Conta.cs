// Stand-in for the maker's framework: a person's account.
namespace QuabeLor.Business.Utilizadores.Contas
{
    public class Conta
    {
        internal long ID { get; set; }
        internal long refUtilizador { get; set; }
    }
}
