/*
 * Saves and serializes class-to-folder associations stored as rmclassxfolder rows, each with a
 * per-class sequence and a flags column that marks the default. ExecuteCommand builds one row
 * object, either from the command's data object or, when none is sent, from its ID and ClassID
 * properties. It runs those IDs through the save context's allocation, stamps a fresh sequence,
 * then dispatches on the command. Validate checks the application lock for the row's class.
 * Setting the default and reordering folder types are done with direct update queries rather than
 * through the row object.
 */
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Common.Core.Repository;
using Meldanix.Data.DynamicQuery;
using IDataAccess = Meldanix.Core.Configuration.Repository.Data.WVRepositoryDataAccess;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    [RepositoryCommand(RepositoryCommandType.AddClassFolderAssociation)] // 176
    [RepositoryCommand(RepositoryCommandType.UpdateClassFolderAssociation)] // 177
    [RepositoryCommand(RepositoryCommandType.DeleteClassFolderAssociation)] // 178
	[RepositoryCommand(RepositoryCommandType.SetDefaultClassFolderAssociation)] // 196
	[RepositoryCommand(RepositoryCommandType.UpdateFolderTypeSequence)] // 197
	internal class WVClassFolderAssociationHandler : WVRepositoryItemBase
    {
        public WVClassFolderAssociationHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {

        }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            // Rows come out grouped by class and, within a class, in sequence order, so readers
            // see folders in their stored order.
            IList<Order> folderOrder = new List<Order>()
            {
                Order.AscendingBy.Column(rmclassxfolder.Columns.CLASSID).End,
                Order.AscendingBy.Column(rmclassxfolder.Columns.SEQUENCEID).End,
            };
			return SerializeAllRows<rmclassxfolder>(session, dataAccess, context, folderOrder);
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command,
            SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            var wvDataAccess = context.GetDataAccess<IDataAccess>();

            rmclassxfolder dbObject = commandData.GetDataObject<rmclassxfolder>();
            if (dbObject != null)
            {
                dbObject.classxfolderid = context.AllocateIDIfRequired(WVRepositoryItemType.ClassFolder, 0, dbObject.classxfolderid);
                dbObject.classid = context.AllocateIDIfRequired(WVRepositoryItemType.Class, 0, dbObject.classid);
                dbObject.keymapid = context.AllocateIDIfRequired(WVRepositoryItemType.Map, 0, dbObject.keymapid);
                // The folder type number goes through the Code allocation type, while the other
                // three IDs use their own item types.
                dbObject.foldertypenum = context.AllocateIDIfRequired(WVRepositoryItemType.Code, 0, dbObject.foldertypenum);
            }
            else
            {
                // Many classxfolder commands don't serialize a DataObject when passed to ExecuteCommand. 
                // Instead, only the IDs and sequence are serialized
                dbObject = new rmclassxfolder();
                // Only the association ID and class ID are filled in here; every other column
                // keeps the new object's default value.
                dbObject.classxfolderid = context.AllocateIDIfRequired(WVRepositoryItemType.ClassFolder, 0, commandData.GetProperty("ID", 0L));
                // When only IDs are sent, the class ID goes through the same Class allocation
                // type used above.
                dbObject.classid = context.AllocateIDIfRequired(WVRepositoryItemType.Class, 0, commandData.GetProperty("ClassID", 0L));
            }
            // This runs for every command, so the object passed on always carries the next
            // sequence after the class's current maximum; with existing sequences 1, 2 and 3 the
            // value becomes 4, for updates and deletes as well as adds.
            dbObject.sequenceid = wvDataAccess.GetMaximumSequenceId<rmclassxfolder>(rmclassxfolder.Columns.CLASSID, dbObject.classid) + 1;

            switch (command)
            {
                case RepositoryCommandType.AddClassFolderAssociation:
                    wvDataAccess.CreateWVConfigurationObject(dbObject);
                    break;

                case RepositoryCommandType.UpdateClassFolderAssociation:
                    wvDataAccess.UpdateWVConfigurationObject(dbObject);
                    break;

                case RepositoryCommandType.DeleteClassFolderAssociation:
                    wvDataAccess.DeleteWVConfigurationObject(dbObject);
                    break;

				case RepositoryCommandType.SetDefaultClassFolderAssociation:
					SetDefaultClassFolderAssociation(wvDataAccess, dbObject);
					break;
				case RepositoryCommandType.UpdateFolderTypeSequence:
					// This branch ignores the prepared row object and reads its input straight
					// from the command data.
					UpdateFolderTypeSequence(wvDataAccess, commandData);
					break;
			}
            return ExecuteCommandResults.None;
        }

        public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command,
            SaveContext context, RepositoryCommandData commandData)
        {
            var dataAccess = context.GetDataAccess<IDataAccess>();

			long classID = 0;
			var dbObject = commandData.GetDataObject<rmclassxfolder>();
			if (dbObject != null)
			{
			    classID = dbObject.classid;
			}
			else
			{
				// Without a data object, the class comes from the ClassID property, which yields 0
				// when absent, and that 0 is what the lock check then receives.
				classID = commandData.GetProperty("ClassID", 0L);
			}

            return Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation.ApplicationLockValidation.ValidateClass(dataAccess, classID);
        }

		/// <summary>
		/// The two updates must run in this order: clearing first and then marking the target
		/// leaves only the target row of its class flagged, whereas the reverse order would clear
		/// the mark just set. Writing 0 resets every bit of the flags column, not only the default
		/// bit.
		/// </summary>
		private void SetDefaultClassFolderAssociation(IDataAccess dataAccess, rmclassxfolder dbObject)
		{
			dbObject.flags = 0;

			//Set all class xfolders as not being default
			IModifierQuery updateQuery1 =
				Update<rmclassxfolder>.Set
					.Column(rmclassxfolder.Columns.FLAGS).Equals.ConstantValue(dbObject.flags)
					.Where.Column(rmclassxfolder.Columns.CLASSID).Equals.ConstantValue(dbObject.classid)
					.EndQuery;

			dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, updateQuery1);

			//Flags that provided class xfolder relationship as being the default one 
			dbObject.flags = 1;

			IModifierQuery updateQuery2 =
				Update<rmclassxfolder>.Set
					.Column(rmclassxfolder.Columns.FLAGS).Equals.ConstantValue(dbObject.flags)
					.Where.Column(rmclassxfolder.Columns.CLASSXFOLDERID).Equals.ConstantValue(dbObject.classxfolderid)
					.EndQuery;

			dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, updateQuery2);
		}

		private void UpdateFolderTypeSequence(IDataAccess dataAccess, RepositoryCommandData commandData)
		{
			// The array lists classxfolder IDs in their new order; an empty array updates nothing.
			long[] arrayOfSequenceIDs = commandData.GetInt64ArrayProperty("Sequence");

			//Update the sequence value for each folder type in the arrayOfSequenceIDs
			for (int i = 0; i < arrayOfSequenceIDs.Length; i++)
			{
				long folderTypeID = arrayOfSequenceIDs[i];

				var dbObject = new rmclassxfolder();
				// Sequences are 1-based by position: for an array of 42, 17 and 9, row 42 gets 1,
				// row 17 gets 2 and row 9 gets 3. The row object only carries this value into the
				// query.
				dbObject.sequenceid = i + 1;

				//Set the sequenceid to the new value corresponding to the indexed location within the arrayOfSequenceIDs collection object.
				IModifierQuery updateQuery2 =
					Update<rmclassxfolder>.Set
						.Column(rmclassxfolder.Columns.SEQUENCEID).Equals.ConstantValue(dbObject.sequenceid)
						.Where.Column(rmclassxfolder.Columns.CLASSXFOLDERID).Equals.ConstantValue(folderTypeID)
						.EndQuery;

				// Each update matches on the association ID alone, so rows are renumbered
				// regardless of which class they belong to.
				dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, updateQuery2);
			}
		}
    }
}
