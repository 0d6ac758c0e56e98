/*
 * Static selectors load payment rows by member, date or both and pass each row to AddPagamento.
 * AddPagamento finds a matching line through IndexOfPagamentoUnico or IndexOfPagamento, or appends
 * a new PorPagar. The Add methods append more rows into an existing list using the same grouping.
 * The MensalidadeUnicaPorUtilizador parameter decides whether a member's monthly rows share one
 * line per month. Lookups by ID, by ID and month, and by the ParaProcessar flag serve callers once
 * the lines are built.
 */
using System;
using System.Collections.Generic;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Sige3.Business;
using QuabeLor.Data.Sige3;
using QuabeLor.Business;

namespace QuabeLor.Sige3.GestorEspacos.Classes
{
    /// <summary>
    /// Builds PorPagar lines from payment rows, merging rows that belong to the same member and
    /// space (and month, for monthly ones).
    /// </summary>
    internal class PorPagarList : List<PorPagar>
    {
        /// <summary>
        /// Single-monthly grouping applies only when the parameter is on and the row's schedule is
        /// monthly. Every row is expected to have a schedule, which is dereferenced here.
        /// </summary>
        public static PorPagarList SelectAllByUtilizador(long userid)
        {
            PorPagarList ret = new PorPagarList();
            GestaoEspacoPagamentoList gl = new GestaoEspacoPagamentoList(QuabeLor.Sige3.Business.Sige3AppBase.Database);
            gl.SelectRowByGestaoHorarioUser(userid);
            for (int i = 0; i < gl.Count; i++)
            {
                ret.AddPagamento(gl[i], gl[i].GestaoEspacoHorario.Data, CalteviaApplication.SIGE.GestorEspacos.Params.MensalidadeUnicaPorUtilizador && gl[i].GestaoEspacoHorario.IsMensalidade);
            }
            return ret;
        }
        /// <summary>
        /// The date drives the query only. With the single-monthly flag off, lines still take their
        /// month from each schedule's date.
        /// </summary>
        internal static PorPagarList SelectPorPagar(DateTime data)
        {
            PorPagarList ret = new PorPagarList();
            GestaoEspacoPagamentoList gl = new GestaoEspacoPagamentoList(QuabeLor.Sige3.Business.Sige3AppBase.Database);
            gl.SelectRowByGestaoHorarioPorPagar(data);
            for (int i = 0; i < gl.Count; i++)
            {
                ret.AddPagamento(gl[i], data,false);
            }
            return ret;
        }

        /// <summary>
        /// Same grouping as the date-only overload, over the rows selected for one member.
        /// </summary>
        internal static PorPagarList SelectPorPagar(long userid, DateTime data)
        {
            PorPagarList ret = new PorPagarList();
            GestaoEspacoPagamentoList gl = new GestaoEspacoPagamentoList(QuabeLor.Sige3.Business.Sige3AppBase.Database);
            gl.SelectRowByGestaoHorarioAntesUser(data, userid);
            for (int i = 0; i < gl.Count; i++)
            {
                ret.AddPagamento(gl[i], data,false);
            }
            return ret;
        }

        /// <summary>
        /// A new line gets the schedule's date as its month, not data; data only feeds the
        /// single-monthly match. The row is added after the index is settled, so every line holds
        /// at least one payment, which the IndexOf methods rely on when reading Pagamentos[0].
        /// </summary>
        private void AddPagamento(GestaoEspacoPagamento pg, DateTime data, bool IsMensalidadeUnica=false)
        {
            PorPagar p;
            int index = -1;
            if (IsMensalidadeUnica)
                index = IndexOfPagamentoUnico(pg, data);
            else
                index = IndexOfPagamento(pg);
            if (index == -1)
            {
                p = new PorPagar(pg.GestaoEspacoHorario.GestaoEspacoBase, pg.GestaoEspacoHorario.Data, IsMensalidadeUnica);
                Add(p);
                index = Count - 1;
            }
            this[index].AddPagamento(pg);
        }

        /// <summary>
        /// Matches the member's first monthly line of the same year and month, whatever its space, so
        /// all of a member's monthly charges of a month share one line.
        /// </summary>
        private int IndexOfPagamentoUnico(GestaoEspacoPagamento pg, DateTime data)
        {
            // Lines without a space or that are not monthly fall through the empty branches. The
            // month is compared against data, not the row's schedule date.
            int i = 0;
            while (i < Count)
            {
                if (this[i].GestaoEspacoBase == null)
                {
                }
                else if (!this[i].GestaoEspacoBase.IsMensalidade)
                {
                }
                else if (this[i].Pagamentos[0].Utilizador.ID == pg.Utilizador.ID
                    && this[i].Data.Month == data.Month && this[i].Data.Year == data.Year)
                    return i;
                i++;
            }
            return -1;
        }

