// Stand-in for the maker's framework: one booked session (GestaoEspacoHorario) and its list.
using System;
using System.Collections.Generic;
using System.Globalization;
using QuabeLor.Business.ControloAcessos;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Business.GestaoEspacos
{
    public class GestaoEspacoHorario
    {
        GestaoEspacoBase gestaoEspacoBase;
        AcessoLocal acessoLocal;
        GestaoEspacoPagamentoList pagamentos;
        List<GestaoEspacoHorarioLocal> locais;
        string errorMsg = "";

        static Sige3Database Db { get { return Sige3AppBase.Database; } }

        public long ID { get; set; }
        public long refHorarioBase { get; set; }
        public long refAcessoLocal { get; set; }
        public string Nome { get; set; }
        public DateTime Data { get; set; }
        public DateTime HoraI { get; set; }
        public DateTime Horaf { get; set; }
        public GestaoEspacoEstados Estado { get; set; }

        public string DiaAsStr { get { return Data.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture); } }
        public string InicioAsStr { get { return HoraI.ToString("HH:mm", CultureInfo.InvariantCulture); } }
        public string FimAsStr { get { return Horaf.ToString("HH:mm", CultureInfo.InvariantCulture); } }

        /// <summary>The start of the session: its day at the start time.</summary>
        internal DateTime Inicio { get { return Data.Date + HoraI.TimeOfDay; } }

        public GestaoEspacoBase GestaoEspacoBase
        {
            get
            {
                if (gestaoEspacoBase == null && refHorarioBase != 0) gestaoEspacoBase = GestaoEspacoBase.GetByID(Db, refHorarioBase);
                return gestaoEspacoBase;
            }
        }

        /// <summary>The base booking, with its sessions (Detalhes) and last day (DataF).</summary>
        public GestaoEspacoBase HorarioBase { get { return GestaoEspacoBase; } }

        public bool IsMensalidade { get { return GestaoEspacoBase != null && GestaoEspacoBase.IsMensalidade; } }

        public AcessoLocal AcessoLocal
        {
            get
            {
                if (acessoLocal == null) acessoLocal = AcessoLocal.GetByID(Db, refAcessoLocal);
                return acessoLocal;
            }
        }

        /// <summary>The active (not suspended or cancelled) members of the session, loaded once.</summary>
        public GestaoEspacoPagamentoList Pagamentos
        {
            get
            {
                if (pagamentos == null)
                {
                    pagamentos = new GestaoEspacoPagamentoList(Db);
                    pagamentos.SelectRowByHorario(ID);
                }
                return pagamentos;
            }
        }

        public void ClearPagamentos()
        {
            pagamentos = null;
        }

        /// <summary>The sub-spaces the session occupies.</summary>
        public List<GestaoEspacoHorarioLocal> Locais
        {
            get
            {
                if (locais == null) locais = Db.Select<GestaoEspacoHorarioLocal>("SELECT * FROM GestaoEspacoHorarioLocal WHERE refGestaoEspacoHorario=@p0 ORDER BY ID", ID);
                return locais;
            }
        }

        public List<GestaoEspacoHorarioLocal> SubLocais { get { return Locais; } }

        /// <summary>The person's active sessions of this base booking from this session on.</summary>
        public int NumeroSessoesFalta(Utilizador u)
        {
            if (u == null) return 0;
            return Convert.ToInt32(Db.Scalar("SELECT COUNT(DISTINCT h.ID) FROM GestaoEspacoHorario h JOIN GestaoEspacoPagamento p ON p.refGestaoEspacoHorario=h.ID " +
                "WHERE p.refUtilizador=@p0 AND p.Estado=0 AND h.Estado<>3 AND (h.ID=@p1 OR (@p2<>0 AND h.refHorarioBase=@p2 AND date(h.Data)||' '||time(h.HoraI)>=@p3))",
                u.ID, ID, refHorarioBase, Texto(Inicio)));
        }

        /// <summary>Paid: the session has active members and every one of them is linked to a document line.</summary>
        public bool IsPago()
        {
            GestaoEspacoPagamentoList l = new GestaoEspacoPagamentoList(Db);
            l.SelectRowByHorario(ID);
            return l.Count > 0 && l.TrueForAll(p => p.IsPago);
        }

        /// <summary>A session can be cancelled while it is not cancelled and not yet started (frmHorario offers it for paid ones).</summary>
        public Result CanCancelar()
        {
            if (Estado == GestaoEspacoEstados.GestaoCancelada) return new Result(false, "O horário já está cancelado.");
            if (Inicio < Sige3AppBase.Now) return new Result(false, "Não é possível cancelar um horário que já começou.");
            return new Result(true, "");
        }

        /// <summary>Cancels the session: it leaves the calendar and its unpaid members are cancelled.</summary>
        public bool Cancelar()
        {
            return Run(() =>
            {
                Db.Execute("UPDATE GestaoEspacoHorario SET Estado=@p0 WHERE ID=@p1", GestaoEspacoEstados.GestaoCancelada, ID);
                Db.Execute("UPDATE GestaoEspacoPagamento SET Estado=@p0 WHERE refGestaoEspacoHorario=@p1 AND Estado=0 AND refDocumentolinha=0", GestaoEspacoPagamento.Cancelado, ID);
                Estado = GestaoEspacoEstados.GestaoCancelada;
                ClearPagamentos();
            });
        }

        public bool CancelarSeguintes()
        {
            return ForSeguintes(h => h.Cancelar());
        }

        /// <summary>Suspends every unpaid member of the session; the slot stays in the calendar.</summary>
        public bool Suspender()
        {
            return SuspenderPagamentos(null);
        }

        public bool SuspenderSeguintes()
        {
            return ForSeguintes(h => h.Suspender());
        }

        /// <summary>Suspends the person's unpaid place in this session.</summary>
        public bool SuspenderPagamento(Utilizador u)
        {
            if (u == null) return Falha("Não foi escolhido nenhum utilizador.");
            return SuspenderPagamentos(u);
        }

        public bool SuspenderPagamentoSeguintes(Utilizador u)
        {
            return ForSeguintes(h => h.SuspenderPagamento(u));
        }

        /// <summary>
        /// Saves the session's day and times (its name follows its base booking). The times keep
        /// only their time of day, on the session's day; the end must follow the start and the slot
        /// must be free.
        /// </summary>
        public bool Update()
        {
            if (GestaoEspacoBase != null) Nome = GestaoEspacoBase.nome;
            Data = Data.Date;
            HoraI = Data + HoraI.TimeOfDay;
            Horaf = Data + Horaf.TimeOfDay;
            if (Horaf <= HoraI) return Falha("A hora de fim tem de ser posterior à hora de início.");
            List<long> subs = Locais.ConvertAll(l => l.refAcessoSubLocal);
            string conflito = Conflito(refAcessoLocal, subs, HoraI, Horaf, ID, refHorarioBase);
            if (conflito != null) return Falha(conflito);
            return Run(() =>
            {
                if (!Db.Update("GestaoEspacoHorario", this)) throw new InvalidOperationException("O horário não existe.");
            });
        }

        public string ErrorMsg()
        {
            return errorMsg;
        }

        /// <summary>Sets the state from the active members: occupied with any, else free (a cancelled session stays so).</summary>
        internal void AtualizaEstado()
        {
            if (Estado == GestaoEspacoEstados.GestaoCancelada) return;
            object n = Db.Scalar("SELECT COUNT(*) FROM GestaoEspacoPagamento WHERE refGestaoEspacoHorario=@p0 AND Estado=0", ID);
            Estado = Convert.ToInt64(n) > 0 ? GestaoEspacoEstados.GestaoOcupada : GestaoEspacoEstados.GestaoLivre;
            Db.Execute("UPDATE GestaoEspacoHorario SET Estado=@p0 WHERE ID=@p1", Estado, ID);
            ClearPagamentos();
        }

        bool SuspenderPagamentos(Utilizador u)
        {
            return Run(() =>
            {
                Db.Execute("UPDATE GestaoEspacoPagamento SET Estado=@p0 WHERE refGestaoEspacoHorario=@p1 AND Estado=0 AND refDocumentolinha=0 AND (@p2=0 OR refUtilizador=@p2)",
                    GestaoEspacoPagamento.Suspenso, ID, u == null ? 0 : u.ID);
                AtualizaEstado();
            });
        }

        /// <summary>Runs the action on this session and the later ones of its base booking; stops at the first failure.</summary>
        bool ForSeguintes(Func<GestaoEspacoHorario, bool> action)
        {
            if (refHorarioBase == 0) return action(this);
            foreach (GestaoEspacoHorario h in GestaoEspacoBase.GetHorariosSeguintes(refHorarioBase, Inicio))
            {
                bool ok = h.ID == ID ? action(this) : action(h);
                if (!ok) return Falha(h.ErrorMsg());
            }
            return true;
        }

        bool Run(Action action)
        {
            try
            {
                action();
                errorMsg = "";
                return true;
            }
            catch (Exception ex)
            {
                return Falha(ex.Message);
            }
        }

        bool Falha(string msg)
        {
            errorMsg = msg;
            return false;
        }

        internal static string Texto(DateTime d)
        {
            return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        internal static string Dia(DateTime d)
        {
            return d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        internal static string Hora(DateTime d)
        {
            return d.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The text of a clash when the slot inicio..fim (one day) overlaps a live session of the
        /// facility (on one of the sub-spaces, if given) other than excluirID and the sessions of excluirBase; else null.
        /// </summary>
        internal static string Conflito(long refAcessoLocal, List<long> subLocais, DateTime inicio, DateTime fim, long excluirID, long excluirBase)
        {
            string sql = "SELECT h.* FROM GestaoEspacoHorario h WHERE h.refAcessoLocal=@p0 AND h.Estado<>3 AND h.ID<>@p1 AND (@p2=0 OR IFNULL(h.refHorarioBase,0)<>@p2) " +
                "AND date(h.Data)=@p3 AND time(h.HoraI)<@p4 AND time(h.Horaf)>@p5";
            List<object> args = new List<object> { refAcessoLocal, excluirID, excluirBase, Dia(inicio), Hora(fim), Hora(inicio) };
            if (subLocais.Count > 0)
            {
                List<string> marks = new List<string>();
                foreach (long s in subLocais)
                {
                    marks.Add("@p" + args.Count);
                    args.Add(s);
                }
                sql += " AND EXISTS (SELECT 1 FROM GestaoEspacoHorarioLocal l WHERE l.refGestaoEspacoHorario=h.ID AND l.refAcessoSubLocal IN (" + string.Join(",", marks) + "))";
            }
            GestaoEspacoHorario h = Db.SelectOne<GestaoEspacoHorario>(sql + " ORDER BY h.HoraI", args.ToArray());
            if (h == null) return null;
            return "O espaço já está ocupado em " + h.DiaAsStr + " das " + h.InicioAsStr + " às " + h.FimAsStr + " (" + h.Nome + ").";
        }
    }

    public class GestaoEspacoHorarioList : List<GestaoEspacoHorario>
    {
        readonly Sige3Database db;

        public GestaoEspacoHorarioList(Sige3Database db)
        {
            this.db = db;
        }

        /// <summary>The facility's live sessions whose day lies from de to ate (dates only); empty without a facility.</summary>
        public void SelectByLocalDate(AcessoLocal local, DateTime de, DateTime ate)
        {
            if (local == null)
                Clear();
            else
                SelectRowByLocalDate(local.ID, de, ate);
        }

        public void SelectRowByLocalDate(long refAcessoLocal, DateTime de, DateTime ate)
        {
            db.Fill(this, "SELECT * FROM GestaoEspacoHorario WHERE refAcessoLocal=@p0 AND Estado<>3 AND date(Data) BETWEEN @p1 AND @p2 ORDER BY Data, HoraI, ID",
                refAcessoLocal, GestaoEspacoHorario.Dia(de), GestaoEspacoHorario.Dia(ate));
        }

        public int IndexOfID(long id)
        {
            return FindIndex(h => h.ID == id);
        }

        /// <summary>True when the sub-space has a live session on that day covering the time of hora.</summary>
        public static bool ExistsHorario(GestaoEspacoSubLocal s, DateTime data, DateTime hora)
        {
            object n = Sige3AppBase.Database.Scalar("SELECT COUNT(*) FROM GestaoEspacoHorario h JOIN GestaoEspacoHorarioLocal l ON l.refGestaoEspacoHorario=h.ID " +
                "WHERE l.refAcessoSubLocal=@p0 AND h.Estado<>3 AND date(h.Data)=@p1 AND time(h.HoraI)<=@p2 AND time(h.Horaf)>@p2",
                s.ID, GestaoEspacoHorario.Dia(data), GestaoEspacoHorario.Hora(hora));
            return Convert.ToInt64(n) > 0;
        }
    }
}
