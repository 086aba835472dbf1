using System;
using System.Linq;
using System.Threading;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Core.License;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Services;
using Configuration = Meldanix.Common.Core.Repository.Configuration;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
	/// <summary>
	/// Handler for content composer profiles
	/// </summary>
	[RepositoryItem(Meldanix.Common.Core.Repository.Configuration.WorkflowItemTypeGroup, RepositoryItemType.ContentComposerProfile, typeof(contentcomposerprofile), "ccprofilenum", "profilename")]
	[RepositoryCommand(RepositoryCommandType.ItemAdd)]
	[RepositoryCommand(RepositoryCommandType.ItemRemove)]
	[RepositoryCommand(RepositoryCommandType.ItemEdit)]
	internal class ContentComposerProfileHandler : WFRepositoryItemBase
	{
		/// <summary>
		/// Licence checks below use this product value.
		/// </summary>
		private const Meldanix.ProductType ContentComposerProduct = (Meldanix.ProductType)768;

		/// <summary>
		/// Initializes a new instance of the <see cref="ContentComposerProfileHandler"/> class
		/// </summary>
		/// <param name="attrib">Attribute defining handler characteristics</param>
		public ContentComposerProfileHandler(RepositoryItemAttribute attrib)
			: base(attrib)
		{
		}

		/// <summary>
		/// Serializes all available ContentComposerProfile to repository items
		/// </summary>
		/// <param name="session">Authenticated session</param>
		/// <param name="dataAccess">Data source to seralize profiles from</param>
		/// <param name="context">Serialization context</param>
		/// <returns>An object that contains a collection of RepositoryItemData</returns>
		public override RepositoryItemDataList Serialize(
			Session session,
			RepositoryDataAccess dataAccess,
			SerializationContext context)
		{
			RepositoryItemDataList toReturn = new RepositoryItemDataList(this.ItemType);

			WhereClause whereClause = this.BuildInitialSerializeWhereClause(context);

			foreach (var dbObject in dataAccess.LoadAll2<contentcomposerprofile>(whereClause))
			{
				try
				{
					// A clone is handed out so the returned item data does not share the loaded
					// row object.
					contentcomposerprofile returnedDbObject = (contentcomposerprofile)dbObject.Clone();
					var returnedItemData = new ServerRepositoryItemData(dbObject.ccprofilenum);
					returnedItemData.AddDataObject(returnedDbObject);

					toReturn.AddItem(returnedItemData);
				}
				catch (Exception ex)
				{
					ConfigurationLog.Write(
						"An error occured while serializing " + this.ItemType + " with ID: " + Convert.ToInt64(dbObject.ccprofilenum));
					ConfigurationLog.Write(ex);
					throw;
				}
			}
			return toReturn;
		}

		public override CommandValidationError Validate(
			RepositoryItemType commandItemType,
			RepositoryCommandType command,
			SaveContext context,
			RepositoryCommandData commandData)
		{
			if (command == RepositoryCommandType.ItemAdd)
			{
				// Only adds are checked for a duplicate name; edits and removes skip the check.
				if (this.IsUniqueNameViolation<contentcomposerprofile>(context, commandData, out CommandValidationError validationError))
				{
					return validationError;
				}
			}

			return null;
		}

		public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
		{
			// Permission is checked before the licence; with throwException set, either failure
			// throws the same NotEnoughPermissionException, so callers cannot tell them apart.
			bool canConfigure = ServiceProvider.GetRequiredService<IPermissionService>().CanConfigureWorkflow(session);
			if(!canConfigure && throwException)
			{
				throw new NotEnoughPermissionException();
			}
			bool isLicensed = LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ContentComposerProduct);
			if(!isLicensed && throwException)
			{
				throw new NotEnoughPermissionException();
			}
			return canConfigure && isLicensed;
		}

		/// <summary>
		/// Executes the command
		/// </summary>
		/// <param name="commandItemType">The <see cref="RepositoryItemType"/> to execute the command on.</param>
		/// <param name="command">The command to execute</param>
		/// <param name="context">Context with server info</param>
		/// <param name="commandData">The data for this command. SVR_TM_META is the typical key for the relevant <see cref="RepositoryItem"/>.</param>
		/// <param name="cancellation">The token used to cancel the operation</param>
		/// <param name="progress">The interface to record progress of the command execution</param>
		/// <returns>Any action the client should take, which at a minimum is refreshing the specified item(s)</returns>
		public override ExecuteCommandResults ExecuteCommand(
			RepositoryItemType commandItemType,
			RepositoryCommandType command,
			SaveContext context,
			ServerRepositoryCommandData commandData,
			CancellationToken cancellation,
			IProgress<RepositoryProgressInfo> progress)
		{
			ExecuteCommandResults toReturn = ExecuteCommandResults.None;
			RepositoryDataAccess DataAccess = context.GetDataAccess<RepositoryDataAccess>();

			var dbObject = commandData.GetDataObject<contentcomposerprofile>();
			// The ID is mapped only when the command carries a profile; the switch still runs with
			// a null object otherwise.
			if(dbObject != null)
			{
				dbObject.ccprofilenum = context.AllocateIDIfRequired(
					RepositoryItemType.ContentComposerProfile,
					0L,
					dbObject.ccprofilenum);
			}

			switch(command)
			{
				case RepositoryCommandType.ItemAdd:
					{
						// No change record or client refresh is produced here; the method always
						// returns ExecuteCommandResults.None.
						DataAccess.Insert<contentcomposerprofile>(dbObject);
						break;
					}
				case RepositoryCommandType.ItemEdit:
					{
						DataAccess.Update<contentcomposerprofile>(dbObject);
						break;
					}
				case RepositoryCommandType.ItemRemove:
					{
						DataAccess.Delete<contentcomposerprofile>(dbObject);
						break;
					}
			}

			return toReturn;
		}
	}
}
