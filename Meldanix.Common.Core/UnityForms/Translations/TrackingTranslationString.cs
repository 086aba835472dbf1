/*
 * Tracks one translated string during an import: its number, locale, text, whether it is new, a
 * key built from its number, and the set of references that use it. References are added one at a
 * time or in bulk. Removing a reference that was present notifies the ReferenceRemoved
 * subscribers, so listeners learn when a string loses a user.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.UnityForms.Translations
{
    /// <summary>
    /// A translated string and the references that use it, as an import changes them. A string not
    /// stored yet carries a temporary (negative) number.
    /// </summary>
    public class TrackingTranslationString : TranslationString<TrackingTranslationReference>
    {
        /// <summary>
        /// The comparer passed to the constructor decides which references are duplicates, not
        /// reference identity; adding an equal reference again does nothing.
        /// </summary>
        private readonly HashSet<TrackingTranslationReference> _references;

        public TrackingTranslationString(long id, long lcid, string value, IEqualityComparer<TrackingTranslationReference> referenceEquality, bool isNew)
        {
            ID = id;
            Lcid = lcid;
            Value = value;
            IsNew = isNew;
            Key = new TrackingStringKey(id);
            _references = new HashSet<TrackingTranslationReference>(referenceEquality);
        }

        /// <summary>
        /// Raised when a reference is removed from the string.
        /// </summary>
        public event EventHandler<ReferenceRemovedEventArgs<TrackingTranslationReference>> ReferenceRemoved;

        public bool IsNew { get; }

        public TrackingStringKey Key { get; }

        public IEnumerable<TrackingTranslationReference> References
        {
            get { return _references; }
        }

        public bool HasReferences
        {
            get { return _references.Count > 0; }
        }

        public void AddReference(TrackingTranslationReference reference)
        {
            if (reference == null)
                throw new ArgumentNullException(nameof(reference));
            _references.Add(reference);
        }

        /// <summary>
        /// Adds each reference in order through AddReference; a null element throws partway
        /// through, and the references before it stay added.
        /// </summary>
        public void AddReferences(IEnumerable<TrackingTranslationReference> references)
        {
            if (references == null)
                throw new ArgumentNullException(nameof(references));
            foreach (var reference in references)
            {
                AddReference(reference);
            }
        }

        public void RemoveReference(TrackingTranslationReference reference)
        {
            // The event fires only when the set held the reference, so removing one that is absent
            // is silent.
            if (_references.Remove(reference))
            {
                ReferenceRemoved?.Invoke(this, new ReferenceRemovedEventArgs<TrackingTranslationReference>(reference));
            }
        }
    }
}
