/*
 * Stores each user's layout settings as a row in rmuserlayoutsettings, with the layout text kept
 * separately as a blob in rmuserlayoutdata and linked by BlobNum. Insert writes the blob first so
 * the row can carry its number. Update overwrites the existing blob, or creates one when none
 * exists, before rewriting the row. Delete removes the row and then the blob inside a transaction.
 * The class also deletes a user's filter overrides.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using Meldanix.WorkView.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Common;
using Meldanix.Core;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.InterfaceServices.Data
{
	internal class UserLayoutSettingsDataAccess : DataAccessBase<rmuserlayoutsettings>, IUserLayoutSettingsDataAccess
	{
		readonly IDBCommandDataAccess _dbCommandDataAccess;

		/// <summary>
		/// The values passed to Execute must follow this column order: object type, user, object
		/// key, layout type.
		/// </summary>
		private IQuery _getUserLayoutSettingsQuery = Select.From<rmuserlayoutsettings>()
			.Where.Column(rmuserlayoutsettings.Columns.RMOBJECTTYPE).Equals.Value
			.And.Column(rmuserlayoutsettings.Columns.USERNUM).Equals.Value
			.And.Column(rmuserlayoutsettings.Columns.RMOBJECTKEY).Equals.Value
			.And.Column(rmuserlayoutsettings.Columns.LAYOUTTYPE).Equals.Value.EndQuery;

		private IModifierQuery _deleteUserOverrideQuery = Delete<rmfilteruseroverrides>
			.Where.Column(rmfilteruseroverrides.Columns.FILTERID).Equals.Value
			.And.Column(rmfilteruseroverrides.Columns.USERNUM).Equals.Value
			.And.Column( rmfilteruseroverrides.Columns.CONTEXT).Equals.Value.EndQuery;

		/// <summary>
		/// The value order here is type, key, user, layout type, which differs from the select
		/// query.
		/// </summary>
		private IModifierQuery _deleteUserLayoutSettingsQuery = Delete<rmuserlayoutsettings>
			.Where.Column(rmuserlayoutsettings.Columns.RMOBJECTTYPE).Equals.Value
			.And.Column(rmuserlayoutsettings.Columns.RMOBJECTKEY).Equals.Value
			.And.Column(rmuserlayoutsettings.Columns.USERNUM).Equals.Value
			.And.Column(rmuserlayoutsettings.Columns.LAYOUTTYPE).Equals.Value.EndQuery;

		public UserLayoutSettingsDataAccess(IDBCommandDataAccess dbCommandDataAccess)
			: base(dbCommandDataAccess)
		{
			Guard.VerifyArgumentNotNull(dbCommandDataAccess, nameof(dbCommandDataAccess));
			_dbCommandDataAccess = dbCommandDataAccess;
		}

		public void InsertUserLayoutSettings(IUserLayoutSettings userLayoutSetting, string notEncodedBlobData)
		{
			Guard.VerifyArgumentNotNull(userLayoutSetting, nameof(userLayoutSetting));
			string dataSourceName = userLayoutSetting.DataSourceName;
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			// The blob is created before the copy is taken, so the inserted row carries the new
			// blob number.
			userLayoutSetting.BlobNum = CreateNewUserLayoutBlob(dataSourceName, notEncodedBlobData);
			DatabaseContext dataAccess = GetNewDatabaseContext(dataSourceName);
			rmuserlayoutsettings data = userLayoutSetting.GetDataObjectCopy();
			dataAccess.Insert(data);
		}

		public void UpdateUserLayoutSettings(IUserLayoutSettings userLayoutSetting, string notEncodedBlobData)
		{
			Guard.VerifyArgumentNotNull(userLayoutSetting, nameof(userLayoutSetting));
			string dataSourceName = userLayoutSetting.DataSourceName;
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			// LastUpdated is set before GetDataObjectCopy so the new time is written with the row.
			userLayoutSetting.LastUpdated = DateTime.Now;
			// A BlobNum of 0 means no blob exists yet, so one is created instead of updated.
			if (userLayoutSetting.BlobNum == 0)
			{
				userLayoutSetting.BlobNum = CreateNewUserLayoutBlob(dataSourceName, notEncodedBlobData);
			}
			else
			{
				// The text is stored as UTF-8 bytes, so a null string throws before any database
				// write.
				using (MemoryStream memStream = new MemoryStream(UTF8Encoding.UTF8.GetBytes(notEncodedBlobData)))
				{
					BlobAccess<rmuserlayoutdata>.UpdateBlob(dataSourceName, memStream, userLayoutSetting.BlobNum);
				}
			}

			DatabaseContext dataAccess = GetNewDatabaseContext(dataSourceName);
			IModifierQuery updateQuery = Update<rmuserlayoutsettings>.Set
				.DataObject(userLayoutSetting.GetDataObjectCopy())
				.Where.Column(rmuserlayoutsettings.Columns.RMOBJECTTYPE).Equals.Value
					.And.Column(rmuserlayoutsettings.Columns.RMOBJECTKEY).Equals.Value
					.And.Column(rmuserlayoutsettings.Columns.LAYOUTTYPE).Equals.Value
					.And.Column(rmuserlayoutsettings.Columns.USERNUM).Equals.Value.EndQuery;
			// The values follow the where clause above: type, key, layout type, user.
			dataAccess.Execute(updateQuery, userLayoutSetting.ObjectType, userLayoutSetting.ObjectKey, userLayoutSetting.LayoutType, userLayoutSetting.UserNum);
		}

		public bool DeleteUserLayoutSettings(IUserLayoutSettings iUserLayoutSetting)
		{
			// Forwards the setting's own fields, so a null argument throws here.
			return DeleteUserLayoutSettings(iUserLayoutSetting.DataSourceName, iUserLayoutSetting.ObjectType, iUserLayoutSetting.ObjectKey, iUserLayoutSetting.UserNum, iUserLayoutSetting.LayoutType, iUserLayoutSetting.BlobNum);
		}

		public bool DeleteUserLayoutSettings(string dataSourceName, ObjectType type, long itemKey, long userNum, LayoutType layoutType, long blobNum)
		{
			bool blobDeleted = false;
			DatabaseContext dataAccess = GetNewDatabaseContext(dataSourceName);
			using (DatabaseTransaction transaction = dataAccess.BeginTransaction())
			{
				// The returned flag reports whether a settings row was deleted. It does not report
				// the blob.
				blobDeleted = dataAccess.Execute(_deleteUserLayoutSettingsQuery, type, itemKey, userNum, (int)layoutType) > 0;
				// A blob number of 0 means there is no blob, so blob deletion is skipped.
				if (blobNum != 0)
				{
					BlobAccess<rmuserlayoutdata>.DeleteBlob(dataSourceName, blobNum);
				}
				transaction.Commit();
			}
			return blobDeleted;
		}

		public bool DeleteUserOverrides(string dataSourceName, long filterID, long usernum, FilterExecutionContext context)
		{
			// Only null is rejected here, not an empty or whitespace name as in Insert.
			Guard.VerifyArgumentNotNull(dataSourceName, nameof(dataSourceName));
			DatabaseContext dataAccess = GetNewDatabaseContext(dataSourceName);
			return dataAccess.Execute(_deleteUserOverrideQuery, filterID, usernum, (int)context) > 0;
		}

		private long CreateNewUserLayoutBlob(string dataSourceName, string notEncodedBlobData)
		{
			long num = 0L;
			using (MemoryStream memStream = new MemoryStream(UTF8Encoding.UTF8.GetBytes(notEncodedBlobData)))
			{
				// The result is the number InsertBlob assigns, which callers store in BlobNum.
				num = BlobAccess<rmuserlayoutdata>.InsertBlob(dataSourceName, memStream);
			}
			return num;
		}
		
		public IUserLayoutSettings GetUserLayoutSettings(string dataSourceName, long userNum, ObjectType objectType, long objectKey, LayoutType layoutType)
		{
			Guard.VerifyArgumentNotNull(dataSourceName, nameof(dataSourceName));
			DatabaseContext dataAccess = GetNewDatabaseContext(dataSourceName);
			// Only the first matching row is used, and the enums are passed as ints. When no row
			// matches, the method returns null.
			AggregateDataObject agg = dataAccess.Execute(_getUserLayoutSettingsQuery, (int)objectType, userNum, objectKey, (int)layoutType).FirstOrDefault();
			if(agg != null)
			{
				return new UserLayoutSettings(dataSourceName, agg.GetDataObject<rmuserlayoutsettings>());
			}
			return null;
		}
	}
}
