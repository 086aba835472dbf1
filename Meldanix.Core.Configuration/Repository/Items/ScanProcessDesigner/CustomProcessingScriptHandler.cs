/*
 * Serializes the scan-queue custom processing scripts into repository item data. Serialize wraps
 * the given data access in a ScanProcessRepositoryDataAccess and reads each aggregate row that
 * GetScanQueueCustomProcessingScripts returns. For each row it adds one ServerRepositoryItemData
 * that holds that row's unityscriptedoper data object.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.WorkView;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using FenteLor;
using Meldanix.WorkView;

namespace Meldanix.Core.Configuration.Repository.Items.ScanProcessDesigner
{
  [RepositoryItem(RepositoryItemTypeGroup.ScanProcess, RepositoryItemType.CustomProcessingScript,
    typeof(unityscriptedoper), "unityopernum", "unityopername")]
  class CustomProcessingScriptHandler : RepositoryItemBase
  {
    public CustomProcessingScriptHandler(RepositoryItemAttribute attrib)
      : base(attrib)
    {
    }

    public override RepositoryItemDataList Serialize(Meldanix.Core.Session session, RepositoryDataAccess dataAccess, SerializationContext context)
    {
      // The list carries this handler's item type. When no scripts are found, it is returned empty
      // rather than null.
      var retList = new RepositoryItemDataList(this.ItemType);

      var scanProcessDataAccess = new ScanProcessRepositoryDataAccess(dataAccess);
      foreach (AggregateDataObject queueConfig in
        scanProcessDataAccess.GetScanQueueCustomProcessingScripts())
      {
        var itemData = new ServerRepositoryItemData();
        // Only the unityscriptedoper part of each aggregate row is kept, so any other data objects
        // in the aggregate are not serialized.
        itemData.AddDataObject(queueConfig.GetDataObject<unityscriptedoper>());
        retList.AddItem(itemData);
      }

      return retList;
    }
  }
}
