// Stand-in for the maker's framework: till openings and closings, and the cash counted at a closing.
using System;
using System.Collections.Generic;
using System.Globalization;
using QuabeLor.Business.Config.Operadores;
using QuabeLor.Business.Planos;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;
using QuabeLor.Types.Enums;

namespace QuabeLor.Business.Documentos.FechosCaixa
{
    /// <summary>
    /// One till record: an opening (Abertura) or a closing. Saldo is the till balance before it,
    /// Diferenca what it added to that balance (opening: the correction to the amount entered;
    /// closing: counted minus balance), Levantamento the amount taken out at a closing.
    /// </summary>
    public class FechoCaixa
    {
        const string Sql = "SELECT f.*, o.Nome AS OperadorNome, p.Codigo AS PlanoCodigo, p.Nome AS PlanoNome FROM FechoCaixa f "
            + "LEFT JOIN Operador o ON o.ID = f.refOperador LEFT JOIN Plano p ON p.ID = f.refPlano ";

        FechoCaixaNumerarioList numerario;

        internal long ID { get; set; }
        internal DateTime Data { get; set; }
        internal bool Abertura { get; set; }
        internal decimal Saldo { get; set; }
        internal decimal Diferenca { get; set; }
        internal decimal Levantamento { get; set; }
        internal string Posto { get; set; }
        internal string PlanoCodigo { get; set; }
        internal string PlanoNome { get; set; }
        internal Sige3Database Database { get; private set; }
        public string OperadorNome { get; internal set; } = "";
        public string DataAsStr { get { return Data.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture); } }

        /// <summary>The cash found in the till (closing: counted; opening: the amount entered).</summary>
        internal decimal Contado { get { return Saldo + Diferenca; } }
        internal decimal FicaEmCaixa { get { return Contado - Levantamento; } }

        /// <summary>The notes, coins and other means counted at this closing.</summary>
        internal FechoCaixaNumerarioList Numerario
        {
            get { return numerario ?? (numerario = new FechoCaixaNumerarioList(Database).Load(ID)); }
        }

        /// <summary>The till movements this closing covers.</summary>
        internal PlanoCCList Movimentos { get { return PlanoCCList.Select(Database, "WHERE refFechoCaixa = @p0", ID); } }

        internal static FechoCaixaList Select(Sige3Database db, string where, params object[] args)
        {
            FechoCaixaList l = new FechoCaixaList();
            db.Fill(l, Sql + where, args);
            foreach (FechoCaixa f in l) f.Database = db;
            return l;
        }

        /// <summary>
        /// Opens the till. valor is the till balance minus the amount found in it (balance 500 and
        /// 200 entered give 300); when it is not 0, a movement of -valor brings the balance to the
        /// amount found.
        /// </summary>
        public static FechoCaixaResult ExecutaAbertura(bool b, Plano caixa, DateTime data, Operador op, decimal valor)
        {
            if (caixa == null) return new FechoCaixaResult("A caixa não está configurada.");
            if (caixa.IsInCaixaAberta()) return new FechoCaixaResult("A caixa já está aberta.");
            FechoCaixa f = new FechoCaixa { Data = data, Abertura = true, Saldo = caixa.Saldo, Diferenca = -valor, Posto = Sige3AppBase.Info.Computer };
            return Gravar(caixa, f, op, null, db =>
            {
                if (valor != 0) PlanoCC.Lancar(db, caixa, data, "Acerto na abertura de caixa", -valor, 0);
            });
        }

        /// <summary>
        /// Closes the till. saldo - diferenca is the amount taken out (frmFechoCaixa passes the
        /// counted total minus the amount left in the till, or the whole balance when nothing is
        /// counted). With a count, counted minus saldo is booked as the till difference. Both
        /// movements and all earlier ones not yet closed are then covered by this closing. The flags
        /// and s are not used.
        /// </summary>
        public static FechoCaixaResult Executa(bool b, Plano caixa, decimal diferenca, decimal saldo, DateTime data, Operador op,
            FechoCaixaNumerarioList numerario, bool b2, string s, string posto)
        {
            if (caixa == null) return new FechoCaixaResult("A caixa não está configurada.");
            if (!caixa.IsInCaixaAberta()) return new FechoCaixaResult("A caixa não está aberta.");
            decimal contado = numerario == null ? saldo : numerario.GetValor();
            decimal levantamento = saldo - diferenca;
            FechoCaixa f = new FechoCaixa { Data = data, Saldo = saldo, Diferenca = contado - saldo, Levantamento = levantamento, Posto = posto };
            return Gravar(caixa, f, op, numerario, db =>
            {
                if (f.Diferenca != 0) PlanoCC.Lancar(db, caixa, data, "Diferença no fecho de caixa", f.Diferenca, 0);
                if (levantamento != 0) PlanoCC.Lancar(db, caixa, data, "Levantamento no fecho de caixa", -levantamento, 0);
                db.Execute("UPDATE PlanoCC SET refFechoCaixa = @p0 WHERE refPlano = @p1 AND refFechoCaixa IS NULL", f.ID, caixa.ID);
            });
        }

