
using System.Threading;
using System.Xml.XPath;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Responsible for importing an object graph based upon a transfer template and an xml document.  
    /// The ITransferTemplate and XMLDocument are the required parameters.
    /// </summary>
    public interface IImportManager
    {
        /// <summary>
        /// Imports an object graph based upon a transfer template and an xml document
        /// </summary>
        /// <param name="application">Application model</param>
        /// <param name="template">Template</param>
        /// <param name="document">Xml document</param>
        /// <param name="specificLifecycles">Specific lifecycles to use when importing message</param>
        /// <param name="isTest">Is this a test import</param>
        /// <param name="cancel">A cancellation token</param>
        /// <returns>The result of the import</returns>
        IImportResult ImportObjects(
            IApplication application,
            ITransferTemplate template,
            XPathDocument document,
            Dictionary<long, IEnumerable<long>> specificLifecycles,
            bool isTest,
            CancellationToken cancel);

        /// <summary>
        /// Imports an object graph based upon a transfer template and a path
        /// </summary>
        /// <param name="application">Application model</param>
        /// <param name="template">Template</param>
        /// <param name="path">Path to an Xml file</param>
        /// <param name="isTest">Is this a test import</param>
        /// <returns>The result of the import</returns>
        IImportResult ImportObjectsFromFile(
            IApplication application,
            ITransferTemplate template,
            string path,
            bool isTest);

        /// <summary>
        /// Imports an object graph based upon a transfer template and xml
        /// </summary>
        /// <param name="application">Application model</param>
        /// <param name="template">Template</param>
        /// <param name="xml">Xml string</param>
        /// <param name="specificLifecycles">Specific lifecycles to use when importing message</param>
        /// <param name="isTest">Is this a test import</param>
        /// <param name="cancel">Cancellation token for long running imports</param>
        /// <returns>The result of the import</returns>
        IImportResult ImportObjectsFromXml(
            IApplication application,
            ITransferTemplate template,
            string xml,
            Dictionary<long, IEnumerable<long>> specificLifecycles,
            bool isTest,
            CancellationToken cancel);
    }
}
