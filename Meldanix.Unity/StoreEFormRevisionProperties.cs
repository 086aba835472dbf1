using System;


namespace Meldanix.Unity
{
    /// <summary>
    /// Defines the options you can use when storing a new eForm revision.
    /// </summary>
    /// <example>
    /// The following illustrates updating a field when storing an eForm revision.
    /// <code>
    /// StoreEFormRevisionProperties storeProperties;
    /// storeProperties = app.Storage.CreateStoreEFormRevisionProperties(existingEFormDocument);
    /// storeProperties.UpdateField("NODMSNAME", "NEW NAME");
    /// app.Storage.StoreNewEFormRevision(storeProperties);
    /// </code>
    /// </example>
    public sealed class StoreEFormRevisionProperties : EditableKeywordModifier
    {
        #region Ctor
        internal StoreEFormRevisionProperties(Application app, Document doc)
                : base(app, doc, doc.DocumentType)
        {
            // The form is captured when the properties are created, and the modification package
            // is tied to that same form instance.
            this.EForm = doc.EForm;
            // Modifications are read by Storage.StoreNewEFormRevision and merged ahead of the
            // form's own fields.
            this.Modifications = new FieldModificationPackage(this.EForm);
        }
        #endregion

        /// <summary>
        /// Gets the field modifications.
        /// </summary>
        internal FieldModificationPackage Modifications { get; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the Electronic Form to store.
        /// </summary>
        public EForm EForm { get; set; }

        #region Public Methods
        #region Obsolete keyword methods
        /// <summary>
        /// Registers the keyword, keeping any keywords of the same type.
        /// </summary>
        /// <param name="keyword">The keyword to add.</param>
        [Obsolete("StoreEFormRevision does not support keyword modification.")]
        public override void AddKeyword(Keyword keyword)
        { base.AddKeyword(keyword); }

        /// <summary>
        /// Registers the keyword, keeping any keywords of the same type.
        /// </summary>
        /// <param name="keywordTypeID">Keyword Type ID.</param>
        /// <param name="value">The keyword value.</param>
        [Obsolete("StoreEFormRevision does not support keyword modification.")]
        public override void AddKeyword(long keywordTypeID, DateTime value)
        { base.AddKeyword(keywordTypeID, value); }

        /// <summary>
        /// Registers the keyword, keeping any keywords of the same type.
        /// </summary>
        /// <param name="keywordTypeID">Keyword Type ID.</param>
        /// <param name="value">The keyword value.</param>
        [Obsolete("StoreEFormRevision does not support keyword modification.")]
        public override void AddKeyword(long keywordTypeID, decimal value)
        { base.AddKeyword(keywordTypeID, value); }

        /// <summary>
        /// Registers the keyword, keeping any keywords of the same type.
        /// </summary>
        /// <param name="keywordTypeID">Keyword Type ID.</param>
        /// <param name="value">The keyword value.</param>
        [Obsolete("StoreEFormRevision does not support keyword modification.")]
        public override void AddKeyword(long keywordTypeID, double value)
        { base.AddKeyword(keywordTypeID, value); }

        /// <summary>
        /// Registers the keyword, keeping any keywords of the same type.
        /// </summary>
        /// <param name="keywordTypeID">Keyword Type ID.</param>
        /// <param name="value">The keyword value.</param>
        [Obsolete("StoreEFormRevision does not support keyword modification.")]
        public override void AddKeyword(long keywordTypeID, long value)
        { base.AddKeyword(keywordTypeID, value); }

        /// <summary>
        /// Registers the keyword, keeping any keywords of the same type.
        /// </summary>
        /// <param name="keywordTypeID">Keyword Type ID.</param>
        /// <param name="value">The keyword value.</param>
        [Obsolete("StoreEFormRevision does not support keyword modification.")]
        public override void AddKeyword(long keywordTypeID, string value)
        { base.AddKeyword(keywordTypeID, value); }

        /// <summary>
        /// Registers the keyword, keeping any keywords of the same type.
        /// </summary>
        /// <param name="keywordTypeName">Keyword Type Name.</param>
        /// <param name="value">The keyword value.</param>
        [Obsolete("StoreEFormRevision does not support keyword modification.")]
        public override void AddKeyword(string keywordTypeName, DateTime value)
        { base.AddKeyword(keywordTypeName, value); }

        /// <summary>
        /// Registers the keyword, keeping any keywords of the same type.
        /// </summary>
        /// <param name="keywordTypeName">Keyword Type Name.</param>
        /// <param name="value">The keyword value.</param>
        [Obsolete("StoreEFormRevision does not support keyword modification.")]
        public override void AddKeyword(string keywordTypeName, decimal value)
        { base.AddKeyword(keywordTypeName, value); }

        /// <summary>
        /// Registers the keyword, keeping any keywords of the same type.
        /// </summary>
        /// <param name="keywordTypeName">Keyword Type Name.</param>
        /// <param name="value">The keyword value.</param>
        [Obsolete("StoreEFormRevision does not support keyword modification.")]
        public override void AddKeyword(string keywordTypeName, double value)
        { base.AddKeyword(keywordTypeName, value); }

        /// <summary>
        /// Registers the keyword, keeping any keywords of the same type.
        /// </summary>
        /// <param name="keywordTypeName">Keyword Type Name.</param>
        /// <param name="value">The keyword value.</param>
        [Obsolete("StoreEFormRevision does not support keyword modification.")]
        public override void AddKeyword(string keywordTypeName, long value)
        { base.AddKeyword(keywordTypeName, value); }

        /// <summary>
        /// Registers the keyword, keeping any keywords of the same type.
        /// </summary>
        /// <param name="keywordTypeName">Keyword Type Name.</param>
        /// <param name="value">The keyword value.</param>
        [Obsolete("StoreEFormRevision does not support keyword modification.")]
        public override void AddKeyword(string keywordTypeName, string value)
        { base.AddKeyword(keywordTypeName, value); }

        /// <summary>
        /// Registers the keyword, keeping any keywords of the same type.
        /// </summary>
        /// <param name="keywordRecord">The keyword record to add to the list.</param>
        [Obsolete("StoreEFormRevision does not support keyword modification.")]
        public override void AddKeywordRecord(EditableKeywordRecord keywordRecord)
        { base.AddKeywordRecord(keywordRecord); }

        /// <summary>
        /// Removes all matching keywords from being stored.
        /// </summary>
        /// <param name="keyword">An object containing the Keyword values to match against.</param>
        [Obsolete("StoreEFormRevision does not support keyword modification.")]
        public override void RemoveKeyword(Keyword keyword)
        { base.RemoveKeyword(keyword); }

        /// <summary>
        /// Removes a scope of keyword values from being stored.
        /// </summary>
        /// <param name="keywordRecord">The keyword record representing a scope from which to delete any matching record.</param>
        [Obsolete("StoreEFormRevision does not support keyword modification.")]
        public override void RemoveKeywordRecord(KeywordRecord keywordRecord)
        { base.RemoveKeywordRecord(keywordRecord); }

        /// <summary>
        /// Change a single keyword in the set, preserving its scope and Position in the Set.
        /// </summary>
        /// <param name="oldKeyword">A copy of the keyword being replaced - must contain all Keyword Data fields.</param>
        /// <param name="newKeyword">The replacement Keyword.</param>
        [Obsolete("StoreEFormRevision does not support keyword modification.")]
        public override void UpdateKeyword(Keyword oldKeyword, Keyword newKeyword)
        { base.UpdateKeyword(oldKeyword, newKeyword); }

        /// <summary>
        /// Updates or adds the keyword record.
        /// </summary>
        /// <param name="keywordRecord">The keyword record to update or add on a document with storage of files action.</param>
        [Obsolete("StoreEFormRevision does not support keyword modification.")]
        public override void UpdateKeywordRecord(EditableKeywordRecord keywordRecord)
        { base.UpdateKeywordRecord(keywordRecord); }
        #endregion
        #region Field methods
        /// <summary>
        /// Adds a field to the EForm.
        /// If you wish to update a field with the same name as an existing field use <see cref="UpdateField(string, string)"/> instead.
        /// </summary>
        /// <param name="field">The name of the field to add.</param>
        /// <param name="value">The value of the field.</param>
        public void AddField(string field, string value)
        {
            // Field edits are only recorded in the modification package; the EForm itself is not
            // changed until the revision is stored.
            this.Modifications.AddField(field, value);
        }

        /// <summary>
        /// Clears all modified fields from the EForm.
        /// </summary>
        public void Clear()
        {
            // Only the pending modifications are cleared; the fields already on the form are still
            // sent on store.
            this.Modifications.Clear();
        }

        /// <summary>
        /// Removes the field from the field collection in the EForm that this modification instance is linked to.
        /// </summary>
        /// <param name="field">The name of the field to remove.</param>
        public void RemoveField(string field)
        {
            this.Modifications.RemoveField(field);
        }

        /// <summary>
        /// Updates a field inside the EForm.
        /// </summary>
        /// <param name="field">The name of the field to update.</param>
        /// <param name="value">The new value of the field.</param>
        public void UpdateField(string field, string value)
        {
            this.Modifications.UpdateField(field, value);
        }
        #endregion
        #endregion
    }
}
