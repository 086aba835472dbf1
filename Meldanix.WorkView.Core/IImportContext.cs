using System.Xml.XPath;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Holds state and useful context of the current import operation.
    /// </summary>
    public interface IImportContext
    {
        /// <summary>
        /// Gets the Application model of the database specified
        /// </summary>
        IApplication Application { get; }

        /// <summary>
        /// Import context stack.
        /// Represents the current path for the transfer.  
        /// Useful when determining an equation when an xpath is involved.
        /// </summary>
        Stack<IDataAddressable> ContextStack { get; }

        /// <summary>
        /// The current XPath navigator for the import context.  
        /// Useful when determining the context for the current resolution of attributes or instanced mappings.
        /// </summary>
        XPathNavigator CurrentNavigator { get; }

        /// <summary>
        /// An implementation of the IObjectLocator that is responsible for finding already loaded objects (in memory) or on disk
        /// </summary>
        IObjectLocator Locator { get; }

        /// <summary>
        /// An implementation of IImportResult used to keep track of objects created during transfer operations
        /// </summary>
        IImportResult Result { get; }

        /// <summary>
        /// An implementation that formats output of the transfer.
        /// </summary>
        TransferLog TransferLog { get; }

        /// <summary>
        /// A list of objects that are being created during an import operation
        /// </summary>
        ITransientObjectInstanceList Objects { get; }

        /// <summary>
        /// Adds an object into the Objects collection
        /// </summary>
        /// <param name="obj">Object to add to collection</param>
        /// <param name="isNew">Is this a new object</param>
        /// <param name="sourceID">SourceID - used for messaging only</param>
        /// <param name="key">Actual business key</param>
        void AddObject(ITransientObjectInstance obj, bool isNew, long sourceID, string key);
    }
}
