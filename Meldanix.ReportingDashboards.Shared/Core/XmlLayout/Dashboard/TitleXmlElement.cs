/*
 * Reads a dashboard Title element from an XmlReader, keeping Text editable and the other
 * attributes as raw strings, and WriteXml writes them back, leaving out any that are null or
 * empty. Child markup is captured only when the element has no Url.
 */
using System;
using System.Xml;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard;

namespace Meldanix.ReportingDashboards.Shared.Core.XmlLayout.Dashboard
	{
	public class TitleXmlElement : ITitleXmlElement
		{
		private string _alignment;
		private string _content;
		private string _includeMasterFilterState;
		private string _url;
		private string _visible;

		public TitleXmlElement(XmlReader reader)
			{
			if( reader.ReadState != ReadState.Interactive )
				{
				throw new ArgumentException( "Reader is in an invalid state.", nameof (reader) );
				}

			Text = reader.GetAttribute( "Text" );
			_alignment = reader.GetAttribute( "Alignment" );
			_url = reader.GetAttribute( "Url" );
			_includeMasterFilterState = reader.GetAttribute( "IncludeMasterFilterState" );
			_visible = reader.GetAttribute( "Visible" );
			// With a Url present the children are not stored, and only a single Read is made to
			// step off the start tag.
			if( UtilityMethods.IsNullOrEmpty( _url ) )
				{
				// ReadInnerXml also advances past the end tag.
				_content = reader.ReadInnerXml();
				}
			else
				{
				reader.Read();
				}
			}

		/// <summary>
		/// Leaves every field null, so WriteXml emits only a Title element with a Text attribute.
		/// </summary>
		internal TitleXmlElement()
			{
			}

		public string Text { get; set; }

		/// <summary>
		///     Writes XML to writer.
		/// </summary>
		/// <param name="writer"></param>
		public void WriteXml(XmlWriter writer)
			{
			writer.WriteStartElement( "Title" );
			// Text is always written, unlike the optional attributes below.
			writer.WriteAttributeString( "Text", Text );
			if( UtilityMethods.IsNotNullOrEmpty( _alignment ) )
				{
				writer.WriteAttributeString( "Alignment", _alignment );
				}

			if( UtilityMethods.IsNotNullOrEmpty( _url ) )
				{
				writer.WriteAttributeString( "Url", _url );
				}
            
			if( UtilityMethods.IsNotNullOrEmpty( _includeMasterFilterState ) )
				{
				writer.WriteAttributeString( "IncludeMasterFilterState", _includeMasterFilterState );
				}

			if( UtilityMethods.IsNotNullOrEmpty( _visible ) )
				{
				writer.WriteAttributeString( "Visible", _visible );
				}

			if( UtilityMethods.IsNotNullOrEmpty( _content ) )
				{
				// The stored child markup is written unchanged, without escaping.
				writer.WriteRaw( _content );
				}
			writer.WriteEndElement();
			}
		}
	}
