/*
 * Describes one XML node path mapped to target document type, keyword group and keyword type
 * names, and raises PropertyChanged through OnPropertyChanged. The KnownType hook lets serializers
 * accept XMLClassificationMapping wherever an XMLMapping is declared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Meldanix.Common.Capture.XMLImport
{
    [DataContract]
    [KnownType("GetClassificationKnownType")]
    public class XMLMapping : IMapping, INotifyPropertyChanged
    {
        private string _displayName;

        [DataMember]
        public System.Guid ID { get; set; }

        [DataMember]
        public Int64 UniqueID { get; set; }

        [DataMember]
        public List<string> NodeValues { get; set; } = new List<string>();

        [DataMember]
        public string NodePath { get; set; }

        public string DisplayName
        {
            // An unset or empty name yields NodePath, so assigning null brings back the path.
            get
            { return string.IsNullOrEmpty(_displayName) ? NodePath : _displayName; }
            set
            { _displayName = value; }
        }

        public string NodeName
        {
            get
            { return string.IsNullOrEmpty(NodePath) ? NodePath : NodePath.Split('/')[NodePath.Split('/').Length - 1]; }
        }

        [DataMember]
        public string NodeValue { get; set; }

        [DataMember]
        public string OnBaseKeywordGroupName { get; set; }

        [DataMember]
        public string OnBaseDocumentTypeName { get; set; }

        [DataMember]
        public string OnBaseKeywordTypeName { get; set; }

        /// <summary>
        /// Generic Mapping constructor
        /// </summary>
        public XMLMapping()
            : base()
        {
            // Each new mapping gets a distinct Guid, which the copying constructor in
            // XMLClassificationMapping overwrites.
            ID = System.Guid.NewGuid();
        }

        private static System.Type[] GetClassificationKnownType()
        {
            return new System.Type[] { typeof(XMLClassificationMapping) };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
