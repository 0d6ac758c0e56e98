/*
 * Lets the user pick one cash-register closing from a list and print it, either as a detailed
 * listing or as a summary. Run loads the closings for the configured cash register, sorts them by
 * id and shows the form as a modal dialog. LoadGrid then adds one row per closing, in list order.
 * GetSelected relies on that order, because it maps the selected row index straight back into
 * _list. The two print actions share that lookup and differ only in which output they produce.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
#region 28-10-2014
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.Botoes;
using QuabeLor.Sige3.GestorEspacos.Panels.RightSide.grids;
using QuabeLor.Strings;
using Math = System.Math;
using QuabeLor.Business.Documentos.FechosCaixa;
using QuabeLor.Business;
#endregion 28-10-2014
using QuabeLor.SIGE3.Reports.Financeiros.FechoCaixa;
using QuabeLor.Sige3.Business;
using QuabeLor.Sige3.GestorEspacos.Properties;
using QuabeLor.SIGE3.Reports.FechoCaixa2;
using QuabeLor.Print;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes {
    using Resources = QuabeLor.Sige3.GestorEspacos.Properties.Resources;
    class frmPrint : frmBaseGrid {
        /// <summary>
        /// Source of the grid rows. Row i always shows _list[i], so the list must not be reordered
        /// after LoadGrid runs.
        /// </summary>
        private FechoCaixaList _list;

        public frmPrint(FechoCaixaList list)
            : base(MioResources.FechosCaixaEfectuados) {

            _list = list;

        }

        protected override void AddCols() {
            grid.AddCol(MioResources.Obj, false);
            grid.AddCol(MioResources.Data_e_hora, "Data", Gridx2.Align.Center);
            grid.AddCol(MioResources.Operador, "OperadorNome", Gridx2.Align.Left);

            // Keeps the date and operator columns from being re-sorted by the user, so row order
            // stays aligned with _list for GetSelected.
            grid.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
            grid.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        protected override void ResizeColumns() {
        }

        /// <summary>
        /// Column 0 receives the object itself, and the other two receive its date text and
        /// operator name.
        /// </summary>
        protected override void LoadGrid() {
            foreach (FechoCaixa e in _list) {
                grid.Rows.Add(e, e.DataAsStr, e.OperadorNome);
            }
        }

        /// <summary>
        /// Returns null unless exactly one row is selected. The row index is used as the list
        /// index, so it is only correct while the grid rows keep the order of _list.
        /// </summary>
        private FechoCaixa GetSelected() {
            if (grid.SelectedRows.Count != 1)
                return null;

            return _list[grid.SelectedRows[0].Index];
        }

        protected override void AddBots() {
            NewBotao(MioResources.Listagem, Resources.icon_imprimir, new BotTag(Imprimir));
            NewBotao(MioResources.Resumo, Resources.icon_imprimir, new BotTag(ImprimirTotal));
            NewBotao(MioResources.Fechar, Resources.btn_MsgCancel, new BotTag(Fechar));
        }

        /// <summary>
        /// Prints the detailed listing of the selected closing. If nothing is selected, it beeps
        /// and does nothing.
        /// </summary>
        private void Imprimir() {
            #region 06-11-2014
            FechoCaixa fecho = GetSelected();
            #endregion 06-11-2014
            if (fecho == null) {
                Console.Beep();
                return;
            }
            #region 18-11-2014
            // The PrintTicketA4 parameter chooses the output: when true, the A4 report is printed
            // with default settings and no explicit printer; otherwise the ticket format is
            // printed.
            if (MioApplication.SIGE.GestorEspacos.Params.PrintTicketA4)
                rptFechoCaixa.RPTPrint(new ReportSettings((PrinterSettings)null, false, SettingsTipos.Normal), fecho);
            else
                FechoCaixaTicket.Print(null, fecho);
            #endregion 18-11-2014
        }

        /// <summary>
        /// Prints the summary of the selected closing. Unlike Imprimir, it always uses the ticket
        /// format, whatever the value of PrintTicketA4.
        /// </summary>
        private void ImprimirTotal()
        {
            FechoCaixa fecho = GetSelected();
            if (fecho == null)
            {
                Console.Beep();
                return;
            }
            FechoCaixaTotalTicket.Print(null, fecho, null, false);
        }

        private void Fechar() {
            this.Close();
        }

        /// <summary>
        /// Sorting by id before building the form fixes the row order that GetSelected depends on.
        /// Run disposes the form itself once ShowDialog returns.
        /// </summary>
        internal static void Run() {
            #region 23-11-2014
            FechoCaixaList list = FechoCaixaList.SelectByPlano(Sige3AppBase.Database, MioApplication.SIGE.Params.Caixa);
            #endregion 23-11-2014


            list.SortById();
            frmPrint frm = new frmPrint(list);

            #region 31-03-2015
            frm.ShowDialog();
            #endregion 31-03-2015

            frm.Dispose();

        }
    }

}
