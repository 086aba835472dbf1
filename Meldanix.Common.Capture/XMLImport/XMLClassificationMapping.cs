/*
 * Extends a mapping with the field mappings and group mappings linked under one classification,
 * plus working lists of nodes and candidates used while mapping. Of the members this class
 * declares, only the index mappings, group mappings and classification node pairs are data
 * members. The count properties read zero when their lists are null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Meldanix.Common.Capture.XMLImport
{
    [DataContract]
    public class XMLClassificationMapping : XMLMapping
    {
        [DataMember]
        public List<XMLMapping> IndexMappings { get; set; }

        [DataMember]
        public List<XMLClassificationMapping> GroupMappings{ get; set; }

        [DataMember]
        private List<System.Tuple<string, string>> _classificationNodes = new List<System.Tuple<string, string>>();

        public string Name { get; set; }

        public string FileName { get; set; }

        public List<string> BrainwareFields { get; set; }

        public int BrainwareFieldCount => BrainwareFields?.Count ?? 0;

        public int KeywordTypeCount => KeywordMappingCandidates?.Count ?? 0;

        /// <summary>
        /// Counts the direct index mappings plus those one level down in each group, so groups
        /// nested deeper are skipped; e.g. 3 direct mappings and groups holding 2 and null give 5.
        /// </summary>
        public int LinkedFieldCount =>
            (IndexMappings?.Count ?? 0) + (GroupMappings == null ? 0 : GroupMappings.Sum(gm => gm.IndexMappings?.Count ?? 0));

        public int LinkedGroupCount => GroupMappings?.Count ?? 0;

        public bool ExtractionMappingComplete { get; set; } = false;

        public List<XMLNode> AllNodePaths { get; set; } = new List<XMLNode>();

        public List<XMLNode> AllIndexNodes { get; set; } = new List<XMLNode>();

        public List<XMLNode> AllNodeGroups { get; set; } = new List<XMLNode>();

        public List<MappingCandidate> KeywordMappingCandidates { get; set; } = new List<MappingCandidate>();

        public List<MappingCandidate> GroupMappingCandidates { get; set; } = new List<MappingCandidate>();

        public List<MappingCandidate> GroupIndexMappingCandidates { get; set; } = new List<MappingCandidate>();

        /// <summary>
        /// Class Mapping constructor
        /// </summary>
        public XMLClassificationMapping()
            : base()
        { }

        /// <summary>
        /// Class Mapping constructor
        /// <para>
        /// Constructs a ClassMapping object from an XMLMapping
        /// </para>
        /// </summary>
        /// <param name="baseMapping">The mapping whose values are copied.</param>
        public XMLClassificationMapping(XMLMapping baseMapping)
            : base()
        {
            // The source's getter falls back to NodePath, so when the source has no display name
            // of its own, its path is stored here as the name.
            DisplayName = baseMapping.DisplayName;
            // Replaces the Guid the base constructor generated, so the copy keeps the source's
            // identity.
            ID = baseMapping.ID;
            NodePath = baseMapping.NodePath;
            NodeValue = baseMapping.NodeValue;
            // Shares the source's list instance, so changes made through either mapping show in
            // both.
            NodeValues = baseMapping.NodeValues;
            OnBaseDocumentTypeName = baseMapping.OnBaseDocumentTypeName;
            OnBaseKeywordGroupName = baseMapping.OnBaseKeywordGroupName;
            OnBaseKeywordTypeName = baseMapping.OnBaseKeywordTypeName;
            UniqueID = baseMapping.UniqueID;
        }

        public List<System.Tuple<string, string>> ClassificationNodes
        {
            get { return _classificationNodes; }
            set
            {
                _classificationNodes = value;
                // Raised only when the whole list is replaced; adding or removing items sends no
                // notification.
                OnPropertyChanged("ClassificationNodes");
            }
        }
    }
}
