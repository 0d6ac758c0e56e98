/*
 * Dialog for choosing a place and a day, then cancelling that day's schedule entries for the
 * place. Run shows it modally, and only after OK does ProcessarCancelamento ask for confirmation,
 * load the entries and cancel each one whose CanCancelar result is Ok; the others are skipped
 * silently.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Data.Sige3;
using QuabeLor.Forms;
using QuabeLor.Forms.Common;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Opcoes
{
    public partial class frmCancelaHorariosDia : Form
    {
        public frmCancelaHorariosDia()
        {
            InitializeComponent();

            Init();
        }

        private void Init()
        {
            // The time part is ignored later, because only the Date part is read.
            cDia.Value = DateTime.Now;
            //Carregar locais, de acordo com postos
            GestaoEspacoList locais = GestaoEspacoList.SelectByPosto(Sige3AppBase.Database, Sige3AppBase.Info.Computer);
            cLocal.DisplayMember = "DisplayName";
            cLocal.ValueMember = "refLocal";
            cLocal.DataSource = locais;
        }

        public static void Run()
        {
            frmCancelaHorariosDia f = new frmCancelaHorariosDia();

            if (f.ShowDialog() == DialogResult.OK)
            {
                f.ProcessarCancelamento();
            }
            // Dispose comes after ProcessarCancelamento because that method still reads cLocal and
            // cDia from the closed form.
            f.Dispose();
        }

        private void ProcessarCancelamento()
        {
            if (MsgBox.GoPOS(MsgTipo.Pergunta, "Deseja cancelar o horário do dia seleccionado?", MsgBots.Yes | MsgBots.No) == DialogResult.No)
            {
                return;
            }

            GestaoEspacoHorarioList horarios = new GestaoEspacoHorarioList(Sige3AppBase.Database);
            // Passing the same date as start and end limits the query to one day.
            horarios.SelectRowByLocalDate(cLocal.GetSelected<GestaoEspaco>().refAcessoLocal, cDia.Value.Date, cDia.Value.Date);

            foreach (GestaoEspacoHorario h in horarios)
            {
                Result r = h.CanCancelar();

                if (r.Ok)
                {
                    h.Cancelar();
                }
            }
        }
    }
}