        /// <summary>
        /// With an empty list the loop never runs, so the first row always starts a new line.
        /// </summary>
        private int IndexOfPagamento(GestaoEspacoPagamento pg)
        {
            for (int i = 0; i < Count; i++)
            {
                // A payment without schedule or space forces a new line; a line without a space
                // matches nothing.
                if (pg.GestaoEspacoHorario == null)
                    return -1;
                if (pg.GestaoEspacoHorario.GestaoEspacoBase == null)
                    return -1;
                if (this[i].GestaoEspacoBase == null)
                    continue;
                // Each line holds one member's payments. Monthly payments match by space and
                // month; hourly ones by space alone, so all of a member's hours of a space merge.
                if (this[i].Pagamentos[0].Utilizador.ID != pg.Utilizador.ID)
                    continue;
                if (pg.GestaoEspacoHorario.IsMensalidade)
                {
                    if (this[i].GestaoEspacoBase.ID == pg.GestaoEspacoHorario.GestaoEspacoBase.ID
                        && this[i].Data.Month == pg.GestaoEspacoHorario.Data.Month
                                && this[i].Data.Year == pg.GestaoEspacoHorario.Data.Year
                        )
                        return i;
                }
                else
                {
                    if (this[i].GestaoEspacoBase.ID == pg.GestaoEspacoHorario.GestaoEspacoBase.ID)
                        return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the first line whose space ID matches; ID 0 also matches lines without a space.
        /// </summary>
        internal int IndexOfID(long ID)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].ID == ID)
                    return i;
            }
            return -1;
        }

        internal bool ExistsParaProcessar()
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].ParaProcessar)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Hourly lines match on space ID alone, while monthly ones also need data's year and
        /// month. With two monthly lines of one space, for March and April, data in April picks the
        /// April line.
        /// </summary>
        internal int IndexOfIDData(long p, DateTime data)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].ID == p)
                {
                    if (!this[i].GestaoEspacoBase.IsMensalidade)
                        return i;
                    else if (this[i].Data.Year == data.Year && this[i].Data.Month == data.Month)
                        return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Rows without a schedule are skipped. Here the single-monthly flag is applied to every
        /// row, monthly or not.
        /// </summary>
        internal void AddMensalidades(long userid, DateTime data)
        {
            GestaoEspacoPagamentoList gl = new GestaoEspacoPagamentoList(QuabeLor.Sige3.Business.Sige3AppBase.Database);
            gl.SelectRowByGestaoHorarioAntesUserMeses(data, userid);
            for (int i = 0; i < gl.Count; i++)
            {
                if(gl[i].GestaoEspacoHorario!=null)
                    AddPagamento(gl[i],gl[i].GestaoEspacoHorario.Data, CalteviaApplication.SIGE.GestorEspacos.Params.MensalidadeUnicaPorUtilizador);
            }
        }
        /// <summary>
        /// Same as AddMensalidades across all members, for the rows pending at data.
        /// </summary>
        internal void AddPorPagarMensalidades( DateTime data)
        {
            GestaoEspacoPagamentoList gl = new GestaoEspacoPagamentoList(QuabeLor.Sige3.Business.Sige3AppBase.Database);
            gl.SelectRowByGestaoHorarioPorpagarMeses(data);
            for (int i = 0; i < gl.Count; i++)
            {
                if (gl[i].GestaoEspacoHorario != null)
                {
                    AddPagamento(gl[i], gl[i].GestaoEspacoHorario.Data, CalteviaApplication.SIGE.GestorEspacos.Params.MensalidadeUnicaPorUtilizador);
                }
            }
        }

        /// <summary>
        /// Only rows with no existing line are added; rows matching a line already in the list are
        /// dropped, not merged.
        /// </summary>
        internal void AddSelectPorPagarUltimo(long userid)
        {
            GestaoEspacoPagamentoList gl = new GestaoEspacoPagamentoList(QuabeLor.Sige3.Business.Sige3AppBase.Database);
            gl.SelectRowByGestaoHorarioUserLast(userid);
            for (int i = 0; i < gl.Count; i++)
            {
                if (gl[i].GestaoEspacoHorario != null)
                {
                    int index = IndexOfPagamento(gl[i]);
                    if (index == -1)
                    {
                        AddPagamento(gl[i], gl[i].GestaoEspacoHorario.Data, false);
                    }
                }
            }
        }
    }
}
