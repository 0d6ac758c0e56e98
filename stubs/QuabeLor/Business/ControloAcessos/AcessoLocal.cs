// Stand-in for the maker's framework: a facility (AcessoLocal), its sub-spaces and product groups.
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Business.Produtos;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Business.ControloAcessos
{
    public class AcessoLocal
    {
        GestaoEspacoSubLocalList subEspacos;

        public long ID { get; set; }
        internal string Nome { get; set; }

        /// <summary>The facility's sub-spaces in their display order (loaded once).</summary>
        public GestaoEspacoSubLocalList SubEspacos
        {
            get
            {
                if (subEspacos == null)
                {
                    subEspacos = new GestaoEspacoSubLocalList(Sige3AppBase.Database);
                    Sige3AppBase.Database.Fill(subEspacos, "SELECT * FROM GestaoEspacoSubLocal WHERE refAcessoLocal=@p0 ORDER BY Ordem, ID", ID);
                }
                return subEspacos;
            }
        }

        /// <summary>The product groups this facility offers for its bookings.</summary>
        public ProdutoGrupoList GetGruposProdutosGE()
        {
            ProdutoGrupoList l = new ProdutoGrupoList();
            Sige3AppBase.Database.Fill(l, "SELECT g.* FROM ProdutoGrupo g JOIN AcessoLocalProdutoGrupo a ON a.refProdutoGrupo=g.ID WHERE a.refAcessoLocal=@p0 ORDER BY g.ID", ID);
            return l;
        }

        internal static AcessoLocal GetByID(Sige3Database db, long id)
        {
            return db.SelectOne<AcessoLocal>("SELECT * FROM AcessoLocal WHERE ID=@p0", id);
        }
    }
}
