// Stand-in for the maker's framework: the school years.
using System;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Business.Alunos
{
    public class AnoLectivo
    {
        public DateTime Fim { get; set; }

        /// <summary>The active school year (the latest one marked Activo), or null.</summary>
        public static AnoLectivo GetActivo()
        {
            return Sige3AppBase.Database.SelectOne<AnoLectivo>("SELECT Fim FROM AnoLectivo WHERE Activo = 1 ORDER BY Inicio DESC LIMIT 1");
        }
    }
}
