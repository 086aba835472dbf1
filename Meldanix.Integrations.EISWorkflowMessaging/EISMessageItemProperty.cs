/*
 * Wraps one stored property row of a message item: a name and a value, plus its kind and usage.
 * The kind and usage are stored as numbers and exposed through the two enums below. Any stored
 * number casts to the enum, even one that has no named member.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    public class EisMessageItemProperty : CoreDataObjectContainerDataSourceBased<eismsgitemprops>
    {
        public enum MessageItemPropertyType : long
        {
            None = 0,
            /// <summary>
            /// Implicit numbering makes HttpHeader 1 through HttpStatusCode 5. EISMessageItem casts
            /// a SetPropFromMsgItemSourceType to this enum when it searches, so the two enums must
            /// keep matching numbers.
            /// </summary>
            HttpHeader,
            QueryParameter,
            OnRampProperty,
            UrlParameter,
            HttpStatusCode,

            // Names the callers use; no caller or data shows their numbers, so they take unused ones.
            Header = 6,
            StatusCode = 7,
        }

        public enum MessageItemPropertyUsage : long
        {
            None = 0,
            /// <summary>
            /// Request is 1 and Response is 2; EISMessageItem loads its properties with Request
            /// usage.
            /// </summary>
            Request,
            Response,

            // Names the callers use; no caller or data shows their numbers, so they take unused ones.
            All = 3,
            Writing = 4,
        }

        public EisMessageItemProperty()
        {
        }

        public EisMessageItemProperty(eismsgitemprops property) : base(property)
        {
        }

        public long EisMessageItemNum
        {
            get { return dataObject.eismsgitemnum; }
            set { dataObject.eismsgitemnum = value; }
        }

        public string PropertyName
        {
            get { return this.dataObject.msgitempropname; }
            set { dataObject.msgitempropname = value; }
        }

        /// <summary>
        /// The search in EISMessageItem splits this value on commas, trims each part and drops
        /// blank ones, so one row can hold several values.
        /// </summary>
        public string PropertyValue
        {
            get { return this.dataObject.msgitempropvalue; }
            set { dataObject.msgitempropvalue = value; }
        }

        public MessageItemPropertyType PropertyType
        {
            get { return (MessageItemPropertyType)dataObject.proptype; }
            set { dataObject.proptype = (long)value; }
        }

        public MessageItemPropertyUsage PropertyUsage
        {
            get { return (MessageItemPropertyUsage)dataObject.propusage; }
            set { dataObject.propusage = (long)value; }
        }

        public long SequenceNum
        {
            get { return dataObject.seqnum; }
            set { dataObject.seqnum = value; }
        }
    }
}
