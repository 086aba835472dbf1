/*
 * Builds authentication properties, connects, and prints every document type in the connection's
 * core. Store then saves the file before the using block disposes the application. Any failure,
 * including an unknown document type name, lands in the catch, which prints the exception's type
 * and message and returns exit code 1.
 */
using System;
using Meldanix.Unity;

namespace UnityConnect
{
    /// <summary>
    /// Connects to the application server through the Unity API with a user name and password,
    /// lists the document types the user may see, stores one document from a file into a named
    /// document type and disconnects.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 6)
            {
                Console.Error.WriteLine("usage: UnityConnect <url of Service.asmx> <data source> <user> <password> <document type> <file>");
                return 2;
            }

            try
            {
                // The data source argument is passed last, after the user and password, although
                // it comes second on the command line.
                var properties = Application.CreateOnBaseAuthenticationProperties(args[0], args[2], args[3], args[1]);
                // "Disconnected." is printed only after this using block has disposed the
                // application.
                using (Application application = Application.Connect(properties))
                {
                    Console.WriteLine("Connected: session " + application.SessionID);

                    foreach (DocumentType documentType in application.Core.DocumentTypes)
                    {
                        Console.WriteLine("Document type " + documentType.ID + ": " + documentType.Name);
                    }

                    Store(application, args[4], args[5]);
                }
                Console.WriteLine("Disconnected.");
                return 0;
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine(exception.GetType().FullName + ": " + exception.Message);
                return 1;
            }
        }

        /// <summary>
        /// Finds the document type by name, stores the file as one new document of that type using
        /// the type's default file type, and prints the new document's ID and name.
        /// </summary>
        private static void Store(Application application, string documentTypeName, string file)
        {
            DocumentType documentType = application.Core.DocumentTypes.Find(documentTypeName);
            // An unknown name throws ArgumentException, which propagates to the catch in Main and
            // gives exit code 1.
            if (documentType == null)
            {
                throw new ArgumentException("No document type named '" + documentTypeName + "'.");
            }

            Storage storage = application.Core.Storage;
            StoreNewDocumentProperties properties = storage.CreateStoreNewDocumentProperties(documentType, documentType.DefaultFileType);
            // The page data is disposed after the store call, whether that call succeeds or
            // throws.
            using (PageData pageData = storage.CreatePageData(file))
            {
                Document document = storage.StoreNewDocument(pageData, properties);
                Console.WriteLine("Stored document " + document.ID + " (" + document.Name + ") in " + documentType.Name);
            }
        }
    }
}
