using System;
using System.Xml.Serialization;
using Meldanix.Core.Collaboration;
using System.Collections.Generic;

using Meldanix;

namespace Meldanix.Core.Collaboration
{
    /// <summary>
    /// Used as an array parameter for passing a list of attributes to 
    /// various methods in the collaboration module.
    /// </summary>
    [Serializable]
    [XmlRoot("WorkspaceAttributeValue", Namespace = "")]
    public class WorkspaceAttributeValue
    {
        private long _id;
        private string _attributeValue;
        private Data.WorkspaceAttribute _attribute;

        /// <summary>
        /// The database ID of the attribute.  When used in the collaboration module to
        /// store or update a picklist value and the attribute isn't initialized, setting
        /// the ID of the object will initialize the attribute object before looking
        /// up the picklist value to avoid any unnecessary database calls.
        /// </summary>
        [XmlAttribute]
        public long ID
        {
            // When an Attribute is set, its ID takes precedence and is copied into _id.
            get
            {
                if (this.Attribute != null)
                {
                    _id = this.Attribute.ID;
                }

                return _id;
            }
            set
            {
                // The stored ID is written through to the attribute so that both stay equal.
                _id = value;
                if (this.Attribute != null)
                {
                    this.Attribute.ID = value;
                }
            }
        }

        /// <summary>
        /// The attributes value
        /// </summary>
        [XmlAttribute]
        public string Value
        {
            get { return _attributeValue; }
            set { _attributeValue = value; }
        }
        /// <summary>
        /// The attribute
        /// </summary>
        public Data.WorkspaceAttribute Attribute
        {
            get { return _attribute; }
            set { _attribute = value; }
        }

        /// <summary>
        /// Required by serializer.  This constructor should never be used.
        /// </summary>
        public WorkspaceAttributeValue()
        {
        }

        /// <summary>
        /// Constructs a ext value pair.
        /// </summary>
        /// <param name="attribute">Attribute definition</param>
        /// <param name="attributeValue">Attribute value</param>
        public WorkspaceAttributeValue(Data.WorkspaceAttribute attribute, string attributeValue)
        {
            this.Attribute = attribute;
            this.Value = attributeValue;
        }
    }

    [Serializable]
    [XmlRoot("WorkspaceAttributeValueList", Namespace = "")]
    public class WorkspaceAttributeValueList : List<WorkspaceAttributeValue>
    {
        /// <summary>
        /// This is a linear scan that returns the first value with a matching ID, or null if none
        /// matches.
        /// </summary>
        public WorkspaceAttributeValue FindByID(long attributeID)
        {
            // iterate through the list to find the attribute value object wiith the corresponding ID.

            int i;

            for (i = 0; i < Count; i++)
            {
                WorkspaceAttributeValue curObj = this[i];
                if (curObj.ID == attributeID)
                    return curObj;
            }
            return null;
        }
    }
}
