using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Topaz
{
    /// <summary>
    /// The SignatureDefinition class contains the definition information about a signature
    /// </summary>
    [Meldanix.Types.Emit.ElementClass(Meldanix.Types.Emit.ElementSerialization.Compact)]
    public class SignatureDefinition : CoreDataObjectContainerDataSourceBased<sigdefinition>
    {
        /// <summary>
        /// Must not be used outside of the framework
        /// </summary>
        [System.Obsolete("Do not use", true)]
        public SignatureDefinition()
        { }

        /// <summary>
        /// Get the signature location number (unique identifier)
        /// </summary>
        [Meldanix.Types.Emit.ElementField()]
        public long SignatureLocationNum
        {
            get
            {
                // Links this definition to its rows in the signature locations table.
                return this.dataObject.siglocationnum;
            }
        }

        /// <summary>
        /// Get the signature name
        /// </summary>
        [Meldanix.Types.Emit.ElementField()]
        public string SignatureName
        {
            get
            {
                return this.dataObject.signame;
            }
        }

        /// <summary>
        /// Get the signature doctype ID
        /// </summary>
        [Meldanix.Types.Emit.ElementField()]
        public long DocumentTypeId
        {
            get
            {
                return this.dataObject.itemtypenum;
            }
        }

        /// <summary>
        /// Get the signature doctype revision ID
        /// </summary>
        [Meldanix.Types.Emit.ElementField()]
        public long DocumentTypeRevisionId
        {
            get
            {
                return this.dataObject.itrevnum;
            }
        }

        /// <summary>
        /// Get the signature flags.  This is a reserved field for OnBase, which can be used by VB scripts for custom directives.
        /// </summary>
        [Meldanix.Types.Emit.ElementField()]
        public long SignatureFlags
        {
            get
            {
                return this.dataObject.sigflags;
            }
        }

        /// <summary>
        /// Get the signature locations
        /// </summary>
        /// <returns>signature locations</returns>
        public SignatureLocationList GetSignatureLocations()
        {
            // Resolved through the registry on each call, so it follows whichever factory is
            // registered at that moment.
            return Data.TopazSignatureDataAccessRegistry.Instance.GetService().Create(this.DataSourceName).GetSignatureLocationsBySigLocationNum(this.SignatureLocationNum);            
        }

        /// <summary>
        /// Gets the signature definitions for a document type
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="docTypeId">document type ID</param>
        /// <param name="docTypeRevisionId">document type revision ID</param>
        /// <returns>signature definition list</returns>
        public static SignatureDefinitionList GetSignatureDefinitions(string dataSourceName, long docTypeId, long docTypeRevisionId)
        {
            // Uses the registry's current factory for the given data source and document type
            // revision.
            return Data.TopazSignatureDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetSignatureDefinitionByDocTypeAndDTRevision(docTypeId, docTypeRevisionId);
        }
    }

    /// <summary>
    /// The signature definition list object is a collection of signature definition objects
    /// </summary>
    public class SignatureDefinitionList : DataObjectList<SignatureDefinition>
    {
    }
}
