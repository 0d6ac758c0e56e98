// Stand-in for the maker's framework: the result of enrolling a person in sessions.
namespace QuabeLor.Sige3.Business.GestaoEspacos
{
    public class GestaoEspacosResuts
    {
        internal GestaoEspacosResuts(string errorMsg)
        {
            ErrorMsg = errorMsg;
        }

        /// <summary>The reason of the failure; null on success.</summary>
        public string ErrorMsg { get; private set; }

        public bool IsOK()
        {
            return string.IsNullOrEmpty(ErrorMsg);
        }
    }
}
