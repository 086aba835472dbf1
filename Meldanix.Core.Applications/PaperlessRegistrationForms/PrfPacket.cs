using System.Collections.Generic;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.PaperlessRegistrationForms
{
    /// <summary>
    /// The object that represents a PRF Packet
    /// </summary>
    public sealed class PrfPacket : DataObjectContainer<prfpacket>
    {
        /// <summary>
        /// Documents, the launch data and the form templates are held in memory only and are not
        /// part of the stored packet row.
        /// </summary>
        private LaunchMyChart _launchMyChart;

        private List<PrfDocument> _prfDocuments = new List<PrfDocument>();

        private PrfPacketXufformList _unityForms = new PrfPacketXufformList();

        /// <summary>
        /// Gets the Documents associated with this prf packet 
        /// </summary>
        public List<PrfDocument> Documents => _prfDocuments;

        /// <summary>
        /// Gets a long flag representing the settings
        /// </summary>
        public long Flags
        {
            get => base.dataObject.flags;
            set => base.dataObject.flags = value;
        }

        /// <summary>
        /// Gets the prf packet id
        /// </summary>
        public long ID
        {
            get => base.dataObject.prfpacketnum;
            set => base.dataObject.prfpacketnum = value;
        }

        /// <summary>
        /// Gets a parsed object of the launch epic associated with this prf packet
        /// </summary>
        public LaunchMyChart LaunchMyChart
        {
            get => this._launchMyChart;
            set => this._launchMyChart = value;
        }

        /// <summary>
        /// Gets the name of the prf packet
        /// </summary>
        public string Name
        {
            get => base.dataObject.prfpacketname;
            set => base.dataObject.prfpacketname = value;
        }

        /// <summary>
        /// Gets a list of unity forms associated with this prf packet
        /// </summary>
        public PrfPacketXufformList UnityFormTemplates => this._unityForms;
    }
}
