/*
 * Serializes and saves WorkView LOB configuration rows (rmlobinfo) together with an optional
 * mapping XML blob. Serialize loads matching rows and, for a row with a nonzero obblobnum,
 * attaches the blob's bytes base64-encoded in a MappingXmlModel marked unchanged. ExecuteCommand
 * resolves the row's ids, writes the blob through addOrUpdateBlobInfo only when the client marked
 * the XML changed, then creates, updates or deletes the row. A blob write makes the command return
 * a refresh request for the item.
 */
using Meldanix.Logging;
using Guard = Meldanix.Common.Guard;

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Meldanix.Common;
using Meldanix.Configuration.Repository;
using Meldanix.WorkView;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Common.Core.WorkView;
using FenteLor;
using Meldanix.Common.Core.WorkView.Models;
using Meldanix.Data;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    [RepositoryItem(RepositoryItemTypeGroup.Server,
                RepositoryItemType.WVLOBInfo,
                typeof(rmlobinfo),
                "lobconfigid")]
    [RepositoryCommand(RepositoryCommandType.DeleteWVLOBInfo)]
    internal class WVLOBInfoHandler : WVRepositoryItemBase
    {
        public WVLOBInfoHandler(RepositoryItemAttribute attribute)
            : base(attribute)
        {
        }

        /// <summary>
        /// The single attribute mapping handed to GetUpdatedMappingXmlBytes: the
        /// SERVICE_LOCATION_ID attribute, tied to the Method item type. The iterator builds a new
        /// mapping object each time it is enumerated.
        /// </summary>
        private IEnumerable<WVUtilities.MethodAttributeToRepoItemType> MethodAttributesThatContainIDs
        {
            get
            {
                var attrib = new WVUtilities.MethodAttributeToRepoItemType();
                attrib.RepositoryItemType = RepositoryItemType.Method;
                attrib.XmlAttributeName = Meldanix.Configuration.Repository.RepositoryConstants.SERVICE_LOCATION_ID;
                yield return attrib;
            }
        }

        public override RepositoryItemDataList Serialize(Meldanix.Core.Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var list = new RepositoryItemDataList(ItemType);

            var whereClause = BuildInitialSerializeWhereClause<rmlobinfo>(context);

            foreach (rmlobinfo obj in dataAccess.LoadAll2<rmlobinfo>(whereClause, dataAccess.DataSourceName))
            {
                var itemData = new ServerRepositoryItemData();
                itemData.AddDataObject(obj);
                list.AddItem(itemData);

                // Rows with obblobnum 0 have no blob and are serialized without a mapping element.
                if (obj.obblobnum != 0)
                {
                    using (var stream = BlobAccess<rmlobinfoblob>.ReadBlob(dataAccess.DataSourceName, obj.obblobnum))
                    using (var reader = new BinaryReader(stream))
                    {
                        // The whole blob is read into memory by its stream length and
                        // base64-encoded; XmlChanged is false so that sending this model back
                        // unchanged does not rewrite the blob in ExecuteCommand.
                        var xml = reader.ReadBytes((int)stream.Length);
                        var model = new MappingXmlModel();
                        model.Xml = StringUtils.ConvertToBase64String(xml);
                        model.XmlChanged = false;
                        itemData.AddElement(MappingXmlModel.NAME, model.ToElement());
                    }
                }
            }

            return list;
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType,
                                                             RepositoryCommandType command, SaveContext context,
                                                             ServerRepositoryCommandData commandData,
                                                             CancellationToken cancellation,
                                                             IProgress<RepositoryProgressInfo> progress)
        {
            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            var lobInfo = commandData.GetDataObject<rmlobinfo>();
            var shouldRefresh = false;
            // Both ids are settled before the switch so every branch, delete included, works on
            // the resolved lobconfigid and objectid; objecttype is cast to the WorkView ObjectType
            // for the lookup.
            lobInfo.lobconfigid = context.AllocateIDIfRequired(RepositoryItemType.WVLOBInfo, 0, lobInfo.lobconfigid);
            lobInfo.objectid = WVUtilities.GetRelevantObjectID(lobInfo.objectid, (Meldanix.WorkView.ObjectType)lobInfo.objecttype, context);
            switch (command)
            {
                case RepositoryCommandType.SaveNewItem:
                    {
                        var model = MappingXmlModel.CreateFromElement(commandData.GetElement(MappingXmlModel.NAME));
                        if (model.XmlChanged)
                        {
                            // The blob is written before the row, because addOrUpdateBlobInfo
                            // stores a new blob number in lobInfo.obblobnum and the row create
                            // then saves it.
                            shouldRefresh = addOrUpdateBlobInfo(context, lobInfo, model.Xml);
                        }
                        dataAccess.CreateWVConfigurationObject<rmlobinfo>(lobInfo);
                        break;
                    }
                	case RepositoryCommandType.SaveItem:
                	{
                    	var model = MappingXmlModel.CreateFromElement(commandData.GetElement(MappingXmlModel.NAME));
                        if (model.XmlChanged)
                        {
                            // Same order as a new item: the blob goes first so the updated row
                            // carries its current obblobnum.
                            shouldRefresh = addOrUpdateBlobInfo(context, lobInfo, model.Xml);
                        }
                        dataAccess.UpdateWVConfigurationObject<rmlobinfo>(lobInfo);
                    	break;
                	}
                	case RepositoryCommandType.DeleteWVLOBInfo:
                	{
                		// The blob is deleted before the row, and only when a blob number is
                		// recorded.
                		if (lobInfo.obblobnum != 0)
                		{
                			BlobAccess<rmlobinfoblob>.DeleteBlob(context.Session.DataSourceName, lobInfo.obblobnum);
                		}
                    	dataAccess.DeleteWVConfigurationObject(lobInfo);
                    	break;
                	}
            }

            // shouldRefresh is true only after a blob write; the result then asks the client to
            // refresh this item by its lobconfigid, otherwise None is returned.
            if (shouldRefresh)
            {
                var results = new ExecuteCommandResults();
                results.RefreshClientItem(RepositoryItemType.WVLOBInfo, lobInfo.lobconfigid);
                return results;
            }

	        return ExecuteCommandResults.None;
        }

        /// <summary>
        /// Inserts a new blob when lobInfo has none (obblobnum 0) and records the returned number
        /// on lobInfo, or overwrites the existing blob under its number. In both branches the XML
        /// is first passed through GetUpdatedMappingXmlBytes with the Method attribute mapping, and
        /// the method returns true whenever it completes; a null context or lobInfo fails the guard
        /// before any blob work.
        /// </summary>
        private bool addOrUpdateBlobInfo(SaveContext context, rmlobinfo lobInfo, string base64EncodedData)
        {
            bool shouldRefresh = false;

            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(lobInfo, "lobInfo");

	            if (lobInfo.obblobnum == 0)
	            {
		            using (var newStream =
			            new MemoryStream(
				            WVUtilities.GetUpdatedMappingXmlBytes(
					            context,
					            base64EncodedData,
					            MethodAttributesThatContainIDs)))
		            {
		                lobInfo.obblobnum =
		                    BlobAccess<rmlobinfoblob>.InsertBlob(
		                        context.Session.DataSourceName, newStream);
						shouldRefresh = true;
		            }
		        }
		        else
		        {
			        using (var newStream =
				        new MemoryStream(
					        WVUtilities.GetUpdatedMappingXmlBytes(
						        context,
						        base64EncodedData,
						        MethodAttributesThatContainIDs)))
			        {
				        BlobAccess<rmlobinfoblob>.UpdateBlob(
			                context.Session.DataSourceName, newStream, lobInfo.obblobnum);
						shouldRefresh = true;
		            }
		        }
	        
            return shouldRefresh;
        }
    }
}
