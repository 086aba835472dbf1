/*
 * Bundles the four settings for generating a packet: meeting id, document type id, packet template
 * and outline type. The constructor sets all four. Each one also has a plain get/set property, so
 * any value can be replaced after construction.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Core.Applications.AgendaMinutes
{
    public class GeneratePacketOptions
    {
        private long _meetingId;

        public long MeetingId
        {
            get { return _meetingId; }
            set { _meetingId = value; }
        }
        private long _documentTypeId;

        public long DocumentTypeId
        {
            get { return _documentTypeId; }
            set { _documentTypeId = value; }
        }
        private PacketTemplate _packetTemplate;

        public PacketTemplate PacketTemplate
        {
            get { return _packetTemplate; }
            set { _packetTemplate = value; }
        }
        private OutlineType _packetOutlineType;

        public OutlineType PacketOutlineType
        {
            get { return _packetOutlineType; }
            set { _packetOutlineType = value; }
        }
        /// <summary>
        /// No argument is checked. A null template or zero ids are stored exactly as given.
        /// </summary>
        public GeneratePacketOptions(
          long meetingId,
          long documentTypeId,
          PacketTemplate packetTemplate,
          OutlineType outlineType)
        {
            _meetingId = meetingId;
            _documentTypeId = documentTypeId;
            _packetTemplate = packetTemplate;
            _packetOutlineType = outlineType;
        }
    }
}
