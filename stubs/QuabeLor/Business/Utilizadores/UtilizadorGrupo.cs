// Stand-in for the maker's framework: the groups people belong to.
using System.Collections.Generic;
using QuabeLor.Data.Sige3;

namespace QuabeLor.Business.Utilizadores.Grupos
{
    /// <summary>A group of type turma is split into school classes.</summary>
    public enum UtilizadorGrupoTipos { normal = 0, turma = 1 }

    public class UtilizadorGrupo
    {
        internal long ID { get; set; }
        public string Nome { get; set; }
        public UtilizadorGrupoTipos Tipo { get; set; }

        /// <summary>The database the group came from.</summary>
        public Sige3Database Database { get; internal set; }
    }

    public class UtilizadorGrupoList : List<UtilizadorGrupo>
    {
        public static UtilizadorGrupoList SelectAll(Sige3Database db)
        {
            UtilizadorGrupoList l = new UtilizadorGrupoList();
            db.Fill(l, "SELECT ID, Nome, Tipo FROM UtilizadorGrupo ORDER BY Nome");
            foreach (UtilizadorGrupo g in l) g.Database = db;
            return l;
        }
    }
}
