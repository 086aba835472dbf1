using System;
using Meldanix.Types.Emit;
using Meldanix.Types;

namespace Meldanix.Controls.Web.OBMappingControl
{
    /// <summary>
    /// The KeywordType object represents an OBKeyword
    /// </summary> 
    [ElementClass(ElementSerialization.TcpOnly)]
    public class KeywordType
    {
        /// <summary>
        /// Defaults to 0 until set.
        /// </summary>
        private long _id = 0;
        private string _name;

        /// <summary>
        /// Gets/Sets Keyword ID.
        /// </summary>
        [ElementField("Id")]
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Gets/Sets Keyword Name.
        /// </summary>
        [ElementField("Name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }

    /// <summary>
    /// The KeywordMapping object represents the mapping of an 
    /// OBKeyword to a data collection field
    /// </summary> 
    [ElementClass(default(ElementSerialization))]
    public class KeywordMapping
    {
        /// <summary>
        /// All numeric fields default to 0 until set, and the string fields to null.
        /// </summary>
        private long _keytypeId = 0;
        private long _datatype = 0;
        private long _id = 0;
        private string _fieldName;
        private string _name;

        /// <summary>
        /// Gets/Sets Keyword Type ID.
        /// </summary>
        [ElementField("KeyTypeId")]
        public long KeyTypeId
        {
            get { return _keytypeId; }
            set { _keytypeId = value; }
        }
        /// <summary>
        /// Gets/Sets Keyword ID.
        /// </summary>
        [ElementField("Id")]
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Gets/Sets Data collection field.
        /// </summary>
        [ElementField("FieldName")]
        public string FieldName
        {
            get { return _fieldName; }
            set { _fieldName = value; }
        }
        /// <summary>
        /// Gets/Sets Keyword Name.
        /// </summary>
        [ElementField("Name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// Gets/Sets Keyword Datatype.
        /// </summary>
        [ElementField("KeywordDataType")]
        public long KeywordDataType
        {
            get { return _datatype; }
            set { _datatype = value; }
        }

    }
}
