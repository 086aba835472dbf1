/*
 * Reads one dashboard data-source element from an XmlReader positioned on it, records which of
 * three element shapes it had, and keeps its ComponentName, Name and calculated-fields markup, the
 * last as an opaque string. WriteXml writes the element back in the shape chosen by Version and
 * copies the stored markup unchanged. TranslateStrings can run between reading and writing to
 * replace Name and STR_ tokens inside that markup with looked-up text. Construction reads at once,
 * so the caller's reader ends up past the element.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;

namespace Meldanix.ReportingDashboards.Shared.Core.XmlLayout.Dashboard
	{
	public class LayoutDataProviderXmlElement : ILayoutDataProviderXmlElement
		{
		/// <summary>
		/// Raw markup written back verbatim: for DataSource it is the element's inner content, for
		/// the other two shapes the whole CalculatedFields element including its tags.
		/// </summary>
		private string _calculatedFields;

		internal LayoutDataProviderXmlElement(XmlReader reader)
			{
			ReadXml( reader );
			}

		#region Public Methods

		public string UniqueID { get; set; }

		public string Name { get; set; }

		public DevExpressVersion Version { get; set; }

		private void ReadXml(XmlReader reader)
			{
			// A reader that has not been read yet or is already closed is rejected.
			if( reader.ReadState != ReadState.Interactive )
				{
				throw new ArgumentException( "Reader is in an invalid state.", nameof (reader) );
				}

			// Attributes are taken before any branch reads content, because reading moves the
			// reader off the start tag.
			UniqueID = reader.GetAttribute( "ComponentName" );
			if( reader.Name == "DataSource" )
				{
				Version = DevExpressVersion.DataSource;
				Name = reader.GetAttribute( "Name" );
				// ReadInnerXml returns all child markup and advances past the end tag, so no
				// further Read is needed in this branch.
				_calculatedFields = reader.ReadInnerXml();
				}
			else if( reader.Name == "ObjectDataSource" )
				{
				Version = DevExpressVersion.ObjectDataSource;
				// Steps from the start tag onto the first child, and the loop runs until it
				// reaches the ObjectDataSource end tag.
				reader.Read();
				while( reader.NodeType != XmlNodeType.EndElement )
					{
					switch( reader.Name )
						{
						case "Name":
							// ReadElementContentAsString also consumes the Name end tag, so each
							// case leaves the reader on the next sibling or the closing tag.
							Name = reader.ReadElementContentAsString();
							break;
						case "DataSource":
							//These really should never exist, but if it does we need to throw it away
							reader.Skip();
							break;
						case "CalculatedFields":
							_calculatedFields = reader.ReadOuterXml();
							break;
						default:
							// An unknown child stops parsing instead of being dropped silently.
							throw new ArgumentOutOfRangeException( "reader.Name(" + reader.Name + ")" );
						}
					}
				// Moves past the ObjectDataSource end tag.
				reader.Read();
				}
			else if( reader.Name == "ExtractFileDataSource" || reader.Name == "ExtractFileDataSource" )
				{
				Version = DevExpressVersion.ExtractFileDataSource;
				Name = reader.GetAttribute("Name");
				// A self-closing element has no children and no end tag, so the loop is skipped
				// and the single Read below leaves it.
				if (!reader.IsEmptyElement)
					{
					reader.Read();
					while (reader.NodeType != XmlNodeType.EndElement)
						{
						switch (reader.Name)
							{
							case "CalculatedFields":
								_calculatedFields = reader.ReadOuterXml();
								break;
							case "DataSource":
							case "FileName":
							case "ExtractSource":
							case "Parameters":
							case "SavedSchema":
							case "LayoutTree":
								// These children are discarded and never written back by WriteXml.
								reader.Skip();
								break;
							default:
								throw new ArgumentOutOfRangeException("reader.Name(" + reader.Name + ")");
							}
						}
					}
				reader.Read();
				}
			else
				{
				throw new ArgumentOutOfRangeException( "reader.Name(" + reader.Name + ")" );
				}
			}

		/// <summary>
		///     Writes XML to writer.
		/// </summary>
		/// <param name="writer"></param>
		public void WriteXml(XmlWriter writer)
			{
            // Name is written as an attribute for DataSource and the extract shapes, but as a
            // child element for ObjectDataSource.
            switch (Version)
                {
                case DevExpressVersion.DataSource:
                    writer.WriteStartElement("DataSource");
                    writer.WriteAttributeString("ComponentName", UniqueID);
                    writer.WriteAttributeString("Name", Name);
                    writer.WriteRaw(_calculatedFields);
                    writer.WriteEndElement();
                    break;
                case DevExpressVersion.ObjectDataSource:
                    writer.WriteStartElement("ObjectDataSource");
                    writer.WriteAttributeString("ComponentName", UniqueID);
                    writer.WriteStartElement("Name");
                    writer.WriteString(Name);
                    writer.WriteEndElement();
                    writer.WriteRaw(_calculatedFields);
                    writer.WriteEndElement();
                    break;
                // Both enum values produce an ExtractFileDataSource element.
                case DevExpressVersion.ExtractDataSource:
                case DevExpressVersion.ExtractFileDataSource:
                
                    writer.WriteStartElement("ExtractFileDataSource");
                    writer.WriteAttributeString("ComponentName", UniqueID);
                    writer.WriteAttributeString("Name", Name);
                        writer.WriteRaw(_calculatedFields);
                    writer.WriteEndElement();
                    break;
                }
			}

		#endregion

		public void TranslateStrings(ICoreAbsStrings coreAbsStrings)
			{
			if (Name.StartsWith("STR_"))
				{
				Name = coreAbsStrings.GetString(Name);
				}

			if (UtilityMethods.IsNullOrEmpty(_calculatedFields))
				{
				return;
				}

			var calculatedFields = new StringBuilder();

			var currentIndex = 0;
			// The leading word boundary means "MySTR_X" is not matched, while in "[STR_Sales]" the
			// token STR_Sales is.
			var delOccurance = new Regex("\\bSTR_\\w+");
			// Copies the text between matches followed by the looked-up string; for example, "a
			// STR_X b" gives "a " plus the lookup of STR_X, and the tail " b" is appended after
			// the loop.
			for (var m = delOccurance.Match(_calculatedFields); m.Success; m = m.NextMatch())
				{
				// Strings will go here
				calculatedFields.Append(
					_calculatedFields.Substring(currentIndex, m.Index - currentIndex) +
					coreAbsStrings.GetString( m.Value ) );

				// Reset the current index to being after the match
				currentIndex = m.Index + m.Length;
				}

			// Add the remainder of the value after the end of the match
			calculatedFields.Append(_calculatedFields.Substring(currentIndex));

			_calculatedFields = calculatedFields.ToString();
			}
		}
	}
