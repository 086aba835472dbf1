/*
 * Represents an attribute mapping whose result is a fixed string, kept in the value field of the
 * extended data object handed to the base class. Loading from a template XML node runs the base
 * initialization first and then reads the Value attribute.
 */
using FenteLor;
using Meldanix.WorkView.Internal;
using System;
using System.Xml;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	///     This is an implementation of the attribute mapping interface which returns a static
	///     value.
	/// </summary>
	public class AttributeValueMapping : AttributeMapping<rmattributevaluemapping>, IAttributeValueMapping
	{
		public AttributeValueMapping( string dataSourceName )
			: this( dataSourceName, new rmattributemapping(), new rmattributevaluemapping() )
		{
		}

		public AttributeValueMapping( string dataSourceName, rmattributemapping attributeMapping, rmattributevaluemapping dObj )
			: base( dataSourceName, attributeMapping, dObj )
		{
		}

		/// <summary>
		///     Value of attribute.
		/// </summary>
		public String Value
		{
			get => ExtendedDataObject.value;
			set => ExtendedDataObject.value = value;
		}

		protected override void SetExtendedID( long id )
		{
			ExtendedDataObject.attributemappingid = id;
		}

		internal override void InitializeFromXmlNode( String dataSourceName, XmlNode node )
		{
			base.InitializeFromXmlNode( dataSourceName, node );

			// The path selects the node's own Value attribute; if it is absent, Value keeps
			// whatever the data object already held.
			XmlNode nValue = node.SelectSingleNode( "(@Value)[1]" );
			if( nValue != null )
			{
				Value = nValue.Value;
			}
		}
	}
}
