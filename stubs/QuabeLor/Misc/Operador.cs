// Stand-in for the maker's framework: the operators who sign in (table Operador).
using QuabeLor.Data.Sige3;

namespace QuabeLor.Business.Config.Operadores
{
    public class Operador
    {
        public long ID { get; set; }
        public string Nome { get; set; }

        /// <summary>The operator with this name (any case) and password, or null.</summary>
        public static Operador Login(Sige3Database db, string nome, string senha)
        {
            return db.SelectOne<Operador>("SELECT ID, Nome FROM Operador WHERE lower(Nome) = lower(@p0) AND Senha = @p1", (nome ?? "").Trim(), senha ?? "");
        }
    }
}
