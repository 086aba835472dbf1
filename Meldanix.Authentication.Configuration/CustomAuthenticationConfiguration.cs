/*
 * Holds a custom authentication section: a ProgId and Type pair, plain string properties,
 * list-valued properties and approved web service key hashes. Create parses these from the
 * section's XML node. GetXml writes them back using the same element and attribute names, so
 * Create can parse its output again. The ISerializable implementation stores that XML string as
 * its only serialized value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace Meldanix.Authentication.Configuration
{
	public class CustomAuthenticationConfiguration
        : ISerializable
	{
		private string _progId;
		private string _type;
		private NameValueCollection _properties;
		/// <summary>
		/// Approved key hashes, each stored with the hash as both its name and its value.
		/// </summary>
		private NameValueCollection _approvedKeys;
		/// <summary>
		/// Entries from addList elements: each key maps to its value texts in document order.
		/// </summary>
		private IDictionary<string, IList<string>> _listProperties;
	
        public CustomAuthenticationConfiguration() 
		{
		    _properties = new NameValueCollection();
            _approvedKeys = new NameValueCollection();
            _listProperties = new Dictionary<String, IList<String>>();
		}

		/// <summary>
		/// Returns the first direct child whose local name matches, without searching deeper
		/// descendants. A null parent, or a parent with no children, gives null.
		/// </summary>
		private static XmlNode getChildNode(XmlNode parentNode, string nodeName)
		{
			if(null != parentNode)
			{
				if (parentNode.HasChildNodes)
				{
					foreach(XmlNode childNode in parentNode.ChildNodes)
					{
						if (childNode.LocalName == nodeName)
						{
							return childNode;
						}
					}
				}
			}

			return null;
		}

		public static CustomAuthenticationConfiguration Create(XmlNode node)
		{
			
			CustomAuthenticationConfiguration config;
			
			config = new CustomAuthenticationConfiguration();
			XmlElement rootNode = node as XmlElement;
			if (null == rootNode)
			{
				// Any node that is not an element, such as a text node, is rejected here. The root
				// element's own name is not checked.
				throw new ApplicationException("Could not find root node " + node.OuterXml);
			}
			// GetAttribute returns an empty string for an absent attribute, so ProgId and Type are
			// never null after parsing.
			config.ProgId = rootNode.GetAttribute("ProgId");
			config.Type = rootNode.GetAttribute("Type");

			XmlNode approvedKeysNode = getChildNode(rootNode, "WebServiceApprovedKeys");
			if(null != approvedKeysNode)
			{
				if (approvedKeysNode.HasChildNodes)
				{
					// Only WebServiceKey elements that carry a publicKeyHash attribute are kept.
					// Comments, whitespace and other elements are skipped.
					foreach(XmlNode keyNode in approvedKeysNode.ChildNodes)
					{
						if (null != keyNode)
						{
							if (XmlNodeType.Element == keyNode.NodeType)
							{
								if ("WebServiceKey" == keyNode.LocalName)
								{
									if (null != keyNode.Attributes)
									{
										XmlAttribute publicKeyHashNode = keyNode.Attributes["publicKeyHash"];
										if (null != publicKeyHashNode)
										{
											// NameValueCollection.Add appends rather than
											// replaces, so a hash "abc" listed twice ends up with
											// the value "abc,abc" under the key "abc".
											config.ApprovedWebServiceKeys.Add(publicKeyHashNode.Value, publicKeyHashNode.Value);
										}
									}
								}
							}
						}
					}
				}
			}

			XmlNode propertiesNode = getChildNode(rootNode, "properties");
			
			if(null != propertiesNode)
			{
				if (propertiesNode.HasChildNodes)
				{
					foreach(XmlNode propertyNode in propertiesNode.ChildNodes)
					{
						if (null != propertyNode)
						{
							if (XmlNodeType.Element == propertyNode.NodeType)
							{
								if ("add" == propertyNode.LocalName)
								{
									if (null != propertyNode.Attributes)
									{
										XmlAttribute nameAttr = propertyNode.Attributes["key"];
										XmlAttribute valueAttr = propertyNode.Attributes["value"];

										if (null != nameAttr)
										{
											// A missing value attribute stores an empty string. A
											// repeated key has its values joined with commas.
											config.Properties.Add(nameAttr.Value, (null == valueAttr ? string.Empty : valueAttr.Value));
										}
									}
								}
                                else if ("addList" == propertyNode.LocalName)
                                {
                                    if (null != propertyNode.Attributes)
                                    {
                                        XmlAttribute nameAttr = propertyNode.Attributes["key"];
                                        if (null != nameAttr)
                                        {
                                            List<string> values = new List<string>();
                                            foreach (XmlNode valueNode in propertyNode.ChildNodes)
                                            {
                                                // Only value elements with non-empty text are kept,
                                                // so an empty value element is dropped from the
                                                // list.
                                                if (valueNode.NodeType == XmlNodeType.Element && valueNode.LocalName == "value")
                                                {
                                                    if (!string.IsNullOrEmpty(valueNode.InnerText))
                                                    {
                                                        values.Add(valueNode.InnerText);
                                                    }
                                                }
                                            }
                                            // Dictionary.Add throws ArgumentException when two
                                            // addList entries share a key, and that ends the whole
                                            // parse.
                                            config.ListProperties.Add(nameAttr.Value, values);
                                        }
                                    }
                                }
							}
						}
					}
				}
			}

			return config;
		}

		public string ProgId
		{
			get { return _progId;  }
			set { _progId = value; }
		}

		public string Type
		{
			get { return _type;  }
			set { _type = value; }
		}

		public NameValueCollection Properties
		{
			get { return _properties; }
		}
	
		public NameValueCollection ApprovedWebServiceKeys
		{
			get { return _approvedKeys; }
		}

        public IDictionary<string, IList<string>> ListProperties
        {
            get { return _listProperties; }
        }

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Serialization stores only the XML text, under the name "data".
			info.AddValue("data", this.GetXml());
		}

		public string GetXml()
		{
		    using (var stream = new MemoryStream())
		    {
		        var writer = new XmlTextWriter(stream, Encoding.UTF8);

		        // No WriteStartDocument call is made, so the text begins at this root element with
		        // no XML declaration.
		        writer.WriteStartElement("CustomAuthenticationConfiguration");

		        if (this.Type != null) { writer.WriteAttributeString("Type", this.Type); }
		        if (this.ProgId != null) { writer.WriteAttributeString("ProgId", this.ProgId); }

				// The properties element is written only when at least one plain or list property
				// exists.
				if ((null != Properties && Properties.Count > 0) || 
                    (null != ListProperties && ListProperties.Count > 0))
		        {
		            writer.WriteStartElement("properties");

                    if (null != Properties)
                    {
                        foreach (var key in Properties.Keys)
                        {
                            writer.WriteStartElement("add");
                            writer.WriteAttributeString("key", (string)key);
                            // The indexer returns every value for the key joined by commas, so a
                            // duplicated key comes back as one add element holding the combined
                            // value.
                            writer.WriteAttributeString("value", Properties[(string)key]);
                            writer.WriteEndElement();
                        }
                    }

				    if (null != ListProperties)
				    {
				        foreach (var prop in ListProperties)
				        {
				            writer.WriteStartElement("addList");
				            writer.WriteAttributeString("key", prop.Key);
                            foreach (string val in prop.Value)
                            {
                                writer.WriteElementString("value", val);
                            }
				            writer.WriteEndElement();
				        }
				    }

				    writer.WriteEndElement();
		        }

		        // Key hashes are written after the properties. Create looks up children by name,
		        // so this order does not matter when the XML is read back.
		        if (this.ApprovedWebServiceKeys != null && this.ApprovedWebServiceKeys.Count > 0)
		        {
		            writer.WriteStartElement("WebServiceApprovedKeys");

		            foreach (var key in this.ApprovedWebServiceKeys.Keys)
		            {
		                writer.WriteStartElement("WebServiceKey");
		                writer.WriteAttributeString("publicKeyHash", (string) key);
		                writer.WriteEndElement();
		            }

		            writer.WriteEndElement();
		        }

		        writer.WriteEndElement();
		        // Flush pushes buffered output into the stream so that, once rewound to position
		        // 0, it can be read back as text.
		        writer.Flush();

		        stream.Position = 0;
		        string result = String.Empty;
		        using (var reader = new StreamReader(stream))
		        {
		            result = reader.ReadToEnd();
		        }
		        return result;
		    }
		}
	}
}
