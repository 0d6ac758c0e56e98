// Stand-in for the maker's framework: the documents (sales and their reversals) and their lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using QuabeLor.Business.Documentos.Extornos;
using QuabeLor.Business.Planos;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Business.Documentos
{
    /// <summary>Money as text ("12,50 €") and rounding to cents.</summary>
    internal static class Moeda
    {
        static readonly NumberFormatInfo pt = new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = " " };

        internal static string AsStr(decimal v)
        {
            return Arredondar(v).ToString("0.00", pt) + " €";
        }

        internal static decimal Arredondar(decimal v)
        {
            return Math.Round(v, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>Reads "0,50", "12" or "12.5"; false when the text is no number.</summary>
        internal static bool TryParse(string s, out decimal v)
        {
            return decimal.TryParse(s, NumberStyles.Number, pt, out v) || decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out v);
        }
    }

    public class Documento
    {
        Sige3Database db;
        List<DocumentoLinha> linhas;

        public long ID { get; set; }
        public string Descricao { get; set; }
        public DateTime Data { get; set; }
        internal string Posto { get; set; }
        internal long refUtilizador { get; set; }
        internal long refConta { get; set; }
        /// <summary>The document this one reverses; 0 for a sale.</summary>
        internal long refDocumentoOrigem { get; set; }
        internal bool Anulado { get; set; }

        public string DataAsStr { get { return Data.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture); } }
        public string PostoNome { get { return Posto; } }
        public decimal TotalComIva { get { return Moeda.Arredondar(Soma(false)); } }
        public DocumentoTotais Totais { get { return new DocumentoTotais(this); } }

        internal Sige3Database Database
        {
            get { return db ?? Sige3AppBase.Database; }
            set { db = value; }
        }

        public List<DocumentoLinha> Linhas
        {
            get
            {
                if (linhas == null)
                {
                    linhas = Database.Select<DocumentoLinha>("SELECT * FROM DocumentoLinha WHERE refDocumento = @p0 ORDER BY ID", ID);
                    foreach (DocumentoLinha l in linhas) l.Database = Database;
                }
                return linhas;
            }
        }

        internal decimal Soma(bool semIva)
        {
            decimal t = 0;
            foreach (DocumentoLinha l in Linhas) t += semIva ? l.Total1SemIva : l.Total1ComIva;
            return t;
        }

        internal static List<Documento> Select(Sige3Database db, string where, params object[] args)
        {
            List<Documento> l = db.Select<Documento>("SELECT * FROM Documento " + where, args);
            foreach (Documento d in l) d.db = db;
            return l;
        }

        internal static Documento GetByID(Sige3Database db, long id)
        {
            List<Documento> l = Select(db, "WHERE ID = @p0", id);
            return l.Count == 0 ? null : l[0];
        }

        /// <summary>Writes the document and its lines (a reference of 0 is stored as NULL).</summary>
        internal void Insert(Sige3Database db)
        {
            db.Execute("INSERT INTO Documento (Descricao, Data, Posto, refUtilizador, refConta, refDocumentoOrigem, Anulado) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                Descricao, Data, Posto, Ref(refUtilizador), Ref(refConta), Ref(refDocumentoOrigem), Anulado);
            ID = (long)db.Scalar("SELECT last_insert_rowid()");
            this.db = db;
            foreach (DocumentoLinha l in Linhas)
            {
                l.refDocumento = ID;
                l.Database = db;
                db.Insert("DocumentoLinha", l);
            }
        }

        static object Ref(long id)
        {
            return id == 0 ? null : (object)id;
        }

        /// <summary>
        /// Writes a sale to the person with these lines (their IDs set, in order) and records its
        /// total in the till (SIGE.Params.Caixa). Runs in the caller's transaction.
        /// </summary>
        public static Documento Vender(Sige3Database db, Utilizador ut, List<DocumentoLinha> linhas)
        {
            Documento d = new Documento { Descricao = "Venda - " + ut.Nome, Data = Sige3AppBase.Now, Posto = Sige3AppBase.Info.Computer, refUtilizador = ut.ID, linhas = linhas };
            d.Insert(db);
            PlanoCC.Lancar(db, MioApplication.SIGE.Params.Caixa, d.Data, d.Descricao, d.TotalComIva, d.ID);
            return d;
        }

        /// <summary>
        /// Reverses the document: writes a reversal document with the lines negated, marks this one
        /// annulled, frees the session payments that its lines paid, and takes the amount back out of
        /// the till (SIGE.Params.Caixa). All or nothing. The two flags are not used.
        /// </summary>
        public ExtornoResult Extornar(bool a, out Documento estorno, bool b)
        {
            estorno = null;
            if (Anulado) return new ExtornoResult("O documento já foi estornado.");
            if (refDocumentoOrigem != 0) return new ExtornoResult("Um estorno não pode ser estornado.");
            Plano caixa = MioApplication.SIGE.Params.Caixa;
            if (caixa == null) return new ExtornoResult("A caixa não está configurada.");

            Documento e = new Documento
            {
                Descricao = "Estorno de " + Descricao, Data = Sige3AppBase.Now, Posto = Sige3AppBase.Info.Computer,
                refUtilizador = refUtilizador, refConta = refConta, refDocumentoOrigem = ID, linhas = new List<DocumentoLinha>()
            };
            foreach (DocumentoLinha l in Linhas)
                e.linhas.Add(new DocumentoLinha { Quant = -l.Quant, Descricao = l.Descricao, PrecoComIva = l.PrecoComIva, TaxaIva = l.TaxaIva });

            Sige3Database db = Database;
            db.StartTransactionIfStartedByMe();
            try
            {
                e.Insert(db);
                db.Execute("UPDATE Documento SET Anulado = 1 WHERE ID = @p0", ID);
                db.Execute("UPDATE GestaoEspacoPagamento SET refDocumentolinha = 0 WHERE refDocumentolinha IN (SELECT ID FROM DocumentoLinha WHERE refDocumento = @p0)", ID);
                PlanoCC.Lancar(db, caixa, e.Data, e.Descricao, e.TotalComIva, e.ID);
                db.CommitIfStartedByMe();
            }
            catch (Exception ex)
            {
                db.RollbackIfStartedByMe();
                return new ExtornoResult(ex.Message);
            }
            Anulado = true;
            estorno = e;
            return new ExtornoResult(null);
        }
    }

    /// <summary>A document's totals: Total1 with VAT, and Total2, the subtotal before VAT.</summary>
    public class DocumentoTotais
    {
        readonly Documento doc;

        internal DocumentoTotais(Documento doc) { this.doc = doc; }

        public string Total1ComIvaAsStr { get { return Moeda.AsStr(doc.Soma(false)); } }
        public string Total2ComIvaAsStr { get { return Moeda.AsStr(doc.Soma(true)); } }
    }

    public class DocumentoList : List<Documento>
    {
        readonly Sige3Database db;

        public DocumentoList(Sige3Database db)
        {
            this.db = db;
        }

        public int IndexOfID(long id)
        {
            return FindIndex(d => d.ID == id);
        }

        internal DocumentoList Load(string where, params object[] args)
        {
            Clear();
            AddRange(Documento.Select(db, where, args));
            return this;
        }

        /// <summary>The station's newest documents, newest first.</summary>
        public static DocumentoList SelectByPostoTop(Sige3Database db, string posto, int top)
        {
            return new DocumentoList(db).Load("WHERE Posto = @p0 ORDER BY Data DESC, ID DESC LIMIT @p1", posto, top);
        }
    }

    public class DocumentoLinha
    {
        Documento documento;

        public long ID { get; set; }
        internal long refDocumento { get; set; }
        public decimal Quant { get; set; }
        public string Descricao { get; set; }
        /// <summary>Unit price with VAT.</summary>
        public decimal PrecoComIva { get; set; }
        /// <summary>VAT rate in percent.</summary>
        public decimal TaxaIva { get; set; }
        internal Sige3Database Database { get; set; }

        /// <summary>The line's amount with VAT (Quant x PrecoComIva).</summary>
        public decimal Total1ComIva { get { return Moeda.Arredondar(Quant * PrecoComIva); } }
        internal decimal Total1SemIva { get { return Moeda.Arredondar(Quant * PrecoComIva / (1 + TaxaIva / 100)); } }
        public string Total1ComIvaAsStr { get { return Moeda.AsStr(Total1ComIva); } }
        public string Total2ComIvaAsStr { get { return Moeda.AsStr(Total1SemIva); } }

        /// <summary>The document of the line, or null.</summary>
        public Documento Documento
        {
            get { return documento ?? (documento = Documento.GetByID(Database ?? Sige3AppBase.Database, refDocumento)); }
        }

        /// <summary>The line, or null when there is none with this id.</summary>
        public static DocumentoLinha GetByID(Sige3Database db, long id)
        {
            DocumentoLinha l = db.SelectOne<DocumentoLinha>("SELECT * FROM DocumentoLinha WHERE ID = @p0", id);
            if (l != null) l.Database = db;
            return l;
        }
    }
}
