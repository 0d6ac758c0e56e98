// Stand-in for the maker's framework: the point-of-sale queries the program uses.
using QuabeLor.Business.Documentos;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Business.Utilizadores.Contas;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Sige3.Pos
{
    public static class Pos
    {
        /// <summary>
        /// The documents of the person or the account that can still be reversed (not annulled, not
        /// reversals themselves), newest first. The flag is not used.
        /// </summary>
        public static DocumentoList GetDocumentosParaAnular(Utilizador ut, Conta conta, bool b)
        {
            return new DocumentoList(Sige3AppBase.Database).Load("WHERE (refUtilizador = @p0 OR refConta = @p1) AND Anulado = 0 "
                + "AND IFNULL(refDocumentoOrigem, 0) = 0 ORDER BY Data DESC, ID DESC", ut == null ? -1 : ut.ID, conta == null ? -1 : conta.ID);
        }
    }
}
