using Meldanix.Common.Core.Configuration.Repository;
namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    using System;
    using Guard = Meldanix.Common.Guard;
    using System.IO;
    using Meldanix.Common;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.WorkView.Models;
    using Meldanix.Configuration;
    using Meldanix.Configuration.Repository;
    using Meldanix.Core.Configuration.Repository.Data;
    using Meldanix.Core.Data;
    using Meldanix.Core.Security.CryptoFactory;
    using Meldanix.Data;
    using Meldanix.Data.DynamicQuery;
    using Meldanix.Logging;
    using FenteLor;
    using Meldanix.WorkView;

    /// <summary>
    /// The repository item handler for the WSDLInfo table
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.Installation, RepositoryItemType.WSDLInfo, typeof(rmwsdlinfo), "wsdlconfigid")]
    [RepositoryCommand(Common.Core.Configuration.Repository.RepositoryCommandType.DeleteData)]
    internal class WVWSDLInfoHandler : WVRepositoryItemBase
    {

        #region Constructors

        /// <summary>
        /// Constructs a new instance of <see cref="WVWSDLInfoHandler" /> class
        /// </summary>
        /// <param name="attribute">a <see cref="RepositoryItemAttribute"/>  class</param>
        public WVWSDLInfoHandler(RepositoryItemAttribute attribute) : base(attribute)
        {
        }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Called when the client is requesting this <see cref="IRepositoryItem" />'s data.
        /// </summary>
        /// <param name="session">Server session</param>
        /// <param name="dataAccess">Database access object which can be used to query for data if necessary.</param>
        /// <param name="context">The context in which this call is occuring.</param>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList itemList = new RepositoryItemDataList(this.ItemType);
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            DynamicQuery query = this.BuildInitialSerializeWhereClause<rmwsdlinfo>(context);

            foreach (rmwsdlinfo wsdlInfo in dataAccess.LoadAll2<rmwsdlinfo>(query, wvDataAccess.DataSourceName))
            {
                /// There is sensitive info in this datatable... WSDLPassword.  We need to send the password to the console for the caller to 
                /// modify, but no other time, so lets clean the password out of the table.
                ServerRepositoryItemData serverItemData = new ServerRepositoryItemData();

                // Only rows that actually hold a password are touched; an empty or null password
                // leaves the row as loaded and HasPassword unset.
                if (!String.IsNullOrEmpty(wsdlInfo.wsdlpassword))
                {
                    // console isn't showing current password - flag is used to avoid password field on client being dirty
                    serverItemData.SetProperty("HasPassword", true);

                    // let's NOT leak the password to the console, though...
                    wsdlInfo.wsdlpassword = String.Empty;
                    // The vector and crypto type go with the cleared password, so they are blanked
                    // together; the row sent out then carries no way to recover the stored value.
                    wsdlInfo.initvectordata = String.Empty;
                    wsdlInfo.cryptotype = 0L;
                }

                // The row is added after the password fields are cleared, so the console only ever
                // gets the blanked copy.
                serverItemData.AddDataObject(wsdlInfo);

                itemList.AddItem(serverItemData);

                // the mapping XML is stored in blob content so needs to be retrieved
                if (wsdlInfo.obblobnum != 0L)
                {
                    // A zero obblobnum means no mapping XML was ever stored, so no blob read is
                    // attempted.
                    using (System.IO.Stream stream = BlobAccess<rmwsdlinfoblob>.ReadBlob(session.DataSourceName, wsdlInfo.obblobnum))
                    {
                        using (BinaryReader br = new BinaryReader(stream))
                        {
                            // The blob is read whole in one call; the cast to int assumes the
                            // mapping XML stays under 2 GB.
                            byte[] mappingXmlBytes = br.ReadBytes((int)stream.Length);
                            // XmlChanged starts false so that a save which leaves the mapping
                            // alone does not rewrite the blob.
                            var mappingXmlModel = new MappingXmlModel { Xml = StringUtils.ConvertToBase64String(mappingXmlBytes), XmlChanged = false };
                            serverItemData.AddElement(MappingXmlModel.NAME, mappingXmlModel.ToElement());
                        }
                    }
                }
            }

            return itemList;
        }

        /// <summary>
        /// Called when the client is saving a repository item to the server.
        /// </summary>
        /// <param name="commandItemType">The real type of the repository item being worked on.</param>
        /// <param name="command">The command to execute to save a repository item.</param>
        /// <param name="context">The save context containing all needed information for a save.</param>
        /// <param name="commandData">The data used to save the item.</param>
        /// <param name="cancellation">A cancellation token provided to cancel the operation</param>
        /// <param name="progress">The progress used to notify the process about how far along the save is.</param>
        /// <returns>The results of the save.</returns>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, System.Threading.CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            rmwsdlinfo wsdlInfo = commandData.GetDataObject<rmwsdlinfo>();
            bool dataUpdated = false;
            // When this flag is false the stored password fields are kept, because the client was
            // sent them blanked.
            bool hasPassword = commandData.GetProperty<bool>("WSDLPasswordChanged", false);

            // Allocate new IDs as necessary, this will tell us (via our DataAccess) which ID
            // they tried to allocate using the SaveContext, and if they don't use the same
            // ID's then we'll be able to use that to properly update their data now.
            wsdlInfo.wsdlconfigid = context.AllocateIDIfRequired(RepositoryItemType.WSDLInfo, 0, wsdlInfo.wsdlconfigid);

            // it is permissable for no object id to be set to zero another link table
            // must be set
            wsdlInfo.objectid = WVUtilities.GetRelevantObjectID(wsdlInfo.objectid, (ObjectType)wsdlInfo.objecttype, context);
            // Referenced IDs go through the same allocation as the row's own ID, so a row that
            // points at items created in the same save gets their final IDs.
            wsdlInfo.servicelocationid = context.AllocateIDIfRequired(RepositoryItemType.WSInterfaces, 0, wsdlInfo.servicelocationid);
            // The base config refers to another WSDLInfo row, so it is resolved against the
            // WSDLInfo ID space.
            wsdlInfo.baseconfigid = context.AllocateIDIfRequired(RepositoryItemType.WSDLInfo, 0, wsdlInfo.baseconfigid);

            if (hasPassword)
            {
                // Encryption runs before the switch, so inserts and updates both store the
                // encrypted form.
                resolveWsdlPassword(wsdlInfo, dataAccess.DataSourceName);
            }
            else
            {
                rmwsdlinfo storedInfo = dataAccess.GetWVConfigurationObjectByID<rmwsdlinfo>(rmwsdlinfo.Columns.WSDLCONFIGID, wsdlInfo.wsdlconfigid);
                if (storedInfo != null)
                {
                    wsdlInfo.wsdlpassword = storedInfo.wsdlpassword;
                    wsdlInfo.cryptotype = storedInfo.cryptotype;
                    wsdlInfo.initvectordata = storedInfo.initvectordata;
                }
            }

            // Execute commands dependent upon command type
            switch (command)
            {
                // Command which adds a new entity
                case Common.Core.Configuration.Repository.RepositoryCommandType.InsertData:
                    // ensure the Blob data has been saved
                    MappingXmlModel mappingXmlModelInsert = MappingXmlModel.CreateFromElement(commandData.GetElement(MappingXmlModel.NAME));
                    if (mappingXmlModelInsert.XmlChanged)
                    {
                        // add the new blob record.  the column for the blob data is obblobnum
                        dataUpdated = addOrUpdateBlobInfo(context, wsdlInfo, mappingXmlModelInsert.Xml);
                    }
                    // The blob is written first because addOrUpdateBlobInfo sets obblobnum on
                    // wsdlInfo; creating the row earlier would store it without the blob link.
                    dataAccess.CreateWVConfigurationObject<rmwsdlinfo>(wsdlInfo);
                    break;

                // Command which updates an existing entity
                case Common.Core.Configuration.Repository.RepositoryCommandType.UpdateData:
                    // ensure the Blob data has been saved
                    MappingXmlModel mappingXmlModelUpdate = MappingXmlModel.CreateFromElement(commandData.GetElement(MappingXmlModel.NAME));
                    if (mappingXmlModelUpdate.XmlChanged)
                    {
                        dataUpdated = addOrUpdateBlobInfo(context, wsdlInfo, mappingXmlModelUpdate.Xml);
                    }

                    // Updated after the blob for the same reason as insert: a first-time mapping
                    // sets a new obblobnum that the row must carry.
                    dataAccess.UpdateWVConfigurationObject<rmwsdlinfo>(wsdlInfo);
                    break;

                // Command which deletes an existing entity
                case Common.Core.Configuration.Repository.RepositoryCommandType.DeleteData:
                    if (wsdlInfo.obblobnum != 0)
                    {
                        // delete the blob
                        BlobAccess<rmwsdlinfoblob>.DeleteBlob(context.Session.DataSourceName, wsdlInfo.obblobnum);
                    }
                    // On delete the blob is removed before the row that points to it.
                    dataAccess.DeleteWVConfigurationObject<rmwsdlinfo>(wsdlInfo);
                    break;
            }

            ExecuteCommandResults executeCommandResults;

            /// All big changes need to cause a refresh which will cause the server to send the entire
            /// table to the client again, where appropriate...
            if(dataUpdated)
            {
                // A blob write can change obblobnum and the stored XML, so the client is asked to
                // reload this item rather than keep its local copy.
                executeCommandResults = new ExecuteCommandResults();
                executeCommandResults.RefreshClientItem(RepositoryItemType.WSDLInfo, wsdlInfo.wsdlconfigid);
            }
            else
            {
                // With no blob write the client copy already matches, so no refresh is requested.
                executeCommandResults = ExecuteCommandResults.None;
            }

            return executeCommandResults;

        }

        #endregion

        /// <summary>
        /// Always returns true; insert and update both count as a change that needs a client
        /// refresh.
        /// </summary>
        private bool addOrUpdateBlobInfo(SaveContext context, rmwsdlinfo wsdlInfo, string base64EncodedData)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(wsdlInfo, "wsdlInfo");

            bool dataUpdated = false;
            if (wsdlInfo.obblobnum == 0)
            {
                // A new blob is inserted when the row has none, and the returned number is written
                // back onto the row for the caller to save.
                using (var blobStream = new MemoryStream(WVUtilities.GetUpdatedMappingXmlBytes(context, base64EncodedData)))
                {
                    wsdlInfo.obblobnum = BlobAccess<rmwsdlinfoblob>.InsertBlob(context.Session.DataSourceName, blobStream);
                }
                dataUpdated = true;
            }
            else
            {
                using (var blobStream = new MemoryStream(WVUtilities.GetUpdatedMappingXmlBytes(context, base64EncodedData)))
                {
                    BlobAccess<rmwsdlinfoblob>.UpdateBlob(context.Session.DataSourceName, blobStream, wsdlInfo.obblobnum);
                }
                dataUpdated = true;
            }

            return dataUpdated;
        }

        /// <summary>
        /// An empty or null password clears all three crypto fields, so a row never keeps an
        /// algorithm or vector without a password.
        /// </summary>
        private void resolveWsdlPassword(rmwsdlinfo wsdlInfo, string dataSourceName)
        {
            if (String.IsNullOrEmpty(wsdlInfo.wsdlpassword))
            {
                wsdlInfo.wsdlpassword = String.Empty;
                wsdlInfo.cryptotype = 0L;
                wsdlInfo.initvectordata = String.Empty;
            }
            else
            {
                var cryptoHelper = CryptoHelper.CreateCryptoHelper(dataSourceName, CryptoContext.WorkViewData);
                var cryptoParameters = cryptoHelper.Encrypt(wsdlInfo.wsdlpassword);

                // Without an algorithm ID the stored cryptotype could not be used to decrypt
                // later, so the save is stopped instead of storing the value.
                if (!cryptoParameters.AlgorithmID.HasValue)
                {
                    ErrorViewerWriter.WriteMessage("null AlgorithmID received from CryptoHelper.Encrypt");
                    throw new System.ApplicationException("Failed to encrypt password for recipient update");
                }

                // The encrypted value, algorithm ID and entropy are stored together; all three are
                // needed to read the password back.
                wsdlInfo.wsdlpassword = cryptoParameters.EncryptedValue;
                wsdlInfo.cryptotype = cryptoParameters.AlgorithmID.Value;
                wsdlInfo.initvectordata = cryptoParameters.Entropy;
            }
        }
    }
}
