/*
 * Reads and deletes rows of the rmusergobject table, which link user groups to objects by object
 * key and object type. Fixed queries for the full list and for a key/type pair are built per
 * instance, while the group-based delete builds its WHERE clause at call time from whichever
 * filters are set. Read results become UserGroupObject items, either in a generic list or in a
 * UserGroupObjectList built with the class provider from the data object helper.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    internal class UserObjectDataAccess : DataAccessBase<rmusergobject>,
                            IUserObjectDataAccess
    {
        private readonly IDataObjectHelper _dataObjectHelper;

        /// <summary>
        /// Placeholders take the object key first, then the object type.
        /// </summary>
        private IModifierQuery _deleteUserObject = Delete<rmusergobject>
                .Where
                .Column(rmusergobject.Columns.RMOBJECTKEY)
                .Equals
                .Value
            .And
                .Column(rmusergobject.Columns.RMOBJECTTYPE)
                .Equals
                .Value
            .EndQuery;

        /// <summary>
        /// Sorted by object type, then user group, so rows for the same type stay together.
        /// </summary>
        IQuery _getUserObject = Select
            .From<rmusergobject>()
            .OrderAscendingBy.Column(rmusergobject.Columns.RMOBJECTTYPE)
            .OrderAscendingBy.Column(rmusergobject.Columns.USERGROUPNUM)
            .EndQuery;

        private IQuery _getUserObjectByObjectKeyAndType = Select
            .From<rmusergobject>()
                .Where
                    .Column(rmusergobject.Columns.RMOBJECTKEY)
                .Equals
                .Value
                    .And.Column(rmusergobject.Columns.RMOBJECTTYPE)
                .Equals
                .Value
            .EndQuery;

        public UserObjectDataAccess(IDataObjectHelper dataObjectHelper, IDBCommandDataAccess dbCommandDataAccess)
			:base (dbCommandDataAccess)
		{
			Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
			_dataObjectHelper = dataObjectHelper;
		}

        /// <summary>
        /// Overload that extracts the rmusergobject row from an aggregate before building the
        /// object.
        /// </summary>
        private IUserGroupObject CreateUserGroupObject(string dataSourceName, AggregateDataObject aggObj)
		{
			return CreateUserGroupObject(dataSourceName, aggObj.GetDataObject<rmusergobject>());
		}

		private IUserGroupObject CreateUserGroupObject(string dataSourceName, rmusergobject dObj)
		{
			return new UserGroupObject(dataSourceName, dObj);
		}

		public ICoreObjectList<IUserGroupObject> GetUserObjects(string dataSourceName)
		{
            System.Func<AggregateDataObject, IUserGroupObject> callback = aggObj => CreateUserGroupObject(dataSourceName, aggObj);
			// The same two columns that _getUserObject sorts by are passed to the shared helper
			// here.
			return DBCommandDataAccess.GetDataObjects<IUserGroupObject, rmusergobject>(dataSourceName, callback, rmusergobject.Columns.RMOBJECTTYPE, rmusergobject.Columns.USERGROUPNUM);
        }

        public void DeleteUserObjects(string dataSourceName, ObjectType objectType, long objectKey)
        {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			DatabaseContext db = GetNewDatabaseContext(dataSourceName);
            // The enum is cast to long to match the stored column value; the argument order
            // matches the key-then-type placeholders.
            db.Execute(_deleteUserObject, objectKey, (long)objectType);
        }

		public void DeleteUserObjects(string dataSourceName, long groupID, ObjectType objectType, long objectKey)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			DatabaseContext db = GetNewDatabaseContext(dataSourceName);
			// The group filter is always applied; the type and key filters are added only when
			// set.
			IModifierConnector<rmusergobject> query = Delete<rmusergobject>
				.Where
					.Column(rmusergobject.Columns.USERGROUPNUM).Equals.Value;

			// Example: group 5, type None, key 9 deletes every row for group 5, because the key is
			// only checked when a type is given.
			if (objectType != ObjectType.None)
			{
				query = query.And
					.Column(rmusergobject.Columns.RMOBJECTTYPE).Equals.Value;

				// A key of 0 means "all keys of this type" for the group, so only two values are
				// bound.
				if (objectKey != 0)
				{
					query = query.And
						.Column(rmusergobject.Columns.RMOBJECTKEY).Equals.Value;

					var whereQuery = query.EndQuery;
					db.Execute(whereQuery, groupID, (long)objectType, objectKey);
				}
				else
				{
					var whereQuery = query.EndQuery;
					db.Execute(whereQuery, groupID, (long)objectType);
				}
			}
			else
			{
				var whereQuery = query.EndQuery;
				db.Execute(whereQuery, groupID);
			}
		}

		public IUserGroupObjectList GetUserObjectsByObjectTypeAndUserGroup(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            IEnumerable<AggregateDataObject> aggObjs = GetNewDatabaseContext(dataSourceName).Execute(_getUserObject);

			return CreateUgoList(dataSourceName, aggObjs);
        }

        private IUserGroupObjectList CreateUgoList(string dataSourceName, IEnumerable<AggregateDataObject> aggObjs)
		{
			// The class provider comes from the helper supplied to the constructor.
			UserGroupObjectList objList = new UserGroupObjectList(_dataObjectHelper.ProviderAccess.ClassProvider);
			foreach (AggregateDataObject aggObj in aggObjs)
			{
				UserGroupObject ugo = new UserGroupObject(dataSourceName, aggObj.GetDataObject<rmusergobject>());
				objList.Add(ugo);
			}

			return objList;
		}

		public IUserGroupObjectList GetAssignedGroups(string dataSourceName, long objectId, ObjectType objectType)
        {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			var dB = GetNewDatabaseContext(dataSourceName);
            // Cast to long to match the stored type column; the key is bound before the type, as
            // the query expects.
            var aggObjs = dB.Execute(_getUserObjectByObjectKeyAndType, objectId, (long) objectType);

			return CreateUgoList(dataSourceName, aggObjs);
        }
    }
}
