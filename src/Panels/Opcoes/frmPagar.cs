using System;
using QuabeLor.Sige3.GestorEspacos.Classes;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    /// <summary>
    /// Pays the current member's charges: PanelGridPagamento lists them and marks what is paid
    /// now (whole or half).
    /// </summary>
    internal class frmPagar : frmBase
    {
        PanelGridPagamento panelPagamento;

        internal PorPagarList ListaporPagar { get; private set; }

        internal void AddParaProcessar(PorPagar p)
        {
            p.ParaProcessar = true;
            panelPagamento.RefreshPanel();
        }

        internal void AddParaProcessarMeio(PorPagar p)
        {
            p.Metade = true;
            p.ParaProcessar = true;
            panelPagamento.RefreshPanel();
        }

        internal void RetirarParaProcessar(PorPagar p)
        {
            p.ParaProcessar = false;
            p.Metade = false;
            panelPagamento.RefreshPanel();
        }

        internal static void Run()
        {
            throw new NotImplementedException("issue 6");
        }
    }
}
