/*
 * Maps keyword data onto a form in both directions. On reads, single fields and repeater rows come
 * from carryover keyword records (when keep keywords is set) and from the document's own records,
 * with field defaults as a last resort. On writes, values keyed by keyword type ID go either
 * straight into single fields or into a working keyword record list. TryAddAEAMIKGListToRepeaters
 * then turns that list into repeater rows, replacing or appending them. So TryAddAEValueToMIKGList
 * must fill the list before TryAddAEAMIKGListToRepeaters runs. The keep/replace flags and the
 * carryover list, fixed at construction, steer every read and write path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms;
using Meldanix.Data.Legacy;

namespace Meldanix.Canvas.Services.BatchScanningIndexing
{
	public class UnityFormKeywordPanelDataAdapter : UnityFormDocumentDataAdapter
	{
		/// <summary>
		/// Never null once the constructor has run, because initialize substitutes an empty list
		/// for a null argument.
		/// </summary>
		private KeywordRecordList _carryoverKeywordRecordList;
		private readonly bool _keepKeywords;
		/// <summary>
		/// With keep keywords set, carryover repeater rows found by tryGetRepeaterItems suppress
		/// the document's rows. Replace mode also makes TryReplaceOrAddKeywordRecordsToRepeater
		/// merge into existing rows instead of appending.
		/// </summary>
		private readonly bool _replaceKeywords;
		/// <summary>
		/// Supplies the data source name used to resolve keyword type IDs in tryGetValue.
		/// </summary>
		private readonly Session _session;
		// The keyword record each repeater row read from the document's records was built from.
		private readonly Dictionary<RepeaterItem, KeywordRecord> MikgRecordByRepeaterItem = new Dictionary<RepeaterItem, KeywordRecord>();

		#region Constructor

		public UnityFormKeywordPanelDataAdapter(Session session, UnityForm unityForm, KeywordRecordList keywordRecords, KeywordRecordList carryoverKeywordRecords, bool keepKeywords, bool replaceKeywords) :
			base(session, unityForm, keywordRecords, true)
		{
			_session = session;
			_keepKeywords = keepKeywords;
			_replaceKeywords = replaceKeywords;
			initialize(carryoverKeywordRecords);
		}

		/// <summary>
		/// Substituting an empty list lets the lookups in tryGetValue and tryGetRepeaterItems run
		/// without null checks.
		/// </summary>
		private void initialize(KeywordRecordList carryoverKeywordRecordList)
		{
			if (carryoverKeywordRecordList != null)
				_carryoverKeywordRecordList = carryoverKeywordRecordList;
			else
				_carryoverKeywordRecordList = new KeywordRecordList();
		}

		#endregion

		#region UnityFormDataAdapterBase Implementation

		/// <summary>
		/// Public entry that discards the matched keyword and keeps only the value and the found
		/// flag.
		/// </summary>
		public override bool TryGetValue(FormField field, out FieldValue value)
		{
			Keyword keyword;
			return tryGetValue(field, out value, out keyword);
		}

		/// <summary>
		/// Resolves a value in priority order: the first non-blank carryover keyword of the field's
		/// type (keep keywords only), then the first non-blank document keyword, then a non-blank
		/// field default. For example, with keep set and carryover keywords blank then "A", "A"
		/// wins and the document is never consulted. On false, value is still a fresh empty value
		/// from CreateValue, never null.
		/// </summary>
		private bool tryGetValue(FormField field, out FieldValue value, out Keyword valueKeyword)
		{
			var result = false;
			value = field.CreateValue();
			valueKeyword = null;

			if (field.FieldSource == FormKeyName.FieldSourceType.KEYWORD)
			{
				// Convert.ToInt64 throws FormatException on a non-numeric parameter and yields 0
				// for a null one.
				var mikgId = Convert.ToInt64(field.FieldSourceParameter);

				var keywordType = KeywordType.FromID(_session.DataSourceName, mikgId);
				if (_keepKeywords)
				{
					foreach (var keyword in _carryoverKeywordRecordList.Keywords.GetKeywordsOfType(keywordType))
					{
						if (keyword.IsBlank) continue;

						result = true;
						value.SetValue(KeywordUtility.GetUnmaskedKeywordRawValue(keyword));
						valueKeyword = keyword;
						break;
					}
				}
				// Document keywords are a fallback only; a carryover hit skips this loop entirely.
				if (!result)
				{
					foreach (var keyword in KeywordRecordList.Keywords.GetKeywordsOfType(keywordType))
					{
						if (keyword.IsBlank) continue;

						result = true;
						value.SetValue(KeywordUtility.GetUnmaskedKeywordRawValue(keyword));
						valueKeyword = keyword;
						break;
					}
				}
			}

			//Iteration scanning: If the keywords are cleared after batch indexing load the form fields values with default values.
			if (!result && field.DefaultValue != null && !field.DefaultValue.IsBlank)
			{
				// valueKeyword stays null here, so callers can tell a default from a
				// keyword-sourced value.
				value = field.DefaultValue;
				result = true;
			}

			return result;
		}

		public override bool TryGetRepeaterItems(RepeaterFormField repeater, out long repeaterItemKey, out IEnumerable<RepeaterItem> repeaterItems)
		{
			return tryGetRepeaterItems(repeater, out repeaterItemKey, out repeaterItems, false);
		}

		/// <summary>
		/// Always returns true and sets key 0. Outcomes for a keyword-sourced repeater: keep plus
		/// replace with carryover rows yields only carryover rows; keep without replace yields
		/// carryover rows followed by document rows; no keep yields only document rows. A
		/// keyword-sourced repeater with an empty parameter throws instead.
		/// </summary>
		private bool tryGetRepeaterItems(RepeaterFormField repeater, out long repeaterItemKey, out IEnumerable<RepeaterItem> repeaterItems, bool saveDataObjects)
		{
			var repeaterItemList = new List<RepeaterItem>();

			if (repeater.FieldSource == FormKeyName.FieldSourceType.KEYWORD)
			{
				repeaterItemKey = 0;

				if (!string.IsNullOrEmpty(repeater.FieldSourceParameter))
				{
					var mikgId = Convert.ToInt64(repeater.FieldSourceParameter);
					var isCarryoverRepeaterFound = false;
					if (_keepKeywords)
					{
						var carryoverMikgRecords = _carryoverKeywordRecordList.GetRecordsForGroup(mikgId);
						isCarryoverRepeaterFound = tryGetRepeaterItemsFromKeywordRecords(repeater, carryoverMikgRecords, ref repeaterItemList);
					}

					if (!isCarryoverRepeaterFound || !_replaceKeywords)
					{
						var mikgRecords = KeywordRecordList.GetRecordsForGroup(mikgId);

						tryGetRepeaterItemsFromKeywordRecords(repeater, mikgRecords, ref repeaterItemList);
					}
				}
				else
				{
					throw new ArgumentException("Failed to determine MIKG group ID.  Please check the configuration of the template.");
				}
			}
			else
			{
				repeaterItemKey = 0;
			}

			repeaterItems = repeaterItemList;
			return true;
		}

		/// <summary>
		/// Builds one row per record and appends it to the caller's list. Each keyword-sourced
		/// field takes the first non-blank keyword of the matching type, else a non-blank default,
		/// else a null Value. Rows are keyed by the record ID string and registered in the
		/// row-to-record map. Returns whether any record was seen.
		/// </summary>
		private bool tryGetRepeaterItemsFromKeywordRecords(RepeaterFormField repeater, KeywordRecordList mikgRecords, ref List<RepeaterItem> repeaterItemList)
		{
			var isKeywordRecordFound = false;
			foreach (KeywordRecord mikgRecord in mikgRecords)
			{
				var repeaterFieldValues = new List<RepeaterFieldValue>();

				foreach (var formField in repeater.Fields)
				{
					var repeaterValue = new RepeaterFieldValue();
					repeaterValue.Field = formField;

					if (formField.FieldSource == FormKeyName.FieldSourceType.KEYWORD)
					{
						Keyword mikgKeyword = null;

						foreach (var keyword in mikgRecord.Keywords)
						{
							// The field's type ID is reparsed for every keyword, so a non-numeric
							// parameter throws here too.
							if (keyword.KeywordType.ID == Convert.ToInt64(formField.FieldSourceParameter) && !keyword.IsBlank)
							{
								mikgKeyword = keyword;
								break;
							}
						}
						if (mikgKeyword != null)
						{
							repeaterValue.Value = formField.CreateValue();
							repeaterValue.Value.SetValue(KeywordUtility.GetUnmaskedKeywordRawValue(mikgKeyword));
						}
						else if (formField.DefaultValue != null && !formField.DefaultValue.IsBlank)
							repeaterValue.Value = formField.DefaultValue;
					}

					repeaterFieldValues.Add(repeaterValue);
				}
				var item = new RepeaterItem(repeater, -1, mikgRecord.ID.ToString(), repeaterFieldValues);
				repeaterItemList.Add(item);

				this.MikgRecordByRepeaterItem[item] = mikgRecord;

				isKeywordRecordFound = true;
			}

			return isKeywordRecordFound;
		}

		#endregion

		#region Control Events

		/// <summary>
		/// Routes the string through the base keyword setter, using the localized-string parser as
		/// the apply step; the result and out keyword are discarded.
		/// </summary>
		public void TrySetValue(long id, string strValue)
		{
			Keyword keyword = null;
			var setValueDelegate = new Func<Keyword, object, bool>(tryApplyLocalizedStringToKeyword);
			TrySetKeywordValue(id, strValue, null, setValueDelegate, out keyword);
		}

		#endregion
		/// <summary>
		/// Replace existing vs carryover keywords in the repeater when Replace Keywords is enabled, otherwise add them.
		/// </summary>
		/// <param name="repeaterKeywordRecords">repeater keyword records</param>
		/// <param name="repeaterFormField">repeater form field</param>
		internal void TryReplaceOrAddKeywordRecordsToRepeater(KeywordRecordList repeaterKeywordRecords, RepeaterFormField repeaterFormField)
		{
			// Without replace mode, every incoming record becomes a new added row. In replace
			// mode, incoming record i is compared with current row i read through the base
			// adapter. If every keyword-sourced field of that row has a keyword of its type in the
			// record, the row's values are overwritten in place and the row is kept; one missing
			// type makes a new row instead. Example: 3 current rows and 2 records give 2 rows,
			// because current rows past the record count are not carried over.
			IEnumerable<RepeaterItem> repeaterItems = new List<RepeaterItem>();
			if (_replaceKeywords)
			{
				//Renewed list of repeater items filled with carryover/existing keywords for both keep and replace keyword scenario;
				var updatedRepeaterItems = new List<RepeaterItem>();
				//Get repeater items filled with carryover/exisitng keywords for replace only or keep and replace keyword scenarios.
				IEnumerable<RepeaterItem> currentRepeaterItems = null;
				long repeaterItemKey = 0;
				base.TryGetRepeaterItems(repeaterFormField, out repeaterItemKey, out currentRepeaterItems);

				for (int index = 0; index < repeaterKeywordRecords.Count; index++)
				{
					// Only replace preprocessed keyword values if the static keyword exists
					// For example, if a keyword record is set already by keep keywords these values are replaced based on static keywords from the template.
					// Or if there is, for instance, a row in "existing lines" which matches a line in the new PO, we replace that set of keywords
					var keywordRecord = repeaterKeywordRecords[index];
					var replaceKeywordRecord = true;
					// Records beyond the current row count keep replaceKeywordRecord true and
					// always become new rows.
					if (currentRepeaterItems.Count() > index)
					{
						foreach (var repeaterFieldValue in currentRepeaterItems.ElementAt(index).Values)
						{
							var keywordField = repeaterFieldValue.Field as FormField;
							if (keywordField != null)
							{
								var keywordRecordContainsKeyword = keywordRecord.Keywords.Find(k => k.KeywordType.ID == Convert.ToInt64(keywordField.FieldSourceParameter));
								if (keywordRecordContainsKeyword != null)
								{
									// Uses the normalized string, unlike the unmasked raw value
									// used when new rows are built.
									repeaterFieldValue.Value.SetValue(keywordRecordContainsKeyword.Value.GetNormalizedString());
									replaceKeywordRecord = false;
								}
								else
								{
									replaceKeywordRecord = true;
									break;
								}
							}
						}
					}

					if (replaceKeywordRecord)
					{
						//lets create repeater items for preprocessed/existing keywords
						var keywordListToReplace = new KeywordRecordList();
						keywordListToReplace.Add(keywordRecord);
						var items = tryAddKeywordRecordsToRepeater(keywordListToReplace, repeaterFormField);
						updatedRepeaterItems.AddRange(items);
					}
					else
					{
						updatedRepeaterItems.Add(currentRepeaterItems.ElementAt(index));
					}
				}
				repeaterItems = updatedRepeaterItems;
			}
			else
			{
				repeaterItems = tryAddKeywordRecordsToRepeater(repeaterKeywordRecords, repeaterFormField);
			}
			// The assembled list is written under key 0, matching the key tryGetRepeaterItems
			// reports.
			TrySetRepeaterValue(repeaterFormField, 0, repeaterItems);

		}

		#region AE Methods

		public bool TryAddAEValueToFormField(bool clearKeywords, XmlFormInput xmlformdataprovider, long id, string value)
		{
			// When Clear Keywords is enabled:
			//   - add any values that weren't configured
			// When keep keywords is enabled:
			//   - if replace keywords is disabled, only add keywords that are not mapped to non-blank
			// When keep keywords is disabled and clear keywords is disabled:
			//   - add any values that weren't configured

			var field = _unityForm.Fields.FirstOrDefault(f => f.FieldSource == FormKeyName.FieldSourceType.KEYWORD && f.FieldSourceParameter.Equals(id.ToString()));
			// Returns true whenever a matching field exists, even when the existing value blocks
			// the write; _keepKeywords is not consulted.
			if (field != null)
			{
				FieldValue tmp;
				xmlformdataprovider.TryGetValue(field, out tmp);

				if (_replaceKeywords || clearKeywords || tmp == null || tmp.Value == null ||
					string.IsNullOrEmpty(tmp.Value.ToString()))
				{
					TrySetValue(id, value);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Puts a value into the first keyword repeater whose record type has keyword type id. It
		/// fills a blank keyword of that type in an existing record of that type, or else creates a
		/// record with every keyword type and sets that one. Example: values for types A then B
		/// fill one record; a second A finds no blank A and starts a new record. Returns whether
		/// any repeater's record type has that keyword type.
		/// </summary>
		public bool TryAddAEValueToMIKGList(DocumentType docType, long id, string value, ref KeywordRecordList aeMIKGList)
		{
			var fieldUsed = false;

			// Mapped unity form AE data
			foreach (var repeaterField in _unityForm.Repeaters)
			{
				if (repeaterField.FieldSource == FormKeyName.FieldSourceType.KEYWORD)
				{
					var recordType = docType.KeywordRecordTypes.Find(Convert.ToInt64(repeaterField.FieldSourceParameter));

					if (recordType != null)
					{
						var mikgType = recordType.KeywordTypes.FirstOrDefault<KeywordType>(k => k.ID == id);
						if (mikgType != null)
						{
							fieldUsed = true;

							// find or create a record for this type and set the field data
							bool keyWordfound = false;
							foreach (var keywordRecord in aeMIKGList.Where<KeywordRecord>(k => k.KeywordRecordType == recordType))
							{
								var kwd = keywordRecord.Keywords.Find(k => k.KeywordType.ID == id && k.IsBlank);
								if (kwd != null)
								{
									keyWordfound = true;
									trySetValueToKeyword(kwd, value);
									break;
								}
							}
							if (keyWordfound)
							{
								// Stops at the first matching repeater, so a value lands in at
								// most one record.
								break;
							}
							var mikg = recordType.CreateKeywordRecord(Session);
							if (mikg != null)
							{
								foreach (var keywordType in recordType.KeywordTypes)
								{
									var keyword = KeywordType.CreateKeyword(Session, keywordType);
									if (keywordType == mikgType)
									{
										trySetValueToKeyword(keyword, value);
									}
									mikg.SetKeyword(keyword);
								}
							}

							aeMIKGList.Add(mikg);
							break;
						}
					}
				}
			}

			return fieldUsed;
		}

		/// <summary>
		/// Any exception from SetNormalizedString is swallowed, leaving the keyword as it was.
		/// </summary>
		private void trySetValueToKeyword(Keyword keyword, string value)
		{
			try
			{
				keyword.SetNormalizedString(value);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Each keyword-sourced repeater receives only the records of its own group ID.
		/// </summary>
		public void TryAddAEAMIKGListToRepeaters(KeywordRecordList aeMIKGList)
		{
			// Mapped unity form AE data
			foreach (RepeaterFormField repeaterFormField in _unityForm.Repeaters)
			{
				if (repeaterFormField.FieldSource == FormKeyName.FieldSourceType.KEYWORD)
				{
					var kwdRecordsForRepeater = aeMIKGList.GetRecordsForGroup(Convert.ToInt64(repeaterFormField.FieldSourceParameter));
					TryReplaceOrAddKeywordRecordsToRepeater(kwdRecordsForRepeater, repeaterFormField);
				}
			}


		}

		private IEnumerable<RepeaterItem> tryAddKeywordRecordsToRepeater(KeywordRecordList recordsForRepeater, RepeaterFormField repeaterFormField)
		{
			IEnumerable<RepeaterItem> repeaterItems;
			tryAddRepeaterItems(repeaterFormField, recordsForRepeater, out repeaterItems);
			return repeaterItems;
		}
		/// <summary>
		/// Builds rows as in tryGetRepeaterItemsFromKeywordRecords, but they are created as added
		/// items and are not registered in the row-to-record map.
		/// </summary>
		private bool tryAddRepeaterItems(RepeaterFormField repeaterFormField, KeywordRecordList mikgs, out IEnumerable<RepeaterItem> repeaterItems)
		{
			var repeaterItemList = new List<RepeaterItem>();
			var isKeywordRecordFound = false;
			foreach (KeywordRecord mikg in mikgs)
			{
				var repeaterFieldValues = new List<RepeaterFieldValue>();

				foreach (var formField in repeaterFormField.Fields)
				{
					var repeaterValue = new RepeaterFieldValue();
					repeaterValue.Field = formField;

					if (formField.FieldSource == FormKeyName.FieldSourceType.KEYWORD)
					{
						Keyword mikgKeyword = null;

						foreach (var keyword in mikg.Keywords)
						{
							if (keyword.KeywordType.ID == Convert.ToInt64(formField.FieldSourceParameter) && !keyword.IsBlank)
							{
								mikgKeyword = keyword;
								break;
							}
						}
						if (mikgKeyword != null)
						{
							repeaterValue.Value = formField.CreateValue();
							repeaterValue.Value.SetValue(KeywordUtility.GetUnmaskedKeywordRawValue(mikgKeyword));
						}
						else if (formField.DefaultValue != null && !formField.DefaultValue.IsBlank)
							repeaterValue.Value = formField.DefaultValue;
					}

					repeaterFieldValues.Add(repeaterValue);
				}
				var item = RepeaterItem.CreateAddedItem(repeaterFormField, -1, repeaterFieldValues);
				repeaterItemList.Add(item);
				isKeywordRecordFound = true;
			}
			repeaterItems = repeaterItemList;
			return isKeywordRecordFound;
		}

		/// <summary>
		/// Matches the Func signature that TrySetValue hands to the base setter.
		/// </summary>
		private bool tryApplyLocalizedStringToKeyword(Keyword keyword, object value)
		{
			return KeywordDataAdapterBase.TryApplyLocalizedStringToKeyword(keyword, value);
		}

		#endregion
	}
}
