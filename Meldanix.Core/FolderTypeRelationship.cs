/*
 * Holds one internal relationship entry that can point at a folder type and a list of keyword
 * types, next to a ContentType flags value. The setters are internal and do not keep the flags in
 * step with which references are set. FolderTypeRelationshipList is a plain List of these entries.
 */
namespace Meldanix.Core
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Common.Core.Keywords;

    /// <exclude/>
    internal sealed class FolderTypeRelationship
    {
        #region Types
        /// <exclude/>
        [Flags()]
        public enum ContentType : long
        {
            /// <summary>
            /// The values are separate bits; FolderType | KeywordTypes gives 3.
            /// </summary>
            None = 0,
            FolderType = 1,
            KeywordTypes = 2,
        }
        #endregion Types

        #region Fields
        private FolderType _folderType;
        private KeywordTypeList _keywordTypes;
	    /// <summary>
	    /// Starts as None (0) until the Content setter assigns it.
	    /// </summary>
	    private ContentType _content;
        #endregion

        #region Properties
        /// <exclude/>
        public ContentType Content
        {
            get { return this._content; }
            internal set { this._content = value; }
        }

        /// <exclude/>
        public FolderType FolderType
        {
            get { return this._folderType; }
            internal set { this._folderType = value; }
        }

        /// <exclude/>
        public KeywordTypeList KeywordTypes
        {
            get { return this._keywordTypes; }
            internal set { this._keywordTypes = value; }
        }
        #endregion Properties

    }

	/// <exclude/>
	internal sealed class FolderTypeRelationshipList : List<FolderTypeRelationship> { }
}
