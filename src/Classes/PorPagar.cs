/*
 * Groups payment rows into one billable line per space, and per month for monthly spaces. The
 * grouping is fixed by PorPagarList, which creates each line and feeds it rows through
 * AddPagamento. Price comes from the first payment's product on monthly spaces and from the
 * space's product otherwise. That price is computed for the first payment's member and halved when
 * Metade is set. Hours are worked out from the payment schedules on first read and cached in
 * _Horas. SetPagamento later links every payment to a document line, which makes IsPago true and
 * switches TotalLinha from price times hours to the paid total.
 */
using System;
using QuabeLor.Business;
using QuabeLor.Data.Sige3;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Business.Documentos;
using QuabeLor.Business.Produtos;
using QuabeLor.Resources;
using QuabeLor.Strings;
using System.Drawing;
using QuabeLor.Sige3.Business;
using QuabeLor.Business.Utilizadores.Contas;

namespace QuabeLor.Sige3.GestorEspacos.Classes
{
    public class PorPagar
    {
        /// <summary>
        /// When true, Nome shows only year/month, since the line may merge the monthly charges of
        /// several spaces.
        /// </summary>
        private bool _isMensalidadeUnica;
        private DateTime _data;

        /// <summary>
        /// Cache for Horas. Zero means not yet computed, so a line whose schedules add up to zero
        /// hours is recomputed on every read.
        /// </summary>
        private int _Horas;
        /// <summary>
        /// Selection flag, read by PorPagarList.ExistsParaProcessar.
        /// </summary>
        private bool _ParaProcessar;
        private GestaoEspacoBase _gb;
        private GestaoEspacoPagamentoList _lista;

        /// <summary>
        /// The list passes the schedule's own date here, and it becomes the month shown in Nome and
        /// used for month matching.
        /// </summary>
        public PorPagar(GestaoEspacoBase gb, DateTime data, bool ismensalidadeunica)
        {
            _gb = gb;
            _data = data;
            _isMensalidadeUnica = ismensalidadeunica;
        }

        public long ID
        {
            get
            {
                if (GestaoEspacoBase == null)
                    return 0;
                else return GestaoEspacoBase.ID;
            }
        }

        /// <summary>
        /// Unpaid example: PrecoBase 5.00 and Horas 3 give 15.00. Once paid, the sum from
        /// GetTotalPago is returned, whatever the current price.
        /// </summary>
        public decimal TotalLinha
        {
            get
            {
                if (IsPago)
                {
                    return Pagamentos.GetTotalPago();
                }
                return PrecoBase * Horas;
            }
        }

        /// <summary>
        /// Same selection and rounding as PrecoBase but from Total1 instead of Total1ComIva.
        /// </summary>
        public decimal TotalLinhaBase
        {
            get
            {
                return PrecoProdutoBase * Horas;
            }
        }

        /// <summary>
        /// Monthly lines use the first payment's product, falling back to the space's product, else
        /// 0. The Total1ComIva value is halved before CalteviaConv.Arredondamento, so 7.00 with
        /// Metade is rounded from 3.50.
        /// </summary>
        public decimal PrecoBase
        {
            get
            {
                decimal metade = 1;
                if (Metade)
                    metade = 0.5M;
                if (GestaoEspacoBase == null)
                    return 0;
                else if (GestaoEspacoBase.IsMensalidade && Pagamentos.Count > 0 && Pagamentos[0].Produto != null)
                {
                    // The member's refUtilizadorClasse is passed, or 0 when there are no payments
                    // and so no member.
                    return CalteviaConv.Arredondamento(Pagamentos[0].Produto.GetPrecoProduto(null,utilizador,utilizador != null ? utilizador.refUtilizadorClasse : 0).Total1ComIva * metade);
                }
                else if (GestaoEspacoBase.Produto != null)
                    return CalteviaConv.Arredondamento(GestaoEspacoBase.Produto.GetPrecoProduto(null, utilizador, utilizador != null ? utilizador.refUtilizadorClasse : 0).Total1ComIva * metade);
                else return 0;
            }
        }