        /// <summary>Writes the record, its counted cash and its movements in one transaction.</summary>
        static FechoCaixaResult Gravar(Plano caixa, FechoCaixa f, Operador op, FechoCaixaNumerarioList numerario, Action<Sige3Database> movimentos)
        {
            Sige3Database db = caixa.Database;
            db.StartTransactionIfStartedByMe();
            try
            {
                db.Execute("INSERT INTO FechoCaixa (refPlano, Data, refOperador, Abertura, Saldo, Diferenca, Levantamento, Posto) "
                    + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                    caixa.ID, f.Data, op == null ? null : (object)op.ID, f.Abertura, f.Saldo, f.Diferenca, f.Levantamento, f.Posto);
                f.ID = (long)db.Scalar("SELECT last_insert_rowid()");
                if (numerario != null)
                    foreach (FechoCaixaNumerario n in numerario)
                    {
                        n.refFechoCaixa = f.ID;
                        db.Insert("FechoCaixaNumerario", n);
                    }
                movimentos(db);
                db.CommitIfStartedByMe();
            }
            catch (Exception ex)
            {
                db.RollbackIfStartedByMe();
                return new FechoCaixaResult(ex.Message);
            }
            return new FechoCaixaResult(Select(db, "WHERE f.ID = @p0", f.ID)[0]);
        }
    }

    public class FechoCaixaList : List<FechoCaixa>
    {
        /// <summary>The till's closings (openings are not listed).</summary>
        public static FechoCaixaList SelectByPlano(Sige3Database db, Plano caixa)
        {
            return FechoCaixa.Select(db, "WHERE f.refPlano = @p0 AND f.Abertura = 0", caixa.ID);
        }

        public void SortById()
        {
            Sort((a, b) => a.ID.CompareTo(b.ID));
        }
    }

    public class FechoCaixaResult
    {
        readonly string erro;

        internal FechoCaixaResult(FechoCaixa f) { Ok = true; FechoCaixa = f; }
        internal FechoCaixaResult(string erro) { this.erro = erro; }

        public bool Ok { get; private set; }
        public FechoCaixa FechoCaixa { get; private set; }

        /// <summary>The error text ("" on success).</summary>
        public override string ToString()
        {
            return erro ?? "";
        }
    }

    /// <summary>One entry of a till count: Quantidade notes or coins of face value Valor, or an amount (Quantidade 1) paid by MB, cheque or voucher.</summary>
    public class FechoCaixaNumerario
    {
        public FechoCaixaNumerario() { }

        /// <summary>The entry is written by FechoCaixa.Executa, in the till's database, with its closing.</summary>
        public FechoCaixaNumerario(Sige3Database db) { }

        internal long ID { get; set; }
        internal long refFechoCaixa { get; set; }
        internal FechoCaixaNumerarioTipos Tipo { get; set; }
        internal decimal Valor { get; set; }
        internal int Quantidade { get; set; }
        internal decimal Total { get { return Valor * Quantidade; } }

        /// <summary>valor as "0,50" or "12"; false when either text is no number (that part stays 0).</summary>
        public bool InsertMoney(string valor, string quantidade, FechoCaixaNumerarioTipos tipo)
        {
            decimal v;
            int q;
            bool ok = Moeda.TryParse(valor, out v) & int.TryParse(quantidade, out q);
            Valor = v;
            Quantidade = q;
            Tipo = tipo;
            return ok;
        }
    }

    public class FechoCaixaNumerarioList : List<FechoCaixaNumerario>
    {
        readonly Sige3Database db;

        public FechoCaixaNumerarioList(Sige3Database db)
        {
            this.db = db;
        }

        internal FechoCaixaNumerarioList Load(long refFechoCaixa)
        {
            db.Fill(this, "SELECT * FROM FechoCaixaNumerario WHERE refFechoCaixa = @p0 ORDER BY Tipo, Valor DESC", refFechoCaixa);
            return this;
        }

        /// <summary>The total counted.</summary>
        public decimal GetValor()
        {
            decimal t = 0;
            foreach (FechoCaixaNumerario n in this) t += n.Total;
            return t;
        }
    }
}
