// Stand-in for the maker's framework: a member's place (and payment) in a session, and its list.
using System;
using System.Collections.Generic;
using QuabeLor.Business.Documentos;
using QuabeLor.Business.Produtos;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;
using QuabeLor.Sige3.Business.GestaoEspacos;

namespace QuabeLor.Business.GestaoEspacos
{
    public class GestaoEspacoPagamento
    {
        internal const int Activo = 0, Suspenso = 1, Cancelado = 2;

        GestaoEspacoHorario horario;
        Produto produto;
        Utilizador utilizador;

        static Sige3Database Db { get { return Sige3AppBase.Database; } }

        public long ID { get; set; }
        public long refGestaoEspacoHorario { get; set; }
        internal long refUtilizador { get; set; }
        /// <summary>The product that prices a monthly place, 0 for none.</summary>
        internal long refProduto { get; set; }
        /// <summary>The document line that paid this place, 0 while unpaid.</summary>
        public long refDocumentolinha { get; set; }
        /// <summary>Activo, Suspenso or Cancelado.</summary>
        internal int Estado { get; set; }

        public GestaoEspacoHorario GestaoEspacoHorario
        {
            get
            {
                if (horario == null)
                    horario = Db.SelectOne<GestaoEspacoHorario>("SELECT * FROM GestaoEspacoHorario WHERE ID=@p0", refGestaoEspacoHorario);
                return horario;
            }
        }

        public Produto Produto
        {
            get
            {
                if (produto == null && refProduto != 0) produto = Produto.GetByID(Db, refProduto);
                return produto;
            }
        }

        public Utilizador Utilizador
        {
            get
            {
                if (utilizador == null || utilizador.ID != refUtilizador) utilizador = Utilizador.GetByID(Db, refUtilizador);
                return utilizador;
            }
        }

        public string UtilizadorNome { get { return Utilizador == null ? "" : Utilizador.Nome; } }
        public long UtilizadorProcesso { get { return Utilizador == null ? 0 : Utilizador.Processo; } }

        public bool IsPago { get { return refDocumentolinha != 0; } }

