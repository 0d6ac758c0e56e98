/*
 * Defines the contract for pages: sized through Width and Height and driven by Open and Close.
 * Also defines TipoSelected, with Semana, Mes and Piscina values numbered from zero.
 */
using System.Windows.Forms;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Resources;
using QuabeLor.Sige3.GestorEspacos.Classes;
using QuabeLor.Business.GestaoEspacos;
using QuabeLor.Business;
using QuabeLor.Strings;
using QuabeLor.Business.Produtos;
using QuabeLor.Business.Documentos;
namespace QuabeLor.Sige3.GestorEspacos.Panels.Pages
{
    public interface IPageBase
    {
        int Width { get; set; }
        int Height { get; set; }


        void Open();

        void Close();
    }

    public enum TipoSelected
    {
        Semana = 0,
        Mes = 1,
        Piscina = 2
    }
}
