/*
 * Holds one custom query's settings. Callers can read the public members, but only code in this
 * assembly can set them. The internal search and display options are visible only to this
 * assembly.
 */
using System;

using Meldanix.Unity.Extensions;
using Meldanix.Unity.CodeAnalysis;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    public sealed class CustomQuery : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        #region Public Properties

        private Icon _icon;
        public Icon Icon
        {
            get
            {
                // Builds the icon on first read from IconID and IconBitmapID, so both must be set
                // before Icon is first read. Later changes to them leave the cached icon unchanged
                // unless the setter replaces it.
                return _icon ?? (_icon = new Icon(Application, IconID, IconBitmapID));
            }
            internal set
            {
                _icon = value;
            }
        }

        public long ID { get; internal set; }

        public string Instructions { get; internal set; }

        public string Name { get; internal set; }

        public CustomQueryType Type { get; internal set; }

        /// <summary>
        /// Starts as an empty list rather than null, so callers can enumerate it before one is
        /// assigned; KeywordTypes below does the same.
        /// </summary>
        public DocumentTypeList DocumentTypes { get; internal set; } = new DocumentTypeList();

        public KeywordTypeList KeywordTypes { get; internal set; } = new KeywordTypeList();

        public bool WorkflowFilterOnly { get; internal set; }

        #endregion

        #region Internal Properties

        internal bool AllowTextSearch { get; set; }

        internal bool BinaryOperator { get; set; }

        internal CustomQueryDateOptions DateOptions { get; set; }

        internal DateTime? DefaultDateRangeEnd { get; set; }

        internal DateTime? DefaultDateRangeStart { get; set; }

        internal long IconBitmapID { get; set; }

        internal long IconID { get; set; }

        internal bool KeywordDropDown { get; set; }

        internal bool OrDuplicateKeywords { get; set; }

        internal QueryWarningLevel QueryWarningLevel { get; set; }

        internal bool SortByDocumentType { get; set; }

        internal long SortOrder { get; set; }

        internal bool UnaryOperator { get; set; }

        internal bool UseKeywordEdit { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Only assembly code can create one; the app passed to the base is the Application that
        /// Icon later uses.
        /// </summary>
        internal CustomQuery(Application app)
            : base(app)
        { }

        #endregion
    }
}
