/*
 * Reads and writes integration records, the per-form definitions attached to each integration, and
 * the field keys stored under each definition. Every call runs a prebuilt static query through a
 * fresh data operation. The read methods turn joined rows into grouped objects by starting a new
 * group whenever the grouping number changes from the previous row. Writes enter through
 * UpdateIntegrationSettings, which sends each change to an add, modify or remove helper by its
 * state and queues change-tracking items on the given change event. UpdateIntegratedFormFields
 * rewrites field lists inside one transaction scope.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.UnityForms;
using Meldanix.Common.Forms;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Forms.Data
{
	public class IntegrationDataAccess : DataAccessBase
	{
		public IntegrationDataAccess(string dataSourceName)
			: base(dataSourceName)
		{
		}

		/// <summary>
		/// Builds one IntegrationData per integration from rows joining integrations to their
		/// definitions and forms. The join is inner, so an integration with no definitions is not
		/// returned. Rows arrive ordered by integration number, so all rows for one integration are
		/// adjacent, which the grouping below depends on.
		/// </summary>
		public IEnumerable<IntegrationData> GetIntegrations()
		{
			List<IntegrationData> integrations = new List<IntegrationData>();
			IEnumerable<AggregateDataObject> query = GetAllIntegrationsWithTemplates.ExecuteList(NewDataOperation());

			// Starts at -1 so the first row never matches and always opens a new integration.
			long integrationID = -1;
			foreach (AggregateDataObject dao in query)
			{
				ufintegrationdefinition ufIntegratedDef = dao.GetDataObject<ufintegrationdefinition>();
				ufintegration ufIntegration = dao.GetDataObject<ufintegration>();
				ufform ufIntegratedForm = dao.GetDataObject<ufform>();
				IntegrationTemplateData ufIntegratedTemplate = null;
				// A definition becomes a template entry only when its form is Active. Otherwise
				// the template stays null, which marks the integration as containing deleted
				// templates. Example: integration 5 with one active and one inactive form gets one
				// template and ContainsDeletedTemplates true.
				if (ufIntegratedForm.formstatus == (long)FormStatus.Active)
				{
					ufIntegratedTemplate = new IntegrationTemplateData()
					{
						ID = ufIntegratedDef.ufintdefnum,
						FormId = ufIntegratedDef.ufformnum
					};

					// Handles edge case where template was modified but had an unsupported datasource type.
					if (!DataSourceTypeTraits.SupportsIntegrations((DataSourceType)ufIntegratedForm.dstype, default(FormType)))
					{
						// FormName is set only in this branch; templates on supported data sources
						// keep it unset.
						ufIntegratedTemplate.FormName = ufIntegratedForm.formname;
					}
				}

				// A changed number starts a new integration; an equal number appends to
				// integrations.Last(), which is the right entry only because of the query
				// ordering.
				if (integrationID != ufIntegration.ufintegrationnum)
				{
					List<IntegrationTemplateData> templates = new List<IntegrationTemplateData>();
					if (ufIntegratedTemplate != null)
					{
						templates.Add(ufIntegratedTemplate);
					}

					// The flag starts true when the first row had no active template. Later rows
					// can set it to true but never clear it.
					integrations.Add(
						new IntegrationData
						{
							ID = ufIntegration.ufintegrationnum,
							Name = ufIntegration.ufintegrationname,
							Token = ufIntegration.ufintegrationtoken,
							Flags = ufIntegration.flags,
							IntegratedTemplateLineItems = templates,
							ContainsDeletedTemplates = ufIntegratedTemplate == null ? true : false
						}
					);
				}
				else
				{
					IntegrationData integration = integrations.Last();
					if (ufIntegratedTemplate != null)
					{
						integration.IntegratedTemplateLineItems.Add(ufIntegratedTemplate);
					}
					else
					{
						integration.ContainsDeletedTemplates = true;
					}
				}

				integrationID = ufIntegration.ufintegrationnum;
			}
			return integrations;
		}

		/// <summary>
		/// Returns the stored field keys for one definition number in query order, or an empty list
		/// when there are none.
		/// </summary>
		public List<string> GetIntegratedFields(long integrationDefNum)
		{
			List<string> keys = new List<string>();
			foreach (ufintegrationfield field in GetIntegratedFormFields.ExecuteList<ufintegrationfield>(NewDataOperation(), new object[] {
				integrationDefNum
			}))
			{
				keys.Add(field.uffieldkey);
			}
			return keys;
		}

		/// <summary>
		/// Merges joined definition and field rows into one info per definition, adding keys while
		/// consecutive rows share a definition number. The join is inner, so a definition with no
		/// field rows is not returned.
		/// </summary>
		public IEnumerable<IntegratedTemplateInfo> GetIntegrationDefinitionAndFieldsByFormId(long formnum)
		{
			List<IntegratedTemplateInfo> integratedTemplateData = new List<IntegratedTemplateInfo>();

			IEnumerable<AggregateDataObject> query = GetIntegrationDefinitionAndFieldsByFormIDQuery.ExecuteList(
				NewDataOperation(), formnum);
			// Null never equals a real definition number, so the first row always opens a new
			// entry.
			long? lastIntegrationDefNum = null;
			foreach (AggregateDataObject dao in query)
			{
				var ufDefinition = dao.GetDataObject<ufintegrationdefinition>() ;
				ufintegrationfield ufField = dao.GetDataObject<ufintegrationfield>();
				if (lastIntegrationDefNum != ufDefinition.ufintdefnum)
				{
					// The collection initializer calls Add on the IntegratedFieldKeys collection
					// that IntegratedTemplateInfo already holds, seeding it with this row's key.
					integratedTemplateData.Add(
						new IntegratedTemplateInfo
						{
							IntegrationDefinitionID = ufDefinition.ufintdefnum,
							IntegrationNum = ufDefinition.ufintegrationnum,
							IntegratedFieldKeys = { ufField.uffieldkey }
						});

					lastIntegrationDefNum = ufDefinition.ufintdefnum;
				}
				else
				{
					integratedTemplateData.Last().IntegratedFieldKeys.Add(ufField.uffieldkey);
				}
			}

			// Runs only when at least one definition was found. It loads every referenced
			// integration in one IN query to fill in the names.
			if (integratedTemplateData.HasItems())
			{
				IEnumerable<long> integrationIds = integratedTemplateData.Select(
					i => i.IntegrationNum);
				foreach (ufintegration integration in GetIntegrationsByIDs.ExecuteList<ufintegration>(
					NewDataOperation(), new InClauseList(integrationIds)))
				{
					// Each loaded integration sets its name on the first info entry with that
					// integration number.
					integratedTemplateData.Find(
						i => i.IntegrationNum == integration.ufintegrationnum
					).IntegrationName = integration.ufintegrationname;
				}
			}

			return integratedTemplateData;
		}

		/// <summary>
		/// allFieldKeys is the set to exclude, matched with ControlBase.IDComparer. The method
		/// reads the form's latest revision and keeps each field not excluded that passes
		/// IsValidIntegrationField. Example: exclude {"A"}, revision fields A and B as data fields
		/// and C as a table field, so the result is ["B"].
		/// </summary>
		public List<string> GetNonIntegratedFields(List<string> allFieldKeys, long formnum)
		{
			HashSet<string> integratedKeys = new HashSet<string>(allFieldKeys, ControlBase.IDComparer);
			UnityFormDataAccess dataAccess = new UnityFormDataAccess(DataSourceName);
			List<string> keys = new List<string>();

			FormTemplateData formData = dataAccess.GetLatestFormRevision(formnum);
			IEnumerable<AggregateDataObject> query = dataAccess.GetFormFieldsByFormIDandFormRev(
				formnum, formData.FormRevision.formrevnum);
			foreach (AggregateDataObject dao in query)
			{
				uffield field = dao.GetDataObject<uffield>();
				if (!integratedKeys.Contains(field.uffieldkey) && IsValidIntegrationField(field))
				{
					keys.Add(field.uffieldkey);
				}
			}
			return keys;
		}

		/// <summary>
		/// Accepts only top-level fields with an empty parent key, of Data field type, whose data
		/// type is neither Table nor IntList and whose source is not the Workflow anchor.
		/// </summary>
		private bool IsValidIntegrationField(uffield ufField)
		{
			return ufField.fielddatatype != (long)DataType.Table
					 && ufField.fielddatatype != (long)DataType.IntList
					 && ufField.fieldtype == (long)FormsFieldType.Data
					 && ufField.ufparentkey.IsNullOrEmpty()
					 && ufField.fieldsource != (long)CalculatedExpressionAnchor.Workflow;
		}

		/// <summary>
		/// Applies the changes in list order. Added changes queue their tracking item inside
		/// AddIntegration because the new number exists only after the insert. Modified and deleted
		/// changes queue theirs after the helper returns, using change.ID. This method opens no
		/// transaction scope itself, so changes before an unrecognized state have already run when
		/// the exception is thrown.
		/// </summary>
		public void UpdateIntegrationSettings(List<IntegrationChange> integrationChanges, ChangeEvent changeSet)
		{
			foreach (IntegrationChange change in integrationChanges)
			{
				if (change.State == IntegrationObjectState.Added)
				{
					AddIntegration(change, changeSet);
				}
				else if (change.State == IntegrationObjectState.Modified)
				{
					ModifyIntegration(change);
					changeSet.QueueChangeForTracking(new ChangeEventItem(
						ChangeType.Modify,
						change.Name,
						ufintegration.TableName,
						change.ID,
						MigrationItemType.Integrations
					));
				}
				else if (change.State == IntegrationObjectState.Deleted)
				{
					RemoveIntegration(change);
					changeSet.QueueChangeForTracking(new ChangeEventItem(
						ChangeType.Delete,
						change.Name,
						ufintegration.TableName,
						change.ID,
						MigrationItemType.Integrations
					));
				}
				else
				{
					throw new Exception("Could not recognize IntegrationObjectState value of IntegrationChange object");
				}
			}
		}

		/// <summary>
		/// For each info, deletes every stored field row for its definition and collects
		/// replacement rows. A single bulk insert follows, and the scope is committed only after
		/// that insert. An info with no keys leaves its definition with no fields.
		/// </summary>
		public void UpdateIntegratedFormFields(IEnumerable<IntegratedTemplateInfo> integratedTemplateInfo)
		{
			using (TransactionScope scope = ObtainTransactionScope())
			{
				List<ufintegrationfield> fieldsToInsert = new List<ufintegrationfield>();

				foreach (var info in integratedTemplateInfo)
				{
					DeleteIntegratedFormFieldsByDefinitionIDQuery.Execute(NewDataOperation(), info.IntegrationDefinitionID);

					foreach (string key in info.IntegratedFieldKeys)
					{
						fieldsToInsert.Add(new ufintegrationfield
						{
							uffieldkey = key,
							ufintdefnum = info.IntegrationDefinitionID
						});
					}
				}

				NewDataOperation().Insert(fieldsToInsert);

				scope.Commit();
			}
		}

		/// <summary>
		/// Looks up data source types for all dirty template forms, then inserts the integration
		/// with number 0. The tracking item and the templates read ufintegrationnum from the same
		/// object after Insert, so they use whatever number Insert leaves there.
		/// </summary>
		private void AddIntegration(IntegrationChange integrationChange, ChangeEvent changeSet)
		{
			UnityFormDataAccess dataAccess = new UnityFormDataAccess(DataSourceName);
			var dsTypeMappedToFormId = dataAccess.GetFormIDsAndDataSourceTypes(
					integrationChange.DirtyTemplateItems.Select(temp => temp.FormID));

			ufintegration newUFIntegration = new ufintegration()
			{
				ufintegrationnum = 0,
				ufintegrationname = integrationChange.Name,
				ufintegrationtoken = integrationChange.Token,
			};
			NewDataOperation().Insert(newUFIntegration);
			changeSet.QueueChangeForTracking(new ChangeEventItem(
				ChangeType.Add,
				integrationChange.Name,
				ufintegration.TableName,
				newUFIntegration.ufintegrationnum,
				MigrationItemType.Integrations
			));

			foreach (IntegrationTemplateChange templateChange in integrationChange.DirtyTemplateItems)
			{
				// Templates whose form's data source type does not support integrations are
				// skipped without error.
				if (DataSourceTypeTraits.SupportsIntegrations((DataSourceType)dsTypeMappedToFormId[templateChange.FormID].dstype, default(FormType)))
				{
					AddIntegrationTemplateAndFields(templateChange, newUFIntegration.ufintegrationnum);
				}
			}
		}

		/// <summary>
		/// Deletes the integration row first, then its definitions and field rows.
		/// </summary>
		private void RemoveIntegration(IntegrationChange integrationChange)
		{
			DeleteIntegrationByIDQuery.Execute(NewDataOperation(), integrationChange.ID);
			RemoveAllIntegrationTemplates(integrationChange);
		}

		/// <summary>
		/// Updates the name and token, deletes the definitions of modified and deleted templates,
		/// then inserts modified and added templates again with their keys. A modified template
		/// therefore gets a fresh definition row. Example: T1 Modified, T2 Deleted, T3 Added on
		/// supported sources, so T1 and T2 are deleted and T1 and T3 are inserted.
		/// </summary>
		private void ModifyIntegration(IntegrationChange integrationChange)
		{
			UnityFormDataAccess dataAccess = new UnityFormDataAccess(DataSourceName);
			var dsTypeMappedToFormId = dataAccess.GetFormIDsAndDataSourceTypes(
					integrationChange.DirtyTemplateItems.Select(temp => temp.FormID));

			UpdateIntegrationNameAndTokenQuery.Execute(
				NewDataOperation(), integrationChange.Name, integrationChange.Token, integrationChange.ID
			);
			RemoveModifiedIntegrationTemplates(integrationChange);

			foreach (IntegrationTemplateChange templateChange in integrationChange.DirtyTemplateItems)
			{
				if (DataSourceTypeTraits.SupportsIntegrations((DataSourceType)dsTypeMappedToFormId[templateChange.FormID].dstype, default(FormType)))
				{
					if (templateChange.State == IntegrationObjectState.Modified ||
						templateChange.State == IntegrationObjectState.Added)
					{
						AddIntegrationTemplateAndFields(templateChange, integrationChange.ID);
					}
				}
				else
				{
					// On an unsupported data source, the template's definition and fields are
					// deleted whatever its state.
					DeleteIntegratedTemplate(templateChange);
				}
			}
		}

		/// <summary>
		/// Only Modified and Deleted templates have stored rows to remove; Added ones do not exist
		/// yet.
		/// </summary>
		private void RemoveModifiedIntegrationTemplates(IntegrationChange integrationChange)
		{
			foreach (IntegrationTemplateChange templateChange in integrationChange.DirtyTemplateItems)
			{
				if (templateChange.State == IntegrationObjectState.Modified ||
				    templateChange.State == IntegrationObjectState.Deleted)
				{
					DeleteIntegratedTemplate(templateChange);
				}
			}
		}

		/// <summary>
		/// Both deletes key on the same definition number, removing the definition row and then its
		/// field rows.
		/// </summary>
		private void DeleteIntegratedTemplate(IntegrationTemplateChange templateChange)
		{
			DeleteIntegratedTemplateByDefinitionIDQuery.Execute(NewDataOperation(), templateChange.ID);
			DeleteIntegratedFormFieldsByDefinitionIDQuery.Execute(NewDataOperation(), templateChange.ID);
		}

		/// <summary>
		/// Removes all definitions for the integration in one statement. Field rows are then
		/// deleted per dirty template, skipping Added ones, which have no stored definition number.
		/// </summary>
		private void RemoveAllIntegrationTemplates(IntegrationChange integrationChange)
		{
			DeleteIntegratedTemplatesByIntegrationIDQuery.Execute(NewDataOperation(), integrationChange.ID);
			foreach (IntegrationTemplateChange templateChange in integrationChange.DirtyTemplateItems)
			{
				if (templateChange.State != IntegrationObjectState.Added)
				{
					DeleteIntegratedFormFieldsByDefinitionIDQuery.Execute(NewDataOperation(), templateChange.ID);
				}
			}
		}

		/// <summary>
		/// Inserts the definition with number 0, then one field row per key. Each field row takes
		/// ufintdefnum from the definition object after its Insert.
		/// </summary>
		private void AddIntegrationTemplateAndFields(IntegrationTemplateChange templateChange, long integrationId)
		{
			ufintegrationdefinition ufIntegratedTemplate = new ufintegrationdefinition()
			{
				ufintdefnum = 0,
				ufintegrationnum = integrationId,
				ufformnum = templateChange.FormID,
			};

			NewDataOperation().Insert(ufIntegratedTemplate);

			foreach (string fieldkey in templateChange.IntegratedFormFieldKeys)
			{
				ufintegrationfield formField = new ufintegrationfield()
				{
					ufintdefnum = ufIntegratedTemplate.ufintdefnum,
					uffieldkey = fieldkey
				};
				NewDataOperation().Insert(formField);
			}
		}

		/// <summary>
		/// Zero is rejected up front. When no integration row matches, the method returns an empty
		/// string.
		/// </summary>
		public string GetTokenForIntegration(long integrationID)
		{
			if(integrationID == 0)
			{
				throw new ArgumentException("Zero is an invalid value for Integration ID");
			}

			string token = string.Empty;

			DataOperation op = NewDataOperation();
			ufintegration ufIntegration = GetIntegrationByIDQuery.Execute<ufintegration>(op, integrationID);

			if(ufIntegration != null)
			{
				token = ufIntegration.ufintegrationtoken;
			}

			return token;
		}

		/// <summary>
		/// Returns the field keys under the definitions that match both the integration number and
		/// the form number. Duplicates collapse under ControlBase.IDComparer.
		/// </summary>
		public HashSet<string> GetIntegrationFieldsForTemplateAndIntegration(long integrationID, long templateID)
		{
			HashSet<string> integrationFields = new HashSet<string>(ControlBase.IDComparer);

			var integrationResult = GetIntegrationFieldsForTemplateAndIntegrationQuery.ExecuteList(NewDataOperation(),
				new object[] { integrationID, templateID });

			foreach (AggregateDataObject dao in integrationResult)
			{
				ufintegrationfield integratedField = dao.GetDataObject<ufintegrationfield>();
				integrationFields.Add(integratedField.uffieldkey);
			}

			return integrationFields;
		}

		/// <summary>
		/// Each Value placeholder in these static queries is filled in order by the arguments
		/// passed to Execute or ExecuteList.
		/// </summary>
		private static readonly IQuery GetIntegrationsByIDs = Select.From<ufintegration>()
			.Where.Column(ufintegration.Columns.UFINTEGRATIONNUM).In.Values
			.EndQuery;

		/// <summary>
		/// The ascending order on integration number is what lets GetIntegrations group consecutive
		/// rows.
		/// </summary>
		private static readonly IQuery GetAllIntegrationsWithTemplates = Select.Columns(
				ufintegration.Columns.UFINTEGRATIONNUM,
				ufintegration.Columns.UFINTEGRATIONNAME,
				ufintegration.Columns.UFINTEGRATIONTOKEN,
				ufintegration.Columns.FLAGS,
				ufintegrationdefinition.Columns.All,
				ufform.Columns.All)
			.From<ufintegration>()
			.InnerJoin<ufintegrationdefinition>().On
				.Column(ufintegration.Columns.UFINTEGRATIONNUM).Equals.Column(ufintegrationdefinition.Columns.UFINTEGRATIONNUM)
			.InnerJoin<ufform>().On
				.Column(ufintegrationdefinition.Columns.UFFORMNUM).Equals.Column(ufform.Columns.UFFORMNUM)
			.OrderAscendingBy.Column(ufintegration.Columns.UFINTEGRATIONNUM)
			.EndQuery;

		private static readonly IQuery GetIntegratedFormFields = Select.From<ufintegrationfield>()
			.Where.Column(ufintegrationfield.Columns.UFINTDEFNUM).Equals.Value
			.EndQuery;

		private static readonly IQuery GetIntegrationDefinitionAndFieldsByFormIDQuery = Select.Columns(
				ufintegrationdefinition.Columns.All,
				ufintegrationfield.Columns.All)
			.From<ufintegrationdefinition>()
			.InnerJoin<ufintegrationfield>().On
				.Column(ufintegrationdefinition.Columns.UFINTDEFNUM).Equals.Column(ufintegrationfield.Columns.UFINTDEFNUM)
			.Where.Column(ufintegrationdefinition.Columns.UFFORMNUM).Equals.Value
			.EndQuery;

		private static readonly IModifierQuery<ufintegration> DeleteIntegrationByIDQuery = Meldanix.Data.Delete<ufintegration>
			.Where.Column(ufintegration.Columns.UFINTEGRATIONNUM).Equals.Value
			.EndQuery;

		private static readonly IModifierQuery<ufintegrationdefinition> DeleteIntegratedTemplatesByIntegrationIDQuery = Meldanix.Data.Delete<ufintegrationdefinition>
			.Where.Column(ufintegration.Columns.UFINTEGRATIONNUM).Equals.Value
			.EndQuery;

		private static readonly IModifierQuery<ufintegrationdefinition> DeleteIntegratedTemplateByDefinitionIDQuery = Meldanix.Data.Delete<ufintegrationdefinition>
			.Where.Column(ufintegrationdefinition.Columns.UFINTDEFNUM).Equals.Value
			.EndQuery;

		private static readonly IModifierQuery<ufintegrationfield> DeleteIntegratedFormFieldsByDefinitionIDQuery = Meldanix.Data.Delete<ufintegrationfield>
			.Where.Column(ufintegrationfield.Columns.UFINTDEFNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Takes three arguments in order: name, token, then integration number, matching
		/// ModifyIntegration's call.
		/// </summary>
		private static readonly IModifierQuery<ufintegration> UpdateIntegrationNameAndTokenQuery = Meldanix.Data.Update<ufintegration>
			.Set.Column(ufintegration.Columns.UFINTEGRATIONNAME).Equals.Value
			.Column(ufintegration.Columns.UFINTEGRATIONTOKEN).Equals.Value
			.Where.Column(ufintegration.Columns.UFINTEGRATIONNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Selects only the token column, so the other fields of the returned ufintegration are not
		/// loaded from the row.
		/// </summary>
		private static readonly IQuery GetIntegrationByIDQuery = Select.Columns(ufintegration.Columns.UFINTEGRATIONTOKEN)
			.From<ufintegration>()
			.Where.Column(ufintegration.Columns.UFINTEGRATIONNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Takes the integration number first and the form number second, matching the argument
		/// array in GetIntegrationFieldsForTemplateAndIntegration.
		/// </summary>
		private static readonly IQuery GetIntegrationFieldsForTemplateAndIntegrationQuery = Select.From<ufintegrationfield>()
			.InnerJoin<ufintegrationdefinition>().On
				.Column(ufintegrationdefinition.Columns.UFINTDEFNUM).Equals.Column(ufintegrationfield.Columns.UFINTDEFNUM)
			.Where.Column(ufintegrationdefinition.Columns.UFINTEGRATIONNUM).Equals.Value
			.And.Column(ufintegrationdefinition.Columns.UFFORMNUM).Equals.Value
			.EndQuery;
	}
}
