/*
 * Holds the translation strings of one form and one LCID in memory and tracks how references move
 * between them, so that only changed strings are written back. Three indexes are kept in step:
 * strings by key, strings by exact text, and each reference mapped to the string holding it, with
 * references compared through RefEquality. Existing strings are loaded first with
 * AddExistingString, then AddNewString and AddReferences move references. Each move detaches a
 * reference from its old string, and OnStringReferenceRemoved unmaps it and marks that string
 * modified once it is empty. CreateChangeSet turns the modified strings into row changes and
 * locale rows.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.UnityForms.Translations;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms;
using Meldanix.Core.Forms.Data;
using static Meldanix.Core.Forms.Utility;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.UnityForms.Translations
{
    /// <summary>
    ///     Container for translation strings.
    /// </summary>
    internal sealed class TranslationMap
    {
        /// <summary>
        /// One comparer shared by every map. It is also passed to each tracking string, so
        /// references match by the identity this comparer defines rather than by object instance.
        /// </summary>
        private static readonly TranslationReferenceIdentityEquality<TrackingTranslationReference> _refEquality =
            new TranslationReferenceIdentityEquality<TrackingTranslationReference>();

        private readonly long _lcid;
        private readonly long _formId;
        /// <summary>
        /// Every string in the map by key. Adding a key that is already present throws.
        /// </summary>
        private readonly Dictionary<TrackingStringKey, TrackingTranslationString> _strings =
            new Dictionary<TrackingStringKey, TrackingTranslationString>();

        /// <summary>
        /// Strings grouped by exact ordinal text. Entries are only ever added here, so a string
        /// that loses all its references stays listed and can be reused by value.
        /// </summary>
        private readonly Dictionary<string, List<TrackingTranslationString>> _stringsByValue =
            new Dictionary<string, List<TrackingTranslationString>>(StringComparer.Ordinal);

        /// <summary>
        /// Keeps the mapped reference instance together with its string, so a lookup with an equal
        /// but separate reference returns the stored instance and its state.
        /// </summary>
        private readonly Dictionary<TrackingTranslationReference, Tuple<TrackingTranslationReference, TrackingTranslationString>> _stringByReference =
            new Dictionary<TrackingTranslationReference, Tuple<TrackingTranslationReference, TrackingTranslationString>>(_refEquality);

        /// <summary>
        /// Each string that gained references or lost all of them. CreateChangeSet works only from
        /// this set.
        /// </summary>
        private Dictionary<TrackingStringKey, TrackingTranslationString> _modifiedStrings =
            new Dictionary<TrackingStringKey, TrackingTranslationString>();

        public TranslationMap(long lcid, long formId)
        {
            _lcid = lcid;
            _formId = formId;
        }

        public static TranslationReferenceIdentityEquality<TrackingTranslationReference> RefEquality
        {
            get { return _refEquality; }
        }

        /// <summary>
        /// On a miss, both outputs stay null and the method returns false. The null check on pair
        /// serves as the found flag.
        /// </summary>
        public bool TryGetStringByReference(TrackingTranslationReference key, out TrackingTranslationReference mappedKey, out TrackingTranslationString result)
        {
            result = null;
            mappedKey = null;
            Tuple<TrackingTranslationReference, TrackingTranslationString> pair;
            if (_stringByReference.TryGetValue(key, out pair))
            {
                mappedKey = pair.Item1;
                result = pair.Item2;
            }
            return pair != null;
        }
        /// <summary>
        /// Returns a read-only view over the live list for an exact, case-sensitive match, so later
        /// additions show through. Returns false with null when no string has that text.
        /// </summary>
        public bool TryGetStringsByValue(string value, out IEnumerable<TrackingTranslationString> result)
        {
            result = null;
            if (_stringsByValue.TryGetValue(value, out var stringList))
            {
                result = stringList.AsReadOnly();
            }

            return result != null;
        }
        /// <summary>
        /// Loads a string already stored in the database. It must not be new, and while its
        /// references are mapped they are checked to be existing and unmodified. It is not marked
        /// modified, so it is written back only if it later changes.
        /// </summary>
        public void AddExistingString(TrackingTranslationString item)
        {
            Guard.VerifyArgumentNotNull(item, "item");
            if (item.IsNew)
            {
                throw new ArgumentException("Cannot add a new string.", "item");
            }

            AddStringCore(item, true);
        }
        /// <summary>
        ///     Adds a new string. The string must not already contain references.
        /// </summary>
        public void AddNewString(TrackingTranslationString item, IEnumerable<TrackingTranslationReference> initialReferences)
        {
            // Moves the initial references onto the new string, indexes the string, then marks it
            // modified so CreateChangeSet emits its row.
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(initialReferences, "initialReferences");
            if (!item.IsNew)
            {
                throw new ArgumentException("Must add a new string.", "item");
            }
            if (item.HasReferences)
            {
                throw new ArgumentException("The string should not already contain references.", "item");
            }

            // Order matters: if the string were added first, it would be mapped with no references
            // and the moved references would stay unmapped.
            AddReferencesCore(item, initialReferences);
            AddStringCore(item, false);
            MarkStringModified(item);
        }
        /// <summary>
        ///     Adds references to an existing string.
        /// </summary>
        public void AddReferences(TrackingStringKey key, IEnumerable<TrackingTranslationReference> references)
        {
            // The key must name a string already in the map, otherwise ArgumentException is
            // thrown. The references are detached from their current strings, attached to the
            // target and then indexed to it.
            Guard.VerifyArgumentNotNull(references, "references");

            TrackingTranslationString target;
            if (!_strings.TryGetValue(key, out target))
            {
                throw new ArgumentException("The specified string is not already stored in the map.", "target");
            }

            AddReferencesCore(target, references);
            // Existing-row checks are skipped because moved references are now either new or
            // modified.
            MapReferences(references, target, false);
            MarkStringModified(target);
        }

        /*
         *  Essentially, the necessary modifications are...
         *  1) New ufstring rows.
         *  2) Modifications to ufstringref rows (or creation of a new row)
         *  3) Removal of unreferenced ufstring rows
         *  4) Creation of uflocale rows.
         */
        public FormTranslationChangeSet CreateChangeSet(ISet<long> originalRevisions, string localeName)
        {
            // Walks only the modified strings. A string with no references becomes a dead row. For
            // any other string, new references become added rows and record their revision,
            // modified references become updates carrying the original string ID, and untouched
            // references are skipped. Example: a new string with references for revisions 5 and 6,
            // where originalRevisions holds only 5, yields one new-string change with two added
            // refs and one uflocale row for revision 6.
            Guard.VerifyArgumentNotNull(originalRevisions, "originalRevisions");
            Guard.StringIsNotNullOrEmpty(localeName, "localeName");

            List<ufstring> deadRows = new List<ufstring>();
            List<uflocale> createdLocale = new List<uflocale>();
            List<FormTranslationChange> newStringChanges = new List<FormTranslationChange>();
            List<FormTranslationChange> modifiedStringChanges = new List<FormTranslationChange>();
            HashSet<long> newRevisions = new HashSet<long>(); //The form revisions now in scope.

            foreach (var pair in _modifiedStrings)
            {
                TrackingTranslationString str = pair.Value;
                ufstring strRow = FormMapper.ConvertTranslationString(str);

                // For example, an existing string whose only reference moved onto another string
                // ends up here and is removed.
                if (!str.HasReferences)
                {
                    deadRows.Add(strRow);
                    continue;
                }
                else
                {
                    List<ufstringref> refsAdded = new List<ufstringref>();
                    List<FormTranslationReferenceUpdate> refsUpdated = new List<FormTranslationReferenceUpdate>();

                    foreach (var reference in str.References)
                    {
                        // IsNew.Value is safe here because MapReferences refuses to map a
                        // reference whose IsNew is undetermined.
                        if (reference.IsNew.Value)
                        {
                            newRevisions.Add(reference.RevisionNum);
                            refsAdded.Add(FormMapper.ConvertTranslationReference(reference, str.ID));
                        }
                        else if (reference.IsModified)
                        {
                            ufstringref modified = FormMapper.ConvertTranslationReference(reference, str.ID);
                            refsUpdated.Add(new FormTranslationReferenceUpdate(modified, reference.OriginalStringId.Value));
                        }
                    }

                    // A string becomes modified only by gaining references or being emptied, so a
                    // non-empty one should carry at least one added or updated reference.
                    if (refsAdded.Count <= 0 && refsUpdated.Count <= 0) //Add complete strings, modify existing - check both for 0
                    {
                        throw new UnityFormTranslationException("Modified string had no new or modified references.");
                    }

                    var change = new FormTranslationChange(strRow, refsAdded, refsUpdated);
                    if (str.IsNew)
                    {
                        newStringChanges.Add(change);
                    }
                    else
                    {
                        modifiedStringChanges.Add(change);
                    }
                }
            }

            // Each revision is seen once, because newRevisions is a set. A locale row is created
            // only for a revision that is absent from originalRevisions.
            foreach (long revision in newRevisions)
            {
                if (!originalRevisions.Contains(revision))
                {
                    createdLocale.Add(new uflocale
                    {
                        lcid = _lcid,
                        ufformnum = _formId,
                        formrevnum = revision,
                        localename = localeName
                    });
                }
            }

            return new FormTranslationChangeSet(newStringChanges, modifiedStringChanges, createdLocale, deadRows);
        }
        /// <summary>
        /// Detaches each reference from the string that currently holds it and marks references
        /// that already existed as modified. New references stay new. A reference with no IsNew
        /// value is left as it is and rejected later when MapReferences runs.
        /// </summary>
        private void AddReferencesCore(TrackingTranslationString target, IEnumerable<TrackingTranslationReference> references)
        {
            foreach (var reference in references)
            {
                RemoveReference(reference);

                if (reference.IsNew.HasValue)
                {
                    if (!reference.IsNew.Value)
                    {
                        reference.SetModified();
                    }
                }
            }
            target.AddReferences(references);
        }
        /// <summary>
        /// Rejects a string with a different LCID or a key that is already present. It then indexes
        /// the string by key, by text and by each of its references, and subscribes to its
        /// ReferenceRemoved event so later moves keep _stringByReference in step.
        /// </summary>
        private void AddStringCore(TrackingTranslationString item, bool validateExisting)
        {
            if (item.Lcid != _lcid)
            {
                throw new ArgumentException(String.Format("String LCID {0} does not match map LCID {1}.", item.Lcid, _lcid), "item");
            }
            if (_strings.ContainsKey(item.Key))
            {
                throw new ArgumentException("Specified string is already mapped.", "item");
            }

            _strings.Add(item.Key, item);
            MapStringByValue(item);
            MapReferences(item.References, item, validateExisting);
            item.ReferenceRemoved += OnStringReferenceRemoved;
        }
        /// <summary>
        /// Checks that each reference belongs to this form, has a known IsNew value and, if it is
        /// existing, has an original string ID. With validateExisting set, it must also be
        /// unmodified and not new. References earlier in the list stay mapped if a later one fails.
        /// </summary>
        private void MapReferences(IEnumerable<TrackingTranslationReference> references, TrackingTranslationString target, bool validateExisting)
        {
            foreach (var reference in references)
            {
                if (reference.FormId != _formId)
                {
                    throw new UnityFormTranslationException(String.Format("Reference form ID {0} doesn't match map form ID {1}.", reference.FormId, _formId));
                }
                if (!reference.IsNew.HasValue)
                {
                    throw new UnityFormTranslationException("Can't map a reference with an indeterminate 'IsNew' value.");
                }
                if (!reference.IsNew.Value)
                {
                    if (!reference.OriginalStringId.HasValue)
                    {
                        throw new UnityFormTranslationException("Existing reference does not have an original string ID.");
                    }
                }
                if (validateExisting)
                {
                    if (reference.IsModified)
                    {
                        throw new UnityFormTranslationException("An existing reference should not yet be modified.");
                    }
                    if (reference.IsNew.Value)
                    {
                        throw new UnityFormTranslationException("An existing reference cannot be marked as 'new'.");
                    }
                }
                // A reference that equals an already mapped one under RefEquality is rejected, so
                // each reference identity belongs to at most one string.
                if (_stringByReference.ContainsKey(reference))
                {
                    throw new ArgumentException("One of the specified references is already mapped.", "references");
                }

                _stringByReference.Add(reference, new Tuple<TrackingTranslationReference, TrackingTranslationString>(reference, target));
            }
        }
        private void MapStringByValue(TrackingTranslationString item)
        {
            if (!_stringsByValue.TryGetValue(item.Value, out var valueList))
            {
                valueList = new List<TrackingTranslationString>();
                _stringsByValue.Add(item.Value, valueList);
            }

            valueList.Add(item);
        }
        /// <summary>
        /// A mapped reference is removed from its current string, after which
        /// OnStringReferenceRemoved drops it from _stringByReference. An unmapped existing
        /// reference throws. An unmapped new or undetermined reference is simply not attached
        /// anywhere yet.
        /// </summary>
        private void RemoveReference(TrackingTranslationReference reference)
        {
            Tuple<TrackingTranslationReference, TrackingTranslationString> currentString;
            if (_stringByReference.TryGetValue(reference, out currentString))
            {
                // Item1, the stored instance, is passed instead of the argument, so the string
                // removes the exact object it holds.
                currentString.Item2.RemoveReference(currentString.Item1);
            }
            else if (reference.IsNew.HasValue)
            {
                if (!reference.IsNew.Value)
                {
                    throw new ArgumentException("Existing reference was not mapped.", "reference");
                }
            }
        }
        // Essentially moving/copying a reference to another string counts as removing it from this one. Thus, !HasReferences counts.
        private void MarkStringModified(TrackingTranslationString item)
        {
            // A string is recorded once. Later calls for the same key do nothing.
            if (!_modifiedStrings.ContainsKey(item.Key))
            {
                _modifiedStrings.Add(item.Key, item);
            }
        }

        /// <summary>
        /// Throws if the string drops a reference that the map never held. A string left with no
        /// references is marked modified so CreateChangeSet can write it as a dead row.
        /// </summary>
        private void OnStringReferenceRemoved(object sender, ReferenceRemovedEventArgs<TrackingTranslationReference> e)
        {
            if (!_stringByReference.Remove(e.Reference))
            {
                throw new UnityFormTranslationException("Removed reference was not mapped.");
            }

            TrackingTranslationString target = (TrackingTranslationString)sender;
            if (!target.HasReferences)
            {
                MarkStringModified(target);
            }
        }
    }
}
