// Stand-in for the maker's framework: the outcome of a document reversal.
namespace QuabeLor.Business.Documentos.Extornos
{
    public class ExtornoResult
    {
        /// <summary>null for success, else the reason of the failure.</summary>
        internal ExtornoResult(string erro) { ErrorMsg = erro; }

        public string ErrorMsg { get; private set; }

        public bool IsOk()
        {
            return ErrorMsg == null;
        }
    }
}
