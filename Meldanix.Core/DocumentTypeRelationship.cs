/*
 * Holds one relationship entry that can point at a document type, a document type group and a list
 * of keyword types, next to a ContentType flags value. Every setter is internal, so only code in
 * this assembly fills an entry in, and the setters never tie the flags to which references are
 * non-null. DocumentTypeRelationshipList is a plain List of these entries with nothing added.
 */
namespace Meldanix.Core
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Common.Core.Keywords;

    /// <exclude/>
    public sealed class DocumentTypeRelationship
    {
        #region Types
        /// <exclude/>
        [Flags()]
        public enum ContentType : long
        {
            /// <summary>
            /// Each value is a separate bit, so values combine with bitwise OR; for example
            /// DocumentType | KeywordTypes gives 5.
            /// </summary>
            None = 0,
            DocumentType = 1,
            DocumentTypeGroup = 2,
            KeywordTypes = 4
        }
	    #endregion Types
	
        #region Fields
        /// <summary>
        /// Stays null unless the internal setter assigns it.
        /// </summary>
        private DocumentType _docType;
        private DocumentTypeGroup _docTypeGroup;
        private KeywordTypeList _keywordTypes;
	    /// <summary>
	    /// Starts as None (0) until the Content setter runs.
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
        public DocumentType DocumentType
        {
            get { return this._docType; }
            internal set { this._docType = value; }
        }

        /// <exclude/>
        public DocumentTypeGroup DocumentTypeGroup
        {
            get { return this._docTypeGroup; }
            internal set { this._docTypeGroup = value; }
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
	public sealed class DocumentTypeRelationshipList : List<DocumentTypeRelationship> { }
}
