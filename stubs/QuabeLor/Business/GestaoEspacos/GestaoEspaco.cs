// Stand-in for the maker's framework: the spaces shown as page buttons, their sub-spaces and the
// shared enumerations of space management.
using System.Collections.Generic;
using System.Drawing;
using QuabeLor.Business.ControloAcessos;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Business.GestaoEspacos
{
    public enum GestaoEspacoTipos { POS = 0, POSSUB = 1 }

    public enum GestaoEspacoEstados { GestaoInexistente = 0, GestaoLivre = 1, GestaoOcupada = 2, GestaoCancelada = 3 }

    public class GestaoEspaco
    {
        AcessoLocal acessoLocal;

        public long ID { get; set; }
        internal string Posto { get; set; }
        internal long Ordem { get; set; }
        public string TextoBotao { get; set; }
        public GestaoEspacoTipos Tipo { get; set; }
        public Color Color { get; set; }
        public long refAcessoLocal { get; set; }
        public long refLocal { get { return refAcessoLocal; } }
        public string DisplayName { get { return TextoBotao; } }

        /// <summary>No button image: the data hold none, so the page shows its colour.</summary>
        public Bitmap ImagemBmp { get { return null; } }

        public AcessoLocal AcessoLocal
        {
            get
            {
                if (acessoLocal == null) acessoLocal = AcessoLocal.GetByID(Sige3AppBase.Database, refAcessoLocal);
                return acessoLocal;
            }
        }
    }

    public class GestaoEspacoList : List<GestaoEspaco>
    {
        /// <summary>The spaces configured for the station, in button order.</summary>
        public static GestaoEspacoList SelectByPosto(Sige3Database db, string posto)
        {
            GestaoEspacoList l = new GestaoEspacoList();
            db.Fill(l, "SELECT * FROM GestaoEspaco WHERE Posto=@p0 ORDER BY Ordem, ID", posto);
            return l;
        }
    }

    public class GestaoEspacoSubLocal
    {
        public long ID { get; set; }
        internal long refAcessoLocal { get; set; }
        public string Nome { get; set; }
        internal long Ordem { get; set; }
    }

    public class GestaoEspacoSubLocalList : List<GestaoEspacoSubLocal>
    {
        public GestaoEspacoSubLocalList(Sige3Database db)
        {
        }

        public int IndexOfID(long id)
        {
            return FindIndex(s => s.ID == id);
        }
    }

    /// <summary>A sub-space taken by a session.</summary>
    public class GestaoEspacoHorarioLocal
    {
        internal long ID { get; set; }
        internal long refGestaoEspacoHorario { get; set; }
        public long refAcessoSubLocal { get; set; }
    }
}
