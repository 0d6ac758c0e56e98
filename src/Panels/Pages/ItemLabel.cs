/*
 * Holds a local reference, a date and two times (HoraI and HoraF), plus a GestaoEspacoHorarioList
 * opened on first read against Sige3AppBase.Database.
 */
using System;



using QuabeLor.Business.GestaoEspacos;

using QuabeLor.Sige3.Business;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Pages
{
    public class ItemLabel
    {


        public ItemLabel()
        {


        }

        GestaoEspacoHorarioList _Lista = null;
        public GestaoEspacoHorarioList Lista
        {

            get
            {
                // The list is built once on first access and the same instance is returned
                // afterwards; nothing resets it.
                if (_Lista != null)
                    return _Lista;

                _Lista = new GestaoEspacoHorarioList(Sige3AppBase.Database);

                return _Lista;
            }

        }

        public long refLocal { get; set; }

        public DateTime Data { get; set; }
        public DateTime HoraF { get; set; }
        public DateTime HoraI { get; set; }


    }
}
