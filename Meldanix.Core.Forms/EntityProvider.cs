/*
 * Binds form fields to entity items. RelatedEntityTypeDataSetProvider lists the items of a related
 * entity type as "id: name" strings. UnityFormEntityDataAdaptor loads one entity item, or creates
 * a new one, together with its dependent items, which it keys as "TypeName-index" in a sorted
 * dictionary. It reads and writes values by splitting each field's FieldSourceParameter on '|' to
 * find a column on the main item or on one related item. Commit saves the main item first and then
 * every related item, stamped with the main item's ID. Attachment, signature, repeater,
 * nested-table and keyword members throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Services;
using Meldanix.Core.Forms.Data;
using Meldanix.Entity;
using Meldanix.Workflow;

namespace Meldanix.Core.Forms
{
	public class RelatedEntityTypeDataSetProvider : DatasetValueProvider
	{
		private readonly Session _session;
		private readonly FormField _field;

		/// <summary>
		/// Resolved again on every access from the session's data source; the adaptor below caches
		/// its repository instead.
		/// </summary>
		private TypeRepository Repository
		{
			get { return TypeRepository.GetRepository(_session.DataSourceName); }
		}

		public RelatedEntityTypeDataSetProvider(Session session, FormField field)
		{
			_session = session;
			_field = field;
		}

		/// <summary>
		/// The search term is ignored, so every item of the related type is returned each time.
		/// </summary>
		public override GetDatasetValuesResult GetDatasetValues(string searchTerm)
		{
			return new GetDatasetValuesResult
			{
				Values = GetForeignEntityItem()
			};
		}

		/// <summary>
		/// The parameter is split on '|'. A RelatedEntityIdType field takes segment 1 and any other
		/// type takes segment 2; "Col|42" gives 42. A failed parse leaves typeId at 0.
		/// </summary>
		private static long GetRelatedTypeId(FormField formField)
		{
			string[] strings = ((DataFormField)formField).FieldSourceParameter.Split(new[] { '|' });

			long typeId;
			long.TryParse(formField.DataType == FieldDataType.RelatedEntityIdType ? strings[1] : strings[2], out typeId);

			return typeId;
		}

		/// <summary>
		/// The name column is only queried when the type has a NameField. Without one, every entry
		/// carries the type's own name. An item with ID 7 named "Main" becomes "7: Main".
		/// </summary>
		private IList<string> GetForeignEntityItem()
		{
			List<string> entities = new List<string>();
			long typeId = GetRelatedTypeId(_field);
			EntityType entityType = Repository.GetType(typeId);
			Query query = Repository.CreateQuery(_session, entityType);

			if (entityType.NameField != null)
			{
				query.AddColumn(entityType.NameField.ColumnName);
			}

			Results items = query.Execute();
			foreach (EntityItem item in items)
			{
				long id = item.ID;
				string name = entityType.NameField == null ? entityType.Name : item.GetStringValue(entityType.NameField.ColumnName);
				entities.Add(String.Format("{0}: {1}", id, name));
			}
			return entities;
		}
	}

	/// <summary>
	/// Compares keys of the form "TypeName-n" by type name first and then by the numeric index, so
	/// "Line-2" sorts before "Line-10". A key without '-', or with a non-numeric part after it,
	/// throws. A type name that contains '-' would be split at the wrong place.
	/// </summary>
	internal class RelatedKeyIComparer : IComparer<string>
	{
		public int Compare(string x, string y)
		{
			string[] aKeys = x.Split(new char[] { '-' });
			string[] bKeys = y.Split(new char[] { '-' });
			string a0 = aKeys[0];
			string b0 = bKeys[0];
			int comparison = a0.CompareTo(b0);
			if (comparison != 0)
			{
				return comparison;
			}
			long a1 = long.Parse(aKeys[1]);
			long b1 = long.Parse(bKeys[1]);
			return a1.CompareTo(b1);
		}
	}

	internal class UnityFormEntityDataAdaptor : UnityFormDataAdapter
	{
		private readonly Session _session;
		private readonly UnityForm _unityForm;

		/// <summary>
		/// The main item the form reads and writes; it is either loaded or newly created in the
		/// constructor.
		/// </summary>
		private EntityItem _entityItem;
		private TypeRepository _typeRepository;
		/// <summary>
		/// Holds related items keyed "TypeName-index", in RelatedKeyIComparer order; Commit saves
		/// them in this order.
		/// </summary>
		private SortedDictionary<string, EntityItem> _relatedItems;

		private TypeRepository Repository
		{
			get { return _typeRepository ?? (_typeRepository = TypeRepository.GetRepository(_session.DataSourceName)); }
		}

		private SortedDictionary<string, EntityItem> RelatedItems
		{
			get { return _relatedItems ?? (_relatedItems = new SortedDictionary<string, EntityItem>(new RelatedKeyIComparer())); }
		}

		/// <summary>
		/// An entityItemId of 0 (the default) or less creates a new item; a positive ID loads that
		/// item and its dependent rows.
		/// </summary>
		public UnityFormEntityDataAdaptor(Session session, UnityForm unityForm, long entityItemId = 0)
		{
			_session = session;
			_unityForm = unityForm;

			GetEntityItem(entityItemId);
		}

		private void GetEntityItem(long entityItemId)
		{
			EntityType entityType = Repository.GetType(_unityForm.ObjectTypeID);

			_entityItem = entityItemId > 0 ? Repository.GetItem(_session, entityType, entityItemId) : Repository.CreateItem(_session, entityType, true);

			if (entityItemId > 0)
			{
				foreach (EntityType childType in entityType.DependentTypes)
				{
					bool isProxyPk = childType.PrimaryKey == null;
					Query query = Repository.CreateQuery(_session, childType);
					query.AddColumn("*");
					// Child rows are matched on a column whose name equals the parent type's
					// primary key column, so each dependent type must carry that column.
					query.AddConstraint(entityType.PrimaryKey.ColumnName, entityItemId);
					if (!isProxyPk)
					{
						query.AddSort(childType.PrimaryKey.ColumnName, true);
					}
					// Sorting by the child's primary key keeps the 1-based indexes stable between
					// loads, when that key exists.
					IList<EntityItem> relatedEntities = query.Execute().ToItemList();
					// Key forms related collection by the type of the collection and the index of the item in the collection
					for (int index = 0; index < relatedEntities.Count; index++)
					{
						// Two rows of type "Line" become "Line-1" and "Line-2"; the index matches
						// segment 1 of a related field's source parameter.
						var key = childType.Name + "-" + (index + 1);
						EntityItem relatedEntity = relatedEntities[index];
						if (isProxyPk)
						{
							relatedEntity.ID = -1;
						}
						// Add throws on a duplicate key, so two dependent types with the same Name
						// cannot both be loaded.
						RelatedItems.Add(key, relatedEntity);
					}
				}
			}
		}

		/// <summary>
		/// Links the saved entity item to this form and its revision. Commit calls it only after
		/// Save, for items that had no ID before.
		/// </summary>
		private void OnEntityItemCreated()
		{
			UnityFormDataAccess unityFormDataAccess = new UnityFormDataAccess(_session.DataSourceName);
			unityFormDataAccess.InsertEntityFormInstance(_entityItem.ID, _unityForm.ID, _unityForm.RevisionNum, 1, _entityItem.Type.ID);
		}

		private bool TrySetEntityValue(FormField field, FieldValue value)
		{
			string[] strings = ((DataFormField)field).FieldSourceParameter.Split(new[] { '|' });

			// A blank value falls back to the type default only for RelatedEntityIdType and
			// StringKeyValuePair; other types use an empty string. Splitting on ':' turns "7:
			// Main", the provider's format, into "7" in values[0].
			string[] values = value.IsBlank ? (field.DataType == FieldDataType.RelatedEntityIdType || field.DataType == FieldDataType.StringKeyValuePair ? GetFormFieldDefault(field).ToString() : string.Empty).Split(new[] { ':' }) : ((object)value.Value).ToString().Split(new[] { ':' });

			switch(field.DataType)
			{
				case FieldDataType.RelatedEntityIdType:
					_entityItem.SetValue(strings[0], values[0]);
					return true;
				case FieldDataType.KeyValuePair:
					// KeyValuePair passes the raw value through unsplit.
					return SetRelatedValue(strings, value.Value);
				case FieldDataType.StringKeyValuePair:
					return SetRealtedForeignValue(strings, values);
				default:
					// Here the whole source parameter is the column name, not just its first '|'
					// segment.
					_entityItem.SetValue(((DataFormField)field).FieldSourceParameter, value.Value);
					return true;
			}
		}

		/// <summary>
		/// For "Line.Qty|2" the key is "Line-2" and the column is "Qty". A missing item is created
		/// on the fly.
		/// </summary>
		private bool SetRelatedValue(string[] strings, object value)
		{
			Tuple<string, string> ids = BreakDownFieldAddress(strings[0]);
			string parameter = string.Format("{0}-{1}", ids.Item1, strings[1]);

			EntityItem entityItem = GetRelatedEntityItem(parameter, ids.Item1);
			entityItem.SetValue(ids.Item2, value);

			return true;
		}

		private bool SetRealtedForeignValue(string[] strings, string[] values)
		{
			Tuple<string, string> ids = BreakDownFieldAddress(strings[0]);
			string parameter = string.Format("{0}-{1}", ids.Item1, strings[1]);

			EntityItem entityItem = GetRelatedEntityItem(parameter, ids.Item1);
			entityItem.SetValue(ids.Item2, values[0]);
			return true;
		}

		/// <summary>
		/// Key/value types are read from a related item. All other types are read from the main
		/// item's column in segment 0. The return value reports whether the item held the column,
		/// even when a default is substituted.
		/// </summary>
		private bool TryGetRelatedValue(FormField field, out FieldValue value)
		{
			string[] strings = ((DataFormField)field).FieldSourceParameter.Split(new[] { '|' });
			value = field.CreateValue();
			object val;
			bool valueAssigned;

			switch (field.DataType)
			{
				case FieldDataType.KeyValuePair:
				case FieldDataType.StringKeyValuePair:
					return GetRelatedValue(field, strings, value);
			}

			valueAssigned = _entityItem.TryGetValue(strings[0], out val);

			// GetFormFieldDefault throws InvalidOperationException for types it does not list, so
			// a null value of such a type fails here.
			if (val == null)
			{
				// Assign a default value if field value has not be set
				val = GetFormFieldDefault(field);
			}

			if (value is AlphanumericFieldValue)
			{
				value.SetValue(val.ToString());
			}
			else if (val is int)
			{
				value.SetValue(Convert.ToInt64(val));
			}
			else if (val is decimal)
			{
				// Convert.ToInt64 rounds a decimal to the nearest whole number, halves to even:
				// 2.5 gives 2 and 3.7 gives 4.
				value.SetValue(Convert.ToInt64(val));
			}
			else
			{
				value.SetValue(val);
			}

			return valueAssigned;
		}

		/// <summary>
		/// Only alphanumeric targets and int values are copied. Any other value leaves the freshly
		/// created value untouched, and the method returns true.
		/// </summary>
		private bool GetRelatedValue(FormField field, string[] strings, FieldValue value)
		{
			Tuple<string, string> ids = BreakDownFieldAddress(strings[0]);
			string parameter = string.Format("{0}-{1}", ids.Item1, strings[1]);
			object val;
			bool valueAssigned = GetRelatedEntityItem(parameter, ids.Item1).TryGetValue(ids.Item2, out val);

			if (val == null)
			{
				val = GetFormFieldDefault(field);
			}

			if (value is AlphanumericFieldValue)
			{
				value.SetValue(val.ToString());
				return valueAssigned;
			}
			else if (val is int)
			{
				value.SetValue(Convert.ToInt64(val));
				return valueAssigned;
			}

			return true;
		}

		/// <summary>
		/// Splits on ':' and '.' and drops empty entries, so "Line::Qty" gives ("Line", "Qty").
		/// Extra parts are ignored, and fewer than two parts throw.
		/// </summary>
		private static Tuple<string, string> BreakDownFieldAddress(string fieldAddress)
		{
			string[] ids = fieldAddress.Split(new[] { ':', '.' }, StringSplitOptions.RemoveEmptyEntries);
			return new Tuple<string, string>(ids[0], ids[1]);

		}

		/// <summary>
		/// On a miss, a new item of the named type is created and cached. Setting a value at an
		/// unloaded index therefore adds a row that Commit will save.
		/// </summary>
		private EntityItem GetRelatedEntityItem(string parameter, string typeName)
		{
			EntityItem entityItem;
			if (RelatedItems.TryGetValue(parameter, out entityItem))
			{
				return entityItem;
			}

			EntityType entityType = Repository.GetType(typeName);
			entityItem = Repository.CreateItem(_session, entityType, true);
			RelatedItems[parameter] = entityItem;

			return entityItem;
		}

		private static object GetFormFieldDefault(FormField field)
		{
			switch (field.DataType)
			{
				case FieldDataType.DateType:
					return BelviZaEmptyTime.Value;
				case FieldDataType.RelatedEntityIdType:
				case FieldDataType.DecimalNumberType:
				case FieldDataType.ExternalRelatedEntityIdType:
				case FieldDataType.StringKeyValuePair:
					return 0;
				case FieldDataType.NumberType:
				case FieldDataType.CurrencyType:
					return 0.0;
				case FieldDataType.KeyValuePair:
				case FieldDataType.ForeignEntityType:
					return string.Empty;
				default:
					throw new InvalidOperationException(string.Format("Cannot create default value for data type '{0}'.", field.DataType));
			}
		}

		public override DataSourceIdentifier DataSourceID
		{
			get
			{
				// Reports (0, 0) when no item is held.
				if (null == _entityItem)
				{
					return new EntityItemDataSourceIdentifier(0, 0);
				}
				return new EntityItemDataSourceIdentifier(_entityItem.ID, _entityItem.Type.ID);
			}
		}

		public override bool PromptAfterCreate
		{
			get { return false; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Whether the item is new is decided before Save, from ID &lt;= 0. The batch queues change
		/// events until the using block ends, so they fire after every related item has been saved.
		/// Each related item gets the main item's ID in the column named after the main type's
		/// primary key.
		/// </summary>
		public override void Commit(string instanceID, bool initiateWorkflow)
		{
			bool entityCreated = _entityItem.ID <= 0;

			using (new EntityBatchOperation(_session, 10))
			{
				_entityItem.Save();
				foreach (EntityItem relatedEntity in RelatedItems.Values)
				{
					relatedEntity.SetValue(_entityItem.Type.PrimaryKey.ColumnName, _entityItem.ID);
					relatedEntity.Save();
				}
			}

			if (entityCreated)
			{
				OnEntityItemCreated();
			}
		}

		public override StorageError ValidateAttachmentsExistOnServer(string instanceID, Dictionary<AttachmentFormField, IList<Meldanix.Common.Core.UnityForms.Attachments.AttachedFile>> attachedFilesByField)
		{
			throw new NotSupportedException();
		}

		public override List<string> StoreAttachments(FormInstance instance, string instanceID, Dictionary<AttachmentFormField, IList<Meldanix.Common.Core.UnityForms.Attachments.AttachedFile>> attachedFilesByField)
		{
			throw new NotSupportedException();
		}

		public override List<string> RemoveAttachments(FormInstance instance, Dictionary<AttachmentFormField, IList<Meldanix.Common.Core.UnityForms.Attachments.AttachedFile>> attachedFilesByField)
		{
			throw new NotSupportedException();
		}

		public override bool TryGetAttachments(AttachmentFormField attachmentField, out Meldanix.Common.Core.UnityForms.Attachments.AttachmentCollection value)
		{
			throw new NotSupportedException();
		}

		public override void TryFetchMissingAttachments(Meldanix.Common.Core.UnityForms.Attachments.AttachmentCollection collection)
		{
			throw new NotSupportedException();
		}

		public override bool TryGetSignatureValue(SignatureFormField field, out SignatureFieldValue value)
		{
			throw new NotSupportedException();
		}

		public override bool TryGetRepeaterItems(RepeaterFormField repeater, out long repeaterItemKey, out IEnumerable<RepeaterItem> repeaterItems)
		{
			throw new NotSupportedException();
		}

		public override bool TryGetNestedTableInstance(NestedTableFormField tableField, out NestedTableInstance instance)
		{
			throw new NotSupportedException();
		}

		public override bool TryGetValue(FormField field, out FieldValue value)
		{
			value = field.CreateValue();
			// A field with an empty source parameter succeeds with a blank value. Otherwise a held
			// entity item is required, and value is replaced by the one read.
			return StringUtils.IsNullOrEmpty(((DataFormField)field).FieldSourceParameter) || (_entityItem != null && TryGetRelatedValue(field, out value));
		}

		public override bool TrySetKeywordValue(KeywordValue keywordValue)
		{
			throw new NotSupportedException();
		}

		public override bool TrySetRepeaterValue(RepeaterFormField repeater, long repeaterItemKey, IEnumerable<RepeaterItem> repeaterItems)
		{
			throw new NotSupportedException();
		}
		public override bool TrySetNestedTableInstance(NestedTableFormField nestedTable, NestedTableInstance instance)
		{
			throw new NotSupportedException();
		}

		public override bool TrySetSignatureValue(SignatureFormField field, SignatureFieldValue value)
		{
			throw new NotSupportedException();
		}

		public override bool TrySetValue(FormField field, FieldValue value)
		{
			// A field with an empty source parameter is accepted without being stored.
			return StringUtils.IsNullOrEmpty(((DataFormField)field).FieldSourceParameter) || (_entityItem != null && TrySetEntityValue(field, value));
		}

		public override void AddDocumentToWorkflow()
		{
			//NoOp
		}

		public override void ExecuteWorkflowEvent(WorkflowEventSource eventsource, long eventcategory, Meldanix.Common.Core.Workflow.TryGetWorkflowEventProperties callback)
		{
			//NoOp
		}
	}
}
