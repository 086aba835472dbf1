using System.Collections.Generic;
using Meldanix.Common.Forms;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core.UnityAPI
{
    /// <summary>
    /// The arguments for the script that generates external keywords for a dataset.
    /// </summary>
    public class ExternalKeywordDataSetArguments : UnityScriptArguments, IUnityScriptArguments<ExternalKeywordDataSetArguments>
    {
        private readonly KeywordType _keywordType;
        private readonly string _searchValue;
        /// <summary>
        /// Set only in the constructor; null or empty when the keyword has no parent relationship.
        /// </summary>
        private KeywordRecordList _relatedKeywordRecords;

        /// <summary>
        /// The keyword type for which the data set item values are sought.
        /// </summary>
        public KeywordType KeywordType => _keywordType;

        /// <summary>
        /// The text input by the user used to filter the potential data set items; 
        /// null or empty string when not provided and/or when the full data set is requested.
        /// </summary>
        public string SearchValue => _searchValue;

        /// <summary>
        /// A collection of keyword records related to the current relationships. 
        /// This parameter is only relevant for child keywords with a relationship. 
        /// In those cases it will contain one or more keyword records containing the parent keyword and 
        /// value to filter the data set.
        /// </summary>
        public KeywordRecordList RelatedKeywordRecords => _relatedKeywordRecords;

        /// <summary>
        /// The collection that must be populated by the script with sorted data set item values.
        /// </summary>
        public IList<string> DataSetItems { get; set; }

        /// <summary>
        /// The search value may be null or empty to request the full data set.
        /// </summary>
        internal ExternalKeywordDataSetArguments( KeywordType keywordType, string searchValue, KeywordRecordList keywordRecords )
        {
            _keywordType = keywordType;
            _searchValue = searchValue;
            _relatedKeywordRecords = keywordRecords;
        }
    }
}
