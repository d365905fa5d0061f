/*
 * Builds the list of advanced custom field names for a warehouse document type, read through the
 * shared Sfera handle. The list always starts with "Brak". Field names are appended only when
 * CzySferaUruchomiona returns true and the type is DS or WZ, so Sfera must be assigned before
 * calling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InsERT;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.Sfera;
using InsERT.Moria.PolaWlasne2;
using InsERT.Mox.Core;

namespace NexoHelperClass.Core
{
    public static partial class NexoHelperClass
    {
        #region "enumeratory"
        public static List<string> NazwyZaawansowanychPolWlasnychDokumenty(TypDokumentuNexo rodzaj_dokumentu)
        {
            #region "zmienne"
            List<string> zwrot = new List<string>();
            // Added before any lookup, so the result is never empty: DS with fields A and B gives
            // Brak, A, B.
            zwrot.Add("Brak");
            #endregion

            #region "body"
            try
            {
                if (CzySferaUruchomiona())
                {
                    // Any other enum value matches neither branch and yields only "Brak".
                    if (rodzaj_dokumentu == TypDokumentuNexo.DokumentDS)
                    {
                        List<string> tmp = Sfera.PodajObiektTypu<IZaawansowanePolaWlasne>().PobierzZaawansowanePolaWlasne(typeof(DokumentDS)).Select(x => x.Nazwa).ToList();

                        for (int i = 0; i < tmp.Count; i++)
                        {
                            zwrot.Add(tmp[i]);
                        }
                    }
                    else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentWZ)
                    {
                        List<string> tmp = Sfera.PodajObiektTypu<IZaawansowanePolaWlasne>().PobierzZaawansowanePolaWlasne(typeof(DokumentWZ)).Select(x => x.Nazwa).ToList();

                        for (int i = 0; i < tmp.Count; i++)
                        {
                            zwrot.Add(tmp[i]);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Only the message is carried into a new plain Exception.
                throw new Exception(ex.Message);
            }
            #endregion

            return zwrot;
        }
        #endregion
    }

}
