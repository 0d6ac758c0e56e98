// Stand-in for the maker's framework: products, their groups and prices per member class.
using System;
using System.Collections;
using System.Collections.Generic;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Business.Produtos
{
    public class Produto
    {
        ProdutoGrupo grupo;

        public long ID { get; set; }
        public long ProdutoID { get { return ID; } }
        public string Descricao { get; set; }
        /// <summary>Unit price with VAT.</summary>
        public decimal Preco { get; set; }
        public decimal TaxaIva { get; set; }
        internal long refProdutoGrupo { get; set; }

        internal ProdutoGrupo Grupo
        {
            get
            {
                if (grupo == null && refProdutoGrupo != 0)
                    grupo = Sige3AppBase.Database.SelectOne<ProdutoGrupo>("SELECT * FROM ProdutoGrupo WHERE ID=@p0", refProdutoGrupo);
                return grupo;
            }
        }

        /// <summary>
        /// The price for the member class (ProdutoPrecoClasse) when there is one, else Preco.
        /// Total1 is that price without VAT, rounded to cents.
        /// </summary>
        public ProdutoPreco GetPrecoProduto(object x, Utilizador ut, long classe)
        {
            object p = Sige3AppBase.Database.Scalar("SELECT Preco FROM ProdutoPrecoClasse WHERE refProduto=@p0 AND refUtilizadorClasse=@p1", ID, classe);
            decimal preco = p == null ? Preco : Convert.ToDecimal(p);
            return new ProdutoPreco
            {
                Total1ComIva = preco,
                Total1 = Math.Round(preco / (1 + TaxaIva / 100), 2, MidpointRounding.AwayFromZero)
            };
        }

        public static Produto GetByID(Sige3Database db, long id)
        {
            return db.SelectOne<Produto>("SELECT * FROM Produto WHERE ID=@p0", id);
        }
    }

    public class ProdutoPreco
    {
        public decimal Total1ComIva { get; set; }
        public decimal Total1 { get; set; }
    }

    public class ProdutoList : List<Produto>
    {
        public List<Produto> AsGeneric { get { return this; } }

        /// <summary>The products of the given groups.</summary>
        public static ProdutoList SelectByGrupo(Sige3Database db, ProdutoGrupoList grupos)
        {
            ProdutoList l = new ProdutoList();
            if (grupos == null || grupos.Count == 0) return l;
            object[] ids = new object[grupos.Count];
            string[] marks = new string[grupos.Count];
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = grupos[i].ID;
                marks[i] = "@p" + i;
            }
            db.Fill(l, "SELECT * FROM Produto WHERE refProdutoGrupo IN (" + string.Join(",", marks) + ") ORDER BY refProdutoGrupo, Descricao", ids);
            return l;
        }
    }

    public class ProdutoGrupo
    {
        ProdutoList produtos;

        public long ID { get; set; }
        internal string Nome { get; set; }
        /// <summary>The group's products are monthly fees.</summary>
        internal bool Mensalidade { get; set; }

        public IList Produtos
        {
            get
            {
                if (produtos == null)
                {
                    produtos = new ProdutoList();
                    Sige3AppBase.Database.Fill(produtos, "SELECT * FROM Produto WHERE refProdutoGrupo=@p0 ORDER BY Descricao", ID);
                }
                return produtos;
            }
        }
    }

    public class ProdutoGrupoList : List<ProdutoGrupo>
    {
    }
}
