// Stand-in for the maker's framework: the people (members) and their lists.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using QuabeLor.Business.Turmas;
using QuabeLor.Business.Utilizadores.Contas;
using QuabeLor.Business.Utilizadores.Grupos;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Business.Utilizadores
{
    public enum UtilizadorEstados { Activo = 0, Inactivo = 1 }

    public class Utilizador
    {
        static readonly Dictionary<long, Bitmap> fotos = new Dictionary<long, Bitmap>();

        public long ID { get; set; }
        public long UtilizadorID { get { return ID; } }
        public long Processo { get; set; }
        public string Nome { get; set; }
        public string GrupoNome { get; set; } = "";
        public string EscalaoNome { get; set; } = "";
        public long refUtilizadorClasse { get; set; }
        public UtilizadorEstados Estado { get; set; }
        internal long refUtilizadorGrupo { get; set; }
        internal long refTurma { get; set; }
        internal bool Suspenso { get; set; }

        /// <summary>The number of the person's active card, or "".</summary>
        public string CardNumberAsStr { get; set; } = "";

        /// <summary>The photo loaded by LoadFotoList, or null.</summary>
        public Bitmap ImagemBmp
        {
            get
            {
                Bitmap b;
                return fotos.TryGetValue(ID, out b) ? b : null;
            }
        }

        public UtilizadorAcessos Acessos { get { return new UtilizadorAcessos(this); } }
        public UtilizadorRefeicoes Refeicoes { get { return new UtilizadorRefeicoes(this); } }

        public bool IsSuspenso()
        {
            return Suspenso;
        }

        public Conta GetConta()
        {
            return Sige3AppBase.Database.SelectOne<Conta>("SELECT ID, refUtilizador FROM Conta WHERE refUtilizador = @p0 ORDER BY ID LIMIT 1", ID);
        }

        public static Utilizador GetByID(Sige3Database db, long id)
        {
            UtilizadorList l = UtilizadorList.Select(db, "WHERE u.ID = @p0", id);
            return l.Count == 0 ? null : l[0];
        }

        /// <summary>Reads every person's photo (the Foto column) once.</summary>
        public static void LoadFotoList(Sige3Database db)
        {
            fotos.Clear();
            foreach (FotoRow r in db.Select<FotoRow>("SELECT ID, Foto FROM Utilizador WHERE Foto IS NOT NULL"))
                fotos[r.ID] = new Bitmap(new MemoryStream(r.Foto));
        }

        /// <summary>Copies the stored row of this person over the loaded values.</summary>
        internal void Reload()
        {
            Utilizador u = GetByID(Sige3AppBase.Database, ID);
            if (u == null) return;
            foreach (PropertyInfo p in typeof(Utilizador).GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                if (p.CanRead && p.CanWrite) p.SetValue(this, p.GetValue(u));
        }

        class FotoRow
        {
            public long ID { get; set; }
            public byte[] Foto { get; set; }
        }
    }

    /// <summary>Whether the person is inside (the Dentro column), read when asked.</summary>
    public class UtilizadorAcessos
    {
        readonly Utilizador ut;

        internal UtilizadorAcessos(Utilizador ut) { this.ut = ut; }

        public bool IsIn()
        {
            return Convert.ToInt64(Sige3AppBase.Database.Scalar("SELECT Dentro FROM Utilizador WHERE ID = @p0", ut.ID) ?? 0L) != 0;
        }
    }

    /// <summary>The person's meal data. This program sells no meals: Refresh re-reads the person's row.</summary>
    public class UtilizadorRefeicoes
    {
        readonly Utilizador ut;

        internal UtilizadorRefeicoes(Utilizador ut) { this.ut = ut; }

        public void Refresh()
        {
            ut.Reload();
        }
    }

    public class UtilizadorList : List<Utilizador>
    {
        const string Sql = "SELECT u.ID, u.Processo, u.Nome, u.refUtilizadorGrupo, u.refTurma, u.EscalaoNome, u.refUtilizadorClasse, "
            + "u.Estado, u.Suspenso, g.Nome AS GrupoNome, (SELECT c.Numero FROM Cartao c WHERE c.refUtilizador = u.ID AND c.IsActivo = 1 "
            + "ORDER BY c.ID DESC LIMIT 1) AS CardNumberAsStr FROM Utilizador u LEFT JOIN UtilizadorGrupo g ON g.ID = u.refUtilizadorGrupo ";

        internal static UtilizadorList Select(Sige3Database db, string where, params object[] args)
        {
            UtilizadorList l = new UtilizadorList();
            db.Fill(l, Sql + where, args);
            return l;
        }

        /// <summary>Everyone with this enrolment number (several people may share one).</summary>
        public static UtilizadorList GetListaByProcesso(long processo)
        {
            return Select(Sige3AppBase.Database, "WHERE u.Processo = @p0 ORDER BY u.Nome", processo);
        }

        public static UtilizadorList SelectByGrupo(Sige3Database db, UtilizadorGrupo g)
        {
            return Select(db, "WHERE u.refUtilizadorGrupo = @p0", g.ID);
        }

        public static UtilizadorList SelectByTurma(Sige3Database db, Turma t)
        {
            return Select(db, "WHERE u.refTurma = @p0", t.ID);
        }

        public void SortByNome()
        {
            Sort((a, b) => string.Compare(a.Nome, b.Nome, StringComparison.CurrentCulture));
        }
    }
}
