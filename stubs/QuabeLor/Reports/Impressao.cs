// Stand-in for the maker's framework: the printer. Each print is a text file in the folder that the
// setting "PastaImpressao" names; this file also lays out the till-closing texts.
using System;
using System.IO;
using System.Text;
using QuabeLor.Business.Documentos;
using QuabeLor.Business.Documentos.FechosCaixa;
using QuabeLor.Sige3.Business;
using QuabeLor.Types.Enums;

namespace QuabeLor.SIGE3.Reports
{
    internal static class Impressao
    {
        internal const int Largura = 40;
        static int contador;

        /// <summary>Writes one print (tipo_yyyyMMdd_HHmmss_n.txt) and returns the file's path.</summary>
        internal static string Imprimir(string tipo, string texto)
        {
            string pasta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Sige3AppBase.Setting("PastaImpressao") ?? "Impressoes");
            Directory.CreateDirectory(pasta);
            string file;
            do file = Path.Combine(pasta, tipo + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_" + (++contador) + ".txt");
            while (File.Exists(file));
            File.WriteAllText(file, texto, Encoding.UTF8);
            return file;
        }

        /// <summary>The caption on the left and the value on the right of a ticket line.</summary>
        internal static string Linha(string rotulo, string valor)
        {
            valor = valor ?? "";
            return rotulo + new string(' ', Math.Max(1, Largura - rotulo.Length - valor.Length)) + valor;
        }

        internal static StringBuilder Cabecalho(string titulo)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(titulo.PadLeft((Largura + titulo.Length) / 2));
            sb.AppendLine(new string('=', Largura));
            return sb;
        }

        /// <summary>Header and totals of a till closing.</summary>
        internal static StringBuilder Fecho(string titulo, FechoCaixa f)
        {
            StringBuilder sb = Cabecalho(titulo);
            sb.AppendLine(Linha("Caixa:", f.PlanoCodigo + " - " + f.PlanoNome));
            sb.AppendLine(Linha("Data:", f.DataAsStr));
            sb.AppendLine(Linha("Operador:", f.OperadorNome));
            sb.AppendLine(Linha("Posto:", f.Posto));
            sb.AppendLine(new string('-', Largura));
            sb.AppendLine(Linha("Saldo da caixa:", Moeda.AsStr(f.Saldo)));
            sb.AppendLine(Linha("Valor contado:", Moeda.AsStr(f.Contado)));
            sb.AppendLine(Linha("Diferença:", Moeda.AsStr(f.Diferenca)));
            sb.AppendLine(Linha("Levantamento:", Moeda.AsStr(f.Levantamento)));
            sb.AppendLine(Linha("Fica em caixa:", Moeda.AsStr(f.FicaEmCaixa)));
            return sb;
        }

        /// <summary>The cash counted: each entry (detalhe) or the total of each kind.</summary>
        internal static void Numerario(StringBuilder sb, FechoCaixaNumerarioList lista, bool detalhe)
        {
            if (lista.Count == 0) return;
            sb.AppendLine(new string('-', Largura));
            sb.AppendLine("Valores contados");
            foreach (FechoCaixaNumerarioTipos tipo in Enum.GetValues(typeof(FechoCaixaNumerarioTipos)))
            {
                decimal total = 0;
                foreach (FechoCaixaNumerario n in lista)
                {
                    if (n.Tipo != tipo) continue;
                    total += n.Total;
                    if (detalhe && tipo == FechoCaixaNumerarioTipos.numerario)
                        sb.AppendLine(Linha("  " + n.Quantidade + " x " + Moeda.AsStr(n.Valor), Moeda.AsStr(n.Total)));
                }
                if (total != 0) sb.AppendLine(Linha(Nome(tipo) + ":", Moeda.AsStr(total)));
            }
            sb.AppendLine(Linha("Total contado:", Moeda.AsStr(lista.GetValor())));
        }

        static string Nome(FechoCaixaNumerarioTipos tipo)
        {
            switch (tipo)
            {
                case FechoCaixaNumerarioTipos.numerario: return "Numerário";
                case FechoCaixaNumerarioTipos.cheques: return "Cheques";
                case FechoCaixaNumerarioTipos.senhas: return "Senhas";
                default: return "MB";
            }
        }
    }
}
