/*
 * Keeps one embedded, subsetted library Font per name so that repeated requests, such as one for
 * each overlay's FontName, reuse a single instance. Clear disposes every cached font, including
 * ones already handed out by GetFont, and then empties the map. Both methods log library
 * exceptions and rethrow them.
 */
using System;
using System.Collections.Generic;
using Datalogics.PDFL;


namespace Meldanix.PDF
{
    public class FontCache
    {
        public FontCache()
        {
            fontCache = new Dictionary<string, Font>();

        }

        public void Clear()
        {
            try
            {
                foreach (var pair in fontCache)
                {
                    pair.Value.Dispose();
                }

                fontCache.Clear();
            }
            catch (LibraryException ex)
            {
                Meldanix.Logging.ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
            
        }

        //This function does not return an IDisposable object.  The consumer of this function is
        //responsible for managing the lifetime of the returned object.
        public Font GetFont(String name)
        {
            try
            {
                Font newFont = null;
                // Keys compare case-sensitively, so "Arial" and "arial" create two fonts. If
                // creating the font fails, Add is never reached and nothing is cached.
                if (!fontCache.TryGetValue(name, out newFont))
                {
                    newFont = new Font(name, Datalogics.PDFL.FontCreateFlags.Embedded | Datalogics.PDFL.FontCreateFlags.Subset);
                    fontCache.Add(name, newFont);
                }

                return newFont;
            }
            catch (LibraryException ex)
            {
                Meldanix.Logging.ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        private Dictionary<String, Font> fontCache;
    }
}
