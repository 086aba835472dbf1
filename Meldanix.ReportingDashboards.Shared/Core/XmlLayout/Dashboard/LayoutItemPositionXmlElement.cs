using System;
using System.Globalization;
using System.Xml;
using Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard;

namespace Meldanix.ReportingDashboards.Shared.Core.XmlLayout.Dashboard
	{
	/// <summary>
	/// Position of one dashboard item inside a layout group; only DashboardItem and Weight are
	/// kept.
	/// </summary>
	public class LayoutItemPositionXmlElement : ILayoutItemPositionXmlElement
		{
		public LayoutItemPositionXmlElement(XmlReader reader)
			{
			if( reader.ReadState != ReadState.Interactive )
				{
				throw new ArgumentException( "Reader is in an invalid state.", nameof (reader) );
				}

			ID = reader.GetAttribute( "DashboardItem" );
			// A missing Weight converts to 0, and a Weight of 0 is left out when written.
			Weight = Convert.ToDecimal( reader.GetAttribute( "Weight" ), CultureInfo.InvariantCulture );
			}

		#region Public Methods

		/// <summary>
		///     Dashboard item that represents the layout item
		/// </summary>
		public string ID { get; set; }

		/// <summary>
		///     Weight of this item relative to other items
		/// </summary>
		public decimal Weight { get; set; }

		/// <summary>
		///     Dump the contents of this object to an xml file.
		/// </summary>
		/// <param name="writer"></param>
		public void WriteXml(XmlWriter writer)
			{
			writer.WriteStartElement( "LayoutItem" );

			writer.WriteAttributeString( "DashboardItem", ID );

			if( this.Weight != 0.0M )
				{
				writer.WriteAttributeString( "Weight", Convert.ToString( Weight, CultureInfo.InvariantCulture ) );
				}

			writer.WriteEndElement();
			}

		#endregion
		}
	}
