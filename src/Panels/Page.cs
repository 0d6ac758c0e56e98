/*
 * Wraps either a GestaoEspaco or a bare type, and derives the display name, button image and
 * access location from them. Nome and Imagem are computed on each read and only give values for
 * the POS and POSSUB types, otherwise "" and null.
 */
using System.Drawing;

using QuabeLor.Business.GestaoEspacos;

namespace QuabeLor.Sige3.GestorEspacos.Panels
{
    public class Page
    {
        private GestaoEspacoTipos tipo;
        private GestaoEspaco gestaoEspaco;


        public Page(GestaoEspaco gestaoEspaco)
        {
            this.gestaoEspaco = gestaoEspaco;
            this.tipo = gestaoEspaco.Tipo;
        }
        public Page(GestaoEspacoTipos tipo)
        {
            // With this constructor gestaoEspaco stays null, so Nome returns "" and GetLocal
            // returns null.
            this.tipo = tipo;
        }

        public GestaoEspacoTipos Tipo
        { get { return this.tipo; } }
        public GestaoEspaco PosPagina
        { get { return gestaoEspaco; } }
        public string Nome
        { get { return GetNome(); } }
        public Bitmap Imagem
        { get { return GetImagem(); } }

        private string GetNome()
        {
            switch (tipo)
            {
                case GestaoEspacoTipos.POS:
                case GestaoEspacoTipos.POSSUB:
                    // Guard needed because a page built from a type alone has no GestaoEspaco.
                    if (gestaoEspaco == null) return "";
                    return gestaoEspaco.TextoBotao;
            }
            return "";
        }
        private Bitmap GetImagem()
        {
            switch (tipo)
            {
                case GestaoEspacoTipos.POS:
                case GestaoEspacoTipos.POSSUB:
                    // Both POS types share the same default button bitmap.
                    return Properties.Resources.POSBotaoDefault;
            }
            return null;
        }

        public Color BackColor
        { get { return Color.Gray; } }

        internal QuabeLor.Business.ControloAcessos.AcessoLocal GetLocal()
        {
            if (gestaoEspaco == null) return null;
            return gestaoEspaco.AcessoLocal;
        }
    }
}