        /// <summary>
        /// Mirrors PrecoBase branch for branch; a change to one usually needs the same change in
        /// the other.
        /// </summary>
        public decimal PrecoProdutoBase
        {
            get
            {
                decimal metade = 1;
                if (Metade)
                    metade = 0.5M;
                if (GestaoEspacoBase == null)
                    return 0;
                else if (GestaoEspacoBase.IsMensalidade && Pagamentos.Count > 0 && Pagamentos[0].Produto != null)
                {
                    return CalteviaConv.Arredondamento(Pagamentos[0].Produto.GetPrecoProduto(null, utilizador, utilizador != null ? utilizador.refUtilizadorClasse : 0).Total1 * metade);
                }
                else if (GestaoEspacoBase.Produto != null)
                    return CalteviaConv.Arredondamento(GestaoEspacoBase.Produto.GetPrecoProduto(null, utilizador, utilizador != null ? utilizador.refUtilizadorClasse : 0).Total1 * metade);
                else
                    return 0;
            }
        }
        /// <summary>
        /// The month is padded to two digits, so month 3 ends in "/03"; monthly spaces prefix the
        /// space name, hourly ones show the name alone.
        /// </summary>
        public string Nome
        {
            get
            {
                if (this.GestaoEspacoBase == null)
                    return "";
                else if (_isMensalidadeUnica)
                    return this.Data.Year.ToString() + "/" + this.Data.Month.ToString("00");
                else if (this.GestaoEspacoBase.IsMensalidade)
                    return this.GestaoEspacoBase.nome + " " + this.Data.Year.ToString() + "/" + this.Data.Month.ToString("00");
                else
                    return this.GestaoEspacoBase.nome;
            }
        }

        public DateTime Data
        {
            get { return _data; }
        }
        /// <summary>
        /// The member comes from the first payment only; PorPagarList puts one member's payments
        /// per line.
        /// </summary>
        private Utilizador utilizador
        {
            get
            {
                if (Pagamentos.Count > 0)
                    return Pagamentos[0].Utilizador;
                else
                    return null;
            }
        }

        public string UtilizadorNome
        {
            get
            {
                if (utilizador == null)
                    return "";
                else
                    return utilizador.Nome;
            }
        }

        /// <summary>
        /// Falls back to a resource bitmap when there is no member or the member has no image.
        /// </summary>
        public Bitmap UtilizadorFoto
        {
            get
            {
                if (utilizador == null || utilizador.ImagemBmp == null)
                    return QuabeLor.Resources.Resources.GetBitmap("fotoautocarrodefault");
                else return utilizador.ImagemBmp;
            }
        }

        /// <summary>
        /// Only the first payment is checked, which holds because SetPagamento writes the same
        /// document line to all of them.
        /// </summary>
        public bool IsPago
        {
            get
            {
                if (Pagamentos.Count > 0)
                    return (Pagamentos[0].refDocumentolinha != 0);
                else
                    return false;
            }
        }

        /// <summary>
        /// Monthly lines count as one unit, so TotalLinha equals the price. Once cached, hours are
        /// not refreshed by payments added later.
        /// </summary>
        public int Horas
        {
            get
            {
                if (GestaoEspacoBase != null && GestaoEspacoBase.IsMensalidade)
                    return 1;
                else if (_Horas > 0)
                    return _Horas;
                else
                {
                    _Horas = GetHorasPagamentos();
                    return _Horas;
                }
            }
        }
        /// <summary>
        /// Metade changes only the monthly text; hourly lines show the same hour count either way.
        /// </summary>
        public string HorasAsStr
        {
            get
            {
                if (Metade)
                {
                    if (GestaoEspacoBase != null && GestaoEspacoBase.IsMensalidade)
                        return "1/2 " + CalteviaResources.Mes;
                    else
                        return Horas.ToString() + " h";
                }
                else
                {
                    if (GestaoEspacoBase != null && GestaoEspacoBase.IsMensalidade)
                        return "1 " + CalteviaResources.Mes;
                    else
                        return Horas.ToString() + " h";
                }
            }
        }
        /// <summary>
        /// Each schedule is measured from HoraI to Horaf on a fixed day. Whole hours are counted,
        /// plus one when the leftover minutes exceed 10. For example 09:00–10:10 gives 1, while
        /// 22:00–01:15 gives 3h15 and so 4. Payments without a schedule add nothing.
        /// </summary>
        private int GetHorasPagamentos()
        {
            int ret = 0;
            TimeSpan diff;
            DateTime End,Begin;
            int horas = 0;
            for (int i = 0; i < Pagamentos.Count; i++)
            {
                if (Pagamentos[i].GestaoEspacoHorario != null)
                {
                    End = new DateTime(1900, 1, 1, Pagamentos[i].GestaoEspacoHorario.Horaf.Hour, Pagamentos[i].GestaoEspacoHorario.Horaf.Minute, Pagamentos[i].GestaoEspacoHorario.Horaf.Second);
                    Begin = new DateTime(1900, 1, 1, Pagamentos[i].GestaoEspacoHorario.HoraI.Hour, Pagamentos[i].GestaoEspacoHorario.HoraI.Minute, Pagamentos[i].GestaoEspacoHorario.HoraI.Second);
                    // A start later than the end is an overnight slot; moving the end a day ahead
                    // keeps the span positive.
                    if (Begin > End)
                        End = End.AddDays(1);
                    diff = End - Begin;
                    horas = diff.Hours;
                    if (diff.Minutes > 10)
                        horas++;
                    // With individual payment each sub-location is billed separately, so 2 hours
                    // on 3 sub-locations add 6.
                    if (GestaoEspacoBase.PagamentoIndividual && Pagamentos[i].GestaoEspacoHorario.SubLocais.Count>0)
                    {
                        ret += horas * Pagamentos[i].GestaoEspacoHorario.SubLocais.Count;
                    }
                    else
                        ret += horas;
                }
            }
            return ret;
        }

