/*
 * Holds the list of properties a task sets from a message item, each taken from a header, a query
 * parameter, a URL parameter or an on-ramp property, and stored as one XML string under the
 * propCollection key. Configuration reads and writes that string and exposes it as a
 * PropertyInfoCollection; when only per-property arrays are stored, it turns them into the XML
 * form on read. PropertyInfo is one entry, serialized as XML attributes, with display helpers that
 * pick the value matching its source type. PropertyInfoCollection wraps the list for
 * serialization.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Integrations.Enumerations;
using MessagingUtilities = Meldanix.Integrations.MessagingUtilities;
using OnRampPropertiesType = Meldanix.Integrations.OnRampPropertiesType;
using Meldanix.Localization;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System.Linq;
using System.Xml.Serialization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMultiplePropFromMsgItem
{
    public class Configuration : TaskConfigurationBase
    {
        /// <summary>
        /// Storage key for the serialized property list; ValidationService reads the same key.
        /// </summary>
        public const string PropertyList = "propCollection";
        string _hdrCollection;

        public Configuration()
            : base()
        { }

        public string PropertyCollection
        {
            get => _hdrCollection;
            set => SetField(ref _hdrCollection, value);
        }

        /// <summary>
        /// Builds a new object from PropertyCollection on each read, so edits to it are lost unless
        /// it is serialized back; null or empty gives an empty collection.
        /// </summary>
        public PropertyInfoCollection PropertyInfoCollection
        {
            get
            {
                if (!string.IsNullOrEmpty(PropertyCollection))
                {
                    return XmlSerializerUtility.Deserialize<PropertyInfoCollection>(PropertyCollection);
                }
                return new PropertyInfoCollection();
            }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            getHeaderCollection(reader);
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            // Null is written as an empty string, which on the next read is found under the key
            // and stops the array path from running.
            writer.Set(PropertyList, PropertyCollection ?? string.Empty);
        }

        void getHeaderCollection(ITaskTypeConfigurationReader reader)
        {
            if (reader.TryGetValue(PropertyList, out string hdrCollection))
            {
                _hdrCollection = hdrCollection;
                return;
            }

            // When the XML key is absent, the list is rebuilt from parallel arrays matched by
            // index. Name and CreateArray are always copied; of the four value arrays, only the
            // one matching the entry's source type is read, so an entry with source type Header at
            // index 2 takes hdrValues[2] and ignores the other arrays at that index.
            if (reader.TryGetValue("PropertyName", out string[] propNames))
            {

                reader.TryGetValue("SourceType", out long[] sourceType);
                reader.TryGetValue("OnRampPropType", out long[] onRampPropTypes);
                reader.TryGetValue("CreateArray", out bool[] createArray);
                reader.TryGetValue("Header", out string[] hdrValues);
                reader.TryGetValue("QueryParameter", out string[] qpValues);
                reader.TryGetValue("UrlParameter", out string[] urlValues);

                PropertyInfoCollection hdrCollectionObj = new PropertyInfoCollection();

                for (int i = 0; i < propNames.Length; i++)
                {
                    PropertyInfo hdrInfo = new PropertyInfo();
                    hdrInfo.PropertyName = propNames[i];
                    hdrInfo.CreateArray = createArray[i];
                    hdrInfo.SourceType = (SetPropFromMsgItemSourceType)sourceType[i];
                    if (hdrInfo.SourceType == SetPropFromMsgItemSourceType.Header)
                    {
                        hdrInfo.HeaderValue = hdrValues[i];
                    }
                    else if (hdrInfo.SourceType == SetPropFromMsgItemSourceType.QueryParameter)
                    {
                        hdrInfo.QueryParameterValue = qpValues[i];
                    }
                    else if (hdrInfo.SourceType == SetPropFromMsgItemSourceType.UrlParameter)
                    {
                        hdrInfo.UrlParameterValue = urlValues[i];
                    }
                    else if (hdrInfo.SourceType == SetPropFromMsgItemSourceType.OnRampProperty)
                    {
                        hdrInfo.OnRampPropType = (OnRampPropertiesType)onRampPropTypes[i];
                    }
                    hdrCollectionObj.Properties.Add(hdrInfo);
                }

                _hdrCollection = XmlSerializerUtility.Serialize(hdrCollectionObj);
            }
        }
    }

    /// <summary>
    /// One property mapping; each member is an XML attribute on a prop element, and the display
    /// getters use only the value field that matches SourceType.
    /// </summary>
    [XmlType("prop")]
    public class PropertyInfo
    {
        [XmlAttribute("name")]
        public string PropertyName { get; set; }

        [XmlAttribute("srcType")]
        public SetPropFromMsgItemSourceType SourceType { get; set; }

        [XmlAttribute("hdrvalue")]
        public string HeaderValue { get; set; }

        [XmlAttribute("qpvalue")]
        public string QueryParameterValue { get; set; }

        [XmlAttribute("urlvalue")]
        public string UrlParameterValue { get; set; }

        [XmlAttribute("createArray")]
        public bool CreateArray { get; set; }

        [XmlAttribute("onrampPropType")]
        public OnRampPropertiesType OnRampPropType { get; set; }

        /// <summary>
        /// Two entries are equal when their property names match ignoring case under the invariant
        /// culture, so "Amount" equals "AMOUNT" whatever the source type; anything that is not a
        /// PropertyInfo falls back to reference equality.
        /// </summary>
        public override bool Equals(System.Object obj)
        {
            var other = obj as PropertyInfo;
            if (other != null)
            {
                return string.Equals(other.PropertyName, PropertyName, System.StringComparison.InvariantCultureIgnoreCase);
            }
            else
            {
                return base.Equals(obj);
            }
        }

        /// <summary>
        /// Returns the value for the source type followed by the localized source type name in
        /// parentheses, so a HeaderValue of "X-Id" gives "X-Id(" plus the header label plus ")".
        /// For on-ramp properties the value shown is the key of the first OnRampPropertiesDict
        /// entry whose value equals OnRampPropType. A source type not listed here gives "()".
        /// </summary>
        public string DisplayPropertyValue
        {
            get
            {
                string msgItemSrcType = string.Empty;
                string value = string.Empty;
                switch (SourceType)
                {
                    case SetPropFromMsgItemSourceType.Header:
                        msgItemSrcType = Strings.GetString(nameof(Strings.STR_RC_HEADER));
                        value = HeaderValue;
                        break;
                    case SetPropFromMsgItemSourceType.QueryParameter:
                        msgItemSrcType = Strings.GetString(nameof(Strings.STR_RC_QUERY_PARAMETER));
                        value = QueryParameterValue;
                        break;
                    case SetPropFromMsgItemSourceType.OnRampProperty:
                        msgItemSrcType = Strings.GetString(nameof(Strings.STR_RC_ONRAMP_PROPS));
                        value = MessagingUtilities.OnRampPropertiesDict.Where(x => x.Value == OnRampPropType).FirstOrDefault().Key;
                        break;
                    case SetPropFromMsgItemSourceType.UrlParameter:
                        msgItemSrcType = Strings.GetString(nameof(Strings.STR_RC_URL_PARAMETER));
                        value = UrlParameterValue;
                        break;
                }
                value += "(" + msgItemSrcType + ")";
                return value;
            }
        }

        /// <summary>
        /// Makes the same choice of value without the label; on-ramp properties give the enum
        /// member name rather than the dictionary key used by DisplayPropertyValue, and a source
        /// type not listed here gives an empty string.
        /// </summary>
        public string PropertyValue
        {
            get
            {
                string value = string.Empty;
                switch (SourceType)
                {
                    case SetPropFromMsgItemSourceType.Header:
                        value = HeaderValue;
                        break;
                    case SetPropFromMsgItemSourceType.QueryParameter:
                        value = QueryParameterValue;
                        break;
                    case SetPropFromMsgItemSourceType.OnRampProperty:
                        value = OnRampPropType.ToString();
                        break;
                    case SetPropFromMsgItemSourceType.UrlParameter:
                        value = UrlParameterValue;
                        break;
                }
                return value;
            }
        }

        /// <summary>
        /// Localized yes or no for CreateArray.
        /// </summary>
        public string Multiple
        {
            get
            {
                if (CreateArray)
                {
                    return Strings.GetString(nameof(Strings.STR_RC_YES));
                }
                return Strings.GetString(nameof(Strings.STR_RC_NO));
            }
        }

        /// <summary>
        /// Copies all seven settings into a new instance; the strings are shared as references, and
        /// strings cannot change.
        /// </summary>
        public PropertyInfo Clone()
        {
            var clone = new PropertyInfo();
            clone.PropertyName = PropertyName;
            clone.UrlParameterValue = UrlParameterValue;
            clone.QueryParameterValue = QueryParameterValue;
            clone.CreateArray = CreateArray;
            clone.HeaderValue = HeaderValue;
            clone.SourceType = SourceType;
            clone.OnRampPropType = OnRampPropType;
            return clone;
        }
    }

    /// <summary>
    /// Serializes as a props element holding one prop element per entry; the constructor starts a
    /// new collection with an empty list rather than null.
    /// </summary>
    [XmlType("propCollection")]
    public class PropertyInfoCollection
    {
        public PropertyInfoCollection()
        {
            Properties = new System.Collections.Generic.List<PropertyInfo>();
        }

        [XmlArray("props")]
        [XmlArrayItem("prop")]
        public System.Collections.Generic.List<PropertyInfo> Properties { get; set; }
    }
}
