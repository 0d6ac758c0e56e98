// Stand-in for the maker's framework: the base booking that owns the sessions and the pricing.
using System;
using System.Collections.Generic;
using QuabeLor.Business.ControloAcessos;
using QuabeLor.Business.Produtos;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Business.GestaoEspacos
{
    public class GestaoEspacoBase
    {
        Produto produto;
        GestaoEspacoHorarioList horarios;

        static Sige3Database Db { get { return Sige3AppBase.Database; } }

        public long ID { get; set; }
        internal long refAcessoLocal { get; set; }
        /// <summary>The holder who made the booking.</summary>
        internal long refUtilizador { get; set; }
        public string nome { get; set; }
        internal DateTime DataI { get; set; }
        public DateTime DataF { get; set; }
        /// <summary>The product's ID, 0 for none (bound by name to a product list).</summary>
        public long refProduto { get; set; }
        /// <summary>Charged per month: its product belongs to a monthly group (ProdutoGrupo.Mensalidade).</summary>
        public bool IsMensalidade { get; set; }
        /// <summary>Each sub-space is charged on its own.</summary>
        public bool PagamentoIndividual { get; set; }

        public Produto Produto
        {
            get
            {
                if (refProduto == 0) return null;
                if (produto == null || produto.ID != refProduto) produto = Produto.GetByID(Db, refProduto);
                return produto;
            }
        }

        public ProdutoGrupo ProdutoGrupo { get { return Produto == null ? null : Produto.Grupo; } }

        /// <summary>The live sessions in date order, loaded once.</summary>
        public GestaoEspacoHorarioList Horarios
        {
            get
            {
                if (horarios == null)
                {
                    horarios = new GestaoEspacoHorarioList(Db);
                    Db.Fill(horarios, "SELECT * FROM GestaoEspacoHorario WHERE refHorarioBase=@p0 AND Estado<>3 ORDER BY Data, HoraI, ID", ID);
                }
                return horarios;
            }
        }

        public GestaoEspacoHorarioList Detalhes { get { return Horarios; } }

        /// <summary>Saves the booking; its sessions take its name.</summary>
        public bool Update()
        {
            if (!Db.Update("GestaoEspacoBase", this)) return false;
            Db.Execute("UPDATE GestaoEspacoHorario SET Nome=@p0 WHERE refHorarioBase=@p1", nome, ID);
            return true;
        }

        /// <summary>Deletes the booking with its sessions, their sub-spaces, members and access records.</summary>
        public bool Delete()
        {
            const string sessoes = "(SELECT ID FROM GestaoEspacoHorario WHERE refHorarioBase=@p0)";
            Db.Execute("DELETE FROM GestaoEspacoRegisto WHERE refGestaoEspacoHorario IN " + sessoes, ID);
            Db.Execute("DELETE FROM GestaoEspacoPagamento WHERE refGestaoEspacoHorario IN " + sessoes, ID);
            Db.Execute("DELETE FROM GestaoEspacoHorarioLocal WHERE refGestaoEspacoHorario IN " + sessoes, ID);
            Db.Execute("DELETE FROM GestaoEspacoHorario WHERE refHorarioBase=@p0", ID);
            return Db.Execute("DELETE FROM GestaoEspacoBase WHERE ID=@p0", ID) == 1;
        }

        internal static GestaoEspacoBase GetByID(Sige3Database db, long id)
        {
            return db.SelectOne<GestaoEspacoBase>("SELECT * FROM GestaoEspacoBase WHERE ID=@p0", id);
        }

        /// <summary>The live sessions of the booking that start at or after desde.</summary>
        public static GestaoEspacoHorarioList GetHorariosSeguintes(long refHorarioBase, DateTime desde)
        {
            GestaoEspacoHorarioList l = new GestaoEspacoHorarioList(Db);
            Db.Fill(l, "SELECT * FROM GestaoEspacoHorario WHERE refHorarioBase=@p0 AND Estado<>3 AND date(Data)||' '||time(HoraI)>=@p1 ORDER BY Data, HoraI, ID",
                refHorarioBase, GestaoEspacoHorario.Texto(desde));
            return l;
        }

        public static string CreateHorarioHoje(AcessoLocal ac, Utilizador ut, string nome, DateTime data, DateTime horaInicio, DateTime horaFim,
            Produto produto, GestaoEspacoSubLocalList subLocais, bool individual)
        {
            return Create(ac, ut, nome, Dias(data, data, 1), horaInicio, horaFim, produto, subLocais, individual);
        }

        /// <summary>Books every day from dataInicio to dataFim.</summary>
        public static string CreateHorarioDiario(AcessoLocal ac, Utilizador ut, string nome, DateTime dataInicio, DateTime dataFim, DateTime horaInicio,
            DateTime horaFim, Produto produto, GestaoEspacoSubLocalList subLocais, bool individual)
        {
            return Create(ac, ut, nome, Dias(dataInicio, dataFim, 1), horaInicio, horaFim, produto, subLocais, individual);
        }

        /// <summary>Books the weekday of dataInicio in every week up to dataFim.</summary>
        public static string CreateHorarioSemanal(AcessoLocal ac, Utilizador ut, string nome, DateTime dataInicio, DateTime dataFim, DateTime horaInicio,
            DateTime horaFim, Produto produto, GestaoEspacoSubLocalList subLocais, bool individual)
        {
            return Create(ac, ut, nome, Dias(dataInicio, dataFim, 7), horaInicio, horaFim, produto, subLocais, individual);
        }

        static List<DateTime> Dias(DateTime de, DateTime ate, int passo)
        {
            List<DateTime> l = new List<DateTime>();
            for (DateTime d = de.Date; d <= ate.Date; d = d.AddDays(passo)) l.Add(d);
            return l;
        }

        /// <summary>
        /// Writes the base booking, one session per day (the times of day of horaInicio/horaFim),
        /// each session's sub-spaces and the holder's place in it (with the product when the booking
        /// is monthly). Runs in the caller's transaction; returns null or the error text.
        /// </summary>
        static string Create(AcessoLocal ac, Utilizador ut, string nome, List<DateTime> dias, DateTime horaInicio, DateTime horaFim,
            Produto produto, GestaoEspacoSubLocalList subLocais, bool individual)
        {
            if (ac == null) return "Não foi escolhido nenhum local.";
            if (ut == null) return "Não foi escolhido nenhum utilizador.";
            if (string.IsNullOrEmpty(nome)) return "Tem de preencher o nome do horário.";
            if (horaFim.TimeOfDay <= horaInicio.TimeOfDay) return "A hora de fim tem de ser posterior à hora de início.";
            if (dias.Count == 0) return "Não existem dias no período indicado.";
            List<long> subs = subLocais == null ? new List<long>() : subLocais.ConvertAll(s => s.ID);
            try
            {
                foreach (DateTime d in dias)
                {
                    string conflito = GestaoEspacoHorario.Conflito(ac.ID, subs, d + horaInicio.TimeOfDay, d + horaFim.TimeOfDay, 0, 0);
                    if (conflito != null) return conflito;
                }
                GestaoEspacoBase b = new GestaoEspacoBase
                {
                    refAcessoLocal = ac.ID,
                    refUtilizador = ut.ID,
                    nome = nome,
                    DataI = dias[0],
                    DataF = dias[dias.Count - 1],
                    refProduto = produto == null ? 0 : produto.ID,
                    IsMensalidade = produto != null && produto.Grupo != null && produto.Grupo.Mensalidade,
                    PagamentoIndividual = individual && subs.Count > 1
                };
                Db.Insert("GestaoEspacoBase", b);
                foreach (DateTime d in dias)
                {
                    GestaoEspacoHorario h = new GestaoEspacoHorario
                    {
                        refHorarioBase = b.ID,
                        refAcessoLocal = ac.ID,
                        Nome = nome,
                        Data = d,
                        HoraI = d + horaInicio.TimeOfDay,
                        Horaf = d + horaFim.TimeOfDay,
                        Estado = GestaoEspacoEstados.GestaoOcupada
                    };
                    Db.Insert("GestaoEspacoHorario", h);
                    foreach (long s in subs)
                        Db.Insert("GestaoEspacoHorarioLocal", new GestaoEspacoHorarioLocal { refGestaoEspacoHorario = h.ID, refAcessoSubLocal = s });
                    Db.Insert("GestaoEspacoPagamento", new GestaoEspacoPagamento
                    {
                        refGestaoEspacoHorario = h.ID,
                        refUtilizador = ut.ID,
                        refProduto = b.IsMensalidade ? b.refProduto : 0
                    });
                }
                return null;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
