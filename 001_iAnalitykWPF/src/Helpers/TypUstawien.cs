/*
 * Gives four settings kinds explicit values 0 to 3, which reordering the members does not change.
 */
namespace i_Analityk_WPF.Helpers
{
    public enum TypUstawien
    {
        Przyjecia = 0,
        Wydania = 1,
        ZamowienieDostawcy = 2,
        ZamowienieKlienta = 3
    }
}
