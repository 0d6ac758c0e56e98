// Stand-in for the maker's framework: the access records of members to sessions.
using System;
using System.Collections.Generic;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Business.GestaoEspacos
{
    public class GestaoEspacoRegisto
    {
        internal long ID { get; set; }
        internal long refGestaoEspacoHorario { get; set; }
        internal long refUtilizador { get; set; }
        public DateTime UPD { get; set; }
        public string UtilizadorNome { get; private set; }
        public string HorarioNome { get; private set; }

        /// <summary>Records the member's entry into the session, now.</summary>
        public static void Registar(Utilizador ut, GestaoEspacoHorario h)
        {
            Sige3AppBase.Database.Insert("GestaoEspacoRegisto", new GestaoEspacoRegisto { refGestaoEspacoHorario = h.ID, refUtilizador = ut.ID, UPD = Sige3AppBase.Now });
        }
    }

    public class GestaoEspacoRegistoList : List<GestaoEspacoRegisto>
    {
        readonly Sige3Database db;

        public GestaoEspacoRegistoList(Sige3Database db)
        {
            this.db = db;
        }

        /// <summary>The facility's last 100 records, newest first, with the member's and session's names.</summary>
        public void SelectRowByLocalLast100(long idLocal)
        {
            db.Fill(this, "SELECT r.*, u.Nome AS UtilizadorNome, h.Nome AS HorarioNome FROM GestaoEspacoRegisto r " +
                "JOIN GestaoEspacoHorario h ON h.ID=r.refGestaoEspacoHorario LEFT JOIN Utilizador u ON u.ID=r.refUtilizador " +
                "WHERE h.refAcessoLocal=@p0 ORDER BY r.UPD DESC, r.ID DESC LIMIT 100", idLocal);
        }
    }
}
