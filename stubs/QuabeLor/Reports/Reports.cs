// Stand-in for the maker's framework: the till and document tickets and reports, printed as text files.
using System.Drawing.Printing;
using System.Globalization;
using System.Text;
using QuabeLor.Business.Documentos;
using QuabeLor.Business.Documentos.FechosCaixa;
using QuabeLor.Business.Planos;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Print;
using QuabeLor.Sige3.Business;

namespace QuabeLor.SIGE3.Reports.FechoCaixa2
{
    /// <summary>The totals ticket of a closing: totals and the total counted of each kind.</summary>
    public static class FechoCaixaTotalTicket
    {
        public static void Print(PrinterSettings p, FechoCaixa fecho, FechoCaixaNumerarioList lista, bool b)
        {
            StringBuilder sb = Impressao.Fecho("FECHO DE CAIXA - RESUMO", fecho);
            Impressao.Numerario(sb, lista ?? fecho.Numerario, false);
            Impressao.Imprimir("FechoCaixaResumo", sb.ToString());
        }
    }

    /// <summary>The closing ticket: totals and every note and coin counted.</summary>
    public static class FechoCaixaTicket
    {
        public static void Print(PrinterSettings p, FechoCaixa fecho)
        {
            StringBuilder sb = Impressao.Fecho("FECHO DE CAIXA", fecho);
            Impressao.Numerario(sb, fecho.Numerario, true);
            Impressao.Imprimir("FechoCaixa", sb.ToString());
        }
    }
}

namespace QuabeLor.SIGE3.Reports.Financeiros.FechoCaixa
{
    using Fecho = QuabeLor.Business.Documentos.FechosCaixa.FechoCaixa;

    /// <summary>The A4 listing of a closing: the ticket's content and the movements it covers.</summary>
    public static class rptFechoCaixa
    {
        public static void RPTPrint(ReportSettings s, Fecho fecho)
        {
            StringBuilder sb = Impressao.Fecho("FECHO DE CAIXA - LISTAGEM", fecho);
            Impressao.Numerario(sb, fecho.Numerario, true);
            sb.AppendLine(new string('-', Impressao.Largura));
            sb.AppendLine("Movimentos");
            foreach (PlanoCC m in fecho.Movimentos)
                sb.AppendLine(Impressao.Linha(m.DataAsStr + " " + m.Descricao, m.ValorAsStr));
            Impressao.Imprimir("FechoCaixaListagem", sb.ToString());
        }
    }
}

namespace QuabeLor.SIGE3.Reports.Financeiros.SaldoCaixa
{
    /// <summary>The till-balance ticket: code, name, state and balance, and the current person.</summary>
    public static class rptSaldoCaixaTicket
    {
        public static void Print(PrinterSettings p, Plano caixa, Utilizador ut)
        {
            StringBuilder sb = Impressao.Cabecalho("SALDO DA CAIXA");
            sb.AppendLine(Impressao.Linha("Data:", Sige3AppBase.Now.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture)));
            sb.AppendLine(Impressao.Linha("Código:", caixa.Codigo));
            sb.AppendLine(Impressao.Linha("Nome:", caixa.Nome));
            sb.AppendLine(Impressao.Linha("Estado:", caixa.IsInCaixaAberta() ? "Aberta" : "Fechada"));
            sb.AppendLine(Impressao.Linha("Saldo:", caixa.SaldoAsStr));
            if (ut != null) sb.AppendLine(Impressao.Linha("Utilizador:", ut.Nome));
            Impressao.Imprimir("SaldoCaixa", sb.ToString());
        }
    }
}

namespace QuabeLor.SIGE3.Reports
{
    /// <summary>A document's ticket: its lines and totals.</summary>
    public static class DocumentoTicket
    {
        public static void Print(Documento doc)
        {
            StringBuilder sb = Impressao.Cabecalho(doc.Descricao);
            sb.AppendLine(Impressao.Linha("Data:", doc.DataAsStr));
            sb.AppendLine(Impressao.Linha("Posto:", doc.PostoNome));
            sb.AppendLine(new string('-', Impressao.Largura));
            foreach (DocumentoLinha l in doc.Linhas)
                sb.AppendLine(Impressao.Linha(l.Quant.ToString("0.##", CultureInfo.InvariantCulture) + " x " + l.Descricao, l.Total1ComIvaAsStr));
            sb.AppendLine(new string('-', Impressao.Largura));
            sb.AppendLine(Impressao.Linha("Subtotal:", doc.Totais.Total2ComIvaAsStr));
            sb.AppendLine(Impressao.Linha("Total:", doc.Totais.Total1ComIvaAsStr));
            Impressao.Imprimir("Documento", sb.ToString());
        }
    }
}
