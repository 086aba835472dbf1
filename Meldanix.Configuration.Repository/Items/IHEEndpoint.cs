using System;

using FenteLor;

using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Exposes an IHE endpoint record through the endpoint interfaces; its display name serves as
	/// the item name.
	/// </summary>
	[RepositoryItem(RepositoryItemType.IHEEndPoint)]
    public class IHEEndpoint : RepositoryItem<iheendpoint>
                             , IEndpointData
                             , IEndpointByID
    {
        /// <summary>
        /// Key is the endpoint number; the community number is only read, never used as the key.
        /// </summary>
        private static readonly Func<iheendpoint, long> fnGetID = o => o.iheendpointnum;
        private static readonly Action<iheendpoint, long> fnSetID = (o, v) => o.iheendpointnum = v;
        /// <summary>
        /// The display name column is the item name, matching the name column given to the base
        /// constructor.
        /// </summary>
        private static readonly Func<iheendpoint, string> fnGetName = o => o.ihedisplayname;
        private static readonly Action<iheendpoint, string> fnSetName = (o, v) => o.ihedisplayname = v;

        /// <summary>
        /// The Display Name for this <see cref="IHEEndpoint"/>.
        /// </summary>
        public string DisplayName { get { return this.dataObject.ihedisplayname; } }

        /// <summary>
        /// The EndpointType for this <see cref="IHEEndpoint"/>
        /// </summary>
        public IHEEndPointType EndPointType { get { return (IHEEndPointType)(this.dataObject.endpointtype); } }

        /// <summary>
        /// The Community ID that this endpoint belongs to
        /// </summary>
        public long CommunityID { get { return this.dataObject.ihecommunitynum; } }

        /// <summary>
        /// The ID for this <see cref="IHEEndpoint"/>.
        /// </summary>
        public long ID { get { return this.dataObject.iheendpointnum; } }

        /// <summary>
        /// Unlike the HL7 and hold items, this constructor is public and carries no obsolete
        /// attribute.
        /// </summary>
        public IHEEndpoint(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, iheendpoint.Columns.IHEENDPOINTNUM, iheendpoint.Columns.IHEDISPLAYNAME, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }
    }
}
