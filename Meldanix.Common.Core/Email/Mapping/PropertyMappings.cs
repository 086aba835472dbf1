/*
 * Round-trips a set of mappings between an XmlElement input and an XmlWriter output.
 * FromXmlElement dispatches on each child's local name to build the matching subclass, fills that
 * subclass's own attributes, then sets the shared name and propertyType. WriteXml mirrors this,
 * using each object's runtime class name as the element name. The private helpers turn absent or
 * empty attributes into null, 0 or the enum's default, so a sparse element still loads.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;

namespace Meldanix.Common.Core.Email.Mapping
{
    /// <summary>
    /// The mappings of an email task's configuration, kept in the task XML as
    /// &lt;PropertyMappings&gt; with one child element per mapping, named after its class
    /// (KeywordPropertyMapping, AttachmentPropertyMapping, EmailPropertyMapping). The values are
    /// attributes; enumerations are written as their numbers. A keyword mapping always carries its
    /// propertyID and inheritedKW attributes, which the import/export service remaps.
    /// </summary>
    public class PropertyMappings : Collection<PropertyMapping>
    {
        /// <summary>
        /// The wrapping element WriteXml emits; FromXmlElement never checks its input against this
        /// name and reads whatever element it is given.
        /// </summary>
        private const string ElementName = "PropertyMappings";

        /// <summary>
        /// Reads the mappings from a PropertyMappings element; child elements of another name are
        /// skipped.
        /// </summary>
        public static PropertyMappings FromXmlElement(XmlElement element)
        {
            var mappings = new PropertyMappings();
            foreach (XmlNode node in element.ChildNodes)
            {
                // ChildNodes also yields text, comment and whitespace nodes; the as-cast gives
                // null for those, so they are skipped instead of causing a failure.
                var child = node as XmlElement;
                if (child == null)
                {
                    continue;
                }

                PropertyMapping mapping;
                // Matches on LocalName, so a namespace prefix on the child is ignored; names are
                // compared case-sensitively with the class names through nameof, so renaming a
                // class changes which elements load.
                switch (child.LocalName)
                {
                    case nameof(KeywordPropertyMapping):
                        // A missing propertyID or inheritedKW becomes 0; a non-numeric value makes
                        // long.Parse throw, which aborts the whole read.
                        mapping = new KeywordPropertyMapping
                        {
                            PropertyID = GetLong(child, "propertyID"),
                            InheritedKeywordID = GetLong(child, "inheritedKW"),
                            SourceType = GetEnum<Source>(child, "source"),
                            MetadataType = GetEnum<AttachmentMetadataType>(child, "metadataType"),
                            PropertyNameKey = GetString(child, "propertyNameKey"),
                        };
                        break;
                    case nameof(AttachmentPropertyMapping):
                        mapping = new AttachmentPropertyMapping
                        {
                            MetadataType = GetEnum<AttachmentMetadataType>(child, "metadataType"),
                        };
                        break;
                    case nameof(EmailPropertyMapping):
                        mapping = new EmailPropertyMapping
                        {
                            MetadataType = GetEnum<EmailMetadataType>(child, "metadataType"),
                            EmailArgument = GetString(child, "argument"),
                        };
                        break;
                    // An unknown element name is dropped silently; continue also skips the
                    // shared-attribute step below, because no mapping object exists.
                    default:
                        continue;
                }

                // Runs for every recognized kind. The name stays null when absent, and
                // propertyType falls back to default(PropertyType), which is Scalar (0).
                mapping.PropertyName = GetString(child, "name");
                mapping.PropertyType = GetEnum<PropertyType>(child, "propertyType");
                mappings.Add(mapping);
            }

            return mappings;
        }

        /// <summary>
        /// Writes the PropertyMappings element with all mappings at the writer's position.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // The wrapper is written even for an empty collection, giving an empty
            // PropertyMappings element.
            writer.WriteStartElement(ElementName);
            foreach (PropertyMapping mapping in this)
            {
                // The runtime class name matches FromXmlElement's nameof cases; a subclass of
                // these types would get its own name here and then be skipped when read back.
                writer.WriteStartElement(mapping.GetType().Name);
                // A null name is left out rather than written empty, so reading back yields null
                // again; an empty string round-trips as empty.
                if (mapping.PropertyName != null)
                {
                    writer.WriteAttributeString("name", mapping.PropertyName);
                }

                // Always written, as a number; for example MultiValue is written as 1, because it
                // aliases Enumerable.
                writer.WriteAttributeString("propertyType", ToNumber(mapping.PropertyType));
                switch (mapping)
                {
                    case KeywordPropertyMapping keyword:
                        // Invariant culture keeps the digits free of locale formatting, so the
                        // invariant long.Parse in GetLong reads them back; an ID of 0 is written
                        // as "0", which the reader treats the same as an absent attribute.
                        writer.WriteAttributeString("propertyID", keyword.PropertyID.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("inheritedKW", keyword.InheritedKeywordID.ToString(CultureInfo.InvariantCulture));
                        // Both enum attributes are written for every keyword mapping, whatever its
                        // SourceType.
                        writer.WriteAttributeString("source", ToNumber(keyword.SourceType));
                        writer.WriteAttributeString("metadataType", ToNumber(keyword.MetadataType));
                        if (keyword.PropertyNameKey != null)
                        {
                            writer.WriteAttributeString("propertyNameKey", keyword.PropertyNameKey);
                        }

                        break;
                    // Attachment mappings carry only metadataType beyond the shared attributes.
                    case AttachmentPropertyMapping attachment:
                        writer.WriteAttributeString("metadataType", ToNumber(attachment.MetadataType));
                        break;
                    case EmailPropertyMapping email:
                        writer.WriteAttributeString("metadataType", ToNumber(email.MetadataType));
                        if (email.EmailArgument != null)
                        {
                            writer.WriteAttributeString("argument", email.EmailArgument);
                        }

                        break;
                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the enum's numeric value; for example AttachmentMetadataType.MimeType becomes
        /// "5". Saved XML therefore survives renaming a member but not renumbering it.
        /// </summary>
        private static string ToNumber(Enum value)
        {
            return Convert.ToInt32(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        private static string GetString(XmlElement element, string name)
        {
            XmlAttribute attribute = element.Attributes[name];
            // Gives null for an absent attribute but the empty string for one that is present and
            // empty; GetLong and GetEnum treat both as missing.
            return attribute?.Value;
        }

        private static long GetLong(XmlElement element, string name)
        {
            string value = GetString(element, name);
            // Example: propertyID="42" gives 42; an empty or absent attribute gives 0; "4x" throws
            // FormatException.
            return string.IsNullOrEmpty(value) ? 0 : long.Parse(value, CultureInfo.InvariantCulture);
        }

        private static T GetEnum<T>(XmlElement element, string name) where T : struct
        {
            string value = GetString(element, name);
            // Enum.Parse accepts either a number or a member name, ignoring case, so
            // metadataType="5" and "mimetype" both give MimeType; a number with no named member is
            // returned as that value rather than rejected.
            return string.IsNullOrEmpty(value) ? default(T) : (T)Enum.Parse(typeof(T), value, true);
        }
    }
}
