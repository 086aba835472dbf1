/*
 * Stores, lists and fetches notification bar items for a data source. A batch insert shares one
 * transaction scope. Listing for a recipient joins each item to its sender's user account and to a
 * filter row, then maps each row field by field into a NotificationBarItem. Single deletes and
 * lookups by id are passed to the metadata list data access.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView.Data;

namespace Meldanix.WorkView.Core.Data
{
  internal class NotificationBarItemDataAccess : DataAccessBase
  {
    private readonly IMetadataListDataAccess _metadataListDataAccess;

    protected IMetadataListDataAccess MetadataListDataAccess => _metadataListDataAccess;

    public NotificationBarItemDataAccess(IMetadataListDataAccess metadataListDataAccess)
    {
      _metadataListDataAccess = metadataListDataAccess;
    }

    /// <summary>
    /// Deletes by the table's integer primary key through the metadata list data access.
    /// </summary>
    public void DeleteNotificationBarItem(string dataSourceName, long id)
    {
      _metadataListDataAccess.Delete<rmnotificationbaritem>(dataSourceName, id);
    }

    public void Insert(string dataSourceName, System.Collections.Generic.IEnumerable<INotificationBarItem> list)
    {
      // Every item in the batch is inserted through this one scope, and Commit is reached only
      // after every insert has returned.
      using (var scope = ObtainTransactionScope(dataSourceName))
      {
        foreach (var item in list)
        {
          // Each item's ID is overwritten with a newly generated key for the notification bar item
          // table before its data object copy is inserted, so callers see the new ids on their own
          // items.
          item.ID = KeyGenerator.GenerateKey<rmkey>(dataSourceName, TableDefinitionManager.GetTableDefinition<rmnotificationbaritem>().TableName);
          scope.GetScopedDataOperation().Insert<rmnotificationbaritem>(item.GetDataObjectCopy());
        }
        scope.Commit();
      }
    }

    public ICoreObjectList<INotificationBarItem> GetNotificationBarItems(ISession session, long userId)
    {
      System.Func<AggregateDataObject, INotificationBarItem> fnGetFromAdo = aggObj => GetNotificationBarItem(session, aggObj);
      // Left joins bring in the sender's user account through FROMUSERNUM, and a filter whose
      // FILTERID equals the item's OBJECTKEY. The Where keeps items addressed to userId and
      // excludes senders whose user type is QueryOnly.
      var query = Select.Columns(rmnotificationbaritem.Columns.All, useraccount.Columns.All, rmfilter.Columns.All)
                        .From<rmnotificationbaritem>().LeftOuterJoin<useraccount>()
                        .On.Column(rmnotificationbaritem.Columns.FROMUSERNUM).Equals.Column(useraccount.Columns.USERNUM)
                        .LeftOuterJoin<rmfilter>()
                        .On.Column(rmnotificationbaritem.Columns.OBJECTKEY).Equals.Column(rmfilter.Columns.FILTERID)
                        .Where.Column(rmnotificationbaritem.Columns.TOUSERNUM).Equals.Value.And
                        .Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(UserType.QueryOnly).EndQuery;
      return _metadataListDataAccess.GetDataObjects(session.DataSourceName, query, fnGetFromAdo, userId);
    }

    public INotificationBarItem GetNotificationBarItem(string dataSourceName, long id)
    {
      Func<rmnotificationbaritem, INotificationBarItem> toCreateDataObject = (dObj => new NotificationBarItem(dObj));
      return MetadataListDataAccess.FromID(dataSourceName, id, toCreateDataObject);
    }

    /// <summary>
    /// Copies the notification bar item columns one by one into a new NotificationBarItem, casting
    /// the stored objecttype number to ObjectType.
    /// </summary>
    protected virtual NotificationBarItem GetNotificationBarItem(ISession session, AggregateDataObject ado)
    {
      var notificationBarItemDataObject = ado.GetDataObject<rmnotificationbaritem>();

      var userDataObject = ado.GetDataObject<useraccount>();

      return new NotificationBarItem
             {
               ID = notificationBarItemDataObject.nbiid,
               FromUserNum = notificationBarItemDataObject.fromusernum,
               ToUserNum = notificationBarItemDataObject.tousernum,
               Description = notificationBarItemDataObject.rmdescription,
               ObjectType = (ObjectType)notificationBarItemDataObject.objecttype,
               ObjectKey = notificationBarItemDataObject.objectkey,
               ObjectSubKey = notificationBarItemDataObject.objectsubkey,
               CreatedDate = notificationBarItemDataObject.createddate,
               ApplicationID = notificationBarItemDataObject.applicationid
             };
    }
  }
}
