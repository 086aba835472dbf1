using System;
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Unity
{
    /// <summary>
    /// Pending field edits keyed by field name. An empty string value marks a field for removal;
    /// any other value adds or overwrites. ApplyChanges depends on this encoding.
    /// </summary>
    internal class FieldModificationPackage
    {
        private readonly EForm _eform;

        internal Dictionary<string, string> Changed { get; } = new Dictionary<string, string>();

        internal FieldModificationPackage(EForm eform)
        {
            _eform = eform;
        }

        internal void AddField(string field, string value)
        {
            if (String.IsNullOrEmpty(field))
            {
                throw ArgumentExceptions.StringNullOrEmpty("field", field);
            }
            // Empty values are refused because an empty string means removal in Changed.
            if (String.IsNullOrEmpty(value))
            {
                throw ArgumentExceptions.StringNullOrEmpty("value", value);
            }

            if (!Utility.IsValidEFormField(field))
            {
                throw new InvalidOperationException("The specified field is a reserved field.");
            }

            // A name that already exists in the form or in the pending edits throws; UpdateField
            // is the way to change those.
            if (_eform.Fields.Find(field) != null || Changed.ContainsKey(field))
            {
                throw new InvalidOperationException("The specified field exists in the EForm.");
            }
            Changed.Add(field, value);
        }

        /// <summary>
        /// Drops earlier pending edits, then marks every current field for removal. After Clear,
        /// AddField still treats those names as existing, so UpdateField is needed to keep a value
        /// for one of them.
        /// </summary>
        internal void Clear()
        {
            Changed.Clear();

            //Mark all our originals for removal...
            foreach (Field EformField in _eform.Fields)
            {
                Changed[EformField.Name] = String.Empty;
            }
        }

        internal void RemoveField(string field)
        {
            UpdateField(field, null);
        }

        internal void UpdateField(string field, string value)
        {
            if (String.IsNullOrEmpty(field))
            {
                throw ArgumentExceptions.StringNullOrEmpty("field", field);
            }

            if (!Utility.IsValidEFormField(field))
            {
                throw new InvalidOperationException("The specified field is a reserved field.");
            }

            // Null and empty both mean removal. Removing a name that is neither in the form nor
            // pending throws.
            if (String.IsNullOrEmpty(value))
            {
                if (_eform.Fields.Find(field) == null && !Changed.ContainsKey(field))
                {
                    throw new InvalidOperationException("The specified field does not exist in the EForm.");
                }
                // An empty string will indicate the removal of a value
                value = String.Empty;
            }

            // Replaces any earlier pending edit for the same name, so the last call wins.
            Changed[field] = value;
        }
    }

    /// <summary>
    /// This class can be used to modify the EForm data of a <see cref="Rendition"/> via the fields of the EForm as well
    /// as the values associated with those fields.
    /// </summary>
    public sealed class FieldModifier : UnityObject, IUnityModifier
    {
        #region Private Data Members

        private readonly EForm _eform;
        /// <summary>
        /// Set after ApplyChanges. From then on, every method that calls VerifyNotApplied throws,
        /// so a modifier applies once.
        /// </summary>
        private bool _isApplied;
        private readonly FieldModificationPackage _modifications;

        #endregion Private Data Members

        internal FieldModifier(Application app, EForm eform)
            : base(app)
        {
            _eform = eform;
            _modifications = new FieldModificationPackage(eform);
        }

        #region Public Methods

        /// <summary>
        /// Adds a new key for a form.
        /// </summary>
        /// <param name="field">The key (EForm field) to be added</param>
        /// <param name="value">The value of the field</param>
        public void AddField(string field, string value)
        {
            VerifyNotApplied();
            _modifications.AddField(field, value);
        }

        /// <summary>
        /// Clears all form keys (fields) and sets their value to empty.
        /// </summary>
        public void Clear()
        {
            VerifyNotApplied();
            _modifications.Clear();
        }

        /// <summary>
        /// Removes an EForm field.
        /// </summary>
        /// <param name="field">The EForm field to be removed.</param>
        public void RemoveField(string field)
        {
            _modifications.RemoveField(field);
        }

        /// <summary>
        /// Updates the field value pair with a new value.
        /// </summary>
        /// <param name="field">The EForm field whose value is to be modified.</param>
        /// <param name="value">The new value to be assigned to the Field.</param>
        public void UpdateField(string field, string value)
        {
            VerifyNotApplied();
            _modifications.UpdateField(field, value);
        }

        /// <summary>
        /// Applies the modifications made to the EForm fields of the rendition.
        /// </summary>
        public void ApplyChanges()
        {
            VerifyNotApplied();
            // With no pending edits nothing is sent, but the modifier is still marked applied.
            if (_modifications.Changed.Count > 0)
            {
                Application.CoreContext.DocumentServiceAccess.StoreEFormFields(_eform, _modifications);

                // The DocumentServiceAccess.StoreEFormFields method will not return the modified fields
                // into _eform.Fields. Mark them manually to avoid requiring the caller to re-request the Document object
                // from the Application.

                foreach (KeyValuePair<string, string> kvp in _modifications.Changed)
                {
                    // Mirrors the stored change in the cached list. Unknown names are added, an
                    // empty value removes an existing field, and any other value overwrites it.
                    Field field = _eform.Fields.Find(kvp.Key);
                    if (field == null)
                    {
                        _eform.Fields.Add(new Field(kvp.Key, kvp.Value));
                    }
                    else if (String.IsNullOrEmpty(kvp.Value))
                    {
                        _eform.Fields.Remove(field);
                    }
                    else
                    {
                        field.Value = kvp.Value;
                    }
                }

                // Runs after the local list is updated, so the document's cached data is reloaded
                // only once the store call has succeeded.
                _eform.Rendition.Revision.Document.Refresh();
            }

            // Reached only if StoreEFormFields did not throw. After a failed store, the modifier
            // stays usable and can be retried.
            ChangesApplied();
        }

        #endregion Public Methods

        #region Private Methods

        private void ChangesApplied()
        {
            _isApplied = true;
        }

        private void VerifyNotApplied()
        {
            if (_isApplied)
            {
                // An applied modifier is reported as disposed. A new one must come from
                // EForm.CreateFieldModifier.
                throw Exceptions.ObjectDisposed(this);
            }
        }

        #endregion Private Methods
    }
}
