/*
 * Moves WorkView data sets between the configuration repository and the database. Serialize loads
 * each data set row along with its external connection info and its ordered value rows, and strips
 * stored password material before export. ExecuteCommand first maps the incoming ids through the
 * save context and then sends Add and Update to AddOrUpdateWVDataSet and Delete to
 * DeleteWVDataSet. On update, the stored password is kept unless the command marks it as changed.
 * Value rows are renumbered from 1, and any stored values that the command omits are deleted.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation;
using Meldanix.Core.Data;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using FenteLor;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
	/// <summary>
	/// Binds this handler to the DataSet item type and the rmdataset table, and names datasetid and
	/// datasetname as its id and name columns.
	/// </summary>
	[RepositoryItem(RepositoryItemTypeGroup.WorkViewConfig, RepositoryItemType.DataSet, typeof(rmdataset), nameof(rmdataset.datasetid), nameof(rmdataset.datasetname))]
	internal class WVDataSetHandler : WVRepositoryItemBase
	{
		public WVDataSetHandler(RepositoryItemAttribute attrib)
			: base(attrib)
		{
		}

		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
		{
			RepositoryItemDataList repositoryItemDataList = new RepositoryItemDataList(ItemType);
			// External connection info for all data sets is loaded once and grouped by dataset id,
			// so the loop below needs no query per data set.
			Dictionary<long, List<rmexternaldatasetinfo>> dictionary = dataAccess.LoadRelatedDataObjects<rmexternaldatasetinfo>(rmexternaldatasetinfo.Columns.DATASETID);
			DynamicQuery dynamicQuery = new DynamicQuery();
			// The query sorts values by dataset and then by sequence, so each dataset's list is
			// meant to arrive in display order.
			dynamicQuery.Add(Select.From<rmdatasetvalue>().End);
			dynamicQuery.Add(Order.AscendingBy.Column(rmdatasetvalue.Columns.DATASETID).End);
			dynamicQuery.Add(Order.AscendingBy.Column(rmdatasetvalue.Columns.SEQUENCEID).End);
			Dictionary<long, List<rmdatasetvalue>> dictionary2 = dataAccess.LoadRelatedDataObjects<rmdatasetvalue>(rmdatasetvalue.Columns.DATASETID, dynamicQuery);
			DynamicQuery dynamicQuery2 = BuildInitialSerializeWhereClause<rmdataset>(context);
			foreach (rmdataset datum in dataAccess.LoadAll2<rmdataset>(dynamicQuery2, dataAccess.DataSourceName))
			{
				try
				{
					ServerRepositoryItemData serverRepositoryItemData = new ServerRepositoryItemData(datum.datasetid);
					serverRepositoryItemData.AddDataObject(datum);
					List<rmdatasetvalue> value;
					// Only SQL, ODBC and web service data sets carry an rmexternaldatasetinfo row,
					// so the other kinds skip this lookup.
					if (FlagUtility.IsFlagSet(datum.flags, ExternalDatasetFlags.SqlDatabase) || FlagUtility.IsFlagSet(datum.flags, ExternalDatasetFlags.ODBCDatabase) || FlagUtility.IsFlagSet(datum.flags, ExternalDatasetFlags.WebService))
					{
						if (dictionary.TryGetValue(datum.datasetid, out List<rmexternaldatasetinfo> value2))
						{
							// Only the first info row for the data set is exported, even if the
							// query returns more than one.
							rmexternaldatasetinfo rmexternaldatasetinfo2 = value2.FirstOrDefault();
							if (rmexternaldatasetinfo2 != null)
							{
								if (!string.IsNullOrEmpty(rmexternaldatasetinfo2.rmextodbcpassword))
								{
									// The export records only whether a password exists, so an
									// importer can tell a blanked password from a data set that
									// never had one.
									serverRepositoryItemData.SetProperty("HasPassword", true);
								}
								// The loaded object itself has its password, encryption type and
								// init vector cleared, so no encrypted material goes into the
								// serialized item.
								rmexternaldatasetinfo2.encryptiontype = 0L;
								rmexternaldatasetinfo2.rmextodbcpassword = string.Empty;
								rmexternaldatasetinfo2.initvectordata = string.Empty;
								serverRepositoryItemData.AddDataObject(rmexternaldatasetinfo2);
							}
						}
					}
					if (dictionary2.TryGetValue(datum.datasetid, out value))
					{
						serverRepositoryItemData.AddDataObjects(value);
					}
					repositoryItemDataList.AddItem(serverRepositoryItemData);
				}
				catch (Exception ex)
				{
					ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + datum.datasetid);
					ConfigurationLog.Write(ex);
					// The error is logged with the failing dataset id and then rethrown, so a
					// single bad data set aborts the whole serialization.
					throw;
				}
			}
			return repositoryItemDataList;
		}

		public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			ExecuteCommandResults result = ExecuteCommandResults.None;
			WVRepositoryDataAccess rp = context.GetDataAccess<WVRepositoryDataAccess>();
			rmdataset dataObject = commandData.GetDataObject<rmdataset>();
			if (dataObject != null)
			{
				// The ids are mapped through the save context before the command is dispatched, so
				// both branches below see the final datasetid and parentid values.
				dataObject.datasetid = context.AllocateIDIfRequired(RepositoryItemType.DataSet, 0L, dataObject.datasetid);
				dataObject.parentid = context.AllocateIDIfRequired(RepositoryItemType.DataSet, 0L, dataObject.parentid);
			}
			// Cancellation is checked only once, before any database writes begin.
			cancellation.ThrowIfCancellationRequested();
			// Commands other than Add, Update and Delete fall through and return None without
			// writing anything.
			switch (command)
			{
				case RepositoryCommandType.Add:
				case RepositoryCommandType.Update:
					result = AddOrUpdateWVDataSet(command, rp, dataObject, context, commandData, progress);
					break;
				case RepositoryCommandType.Delete:
					DeleteWVDataSet(rp, context, commandData);
					break;
			}
			return result;
		}

		/// <summary>
		/// Returns the first lock error found on an attribute of this data set or of its direct
		/// child data sets, where a child is any data set whose parentid equals this id. Deeper
		/// descendants are not checked. With no data set object, validation passes with null.
		/// </summary>
		public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
		{
			WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
			rmdataset dataObject = commandData.GetDataObject<rmdataset>();
			long num = 0L;
			if (dataObject != null)
			{
				num = dataObject.datasetid;
				foreach (rmattribute wVConfigurationObject in dataAccess.GetWVConfigurationObjects<rmattribute>(rmattribute.Columns.DATASETID, num))
				{
					CommandValidationError commandValidationError = ApplicationLockValidation.ValidateAttribute(dataAccess, wVConfigurationObject.attributeid);
					if (commandValidationError != null)
					{
						return commandValidationError;
					}
				}
				foreach (rmdataset wVConfigurationObject2 in dataAccess.GetWVConfigurationObjects<rmdataset>(rmdataset.Columns.PARENTID, num))
				{
					foreach (rmattribute wVConfigurationObject3 in dataAccess.GetWVConfigurationObjects<rmattribute>(rmattribute.Columns.DATASETID, wVConfigurationObject2.datasetid))
					{
						CommandValidationError commandValidationError2 = ApplicationLockValidation.ValidateAttribute(dataAccess, wVConfigurationObject3.attributeid);
						if (commandValidationError2 != null)
						{
							return commandValidationError2;
						}
					}
				}
			}
			return null;
		}

		private void encryptPasswordData(string dataSourceName, rmexternaldatasetinfo infoToUpdate)
		{
			// An empty or null password resets all three fields, so an unencrypted empty value is
			// stored with encryption type 0.
			if (string.IsNullOrEmpty(infoToUpdate.rmextodbcpassword))
			{
				infoToUpdate.rmextodbcpassword = string.Empty;
				infoToUpdate.encryptiontype = 0L;
				infoToUpdate.initvectordata = string.Empty;
				return;
			}
			CryptoProperties cryptoProperties = CryptoHelper.CreateCryptoHelper((CryptoDataAccessProvider)dataSourceName, CryptoContext.DataSetPassword).Encrypt(infoToUpdate.rmextodbcpassword);
			// Without an algorithm id the stored value could not be decrypted later, so the update
			// fails instead of saving the value.
			if (!cryptoProperties.AlgorithmID.HasValue)
			{
				ErrorViewerWriter.WriteMessage("null AlgorithmID received from CryptoHelper.Encrypt", Array.Empty<object>());
				throw new ApplicationException("Failed to encrypt password for recipient update");
			}
			infoToUpdate.rmextodbcpassword = cryptoProperties.EncryptedValue;
			infoToUpdate.encryptiontype = cryptoProperties.AlgorithmID.Value;
			// Encrypt returns its entropy, which is stored in initvectordata next to the encrypted
			// value and the algorithm id.
			infoToUpdate.initvectordata = cryptoProperties.Entropy;
		}

		private void updatePasswordData(RepositoryCommandData commandData, WVRepositoryDataAccess dataAccess, rmexternaldatasetinfo rmExternalDataSet)
		{
			// If the client marks the password as changed, the incoming plain value is encrypted.
			// Otherwise the stored password fields are copied from the database, because Serialize
			// sends them blanked and writing them back would erase the password.
			if (commandData.GetProperty("DataSetPasswordChanged", false))
			{
				encryptPasswordData(dataAccess.DataSourceName, rmExternalDataSet);
				return;
			}
			rmexternaldatasetinfo wVConfigurationObjectByID = dataAccess.GetWVConfigurationObjectByID<rmexternaldatasetinfo>(rmexternaldatasetinfo.Columns.DATASETID, rmExternalDataSet.datasetid);
			// With no stored row (for example on Add), the incoming fields are left exactly as
			// they were sent.
			if (wVConfigurationObjectByID != null)
			{
				rmExternalDataSet.encryptiontype = wVConfigurationObjectByID.encryptiontype;
				rmExternalDataSet.rmextodbcpassword = wVConfigurationObjectByID.rmextodbcpassword;
				rmExternalDataSet.initvectordata = wVConfigurationObjectByID.initvectordata;
			}
		}

		private ExecuteCommandResults AddOrUpdateWVDataSet(RepositoryCommandType command, WVRepositoryDataAccess dataAccess, rmdataset dbObject, SaveContext context, RepositoryCommandData commandData, IProgress<RepositoryProgressInfo> progress)
		{
			ExecuteCommandResults result = ExecuteCommandResults.None;
			if (dbObject != null)
			{
				rmdatasetvalue[] array = commandData.GetDataObjects<rmdatasetvalue>().ToArray();
				// For each listed value id, the stored row and the incoming row with that id are
				// paired and passed to UpdateDataSetValueAttributes. SingleOrDefault throws if the
				// command contains two values with the same id.
				long[] arrProperty = commandData.GetInt64ArrayProperty("DataIDsToUpdateExistingValues");
				for (int i = 0; i < arrProperty.Length; i++)
				{
					long dataId = arrProperty[i];
					rmdatasetvalue rmdatasetvalue2 = dataAccess.GetWVConfigurationObjectByID<rmdatasetvalue>(rmdatasetvalue.Columns.DSVALUEID, dataId);
					rmdatasetvalue rmdatasetvalue3 = array.SingleOrDefault((rmdatasetvalue x) => x.dsvalueid == dataId);
					if (rmdatasetvalue3 != null && rmdatasetvalue2 != null)
					{
						dataAccess.UpdateDataSetValueAttributes(dbObject.datasetname, rmdatasetvalue3, rmdatasetvalue2, progress);
					}
				}
				rmexternaldatasetinfo rmexternaldatasetinfo2 = null;
				if (FlagUtility.IsFlagSet(dbObject.flags, ExternalDatasetFlags.SqlDatabase) || FlagUtility.IsFlagSet(dbObject.flags, ExternalDatasetFlags.ODBCDatabase) || FlagUtility.IsFlagSet(dbObject.flags, ExternalDatasetFlags.WebService))
				{
					rmexternaldatasetinfo2 = commandData.GetDataObject<rmexternaldatasetinfo>();
					// The info row's datasetid is derived from the data set's id through the same
					// allocation, so it follows a newly allocated data set id.
					rmexternaldatasetinfo2.datasetid = context.AllocateIDIfRequired(RepositoryItemType.DataSet, 0L, dbObject.datasetid);
					rmexternaldatasetinfo2.filterid = context.AllocateIDIfRequired(RepositoryItemType.Filter, 0L, rmexternaldatasetinfo2.filterid);
					updatePasswordData(commandData, dataAccess, rmexternaldatasetinfo2);
				}
				// The data set and its info are written before the values loop, which gives each
				// value its datasetid.
				if (command == RepositoryCommandType.Add)
				{
					dataAccess.CreateWVConfigurationObject(dbObject);
					if (rmexternaldatasetinfo2 != null)
					{
						dataAccess.CreateWVConfigurationObject(rmexternaldatasetinfo2);
					}
				}
				else if (command == RepositoryCommandType.Update)
				{
					dataAccess.UpdateWVConfigurationObject(dbObject, null, null);
					if (rmexternaldatasetinfo2 != null)
					{
						dataAccess.UpdateWVConfigurationObject(rmexternaldatasetinfo2, null, null);
					}
				}
				List<long> list = new List<long>();
				bool flag = false;
				for (int j = 0; j < array.Length; j++)
				{
					rmdatasetvalue rmdatasetvalue = array[j];
					rmdatasetvalue.datasetid = dbObject.datasetid;
					// Sequence numbers start at 1 in command order, so three incoming values get
					// 1, 2 and 3.
					rmdatasetvalue.sequenceid = j + 1;
					rmdatasetvalue.parentdsvalueid = context.AllocateIDIfRequired(RepositoryItemType.DataSetValue, 0L, rmdatasetvalue.parentdsvalueid);
					if (command == RepositoryCommandType.Add)
					{
						rmdatasetvalue.dsvalueid = context.AllocateIDIfRequired(RepositoryItemType.DataSetValue, 0L, rmdatasetvalue.dsvalueid);
						dataAccess.CreateWVConfigurationObject(rmdatasetvalue);
					}
					else if (command == RepositoryCommandType.Update)
					{
						// On update, a negative dsvalueid marks a value that does not exist yet.
						// It gets an id allocated and is created. Every other value is updated in
						// place.
						if (rmdatasetvalue.dsvalueid < 0)
						{
							rmdatasetvalue.dsvalueid = context.AllocateIDIfRequired(RepositoryItemType.DataSetValue, 0L, rmdatasetvalue.dsvalueid);
							dataAccess.CreateWVConfigurationObject(rmdatasetvalue);
						}
						else
						{
							dataAccess.UpdateWVConfigurationObject(rmdatasetvalue, null, null);
						}
					}
					// Collects the final ids of all values kept, so stored values that are missing
					// from the command can be found below.
					list.Add(rmdatasetvalue.dsvalueid);
				}
				// Example: stored values 10, 11 and 12, and the command sends 10 and 12. Value 11
				// is returned for deletion and removed, and the flag triggers a renumbering.
				if (command == RepositoryCommandType.Update && list.Count > 0)
				{
					List<long> toBeDeletedIds = dataAccess.GetToBeDeletedIds<rmdatasetvalue>(new Tuple<DatabaseColumn, object>(rmdatasetvalue.Columns.DATASETID, dbObject.datasetid), new Tuple<DatabaseColumn, List<long>>(rmdatasetvalue.Columns.DSVALUEID, list));
					if (toBeDeletedIds.Count > 0)
					{
						dataAccess.DeleteWVConfigurationObjectByIDList<rmdatasetvalue>(rmdatasetvalue.Columns.DSVALUEID, toBeDeletedIds);
						flag = true;
					}
				}
				else if (command == RepositoryCommandType.Update && array.Length == 0)
				{
					dataAccess.DeleteWVConfigurationObjectByIDList<rmdatasetvalue>(rmdatasetvalue.Columns.DATASETID, dbObject.datasetid.AsEnumerable());
				}
				if (flag)
				{
					RefreshDataSetValueSequence(dbObject.datasetid, dataAccess);
				}
			}
			return result;
		}

		private void DeleteWVDataSet(WVRepositoryDataAccess dataAccess, SaveContext context, RepositoryCommandData commandData)
		{
			// The data set id comes from the command's "ID" property (0 if absent), mapped through
			// the save context. Values, the data set row and its external info are then deleted by
			// that id.
			long iD = context.AllocateIDIfRequired(RepositoryItemType.DataSet, 0L, commandData.GetProperty("ID", 0L));
			dataAccess.DeleteWVConfigurationObject<rmdatasetvalue>(rmdatasetvalue.Columns.DATASETID, iD);
			dataAccess.DeleteWVConfigurationObjectByIDList<rmdataset>(rmdataset.Columns.DATASETID, iD.AsEnumerable());
			dataAccess.DeleteWVConfigurationObjectByIDList<rmexternaldatasetinfo>(rmexternaldatasetinfo.Columns.DATASETID, iD.AsEnumerable());
		}

		/// <summary>
		/// Renumbers every stored value of the data set 1..n in the order the lookup returns them,
		/// and writes each row back one at a time.
		/// </summary>
		private void RefreshDataSetValueSequence(long dataSetId, WVRepositoryDataAccess dataAccess)
		{
			IList<rmdatasetvalue> wVConfigurationObjectByIDList = dataAccess.GetWVConfigurationObjectByIDList<rmdatasetvalue>(rmdatasetvalue.Columns.DATASETID, dataSetId);
			for (int i = 0; i < wVConfigurationObjectByIDList.Count; i++)
			{
				rmdatasetvalue rmdatasetvalue2 = wVConfigurationObjectByIDList[i];
				rmdatasetvalue2.sequenceid = i + 1;
				dataAccess.UpdateWVConfigurationObject(rmdatasetvalue2, null, null);
			}
		}
	}
}
