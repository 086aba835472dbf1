using System;
using System.Diagnostics.CodeAnalysis;
using static Meldanix.Unity.Diagnostics;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity
{
    /// <summary>
    /// Defines a grouping of Keywords in which the Value of one is passed to all
    /// to it.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For example, a Keyset could be created where the first Keyword value is a
    /// Last Name, and the following values in the Keyset are Address 1, Address 2,
    /// City, etc. When Keyset data has been defined for a set of these values, data
    /// entry can be simplified. When the user enters the Last Name value, all of the
    /// other associated Keyword values will be filled in, automatically.
    /// </para>
    /// <para>
    /// Keysets can be global or user. Global Keysets can be created by administrative
    /// users and shared among all users on the system. User Keysets can be created by
    /// any user and shared with other users. External Keysets are user defined. They
    /// are not created in OnBase and cannot be edited or deleted in the Unity API.
    /// External Keysets are definitions, with tables and columns specified in the
    /// configuration, of Keywords that map the database tables that store Keyset data.
    /// The External Keyset data must be populated before it can be used in the product.
    /// External Keyset names are tied directly to the database table name.
    /// External Keysets will be identified as such when querying for Keysets.
    /// </para>
    /// </remarks>
    public sealed class Keyset : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        #region Properties
        /// <summary>
        /// Gets whether or not this Keyset can be modified or deleted.
        /// </summary>
        /// <remarks>
        /// External Keysets cannot be modified or deleted.
        /// </remarks>
        public bool CanEdit
        {
            get
            {
                // Only a non-external Keyset that is also in the user's editable list can be
                // edited, so a Keyset missing from that list reports false even when it is not
                // external.
                return !IsExternal && this.Application.Core.EditableAutoFillKeywordSets.Find(this.ID) != null;
            }
        }

        /// <summary>
        /// Gets the database identifier for this Keyset.
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether or not this Keyset refers to an external data source.
        /// </summary>
        public bool IsExternal { get; internal set; }

        /// <summary>
        /// Gets the name of this Keyset.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Gets the list of Keyword Types in this Keyset with the first item being the primary Keyword Type.
        /// </summary>
        public KeywordTypeList KeywordTypes { get; internal set; }

        /// <summary>
        /// The primary <see cref="KeywordType"/> for this Keyset.
        /// </summary>
        public KeywordType PrimaryKeywordType
        {
            get
            {
                // The first Keyword Type in the list takes precedence and overwrites the stored
                // primary ID each time this is read; the stored ID is used only when the list is
                // empty.
                if (this.KeywordTypes.Count > 0)
                {
                    this.PrimaryKeywordTypeID = this.KeywordTypes[0].ID;
                }

                // Returns null when the stored ID is not found among the application's Keyword
                // Types, so callers that read .ID from this will throw.
                return this.Application.Core.KeywordTypes.Find(this.PrimaryKeywordTypeID);
            }
        }

        /// <summary>
        /// The identifier of the primary <see cref="KeywordType"/> for this Keyset.
        /// </summary>
        internal long PrimaryKeywordTypeID { get; set; }
        #endregion Properties

        #region Constructors
        internal Keyset(Application application)
            : base(application)
        { }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Creates a new keyset data for this Keyset in the database.
        /// </summary>
        /// <param name="keywords">
        /// The keywords to apply to this new keyset data.
        /// </param>
        /// <returns>
        /// The newly-created <see cref="KeysetData"/>.
        /// <c>Null</c> if no keyset data was created.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="keywords"/> is <c>null</c>.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// The specified keyset may not exist or the user may not have appropriate privileges.
        /// </exception>
        public KeysetData Create(System.Collections.Generic.List<Keyword> keywords)
        {
            if (null == keywords)
            {
                throw ArgumentExceptions.ObjectNull(nameof(keywords));
            }

            // The editable list is checked instead of CanEdit, so an external Keyset is rejected
            // here only if it is also missing from that list.
            if (this.Application.Core.EditableAutoFillKeywordSets.Find(this.ID) == null)
            {
                throw new InvalidOperationException(String.Format("The supplied Keyset '{0}' ({1}) does not exist or the user does not have appropriate privileges", this.Name, this.ID));
            }

            var keysetData = this.Application.CoreContext.KeysetServiceAccess.CreateKeysetData(this.ID, keywords);

            // A result with an ID of zero or less counts as nothing created, so callers get null
            // and never a record without an identity.
            return keysetData == null || keysetData.ID <= 0 ? null : keysetData;
        }

        /// <summary>
        /// Deletes a specific keyset data for this Keyset from the database.
        /// </summary>
        /// <param name="keysetData">The keyset data to delete.</param>
        /// <returns>
        /// <c>True</c> if No errors encountered during the delete.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="keysetData"/> is <c>null</c>.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// The specified keyset may not exist or the user may not have appropriate privileges.
        /// </exception>
        public bool Delete(KeysetData keysetData)
        {
            if (null == keysetData)
            {
                throw ArgumentExceptions.ObjectNull(nameof(keysetData));
            }

            // This runs before the privilege check, so data from another Keyset is rejected even
            // when this Keyset would be editable.
            if (this.ID != keysetData.Keyset.ID)
            {
                throw new InvalidOperationException(String.Format("Cannot delete KeysetData of Keyset '{0}' ({1}) from Keyset '{2}' ({3})", keysetData.Keyset.Name, keysetData.Keyset.ID, this.Name, this.ID));
            }

            if (this.Application.Core.EditableAutoFillKeywordSets.Find(this.ID) == null)
            {
                throw new InvalidOperationException(String.Format("The supplied Keyset '{0}' ({1}) does not exist or the user does not have appropriate privileges", this.Name, this.ID));
            }

            return this.Application.CoreContext.KeysetServiceAccess.DeleteKeysetData(keysetData);
        }

        /// <summary>
        /// Retrieves a list of associated keyset data from this Keyset by primary keyword.
        /// </summary>
        /// <param name="primaryKeyword">The primary keyword used to find keyset data from this Keyset.</param>
        /// <returns>
        /// The <see cref="KeysetDataList"/> containing keyset data.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="primaryKeyword"/> is <c>null</c>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// The Primary Keyword Type of this Keyset does not match the Keyword Type of the specified Keyword.
        /// </exception>
        public KeysetDataList GetKeysetData(Keyword primaryKeyword)
        {
            if (null == primaryKeyword)
            {
                throw ArgumentExceptions.ObjectNull(nameof(primaryKeyword));
            }

            // The ID comparison reads PrimaryKeywordType on every call, which goes through a
            // lookup and refreshes PrimaryKeywordTypeID as a side effect.
            if (primaryKeyword.KeywordType.ID != this.PrimaryKeywordType.ID)
            {
                var message = String.Format("Primary Keyword Type '{0}' ({1}) does not match the primary Keyword Type of this Keyset '{2}' ({3})", primaryKeyword.KeywordType.Name, primaryKeyword.KeywordType.ID, this.Name, this.ID);
                throw ArgumentExceptions.Custom(nameof(primaryKeyword), message);
            }

            return this.Application.CoreContext.KeysetServiceAccess.GetKeysetData(this.ID, primaryKeyword);
        }

        /// <summary>
        /// Retrieves a list of associated keyset data from this Keyset by collection of primary keywords.
        /// </summary>
        /// <param name="primaryKeywords">The primary keywords used to find keyset data from this Keyset.</param>
        /// <returns>
        /// The <see cref="KeysetDataList"/> containing keyset data.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="primaryKeywords"/> is <c>null</c>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// The Primary Keyword Type of this Keyset does not match the Keyword Type of a Keyword in the specified collection.
        /// </exception>
        public KeysetDataList GetKeysetData(System.Collections.Generic.ICollection<Keyword> primaryKeywords)
        {
            if (null == primaryKeywords)
            {
                throw ArgumentExceptions.ObjectNull(nameof(primaryKeywords));
            }

            // An empty collection is rejected here so the service is never asked for data with no
            // keys.
            if (primaryKeywords.Count == 0)
            {
                string message = string.Format("No Keywords were found in the Keyword collection. Keyset '{0}' ({1})", this.Name, this.ID);
                throw ArgumentExceptions.Custom(nameof(primaryKeywords), message);
            }

            // Every keyword is checked before any service call, so one mismatched type fails the
            // whole request and nothing is fetched.
            foreach (Keyword k in primaryKeywords)
            {
                if (k.KeywordType.ID != this.PrimaryKeywordType.ID)
                {
                    string message = string.Format("Primary Keyword Type '{0}' ({1}) does not match the primary Keyword Type of this Keyset '{2}' ({3})", k.KeywordType.Name, k.KeywordType.ID, this.Name, this.ID);
                    // The parameter name reported is the loop variable "k", not primaryKeywords.
                    throw ArgumentExceptions.Custom(nameof(k), message);
                }
            }

            return this.Application.CoreContext.KeysetServiceAccess.GetKeysetData(this.ID, primaryKeywords);
        }

        /// <summary>
        /// Updates an existing <see cref="Meldanix.Unity.KeysetData"/>.
        /// </summary>
        /// <param name="keysetData">The keyset data to update.</param>
        /// <param name="keywords">The keywords to associate with this keyset data.</param>
        /// <returns>
        /// A new <see cref="KeysetData"/> object with the information contained in the keyword collection.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="keysetData"/> or <paramref name="keywords"/> is <c>null</c>.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// The specified keyset may not exist or the user may not have appropriate privileges.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="keysetData"/> does not belong to this Keyset.<br/>
        ///   -OR-<br/>
        /// <paramref name="keywords"/> and <paramref name="keysetData"/> do not belong to the same Keyset.
        /// </exception>
        public void Update(KeysetData keysetData, System.Collections.Generic.ICollection<Keyword> keywords)
        {
            if (null == keysetData)
            {
                throw ArgumentExceptions.ObjectNull(nameof(keysetData));
            }

            // The privilege check runs before the ownership check, so a caller without rights gets
            // InvalidOperationException even when the data belongs to another Keyset.
            if (this.Application.Core.EditableAutoFillKeywordSets.Find(this.ID) == null)
            {
                throw new InvalidOperationException(String.Format("The supplied Keyset '{0}' ({1}) does not exist or the user does not have appropriate privileges", this.Name, this.ID));
            }

            if (this.ID != keysetData.Keyset.ID)
            {
                string message = string.Format("The KeysetData object belongs to Keyset '{0}' ({1}) and cannot be updated for Keyset '{2}' ({3})", keysetData.Keyset.Name, keysetData.Keyset.ID, this.Name, this.ID);
                throw ArgumentExceptions.Custom(nameof(keysetData), message);
            }

            // The existing keysetData object is refreshed in place, so references the caller
            // already holds see the new ID and keywords. If the service returns null, Clone leaves
            // the object as it was.
            keysetData.Clone(this.UpdateKeyset(keywords, keysetData.PrimaryKeyword, keysetData.ID));
        }

        /// <summary>
        /// Creates a new keyset record and updates the keywords.
        /// </summary>
        /// <param name="primaryKeyword">The primary keyword used to set keyset data for this Keyset.</param>
        /// <param name="keywords">The keywords to associate with this keyset data.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="keywords"/> or <paramref name="primaryKeyword"/> is <c>null</c>.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// The specified keyset may not exist or the user may not have appropriate privileges.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// The Keyword Type of <paramref name="primaryKeyword"/> does not match the primary Keyword Type of this Keyset,
        /// or <paramref name="keywords"/> is empty.
        /// </exception>
        public void Update(Keyword primaryKeyword, System.Collections.Generic.ICollection<Keyword> keywords)
        {
            // An ID of zero asks the service to create a new record rather than update an existing
            // one; the result is discarded.
            this.UpdateKeyset(keywords, primaryKeyword, 0);
        }

        /// <summary>
        /// Shared path for both Update overloads: keysetDataID is the existing record's ID, or 0
        /// for a new record. Checks run in this order: null arguments, privilege, primary type,
        /// then an empty collection.
        /// </summary>
        private KeysetData UpdateKeyset(System.Collections.Generic.ICollection<Keyword> keywords, Keyword primaryKeyword, long keysetDataID)
        {
            if (null == keywords)
            {
                throw ArgumentExceptions.ObjectNull(nameof(keywords));
            }

            if (null == primaryKeyword)
            {
                throw ArgumentExceptions.ObjectNull(nameof(primaryKeyword));
            }

            if (this.Application.Core.EditableAutoFillKeywordSets.Find(this.ID) == null)
            {
                throw new InvalidOperationException(String.Format("The supplied Keyset '{0}' ({1}) does not exist or the user does not have appropriate privileges", this.Name, this.ID));
            }

            if (primaryKeyword.KeywordType.ID != this.PrimaryKeywordType.ID)
            {
                var message = String.Format("Primary Keyword Type '{0}' ({1}) does not match the primary Keyword Type of this Keyset '{2}' ({3})", primaryKeyword.KeywordType.Name, primaryKeyword.KeywordType.ID, this.Name, this.ID);
                throw ArgumentExceptions.Custom(nameof(primaryKeyword), message);
            }

            // The empty check comes after the primary type check, so a mismatched primary keyword
            // is reported first even when the collection is also empty.
            if (keywords.Count == 0)
            {
                string message = string.Format("No keywords were found in the keyword collection to update record for '{0}' on Keyset '{1}' ({2})", primaryKeyword.Value, this.Name, this.ID);
                throw ArgumentExceptions.Custom(nameof(keywords), message);
            }

            return this.Application.CoreContext.KeysetServiceAccess.UpdateKeysetData(this.ID, keysetDataID, primaryKeyword, keywords);
        }

        #endregion //Methods
    }
}
