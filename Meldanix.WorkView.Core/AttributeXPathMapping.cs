using FenteLor;
using Meldanix.WorkView.Internal;
using System;
using System.Xml;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	///     This is an implementation of the attribute mapping interface which returns the first
	///     value matching the XPath.
	/// </summary>
	public class AttributeXPathMapping : AttributeMapping<rmattributexpathmapping>, IAttributeXPathMapping
	{
		public AttributeXPathMapping( string dataSourceName )
			: this( dataSourceName, new rmattributemapping(), new rmattributexpathmapping() )
		{
		}

		public AttributeXPathMapping( string dataSourceName, rmattributemapping attributeMapping, rmattributexpathmapping dObj )
			: base( dataSourceName, attributeMapping, dObj )
		{ }

		/// <summary>
		///     XPath used to get the value to map to.
		/// </summary>
		public String SourceXPath
		{
			get => ExtendedDataObject.sourcexpath;
			set => ExtendedDataObject.sourcexpath = value;
		}

		/// <summary>
		/// Links the extended record to its base attribute mapping record by the same ID.
		/// </summary>
		protected override void SetExtendedID( long id )
		{
			ExtendedDataObject.attributemappingid = id;
		}

		internal override void InitializeFromXmlNode( String dataSourceName, XmlNode node )
		{
			base.InitializeFromXmlNode( dataSourceName, node );

			// Only the first XPath attribute is read; if it is absent, SourceXPath is left
			// unchanged.
			XmlNode nXPath = node.SelectSingleNode( "(@XPath)[1]" );
			if( nXPath != null )
			{
				SourceXPath = nXPath.Value;
			}
		}
	}
}
