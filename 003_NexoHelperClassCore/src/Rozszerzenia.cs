/*
 * Collects the validation errors of a business object whose Zapisz failed, as text. WypiszBledy
 * reads the errors of one object into bledy, getBledy hands them out, and setting bledy to null
 * drops them. Each WypiszBledy replaces what an earlier call left.
 */
using System.Linq;
using InsERT.Mox.ObiektyBiznesowe;

namespace NexoHelperClass.Core
{
    public static class Rozszerzenia
    {
        /// <summary>
        /// Błędy ostatnio wypisanego obiektu, po jednym w wierszu; null gdy brak.
        /// </summary>
        public static string bledy;

        /// <summary>
        /// Wypisuje błędy obiektu biznesowego do bledy.
        /// </summary>
        /// <param name="obiekt">Obiekt, którego Zapisz zwrócił false.</param>
        public static void WypiszBledy(this IObiektBiznesowy obiekt)
        {
            bledy = string.Join("\n", obiekt.Bledy.ToArray());
        }

        /// <summary>
        /// Zwraca wypisane błędy jako tekst (pusty, gdy nic nie wypisano).
        /// </summary>
        public static string getBledy()
        {
            return bledy ?? "";
        }
    }
}
