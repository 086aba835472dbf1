/*
 * Exposes Adobe Sign web integration settings to the configuration repository and applies add,
 * update and delete commands to them. Serialize reads only rows whose service type is AdobeSign.
 * It sends a copy of each row with the client secret blanked out and reports that a secret exists
 * through a HasPassword flag. Before a command runs, Validate and ValidateLicensesAndPrivileges
 * can reject it. ExecuteCommand then assigns an ID if needed and, for add and update, passes the
 * row through EncryptIdpClientSecret, so only the encrypted value, its algorithm ID and its
 * entropy are written.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Core.Configuration.Repository.Items.Workflow;
using Meldanix.Core.License;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Core.SignatureIntegrations.Services;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.SignatureService.Common.Interfaces;
using FenteLor;
using System;
using System.Linq;
using System.Threading;

namespace Meldanix.Core.Configuration.Repository.Items {
	/// <summary>
	/// The attribute binds this handler to the webintegrationsettings table, keyed by
	/// webintsettingsnum with serverurl as the display column, and the three command attributes
	/// route those commands to ExecuteCommand.
	/// </summary>
	[RepositoryItem(RepositoryItemTypeGroup.Workflow, RepositoryItemType.WebIntegrationSettings,
					typeof(webintegrationsettings), nameof(webintegrationsettings.webintsettingsnum),
					nameof(webintegrationsettings.serverurl))]
	[RepositoryCommand(RepositoryCommandType.AddWebIntegrationSettings)]
	[RepositoryCommand(RepositoryCommandType.DeleteWebIntegrationSettings)]
	[RepositoryCommand(RepositoryCommandType.UpdateWebIntegrationSettings)]
	internal class AdobeSignWISHandler : WFRepositoryItemBase {
		public AdobeSignWISHandler(RepositoryItemAttribute attribute) : base(attribute) {
		}

		public override RepositoryItemDataList Serialize(Session session,
														RepositoryDataAccess dataAccess,
														SerializationContext context) {
			var list = new RepositoryItemDataList(ItemType);
			WhereClause where = this.BuildInitialSerializeWhereClause(context);
			where.Add(nameof(webintegrationsettings.servicetype), WebIntegrationsServiceType.AdobeSign);

			foreach(webintegrationsettings dbObject in dataAccess.LoadAll2<webintegrationsettings>(where)) {
				try {
					// The secret fields are cleared on the clone, which leaves the loaded row
					// untouched while the published item carries no secret material.
					var cloneDbObject = (webintegrationsettings)dbObject.Clone();
					var serverRepositoryItem = new ServerRepositoryItemData(dbObject.webintsettingsnum);

					if(!String.IsNullOrEmpty(cloneDbObject.clientsecret)) {
						serverRepositoryItem.SetProperty("HasPassword", true);
						cloneDbObject.clientsecret = String.Empty;
						cloneDbObject.secretcryptotype = 0;
						cloneDbObject.secretinitvectordata = String.Empty;
					} else {
						throw new InvalidConfigurationException("Unable to obtain client secret.");
					}

					// The account is looked up from the session rather than from the row; when it
					// is null the two Adobe properties are simply not set.
					var account = EndPointService.GetClientID(session);
					if(account != null) {
						serverRepositoryItem.SetProperty("AdobeClientID", account.ClientID);
						serverRepositoryItem.SetProperty("AdobeAccountLinked", account.AccountLinked);
					}

					serverRepositoryItem.AddDataObject(cloneDbObject);
					list.AddItem(serverRepositoryItem);
				} catch(Exception ex) {
					ConfigurationLog.Write("An error occurred while serializing" + ItemType + "with ID: " +
										Convert.ToInt64(dbObject.webintsettingsnum));
					ConfigurationLog.Write(ex);
					throw;
				}
			}
			return list;
		}

		public override CommandValidationError Validate(RepositoryItemType commandItemType,
														RepositoryCommandType command,
														SaveContext context,
														RepositoryCommandData commandData) {

			// Only adds are checked for a duplicate name; updates and deletes pass with a null
			// result.
			if (command == RepositoryCommandType.AddWebIntegrationSettings && IsUniqueNameViolation<webintegrationsettings>(context, commandData, out CommandValidationError result)) {
				return result;
			}
			return null;
		}

		public override bool ValidateLicensesAndPrivileges(Session session,
														RepositoryCommandType commandType,
														RepositoryCommandData commandData,
														bool throwException) {
			// The license is checked per data source; without throwException an unlicensed caller
			// just gets false.
			bool licensed = LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.AdobeSign);
			if(!licensed && throwException) {
				throw new NotEnoughPermissionException();
			}
			return licensed;
		}

		public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType,
															RepositoryCommandType command,
															SaveContext context,
															ServerRepositoryCommandData commandData,
															CancellationToken cancellation,
															IProgress<RepositoryProgressInfo> progress) {
			var results = ExecuteCommandResults.None;
			RepositoryDataAccess dataAccess = context.GetDataAccess<RepositoryDataAccess>();
			webintegrationsettings dbObject = commandData.GetDataObject<webintegrationsettings>();
			if(dbObject != null) {
				// An ID is allocated when the incoming row needs one, so an add can arrive without
				// a number and still be inserted with a key.
				dbObject.webintsettingsnum = context.AllocateIDIfRequired(RepositoryItemType.WebIntegrationSettings, default, dbObject.webintsettingsnum);
			}

			switch(command) {
				case RepositoryCommandType.AddWebIntegrationSettings:
					// Encryption has to happen before Insert or Update, otherwise the plain secret
					// would be stored; Delete needs no secret and skips this step.
					this.EncryptIdpClientSecret(dbObject, dataAccess.DataSourceName);
					dataAccess.Insert(dbObject);
					break;
				case RepositoryCommandType.UpdateWebIntegrationSettings:
					this.EncryptIdpClientSecret(dbObject, dataAccess.DataSourceName);
					dataAccess.Update(dbObject);
					break;
				case RepositoryCommandType.DeleteWebIntegrationSettings:
					dataAccess.Delete(dbObject);
					break;
			}
			// Every path returns None, and a command outside the three cases does nothing.
			return results;
		}

		private void EncryptIdpClientSecret(webintegrationsettings settings, string dataSourceName) {
			// An empty secret resets all three fields, so no algorithm ID or entropy is left
			// behind for a value that no longer exists.
			if(String.IsNullOrEmpty(settings.clientsecret)) {
				settings.clientsecret = String.Empty;
				settings.secretcryptotype = 0;
				settings.secretinitvectordata = String.Empty;
				return;
			}
			var helper = CryptoHelper.CreateCryptoHelper(dataSourceName, CryptoContext.IdentityProviderClientSecret);
			CryptoProperties cryptoProperties = helper.Encrypt(settings.clientsecret);
			// This check runs before any field is written, so on failure the settings object still
			// holds its unencrypted value.
			if(!cryptoProperties.AlgorithmID.HasValue) {
				ErrorViewerWriter.WriteMessage("null AlgorithmID received from CryptoHelper.Encrypt");
				throw new ApplicationException("Failed to encrypt password for recipient update");
			}
			settings.clientsecret = cryptoProperties.EncryptedValue;
			settings.secretcryptotype = cryptoProperties.AlgorithmID.Value;
			// The entropy from the encryption goes into the init-vector column and, with the
			// algorithm ID, records how the stored value was produced.
			settings.secretinitvectordata = cryptoProperties.Entropy;
		}
	}
}
