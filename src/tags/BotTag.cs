/*
 * Records what a navigation button stands for: previous, next or a specific page. Page buttons
 * also keep the page and a tester delegate that takes the button object and returns a bool. The
 * type-only constructor leaves both of these null.
 */
namespace QuabeLor.Sige3.GestorEspacos.tags
{
    public class BotTag
    {
        public enum Tipos : int { Prev, Next, Page }
        Tipos tipo;
        Panels.Page page;
        public delegate bool EventTester(object bot);
        EventTester tester;

        public BotTag(Tipos tipo)
        {
            this.tipo = tipo;
        }
        public BotTag(Panels.Page page, EventTester tester)
        {
            this.tipo = Tipos.Page;
            this.page = page;
            this.tester = tester;
        }

        public Tipos Tipo { get { return tipo; } }
        public Panels.Page Page { get { return page; } }
        public EventTester OnTest { get { return tester; } }
    }
}
