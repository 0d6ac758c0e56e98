// Stand-in for the maker's framework: ledger accounts (the till is one) and their movements.
using System;
using System.Collections.Generic;
using System.Globalization;
using QuabeLor.Business.Documentos;
using QuabeLor.Data.Sige3;

namespace QuabeLor.Business.Planos
{
    public class Plano
    {
        public long ID { get; set; }
        public string Codigo { get; set; }
        public string Nome { get; set; }
        public Sige3Database Database { get; private set; }

        /// <summary>The sum of all the account's movements.</summary>
        public decimal Saldo { get { return Soma(""); } }
        public string SaldoAsStr { get { return Moeda.AsStr(Saldo); } }

        /// <summary>The balance at the last closing: the sum of the movements closings cover.</summary>
        public decimal SaldoCaixaFechado { get { return Soma(" AND refFechoCaixa IS NOT NULL"); } }

        /// <summary>True when the account's last till record is an opening.</summary>
        public bool IsInCaixaAberta()
        {
            object v = Database.Scalar("SELECT Abertura FROM FechoCaixa WHERE refPlano = @p0 ORDER BY ID DESC LIMIT 1", ID);
            return v != null && Convert.ToInt64(v) != 0;
        }

        decimal Soma(string filtro)
        {
            return Moeda.Arredondar(Convert.ToDecimal(Database.Scalar("SELECT IFNULL(SUM(Valor), 0) FROM PlanoCC WHERE refPlano = @p0" + filtro, ID), CultureInfo.InvariantCulture));
        }

        /// <summary>The account with this code, or null.</summary>
        public static Plano GetByCodigo(Sige3Database db, string codigo)
        {
            Plano p = db.SelectOne<Plano>("SELECT ID, Codigo, Nome FROM Plano WHERE Codigo = @p0", codigo);
            if (p != null) p.Database = db;
            return p;
        }
    }

    public class PlanoCC
    {
        Documento documento;

        public PlanoCC() { }

        public PlanoCC(Sige3Database db)
        {
            Database = db;
        }

        internal Sige3Database Database { get; set; }
        internal long ID { get; set; }
        internal long refPlano { get; set; }
        internal long refDocumento { get; set; }
        public DateTime Data { get; set; }
        public string Descricao { get; set; }
        public decimal Valor { get; set; }
        public string DataAsStr { get { return Data.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture); } }
        public string ValorAsStr { get { return Moeda.AsStr(Valor); } }

        /// <summary>The running balance, filled by PlanoCCList.CalcularSaldos.</summary>
        public string SaldoAsStr { get; internal set; } = "";

        /// <summary>The document behind the movement, or null (as on the opening-balance row).</summary>
        public Documento Documento
        {
            get
            {
                if (documento == null && refDocumento != 0) documento = Documento.GetByID(Database ?? QuabeLor.Sige3.Business.Sige3AppBase.Database, refDocumento);
                return documento;
            }
        }

        /// <summary>Writes one movement of the account (refDocumento 0: none).</summary>
        internal static void Lancar(Sige3Database db, Plano plano, DateTime data, string descricao, decimal valor, long refDocumento)
        {
            db.Execute("INSERT INTO PlanoCC (refPlano, Data, Descricao, Valor, refDocumento) VALUES (@p0, @p1, @p2, @p3, @p4)",
                plano.ID, data, descricao, valor, refDocumento == 0 ? null : (object)refDocumento);
        }
    }

    public class PlanoCCList : List<PlanoCC>
    {
        internal static PlanoCCList Select(Sige3Database db, string where, params object[] args)
        {
            PlanoCCList l = new PlanoCCList();
            db.Fill(l, "SELECT ID, refPlano, refDocumento, Data, Descricao, Valor FROM PlanoCC " + where + " ORDER BY Data, ID", args);
            foreach (PlanoCC p in l) p.Database = db;
            return l;
        }

        /// <summary>The till's movements that no closing covers yet, dated up to data, oldest first.</summary>
        public static PlanoCCList SelectSemFechoBeforeData(Sige3Database db, Plano caixa, DateTime data)
        {
            return Select(db, "WHERE refPlano = @p0 AND refFechoCaixa IS NULL AND Data <= @p1", caixa.ID, data);
        }

        /// <summary>Fills each row's running balance in list order, starting from row 0's Valor.</summary>
        public void CalcularSaldos()
        {
            decimal saldo = 0;
            foreach (PlanoCC p in this)
            {
                saldo += p.Valor;
                p.SaldoAsStr = Moeda.AsStr(saldo);
            }
        }
    }
}
