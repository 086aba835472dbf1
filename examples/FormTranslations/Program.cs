/*
 * Imports or exports form translations for one language over a connected session. Main requires at
 * least six arguments and an import or export mode, registers the connection string under the
 * fixed data source name, and parses the language id before the try. Import streams the file into
 * TranslationImporter and returns at once. Export adds each template id after the sixth argument
 * with active revisions only, runs the language through TranslationExportProcessor backed by
 * temporary file storage, and copies the result stream into the file. Failures inside the try
 * print the innermost exception and return 1.
 */
using System;
using System.Configuration;
using System.IO;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core.UnityForms.Translations;
using Meldanix.Common.Forms;
using Meldanix.Core;
using Meldanix.Core.Forms;
using Meldanix.Core.UnityForms.Translations;
using Meldanix.Data.Database;

namespace FormTranslations
{
    /// <summary>
    /// Does the forms configuration's part: connects a session for the user, then imports a
    /// translation file for a language, or exports a language's translations of the given form
    /// templates to a file:
    /// FormTranslations "connection string" &lt;user&gt; &lt;password&gt; import &lt;lcid&gt; &lt;file&gt;, or
    /// ... export &lt;lcid&gt; &lt;file&gt; &lt;template id&gt;...
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // args[3] is read only after the length test passes, because || stops at a true first
            // operand, so a short argument list never indexes past its end.
            if (args.Length < 6 || (args[3] != "import" && args[3] != "export"))
            {
                Console.Error.WriteLine("usage: FormTranslations \"connection string\" <user> <password> import|export <lcid> <file> [template id...]");
                return 2;
            }
            const string dataSource = "OnBase";
            Meldanix.Core.Root.CoreCompositionRoot.Initialize();
            DatabasePropertiesCache.AddConnectionString(new ConnectionStringSettings(dataSource, args[0], "Oracle.ManagedDataAccess.Client"));
            long lcid = long.Parse(args[4]);
            try
            {
                using (Session session = Session.Connect(dataSource, args[1], args[2], true))
                {
                    Console.WriteLine("Session " + session.ID + " for user " + session.User.Name);
                    if (args[3] == "import")
                    {
                        using (Stream file = File.OpenRead(args[5]))
                        {
                            new TranslationImporter(new TranslationImportSettings { Lcid = lcid }).Import(file, session);
                        }
                        Console.WriteLine("Imported " + args[5]);
                        return 0;
                    }
                    var settings = new TranslationExportSettings();
                    // Template ids start at index 6, so an export with exactly six arguments adds
                    // none and runs with an empty template list.
                    for (int i = 6; i < args.Length; i++)
                    {
                        settings.TemplateInfo.Add(new FormTemplateTranslationInfo { TemplateID = long.Parse(args[i]), RevisionMode = ExportTranslationsRevisionMode.ActiveOnly });
                    }
                    // The usings dispose in reverse order (file, result, exporter, then storage),
                    // so the copy below finishes before any of them is disposed.
                    using (var storage = new TempFileStorage())
                    using (var exporter = new TranslationExportProcessor(session, settings, new FormTemplateRepository(session), storage))
                    using (TranslationExportResult result = exporter.ProcessLanguage(lcid, CancellationToken.None))
                    using (Stream file = File.Create(args[5]))
                    {
                        // CopyTo starts at the current position, so the result stream is rewound
                        // first; left at its end, it would copy nothing.
                        result.stream.Position = 0;
                        result.stream.CopyTo(file);
                        Console.WriteLine("Export " + result.Result + ", " + result.UntranslatableItems.Count + " untranslatable items, written to " + args[5]);
                    }
                }
                return 0;
            }
            catch (Exception exception)
            {
                Exception inner = exception.GetBaseException();
                Console.Error.WriteLine(inner.GetType().FullName + ": " + inner.Message + " (at " + inner.TargetSite?.DeclaringType?.Name + "." + inner.TargetSite?.Name + ")");
                return 1;
            }
        }
    }
}
