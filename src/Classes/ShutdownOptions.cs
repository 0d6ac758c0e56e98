/*
 * Numbered shutdown choices, with none as the zero default.
 */
namespace QuabeLor.Sige3.GestorEspacos.Classes
{
    public enum ShutdownOptions
    {
        none = 0,
        Shutdown = 1,
        Restart = 2,
        Windows = 3
    }
}
