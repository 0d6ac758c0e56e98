// Stand-in for the maker's framework: the school classes of a group.
using System;
using System.Collections.Generic;
using QuabeLor.Business.Utilizadores.Grupos;
using QuabeLor.Data.Sige3;

namespace QuabeLor.Business.Turmas
{
    public class Turma
    {
        internal long ID { get; set; }
        internal long refUtilizadorGrupo { get; set; }
        public string AnoNome { get; set; }
        public string Nome { get; set; }
    }

    public class TurmaList : List<Turma>
    {
        readonly Sige3Database db;

        public TurmaList(Sige3Database db)
        {
            this.db = db;
        }

        /// <summary>Fills the list with the group's classes.</summary>
        public void SelectByGrupo(UtilizadorGrupo g)
        {
            db.Fill(this, "SELECT ID, refUtilizadorGrupo, AnoNome, Nome FROM Turma WHERE refUtilizadorGrupo = @p0", g.ID);
        }

        /// <summary>By school year, then by class name.</summary>
        public void SortByAno()
        {
            Sort((a, b) =>
            {
                int c = string.Compare(a.AnoNome, b.AnoNome, StringComparison.CurrentCulture);
                return c != 0 ? c : string.Compare(a.Nome, b.Nome, StringComparison.CurrentCulture);
            });
        }
    }
}
