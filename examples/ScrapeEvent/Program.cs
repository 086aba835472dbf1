using System;
using System.IO;
using Meldanix.Applications.AppEnabler.Connector;

namespace ScrapeEventExample
{
    /// <summary>
    /// Does the App Enabler connector's part: reads the XML of a scrape event from a file into a
    /// ScrapeEvent and prints the screen, the keywords, the document types and the keyword
    /// summary (SIK) that the event gives.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ScrapeEvent <scrape event XML file>");
                return 2;
            }

            var scrapeEvent = new ScrapeEvent(File.ReadAllText(args[0]));
            if (scrapeEvent.XML == null)
            {
                Console.Error.WriteLine("Not a scrape event: the file is no XML document.");
                return 1;
            }
            if (scrapeEvent.Screen != null)
            {
                Console.WriteLine("Screen " + scrapeEvent.Screen.ID + ": " + scrapeEvent.Screen.Name);
            }
            foreach (Keyword keyword in scrapeEvent.KeywordList)
            {
                Console.WriteLine("Keyword " + keyword.ID + " " + keyword.Name + " = " + keyword.Value + (keyword.IndexOnly ? " (index only)" : ""));
            }
            foreach (DocType docType in scrapeEvent.DocTypeList)
            {
                Console.WriteLine("Document type " + docType.ID + ": " + docType.Name);
            }
            Console.WriteLine(scrapeEvent.XMLSIK);
            return 0;
        }
    }
}
