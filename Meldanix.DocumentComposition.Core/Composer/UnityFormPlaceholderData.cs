/*
 * Fills placeholders from the Unity Form attached to a document, identified by the document ID and
 * form field ID given at construction. When PlaceholderCache.UnityFormValues is empty, getValue
 * loads every field value of the form instance into that shared cache. In the same pass it records
 * in PlaceholderCache.UnityFormFieldsUserVisibility whether each field is visible to the session
 * user. Later placeholders read from these shared maps, and IsUserAccessibleField reflects real
 * visibility only after such a load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms;
using Meldanix.DocumentComposition.Core.Data;
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Shared.Composer;
using Meldanix.Logging;
using Meldanix.Localization;
using Meldanix.Services;
using IUnityFormPlaceholderData = Meldanix.DocumentComposition.Composer.IUnityFormPlaceholderData;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.DocumentComposition.Core.Composer {
	/// <summary>
	/// Composes Unity Form placeholders for the DocComp-Unity Form
	/// integration.
	/// </summary>
	internal class UnityFormPlaceholderData : PlaceholderData, IUnityFormPlaceholderData {
		private const string LoggingProfile = "Document Composition";

		private readonly long _docID;
		private readonly string _fieldName;

		public UnityFormPlaceholderData(ISession session, long docID, string fieldName) {
			Session = session;
			_docID = docID;
			_fieldName = fieldName;
		}

		public override PlaceholderContents PlaceholderContents {
			get {
				return PlaceholderContents.UnityForms;
			}
		}
		public bool IsUserAccessibleField {
			get {
				var isUserAccessibleField = true; //default to true so non-Unity form user props still work
				try {
					// A document ID of 0 means there is no form source, and the field is then
					// treated as accessible.
					if (_docID == 0) {
						Logger.ILogger.LogWithProfile(LogLevel.Warning, LoggingProfile, "No Unity Forms Source exists");
					} else {
						// FirstOrDefault gives a default pair with a null key when the field is
						// absent, so the comparison below leaves unknown fields accessible.
						var visibleInfo = PlaceholderCache.UnityFormFieldsUserVisibility.FirstOrDefault(pair => pair.Key.Equals(_fieldName));
						if (PlaceholderCache.UnityFormFieldsUserVisibility.Count > 0 &&
						    !EqualityComparer<KeyValuePair<string, bool>>.Default.Equals(visibleInfo, default(KeyValuePair<string, bool>))) {
							isUserAccessibleField = visibleInfo.Value;
						}
					}
				} catch (InvalidOperationException ex) {
					// An InvalidOperationException is logged as a warning, and the field stays
					// accessible.
					Logger.ILogger.LogWithProfile(LogLevel.Warning, LoggingProfile, ex, null);
				}
				return isUserAccessibleField;
			}
		}

		protected override object getValue() {
			var placeholderValue = string.Empty;
			try {
				// Loading happens only while the shared value map is empty, so a form that yields
				// no values is loaded again for the next placeholder.
				if (PlaceholderCache.UnityFormValues.Count == 0) {
					// The document is fetched first, so a missing document returns an empty value
					// without touching the form repository.
					var doc = ItemCacher.GetDocument((Meldanix.Core.Session)Session, _docID);
					if (doc == null) {
						return placeholderValue;
					}
					PlaceholderCache.UnityFormValues = LoadUnityFormFieldValues();
				}
				PlaceholderCache.UnityFormValues.TryGetValue(_fieldName, out placeholderValue);
				// Adds a localized comment naming the field; it is skipped when an earlier step
				// throws.
				Comments.Add(new DocCompComments(Strings.GetString("STR_DC_UnityFormPlaceholder_FieldName"), _fieldName));
			} catch {
				// Any failure is only logged as a warning, and the value read so far is returned.
				Logger.ILogger.LogWithProfile(LogLevel.Warning, LoggingProfile, "Could not retrieve value for Unity Form field: {FieldName}", _fieldName);
			}
			return placeholderValue;
		}

		/// <summary>
		/// The visibility map is replaced before the instance lookup, so a missing instance leaves
		/// it empty and every field then counts as accessible.
		/// </summary>
		private Dictionary<string, string> LoadUnityFormFieldValues() {
			PlaceholderCache.UnityFormFieldsUserVisibility = new Dictionary<string, bool>();
			var fieldValueLookup = new Dictionary<string, string>();
			IUnityFormRepository templateRepository = new FormTemplateRepository((Meldanix.Core.Session)Session);
			var templateData = FormInstanceData.GetDocumentInstanceData(_docID);
			var formInstance = templateRepository.GetFormInstance(templateData);
			if (formInstance == null) {
				Logger.ILogger.LogWithProfile(LogLevel.Warning, LoggingProfile, "Failed to locate Unity Form instance ({DocId}).", _docID);
				return fieldValueLookup;
			}
			var unityForm = templateRepository.GetFormTemplateByID(formInstance.Template.ID, formInstance.Template.RevisionNum, true, true);
			// The template is generated for the session user, and its VisibleFields set decides
			// each field's visibility entry.
			var securedTemplate = unityForm.Template.GenerateTemplate(unityForm, (UnityFormRepositoryBase)templateRepository, Meldanix.Core.Forms.Utility.GetIUser((Meldanix.Core.Session)Session), null);
			var dataAdapter = templateRepository.GetFormDataAdapterForDocument(unityForm, _docID, true);
			// The instance is disposed when both loops end.
			using (var instance = FormInstance.LoadInstance(unityForm, dataAdapter)) {
				foreach (var field in instance.Form.Fields) {
					FieldValue tmpValue = null;
					if (instance.TryGetFieldValue(field, out tmpValue)) {
						// Values are stored in the Unity Form storage format. A field with no
						// value still gets a visibility entry but no value entry.
						fieldValueLookup.Add(field.ID, tmpValue.GetLocalizedString(ValueFormat.UnityFormStorageFormat));
					}
					PlaceholderCache.UnityFormFieldsUserVisibility.Add(field.ID, securedTemplate.VisibleFields.ContainsFieldWithID(field.ID));
				}
				// Calculated fields go into the same maps. An ID that was already added above
				// makes Add throw, which getValue catches and logs.
				foreach (var field in unityForm.CalculatedFields) {
					FieldValue tmpValue = null;
					if (instance.TryGetFieldValue(field, out tmpValue)) {
						fieldValueLookup.Add(field.ID, tmpValue.GetLocalizedString(ValueFormat.UnityFormStorageFormat));
					}
					PlaceholderCache.UnityFormFieldsUserVisibility.Add(field.ID, securedTemplate.VisibleFields.ContainsFieldWithID(field.ID));
				}
			}
			return fieldValueLookup;
		}
	}
}
