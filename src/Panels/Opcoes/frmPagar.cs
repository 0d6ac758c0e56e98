/*
 * Shows the current member's outstanding charges in a dialog and turns the ones marked for payment
 * into a single sale. LoadLista fills ListaporPagar, PanelGridPagamento draws it, and the grid's
 * actions mark or unmark PorPagar items through the three ParaProcessar methods, each of which
 * redraws the grid. Confirmar turns the marked items into document lines and writes the sale in a
 * transaction. It links each item to its line, then prints and commits, or rolls back and shows an
 * error, and reloads the list either way. Run opens the dialog modally for frmMain.Utilizador.
 */
using System;
using System.Collections.Generic;
using QuabeLor.Business.Documentos;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Forms;
using QuabeLor.Sige3.Business;
using QuabeLor.Sige3.GestorEspacos.Classes;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using QuabeLor.Strings;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    using QuabeLor.Sige3.GestorEspacos.Properties;
    /// <summary>
    /// Pays the current member's charges: PanelGridPagamento lists them and marks what is paid
    /// now (whole or half); Confirmar issues one document for the marked lines.
    /// </summary>
    internal class frmPagar : frmBase
    {
        PanelGridPagamento panelPagamento;
        Utilizador _ut;

        /// <summary>
        /// Private, so Run is the only way to open the form, always for the logged-in user.
        /// </summary>
        frmPagar(Utilizador ut)
            : base(MioResources.Pagar)
        {
            _ut = ut;
            LoadLista();
        }

        internal PorPagarList ListaporPagar { get; private set; }

        /// <summary>
        /// The unpaid hourly lines up to today, the unpaid monthly lines up to this month, and the
        /// latest place of every other booking of the member.
        /// </summary>
        void LoadLista()
        {
            ListaporPagar = PorPagarList.SelectPorPagar(_ut.ID, Sige3AppBase.Now);
            ListaporPagar.AddMensalidades(_ut.ID, Sige3AppBase.Now);
            ListaporPagar.AddSelectPorPagarUltimo(_ut.ID);
        }

        protected override void InitDesktop()
        {
            panelPagamento = new PanelGridPagamento(panelDesktop, this);
        }

        protected override void ResizeDesktop()
        {
            panelPagamento.RefreshPanel();
        }

        protected override void AddBots()
        {
            NewBotao(MioResources.Confirmar, QuabeLor.Forms.Resources.Resources.GetIcon("icon_ok"), new BotTag(Confirmar));
            NewBotao(MioResources.Fechar, Resources.btn_MsgCancel, new BotTag(Fechar));
        }

        /// <summary>
        /// Marks the whole charge. Metade is left as it is, so it keeps any earlier half mark.
        /// </summary>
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

        /// <summary>
        /// Clears Metade as well, so a charge that is removed and then added whole is not billed as
        /// half.
        /// </summary>
        internal void RetirarParaProcessar(PorPagar p)
        {
            p.ParaProcessar = false;
            p.Metade = false;
            panelPagamento.RefreshPanel();
        }

        /// <summary>
        /// One document with a line per marked charge, each charge's payments linked to its line,
        /// in one transaction; then the document is printed and the list reloaded.
        /// </summary>
        void Confirmar()
        {
            // With nothing marked, this returns before any transaction, document or reload.
            if (!ListaporPagar.ExistsParaProcessar()) return;
            List<PorPagar> marcados = ListaporPagar.FindAll(p => p.ParaProcessar);
            List<DocumentoLinha> linhas = new List<DocumentoLinha>();
            // A monthly charge is described by its counted days alone, and any other charge by its
            // name followed by those days. A charge with no product is billed at a VAT rate of 0.
            foreach (PorPagar p in marcados)
                linhas.Add(new DocumentoLinha
                {
                    Quant = p.Horas,
                    Descricao = p.GestaoEspacoBase.IsMensalidade ? p.DiasContabilizados : p.Nome + " " + p.DiasContabilizados,
                    PrecoComIva = p.PrecoBase,
                    TaxaIva = p.Produto == null ? 0 : p.Produto.TaxaIva
                });

            Documento doc = null;
            Sige3AppBase.Database.StartTransactionIfStartedByMe(true);
            try
            {
                doc = Documento.Vender(Sige3AppBase.Database, _ut, linhas);
                // Items and document lines are paired by index, so this relies on doc.Linhas
                // keeping the order of linhas. After a failed SetPagamento sets doc to null, the
                // next pass throws on doc.Linhas, and the catch then ends on the same rollback
                // path.
                for (int i = 0; i < marcados.Count; i++)
                    if (!marcados[i].SetPagamento(doc.Linhas[i])) doc = null;
            }
            catch (Exception)
            {
                doc = null;
            }
            if (doc != null)
            {
                // Printing happens only after the commit, so a failed write never produces a
                // printed document.
                Sige3AppBase.Database.CommitIfStartedByMe(true);
                frmMain.DocumentoPrint(doc);
            }
            else
            {
                Sige3AppBase.Database.RollbackIfStartedByMe(true);
                MsgBox.GoPOS(MsgTipo.Erro, MioResources.Nao_foi_possivel_resgistar_a_operacao, MsgBots.Ok);
            }
            // The list is reloaded after success and after failure alike, so the grid always shows
            // the stored state.
            LoadLista();
            panelPagamento.RefreshPanel();
        }

        void Fechar()
        {
            Close();
        }

        internal static void Run()
        {
            // The previous value of frmMain.Active is restored afterwards rather than set to true,
            // so a main form that was already inactive stays inactive.
            bool b = frmMain.Active;
            frmMain.Active = false;
            frmPagar f = new frmPagar(frmMain.Utilizador);
            f.ShowDialog();
            f.Close();
            f.Dispose();
            frmMain.Active = b;
        }
    }
}
