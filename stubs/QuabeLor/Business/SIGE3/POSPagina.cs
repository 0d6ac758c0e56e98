// Stand-in for the maker's framework: a POS page (only its ID is read).
namespace QuabeLor.Business.SIGE3.POS.Paginas
{
    public class POSPagina
    {
        public long ID { get; set; }
    }
}
