using System;
using Meldanix.Core;
using Meldanix.Integrations.Server;
using Meldanix.Integrations.EISWorkflowMessaging;
using System.Collections.Generic;

namespace Meldanix.Integrations.MessageBroker
{
    /* 2012-05-21  This class is the serializer class for the EISMessageItem.
     * 
     * This class is passed back to the EisGateway to serialize an EISMessageItem object once requested 
     * by the Message Broker.
     */
    //================================================================
    internal class EISMessageItemSerializer : OnBaseObjectContent
    {
        private EISMessageItem _messageItem;
        public override long MessageObjectID
        {
            get { return _messageItem.ID; }
        }

        public EISMessageItemSerializer(
            Session session,
            IMessageGeneratorType msgType,
            EISMessageItem messageItem,
            SerializerOptions serializerOptions)
            : base(session, msgType, serializerOptions)
        {
            _messageItem = messageItem;
        }

        // The following privates methods are what is required to implement the "OnBaseObjectContent" class.
        // We call OnBaseObjectContent.GetContent to get a full formatted text representation of the
        // object that corresponds to the EISMessageItemObject.

        //---------------------------------------
        protected override void formatData(IFormatWriter formatWriter)
        {
            // The item is wrapped in one element named by the operation's canonical name in the
            // target namespace. Contents and attachments go inside it before it closes.
            formatWriter.WriteStartIndicator(
                 FormatWriterTagType.Start,
                 _msgGeneratorType.Operation.CanonicalName,
                 _msgGeneratorType.TargetNamespace);

            this.WriteMessageItemContents(formatWriter);
            this.WriteAttachments(formatWriter);

            formatWriter.WriteEndIndicator(FormatWriterTagType.Start);

        }

        //---------------------------------------
        private void WriteMessageItemContents(IFormatWriter formatWriter)
        {
            // The stored item blob is written raw, without escaping, so it must already be
            // well-formed markup for the output.
            String msgObjAsXML = EISMessageItemHandler.GetMessageItemHandler(_session.DataSourceName).GetBlobData(_messageItem.DataBlobNum);

            formatWriter.WriteRaw(msgObjAsXML);
        }

        //---------------------------------------
        protected override List<String> getValidationErrors()
        {
            // Reports no validation errors for message items.
            return new List<string>();
        }

    }
}
