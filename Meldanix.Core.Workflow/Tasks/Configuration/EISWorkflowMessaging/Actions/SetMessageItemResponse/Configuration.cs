/*
 * Holds the settings of a task that sets a message item's response: a response type, message text,
 * a container item name and a set of headers kept as one XML string. ReadOverride fills the
 * properties from the stored configuration using the key names in Common, and WriteOverride stores
 * them back, with the response type saved as a number. Headers are read from their own XML key
 * when it is present. Otherwise they are rebuilt from per-header arrays and serialized into that
 * same XML form, so the rest of the class only deals with the string.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Integrations;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMessageItemResponse
{
    public class Configuration : TaskConfigurationBase
    {
        MessageItemResponseType _msgItemResponseType;
        string _messageText;
        string _containeritemname;
        string _hdrCollection;

        public Configuration()
        { }

        public MessageItemResponseType MessageResponseType
        {
            get => _msgItemResponseType;
            set => SetField(ref _msgItemResponseType, value);
        }

        public string MessageText
        {
            get => _messageText;
            set => SetField(ref _messageText, value);
        }

        public string ContainerItemName
        {
            get => _containeritemname;
            set => SetField(ref _containeritemname, value);
        }

        public string HeaderCollection
        {
            get => _hdrCollection;
            set => SetField(ref _hdrCollection, value);
        }

        /// <summary>
        /// Deserializes a new object from HeaderCollection on every read, so changes made to the
        /// returned object are lost unless it is serialized back into HeaderCollection; a null or
        /// empty string gives an empty collection.
        /// </summary>
        public HeaderInfoCollection HeaderInfoCollection
        {
            get
            {
                if (!string.IsNullOrEmpty(HeaderCollection))
                {
                    return XmlSerializerUtility.Deserialize<HeaderInfoCollection>(HeaderCollection);
                }
                return new HeaderInfoCollection();
            }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // Each key is applied only when it is present, so a missing value leaves the property
            // as it was.
            if (reader.TryGetValue(Common.MessageItemResponseType, out long value))
            {
                this.MessageResponseType = (MessageItemResponseType)value;
            }
            if (reader.TryGetValue(Common.MessageText, out string messageText))
            {
                this.MessageText = messageText;
            }
            if (reader.TryGetValue(Common.ContainerItemName, out string containerItemName))
            {
                this.ContainerItemName = containerItemName;
            }
            getHeaderCollection(reader);
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            writer.Set(Common.MessageItemResponseType, (long)this.MessageResponseType);
            writer.Set(Common.MessageText, this.MessageText ?? string.Empty);
            writer.Set(Common.ContainerItemName, this.ContainerItemName ?? string.Empty);
            // Null values are written as empty strings; on the next read the empty XML key is
            // found, the array path is skipped, and HeaderInfoCollection returns an empty
            // collection.
            writer.Set(Common.HeaderCollection, this.HeaderCollection ?? string.Empty);
        }

        void getHeaderCollection(ITaskTypeConfigurationReader reader)
        {
            if (reader.TryGetValue(Common.HeaderCollection, out string hdrCollection))
            {
                _hdrCollection = hdrCollection;
                return;
            }

            // Without the XML key, headers come from four parallel arrays matched by position:
            // entry i of each array builds header i, so the arrays must line up and be at least as
            // long as the names array.
            if (reader.TryGetValue("WfPropertyName", out string[] headerNames))
            {

                reader.TryGetValue("ValueType", out long[] valueType);
                reader.TryGetValue("SourceType", out long[] sourceType);
                reader.TryGetValue("PropertyValue", out string[] headervalues);
                HeaderInfoCollection hdrCollectionObj = new HeaderInfoCollection();

                for (int i = 0; i < headerNames.Length; i++)
                {
                    hdrCollectionObj.Headers.Add(new HeaderInfo
                    {
                        HeaderName = headerNames[i],
                        HeaderType = (MessageItemResponseHeaderType)sourceType[i],
                        ValueType = (MessageItemResponseValueType)valueType[i],
                        HeaderValue = headervalues[i]
                    });
                }

                _hdrCollection = XmlSerializerUtility.Serialize(hdrCollectionObj);
            }
        }
    }
}