        /// <summary>The member's access to this session has been recorded.</summary>
        public bool IsRegistado
        {
            get
            {
                return Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM GestaoEspacoRegisto WHERE refGestaoEspacoHorario=@p0 AND refUtilizador=@p1",
                    refGestaoEspacoHorario, refUtilizador)) > 0;
            }
        }

        public bool Update()
        {
            return Db.Update("GestaoEspacoPagamento", this);
        }
    }

    public class GestaoEspacoPagamentoList : List<GestaoEspacoPagamento>
    {
        const string Sql = "SELECT p.* FROM GestaoEspacoPagamento p JOIN GestaoEspacoHorario h ON h.ID=p.refGestaoEspacoHorario " +
            "LEFT JOIN GestaoEspacoBase b ON b.ID=h.refHorarioBase WHERE p.Estado=0";
        const string PorPagar = " AND p.refDocumentolinha=0";
        const string Mensal = " AND IFNULL(b.IsMensalidade,0)=1";
        const string Horas = " AND IFNULL(b.IsMensalidade,0)=0";
        const string Ordem = " ORDER BY h.Data, h.HoraI, p.ID";

        readonly Sige3Database db;

        public GestaoEspacoPagamentoList(Sige3Database db)
        {
            this.db = db;
        }

        static string Mes(DateTime d)
        {
            return d.ToString("yyyy-MM", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>The active places of one session.</summary>
        internal void SelectRowByHorario(long refHorario)
        {
            db.Fill(this, Sql + " AND p.refGestaoEspacoHorario=@p0" + Ordem, refHorario);
        }

        /// <summary>All of a person's active places, paid or not.</summary>
        public void SelectRowByGestaoHorarioUser(long userid)
        {
            db.Fill(this, Sql + " AND p.refUtilizador=@p0" + Ordem, userid);
        }

        /// <summary>Unpaid hourly places of sessions up to the day of data.</summary>
        public void SelectRowByGestaoHorarioPorPagar(DateTime data)
        {
            db.Fill(this, Sql + PorPagar + Horas + " AND date(h.Data)<=@p0" + Ordem, GestaoEspacoHorario.Dia(data));
        }

        /// <summary>A person's unpaid hourly places of sessions up to the day of data.</summary>
        public void SelectRowByGestaoHorarioAntesUser(DateTime data, long userid)
        {
            db.Fill(this, Sql + PorPagar + Horas + " AND date(h.Data)<=@p0 AND p.refUtilizador=@p1" + Ordem, GestaoEspacoHorario.Dia(data), userid);
        }

        /// <summary>A person's unpaid monthly places of the months up to the month of data.</summary>
        public void SelectRowByGestaoHorarioAntesUserMeses(DateTime data, long userid)
        {
            db.Fill(this, Sql + PorPagar + Mensal + " AND strftime('%Y-%m',h.Data)<=@p0 AND p.refUtilizador=@p1" + Ordem, Mes(data), userid);
        }

        /// <summary>Unpaid monthly places of the months up to the month of data.</summary>
        public void SelectRowByGestaoHorarioPorpagarMeses(DateTime data)
        {
            db.Fill(this, Sql + PorPagar + Mensal + " AND strftime('%Y-%m',h.Data)<=@p0" + Ordem, Mes(data));
        }

        /// <summary>
        /// A person's latest place in each booking: the one of the last session up to today, or
        /// when all are later, of the first one.
        /// </summary>
        public void SelectRowByGestaoHorarioUserLast(long userid)
        {
            SelectRowByGestaoHorarioUser(userid);
            string hoje = GestaoEspacoHorario.Dia(Sige3AppBase.Now);
            Dictionary<long, GestaoEspacoPagamento> ultimo = new Dictionary<long, GestaoEspacoPagamento>();
            foreach (GestaoEspacoPagamento p in this)
            {
                GestaoEspacoHorario h = p.GestaoEspacoHorario;
                long chave = h.refHorarioBase != 0 ? h.refHorarioBase : -h.ID;
                if (!ultimo.ContainsKey(chave) || string.CompareOrdinal(GestaoEspacoHorario.Dia(h.Data), hoje) <= 0) ultimo[chave] = p;
            }
            RemoveAll(p => !ultimo.ContainsValue(p));
        }

        /// <summary>The amount paid: the sum of the distinct document lines (with VAT) that paid these places.</summary>
        public decimal GetTotalPago()
        {
            decimal total = 0;
            HashSet<long> linhas = new HashSet<long>();
            foreach (GestaoEspacoPagamento p in this)
            {
                if (p.refDocumentolinha == 0 || !linhas.Add(p.refDocumentolinha)) continue;
                DocumentoLinha dl = DocumentoLinha.GetByID(db, p.refDocumentolinha);
                if (dl != null) total += dl.Total1ComIva;
            }
            return total;
        }

        /// <summary>Suspends the unpaid places of the list; their sessions become free when no one is left.</summary>
        public void Suspender()
        {
            foreach (GestaoEspacoPagamento p in this)
            {
                if (p.Estado != GestaoEspacoPagamento.Activo || p.IsPago) continue;
                p.Estado = GestaoEspacoPagamento.Suspenso;
                p.Update();
                if (p.GestaoEspacoHorario != null) p.GestaoEspacoHorario.AtualizaEstado();
            }
        }

        /// <summary>
        /// Gives the places to another person. A place in a session where that person already is
        /// gets cancelled instead, so no one is twice in a session.
        /// </summary>
        public bool AlteraUtilizador(long utilizadorId)
        {
            if (utilizadorId <= 0) return false;
            try
            {
                foreach (GestaoEspacoPagamento p in this)
                {
                    if (p.refUtilizador == utilizadorId) continue;
                    if (Existe(db, p.refGestaoEspacoHorario, utilizadorId))
                        p.Estado = GestaoEspacoPagamento.Cancelado;
                    else
                        p.refUtilizador = utilizadorId;
                    if (!p.Update()) return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static bool Existe(Sige3Database db, long refHorario, long userid)
        {
            return Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM GestaoEspacoPagamento WHERE refGestaoEspacoHorario=@p0 AND refUtilizador=@p1 AND Estado=0",
                refHorario, userid)) > 0;
        }

        /// <summary>
        /// Enrols the person in the session h (when both dates are the same day) or in every live
        /// session of h's booking from dataInicio to dataFim; the product prices a monthly place.
        /// Sessions where the person already is are skipped. Runs in the caller's transaction.
        /// </summary>
        public static GestaoEspacosResuts AddUser(Utilizador ut, GestaoEspacoHorario h, DateTime dataInicio, DateTime dataFim, Produto produto)
        {
            if (ut == null) return new GestaoEspacosResuts("Não foi escolhido nenhum utilizador.");
            if (h == null) return new GestaoEspacosResuts("Não foi escolhido nenhum horário.");
            if (dataFim.Date < dataInicio.Date) return new GestaoEspacosResuts("A data de início não pode ser superior à data de fim.");
            if (h.IsMensalidade && produto == null) return new GestaoEspacosResuts("Tem de escolher o produto da mensalidade.");
            Sige3Database db = Sige3AppBase.Database;
            try
            {
                List<GestaoEspacoHorario> sessoes = new List<GestaoEspacoHorario>();
                if (h.refHorarioBase == 0 || dataInicio.Date == dataFim.Date)
                    sessoes.Add(h);
                else
                    sessoes = db.Select<GestaoEspacoHorario>("SELECT * FROM GestaoEspacoHorario WHERE refHorarioBase=@p0 AND Estado<>3 AND date(Data) BETWEEN @p1 AND @p2 ORDER BY Data, HoraI",
                        h.refHorarioBase, GestaoEspacoHorario.Dia(dataInicio), GestaoEspacoHorario.Dia(dataFim));
                if (sessoes.Count == 0) return new GestaoEspacosResuts("Não existem horários no período indicado.");
                int novos = 0;
                foreach (GestaoEspacoHorario s in sessoes)
                {
                    if (s.Estado == GestaoEspacoEstados.GestaoCancelada || Existe(db, s.ID, ut.ID)) continue;
                    db.Insert("GestaoEspacoPagamento", new GestaoEspacoPagamento
                    {
                        refGestaoEspacoHorario = s.ID,
                        refUtilizador = ut.ID,
                        refProduto = produto == null ? 0 : produto.ID
                    });
                    (s.ID == h.ID ? h : s).AtualizaEstado();
                    novos++;
                }
                if (novos == 0) return new GestaoEspacosResuts("O utilizador já está inscrito neste horário.");
                h.ClearPagamentos();
                return new GestaoEspacosResuts(null);
            }
            catch (Exception ex)
            {
                return new GestaoEspacosResuts(ex.Message);
            }
        }
    }
}
