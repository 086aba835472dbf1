/*
 * Exports supporting document type records as repository items. Serialize first checks that the
 * Annotations product is licensed for the session's data source. It then loads every
 * amsupportdoctype record matching the where clause built from the serialization context, and
 * wraps each one as an item keyed by its amsuppdoctypenum.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.License;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
    /// <summary>
    /// Registers the handler in the General group, bound to amsupportdoctype, with amsuppdoctypenum
    /// and amsuppdoctypename as the column names passed.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.General, RepositoryItemType.SupportingDocumentType, typeof(amsupportdoctype), "amsuppdoctypenum", "amsuppdoctypename")]
    internal class SupportingDocumentTypeHandler : RepositoryItemBase
    {
        public SupportingDocumentTypeHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList repositoryItemDataList = new RepositoryItemDataList(this.ItemType);

            // Don't include supporting document types if the Annotations module is not licensed.
            if (!LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.Annotations))
            {
                // The list is still created with this handler's item type, so an unlicensed data
                // source yields an empty list rather than null.
                return repositoryItemDataList;
            }

            WhereClause whereClause = this.BuildInitialSerializeWhereClause(context);

            foreach (amsupportdoctype dataObject in dataAccess.LoadAll2<amsupportdoctype>(whereClause))
            {
                try
                {
                    // Each record becomes its own item whose ID is the record number; the data
                    // object is added with an empty string as its second argument.
                    ServerRepositoryItemData data = new ServerRepositoryItemData(dataObject.amsuppdoctypenum);
                    data.AddDataObject(dataObject, string.Empty);
                    repositoryItemDataList.AddItem(data);
                }
                catch (Exception exception)
                {
                    ConfigurationLog.Write("An error occurred while serializing " + this.ItemType + " with ID: " + dataObject.amsuppdoctypenum);
                    ConfigurationLog.Write(exception);
                    // Rethrowing after logging means one record that fails aborts the whole
                    // serialization instead of being skipped.
                    throw;
                }
            }

            return repositoryItemDataList;
        }
    }
}
