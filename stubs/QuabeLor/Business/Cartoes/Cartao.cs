// Stand-in for the maker's framework: the access cards.
using System;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Data.Sige3;

namespace QuabeLor.Business.Cartoes
{
    public enum CartaoEstados { Activo = 0, Bloqueado = 1 }

    public class Cartao
    {
        internal long ID { get; set; }
        internal string Numero { get; set; }
        internal long refUtilizador { get; set; }
        public bool IsActivo { get; set; }
        public CartaoEstados Estado { get; set; }

        /// <summary>True when the card has an expiry date (DataValidade).</summary>
        public bool ValidadeActiva { get; set; }
        public DateTime DataValidade { get; set; }

        /// <summary>The card's holder, or null.</summary>
        public Utilizador Utilizador { get; private set; }

        /// <summary>The card with this number and its holder, or null for an unknown number.</summary>
        public static Cartao GetByCardNumber(Sige3Database db, string number)
        {
            Cartao c = db.SelectOne<Cartao>("SELECT * FROM Cartao WHERE Numero = @p0", (number ?? "").Trim());
            if (c != null && c.refUtilizador != 0) c.Utilizador = Utilizador.GetByID(db, c.refUtilizador);
            return c;
        }
    }
}
