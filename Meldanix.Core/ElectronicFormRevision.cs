/*
 * Represents electronic form revisions that wrap a dtelectronicform data object, and supplies the
 * list of them for each data source. GetElectronicFormRevisions hands the data source, a shared
 * loader around loadEForms and a cache key to CoreUtility.GetDatasourceCollection. loadEForms
 * fetches every revision through the registry's data access service. The ID properties read
 * straight from the data object, while Name is filled lazily from the matching document type.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core.Data;

namespace Meldanix.Core
{
    public sealed partial class ElectronicFormRevision : CoreDataObjectContainerDataSourceBased<dtelectronicform>, IDataIndexedByName, ICoreObjectIndexedByName
    {
        /// <summary>
        /// The service result is cast to ElectronicFormRevisionList, so any other returned type
        /// throws InvalidCastException.
        /// </summary>
        private static ElectronicFormRevisionList loadEForms(string dataSourceName)
        {
            return (ElectronicFormRevisionList)EFormDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetAllElectronicFormRevisions();
        }
        /// <summary>
        /// One loader instance serves all data sources; the data source name reaches loadEForms
        /// through it.
        /// </summary>
        private static DatasourceLoader<ElectronicFormRevisionList> eFormLoader = new DatasourceLoader<ElectronicFormRevisionList>(
            loadEForms);

        public static ElectronicFormRevisionList GetElectronicFormRevisions(string datasource)
        {
            return CoreUtility.GetDatasourceCollection(datasource, eFormLoader, CacheKey.ElectronicFormRevisionList);
        }

        /// <summary>
        /// itemtypenum is set to -1, so DocumentTypeID is -1 for revisions built here; because a
        /// name is passed in, Name never looks up a document type for them.
        /// </summary>
        internal ElectronicFormRevision(long revisionNum, long institutionID, long formItemNum, long formFlags, string name)
        {
            dataObject.itemtypenum = -1;
            dataObject.itrevnum = revisionNum;
            dataObject.institution = institutionID;
            dataObject.formitemnum = formItemNum;
            dataObject.formflags = formFlags;
            _name = name;
        }

        /// <summary>
        /// Gets the name of the ElectronicFormRevision.
        /// </summary>
        public string Name
        {
            get
            {
                if (_name == null)
                {
                    lock (_lock)
                    {
                        // _name is checked again under the lock so that concurrent first readers
                        // run the lookup once; later reads skip the lock.
                        if (_name == null)
                        {
                            // The name comes from this revision's data source document types,
                            // looked up by DocumentTypeID.
                            DocumentType docType = DocumentType.GetDocumentTypes(DataSourceName).Find(DocumentTypeID);
                            _name = docType.Name;
                        }
                    }
                }
                return _name;
            }
        }
        private string _name;
        /// <summary>
        /// Each instance has its own lock, so lookups for different revisions do not block each
        /// other.
        /// </summary>
        private object _lock = new object();

        /// <summary>
        /// Gets the ID of the Document Type of the ElectronicFormRevision.
        /// </summary>
        public long DocumentTypeID
        {
            get
            {
                return dataObject.itemtypenum;
            }
        }
        /// <summary>
        /// Gets the Document ID of the ElectronicFormRevision.
        /// </summary>
        public long DocumentID
        {
            get
            {
                return dataObject.formitemnum;
            }
        }
        /// <summary>
        /// Gets the Revision ID of the ElectronicFormRevision.
        /// </summary>
        public long RevisionID
        {
            get
            {
                return dataObject.itrevnum;
            }
        }
        /// <summary>
        /// Gets the Institution ID of the ElectronicFormRevision.
        /// </summary>
        public long InstitutionID
        {
            get
            {
                return dataObject.institution;
            }
        }

        /// <summary>
        /// Leaves _name null, so the first read of Name performs the document type lookup.
        /// </summary>
        public ElectronicFormRevision()
        {
        }
    }

    /// <summary>
    /// Typed list that loadEForms returns and that is cached per data source.
    /// </summary>
    public sealed class ElectronicFormRevisionList : DataObjectList<ElectronicFormRevision>
    {
    }
}
