/*
 * Reads translated line items from a stream, groups them by form ID, and writes each form's
 * translations back to the database. For each form it loads the existing strings and references
 * into a TranslationMap, matches every non-empty translated value against them, and saves the
 * map's change set. All of this happens while a lock keyed by the form ID is held. One ChangeEvent
 * collects an AddNew item per form and is persisted once, after every form has been processed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.UnityForms;
using Meldanix.Common.Core.UnityForms.Translations;
using Meldanix.Common.Core.Utility;
using Meldanix.Common.Forms;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Core.Forms;
using Meldanix.Core.Forms.Data;
using Meldanix.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.UnityForms.Translations
{
    /// <summary>
    ///     Provides logic for importing form translations.
    /// </summary>
    public class TranslationImporter
    {
        /// <summary>
        /// Adapts a form ID to ILockable so LockManager can lock one form template, under the
        /// UnityFormsDesigner lock type, while its translations are imported.
        /// </summary>
        private class FormTemplateLock : ILockable
        {
            private readonly long _formId;
            public FormTemplateLock(long formId)
            {
                _formId = formId;
            }
            public long LockKeyID
            {
                get { return _formId; }
            }
            public LockType LockType
            {
                get { return LockType.UnityFormsDesigner; }
            }
            /// <summary>
            /// Returns the current time on every read rather than a time captured when the lock
            /// object was built.
            /// </summary>
            public DateTime LockTime
            {
                get { return DateTime.Now; }
            }
        }

        /// <summary>
        /// Supplies the LCID, the locale name and the reader options shared by every form in one
        /// import.
        /// </summary>
        private readonly TranslationImportSettings _settings;
        public TranslationImporter(TranslationImportSettings settings)
        {
            Guard.VerifyArgumentNotNull(settings, "settings");
            _settings = settings;
        }

        /// <summary>
        ///     This is deliberately not thread-safe.
        /// </summary>
        public Task<TranslationImporter> ImportAsync(Stream data, Session session, CancellationToken cancellation)
        {
            // Runs the synchronous Import through AsyncUtility with the given token. The task
            // result is this importer, so calls can be chained.
            return AsyncUtility.RunAsync(() => Import(data, session), cancellation);
        }

        /// <summary>
        ///     Deliberately not thread-safe.
        /// </summary>
        public TranslationImporter Import(Stream data, Session session)
        {
            IEnumerable<TranslationLineItem> readItems;
            using (TranslationReader reader = TranslationReader.FromStream(data, _settings, false))
            {
                readItems = reader.Parse();
            }
            // ToList forces the whole stream to be read and grouped before any lock is taken or
            // database object is created, so a bad line surfaces before anything is written. Each
            // group becomes one form's batch.
            List<IGrouping<long, TranslationLineItem>> itemGroups = readItems.GroupBy(i => i.FormId).ToList();

            var locks = new LockManager(session);
            var database = new UnityFormDataAccess(session.DataSourceName);
            var change = new ChangeEvent(session.User, String.Empty, DataSource.GetDataSourceTime(session.DataSourceName), ChangeEventSource.Core);

            foreach (var formGroup in itemGroups)
            {
                // The lock's scope ends with the using block. It covers both the translation write
                // and the form-name lookup, and forms are locked one after another.
                using (locks.ObtainLock(new LockableItem(session, new FormTemplateLock(formGroup.Key))))
                {
                    ImportFormTranslations(formGroup.Key, formGroup, database);
                    // Each imported form is queued as an AddNew change named by the formname that
                    // GetForm returns and keyed by the form ID.
                    ChangeEventItem item = new ChangeEventItem(
                        ChangeType.AddNew,
                        database.GetForm(formGroup.Key, false).formname,
                        ufform.TableName,
                        formGroup.Key,
                        MigrationItemType.UnityForm);
                    change.QueueChangeForTracking(item);
                }
            }

            // Persisting happens only after the loop ends. If any form throws, the translations
            // already written for earlier forms stay written, but no change is recorded for them.
            ChangeRecorder changeRecorder = ChangeRecorder.Create(new DatabaseContext(session.DataSourceName));
            changeRecorder.PersistChanges(change);

            return this;
        }
        /// <summary>
        /// Builds the map for one form and the settings LCID from every stored string with its
        /// references, applies the line items, then writes the resulting change set. originalRevs
        /// records which form revisions already had this language, so CreateChangeSet adds locale
        /// rows only for revisions that are new to it.
        /// </summary>
        private void ImportFormTranslations(long formId, IEnumerable<TranslationLineItem> items, UnityFormDataAccess database)
        {
            // Passed by ref, so each new string in this form takes the next key: -1, then -2, and
            // so on. The counter restarts at -1 for every form.
            long nextNewString = -1; // Once these strings are written, they should get a real database number.
            var translations = new TranslationMap(_settings.Lcid, formId);

            var originalRevs = new HashSet<long>(database.GetRevisionsForFormAndLanguage(formId, _settings.Lcid));
            // Each entry pairs a ufstring row (Item1) with its ufstringref rows (Item2).
            // References are attached before AddExistingString so the map indexes them under that
            // string.
            foreach (var existing in database.GetTranslationTableByFormAndLanguage(formId, _settings.Lcid))
            {
                TrackingTranslationString target = MakeString(existing.Item1);
                foreach (var existingRef in existing.Item2)
                {
                    var refItem = MakeReference(existingRef);
                    target.AddReference(refItem);
                }

                translations.AddExistingString(target);
            }

            foreach (var item in items)
            {
                // Items with a null or empty value are skipped, which leaves their references
                // pointing at whatever string they already use.
                if (item.TranslatedValue.IsNotNullOrEmpty())
                {
                    ProcessLineItem(item, translations, _settings.Lcid, ref nextNewString);
                }
            }

            database.UpdateTranslationsAndReferences(translations.CreateChangeSet(originalRevs, _settings.LocaleName));
        }
        /// <summary>
        /// Points every reference described by one line item at a string holding its translated
        /// value. References already mapped to a string with exactly that value (ordinal) stay put,
        /// and the first such string becomes the target. Unmapped references and references mapped
        /// to other text are collected and moved. Example: revisions 3 and 4, where 3 maps to
        /// "Hola" and 4 maps to "Hello", with value "Hola": only revision 4's reference moves onto
        /// the revision 3 string.
        /// </summary>
        private static void ProcessLineItem(TranslationLineItem item, TranslationMap map, long lcid, ref long nextNewString)
        {
            TrackingTranslationString targetString = null;
            List<TrackingTranslationReference> junkReferences = new List<TrackingTranslationReference>();

            var refs = MakeReferences(item);
            foreach (var target in refs)
            {
                TrackingTranslationString found;
                TrackingTranslationReference translationRef;
                if (!map.TryGetStringByReference(target, out translationRef, out found))
                {
                    // An unmapped reference is marked new so the change set adds a ufstringref row
                    // for it instead of updating one.
                    target.SetNew();
                    junkReferences.Add(target);
                }
                else if (!String.Equals(found.Value, item.TranslatedValue, StringComparison.Ordinal))
                {
                    // The instance stored in the map is moved, not the freshly built one, so the
                    // moved reference keeps the existing row's state, which AddReferencesCore uses
                    // to mark it modified.
                    junkReferences.Add(translationRef);
                }
                else if (targetString == null)
                {
                    targetString = found;
                }
            }

            // When every reference already matches, the map is not touched and no string is marked
            // modified.
            if (junkReferences.Any())
            {
                // With no matching string among the references, any string in the form that
                // already has this exact text is reused, taking the first one added, before a new
                // string is created.
                if (targetString == null && map.TryGetStringsByValue(item.TranslatedValue, out var existingStrings))
                {
                    targetString = existingStrings.First();
                }

                if (targetString != null)
                {
                    map.AddReferences(targetString.Key, junkReferences);
                }
                else
                {
                    // The last argument flags the string as new, and it takes a negative
                    // placeholder key. The counter is decremented after use.
                    var newString = new TrackingTranslationString(nextNewString--, lcid, item.TranslatedValue, TranslationMap.RefEquality, true);
                    map.AddNewString(newString, junkReferences);
                }
            }
        }

        /// <summary>
        /// Wraps a stored ufstring row as a tracking string flagged as not new, using the map's
        /// reference comparer.
        /// </summary>
        private static TrackingTranslationString MakeString(ufstring row)
        {
            TrackingTranslationString str = new TrackingTranslationString(
                row.ufstringnum,
                row.exportlcid,
                row.ufstringvalue,
                TranslationMap.RefEquality,
                false);

            return str;
        }
        /// <summary>
        /// Builds a tracking reference from a stored ufstringref row and passes its string number
        /// to SetExisting. MapReferences rejects a non-new reference that has no original string
        /// ID.
        /// </summary>
        private static TrackingTranslationReference MakeReference(ufstringref row)
        {
            UnityFormStringType stringType = (UnityFormStringType)row.ufstringtype;
            TrackingTranslationReference reference = new TrackingTranslationReference(
                row.ufformnum,
                row.formrevnum,
                row.ufattachdtnum,
                row.ufuseractoptnum,
                row.uffieldkey,
                stringType);
            reference.SetExisting(row.ufstringnum);
            return reference;
        }
        /// <summary>
        /// Expands one line item into one reference per listed revision, all sharing the form, IDs
        /// and string type. An item with no revisions yields an empty list and so changes nothing.
        /// </summary>
        private static List<TrackingTranslationReference> MakeReferences(TranslationLineItem item)
        {
            List<TrackingTranslationReference> returnValue = new List<TrackingTranslationReference>();
            foreach (long rev in item.Revisions)
            {
                long dataElementId = 0;
                long pageId = 0;
                long formFieldId = 0;
                string elementId = string.Empty;

                // For non-element string types, the item's ID must convert to a number.
                // VerifyConvertToInt64 formats the given message with the ID.
                if (TranslationReference.GetIsElementReference(item.StringType) == false)
                {
                    formFieldId = TranslationReader.VerifyConvertToInt64(item.ID, "Failed to convert element ID '{0}'.", item.ID);
                }

                // Places the ID by type: Attribute and Text keep the raw string ID, Element uses
                // the number as the data element ID, and Page and Choice use it as the page ID.
                // Any other type throws ArgumentException. Example: a Page item with ID "42" gives
                // pageId 42 and dataElementId 0.
                switch (item.StringType)
                {
                    case UnityFormStringType.Attribute:
                    case UnityFormStringType.Text:
                        elementId = item.ID;
                        break;
                    case UnityFormStringType.Element:
                        dataElementId = formFieldId;
                        break;
                    case UnityFormStringType.Page:
                    case UnityFormStringType.Choice:
                        pageId = formFieldId;
                        break;
                    default:
                        throw new ArgumentException(string.Format("Unrecognized element type '{0}'.", item.StringType), "item");
                }

                TrackingTranslationReference reference = new TrackingTranslationReference(
                    item.FormId,
                    rev,
                    pageId,
                    dataElementId,
                    elementId,
                    item.StringType);

                returnValue.Add(reference);
            }
            return returnValue;
        }
    }
}
