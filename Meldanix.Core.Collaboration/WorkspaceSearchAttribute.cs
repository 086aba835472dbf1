using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Meldanix.Core.Collaboration;
using Meldanix.Types;

using Meldanix;

namespace Meldanix.Core.Collaboration
{
	/// <summary>
    /// Used as a method parameter to perform advanced workspace searches.  
    /// The search builds "where" clauses from the supplied 
    /// attributes and text boundary values.  Additionally, textual
    /// criteria created by the passed in WorkspaceSearchAttribute objects
    /// are provided more flexibility through setting a WorkspaceSearch.Operator
    /// and WorkspaceSearch.Connector.
	/// </summary>
	/// 	
	/// <seealso cref="WorkspaceAttributeValueList"/> 
	/// <seealso cref="WorkspaceSearchAttributeList"/> 
    [Serializable]
    [XmlRoot("WorkspaceSearchAttribute", Namespace = "")]
    public class WorkspaceSearchAttribute
    {
        /// <summary>
        /// This is null after the parameterless constructor. Search reads AttributeValue.ID and
        /// Attribute.DataType, so both must be set before a search.
        /// </summary>
        WorkspaceAttributeValue attribute;
        WorkspaceSearch.Operator op;
        WorkspaceSearch.Connector connector;

        /// <summary>
        /// Primary class constructor.
        /// </summary>
        /// <param name="attribute">The attribute the search is to be conducted on.</param>
        /// <param name="op">A WorkspaceSearch.Operator value indicating a welectional operator.</param>
        /// <param name="connector">A WorkspaceSearch.Connector value indicating the append condition for multiple attribute search conditions.</param>
        public WorkspaceSearchAttribute(WorkspaceAttributeValue attribute,
            WorkspaceSearch.Operator op,
            WorkspaceSearch.Connector connector)
        {
            this.attribute = attribute;
            this.op = op;
            this.connector = connector;
        }

        /// <summary>
        /// Secondary class constructor.
        /// </summary>
        /// <param name="attribute">The attribute the search is to be conducted on.</param>
        public WorkspaceSearchAttribute(WorkspaceAttributeValue attribute)
            : this(attribute, WorkspaceSearch.Operator.Equal, WorkspaceSearch.Connector.And)
        {
        }

        // Constructor required for serializer
        public WorkspaceSearchAttribute()
        {
        }

        /// <summary>
        /// Constructs the search attribute from an Element holding attribute information
        /// </summary>
        /// <param name="element"> The element holding the attribute information </param>
        public WorkspaceSearchAttribute( Element element )
        {
            // The connector and operator are stored as integers and cast to the enums without a
            // range check.
            this.Connector = (WorkspaceSearch.Connector)Convert.ToInt64( element.Properties["connector"] );
            this.Operator = (WorkspaceSearch.Operator)Convert.ToInt64( element.Properties["operator"] );
            // The attribute definition comes from the nested "attributeType" element, and the
            // value comes from the nested "attributeValue" element. Both must be present.
            Element containingAttribute = element.Properties["attributeType"] as Element;
            Data.WorkspaceAttribute attribute = new Data.WorkspaceAttribute();
            attribute.ID = Convert.ToInt64( containingAttribute.Properties["id"] );
            attribute.Name = Convert.ToString( containingAttribute.Properties["name"] );
            attribute.WorkspaceTemplateID = Convert.ToInt64( containingAttribute.Properties["workspaceTemplateID"] );
            attribute.DataType = (AttributeDataType)Convert.ToInt64( containingAttribute.Properties["dataType"] );
            attribute.AttributeDataLength = Convert.ToInt64( containingAttribute.Properties["attributeDataLength"] );
            attribute.SequenceNumber = Convert.ToInt64( containingAttribute.Properties["sequenceNumber"] );
            string value = Convert.ToString( ( element.Properties["attributeValue"] as Element ).Properties["value"] );
            // The value object takes its ID from this attribute, so the search column becomes attr
            // plus this ID.
            WorkspaceAttributeValue attValue = new WorkspaceAttributeValue( attribute, value );
            this.AttributeValue = attValue;
        }

        private void SetAttributeValue( Element valElement, string value )
        {
            Data.WorkspaceAttribute att = new Data.WorkspaceAttribute();
            att.ID = Convert.ToInt64( valElement.Properties["id"] );
            att.AttributeDataLength = Convert.ToInt64( valElement.Properties["attributeDataLength"] );
            att.DataType = (AttributeDataType)Convert.ToInt64( valElement.Properties["dataType"] );
            att.Name = Convert.ToString( valElement.Properties["name"] );
            att.SequenceNumber = Convert.ToInt64( valElement.Properties["sequenceNumber"] );
            att.WorkspaceTemplateID = Convert.ToInt64( valElement.Properties["workspaceTemplateID"] );

            // This builds the same shape as the Element constructor, but from a flat element that
            // holds the attribute fields directly.
            this.AttributeValue = new WorkspaceAttributeValue( att, value );
        }
        
        /// <summary>
        /// Related attribute value
        /// </summary>
        public WorkspaceAttributeValue AttributeValue
        {
            get { return attribute; }
            set { attribute = value; }
        }

        /// <summary>
        /// <see cref="WorkspaceSearch.Operator"/>
        /// </summary>
        [XmlAttribute]
        public WorkspaceSearch.Operator Operator
        {
            get { return op; }
            set { op = value; }
        }

        /// <summary>
        /// <see cref="WorkspaceSearch.Connector"/>
        /// </summary>
        [XmlAttribute]
        public WorkspaceSearch.Connector Connector
        {
            get { return connector; }
            set { connector = value; }
        }
	}

    [Serializable]
    [XmlRoot("WorkspaceSearchAttributeList", Namespace = "")]
    public class WorkspaceSearchAttributeList : List <WorkspaceSearchAttribute>
    {
    }
}
