/*
 * Groups schedule entries into ItemLabel rows, each holding a local reference, a date, a start and
 * end time, and the entries it gathers. Init walks the source list in order and either opens a new
 * ItemLabel or appends the entry to an earlier one found by IndexOfDataLocal, so the first entry
 * seen defines each item's window.
 */
using System;
using System.Collections.Generic;
using QuabeLor.Business.GestaoEspacos;

namespace QuabeLor.Sige3.GestorEspacos.Panels.Pages
{
    public class ItemLabelList : List<ItemLabel>
    {
        public ItemLabelList()
        {
        }

        internal void Init(GestaoEspacoHorarioList lista)
        {
            ItemLabel item;
            int i = -1;
            //criar os itemLabels
            for (int f = 0; f < lista.Count; f++)
            {
                item = new ItemLabel();
                // An entry with no Locais always opens its own ItemLabel, but later entries can
                // still join that item if they match it.
                if (lista[f].Locais.Count == 0)
                {
                    item.refLocal = lista[f].refAcessoLocal;
                    item.Data = lista[f].Data;
                    item.HoraI = lista[f].HoraI;
                    item.HoraF = lista[f].Horaf;
                    item.Lista.Add(lista[f]);
                    this.Add(item);
                }
                else
                {
                    //vê o index da lista
                    i = IndexOfDataLocal(lista[f].Data, lista[f].refAcessoLocal, lista[f].HoraI, lista[f].Horaf);

                    // No earlier item matches, so this entry defines a new window; later entries
                    // join only if they fit inside it.
                    if (i == -1)
                    {
                        item.refLocal = lista[f].refAcessoLocal;
                        item.Data = lista[f].Data;
                        item.HoraI = lista[f].HoraI;
                        item.HoraF = lista[f].Horaf;
                        item.Lista.Add(lista[f]);
                        this.Add(item);
                    }
                    else
                    {
                        this[i].Lista.Add(lista[f]);
                    }
                }
            }
        }

        private int IndexOfDataLocal(DateTime dia, long id, DateTime horai, DateTime horaf)
        {
            for (int i = 0; i < this.Count; i++)
            {
                // Requires the same local and day, an entry start not before the item's start, and
                // an entry end not after the item's end, as MioCompare judges them; the first
                // match wins.
                if (this[i].refLocal == id && QuabeLor.MioCompare.Dates(dia, this[i].Data) == 0 &&
                    QuabeLor.MioCompare.TimeHM(horai, this[i].HoraI) >= 0 && QuabeLor.MioCompare.TimeHM(this[i].HoraF, horaf) >= 0)
                    return i;
            }
            return -1;
        }
    }
}