        public bool ParaProcessar
        {
            get { return _ParaProcessar; }
            set { _ParaProcessar = value; }
        }

        /// <summary>
        /// No member or space check here; PorPagarList decides which line receives the payment.
        /// </summary>
        internal void AddPagamento(GestaoEspacoPagamento pg)
        {
            Pagamentos.Add(pg);
        }

        public GestaoEspacoBase GestaoEspacoBase
        {
            get { return _gb; }
        }
        /// <summary>
        /// Created on first access against the application database, so reading Count on a new line
        /// yields an empty list rather than null.
        /// </summary>
        public GestaoEspacoPagamentoList Pagamentos
        {
            get
            {
                if (_lista == null)
                {
                    _lista = new GestaoEspacoPagamentoList(QuabeLor.Sige3.Business.Sige3AppBase.Database);
                }
                return _lista;
            }
        }
        /// <summary>
        /// Same product choice as the price properties, without the check for a null product on the
        /// first payment.
        /// </summary>
        public Produto Produto
        {
            get
            {
                if (GestaoEspacoBase == null)
                    return null;
                else if (GestaoEspacoBase.IsMensalidade && Pagamentos.Count > 0)
                {
                    return (Pagamentos[0].Produto);
                }
                else
                    return GestaoEspacoBase.Produto;
            }
        }

        /// <summary>
        /// Writes dl.ID to each payment and saves them one by one. A failed Update returns false at
        /// once, leaving earlier payments already saved. A null dl returns false with nothing
        /// changed.
        /// </summary>
        internal bool SetPagamento(DocumentoLinha dl)
        {
            if (dl == null)
                return false;
            for (int i = 0; i < Pagamentos.Count; i++)
            {
                Pagamentos[i].refDocumentolinha = dl.ID;
                if (!Pagamentos[i].Update())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Hourly lines list the day/month of each scheduled payment, comma-separated, such as
        /// "05/03, 12/03". Monthly lines return the same text Nome gives a monthly space.
        /// </summary>
        public string DiasContabilizados
        {
            get
            {
                string ret = "";
                if (!GestaoEspacoBase.IsMensalidade)
                {
                    for (int i = 0; i < Pagamentos.Count; i++)
                    {
                        if(Pagamentos[i].GestaoEspacoHorario!=null)
                        {
                            if (!string.IsNullOrEmpty(ret))
                                ret += ", ";
                            ret += Pagamentos[i].GestaoEspacoHorario.Data.Day.ToString("00") + "/" + Pagamentos[i].GestaoEspacoHorario.Data.Month.ToString("00");
                        }
                    }
                    return ret;
                }
                else
                {
                    return GestaoEspacoBase.nome + " " + this.Data.Year.ToString() + "/" + this.Data.Month.ToString("00");
                }
            }
        }

        internal bool IsFirstOrLast()
        {
            return true;
        }

        /// <summary>
        /// Halves both unit prices and changes the monthly text of HorasAsStr.
        /// </summary>
        public bool Metade { get; set; }

        /// <summary>
        /// Looks up each payment's document line and keeps its document once, using IndexOfID to
        /// skip repeats. Payments whose lookup finds no line or document are skipped.
        /// </summary>
        internal DocumentoList GetDocumentos()
        {
            DocumentoList ret = new DocumentoList(QuabeLor.Sige3.Business.Sige3AppBase.Database);
            foreach (GestaoEspacoPagamento item in Pagamentos)
            {
                DocumentoLinha dl = DocumentoLinha.GetByID(QuabeLor.Sige3.Business.Sige3AppBase.Database, item.refDocumentolinha);
                if (dl != null && dl.Documento != null && ret.IndexOfID(dl.Documento.ID) == -1)
                {
                    ret.Add(dl.Documento);
                }
            }
            return ret;
        }
        
    }
}
