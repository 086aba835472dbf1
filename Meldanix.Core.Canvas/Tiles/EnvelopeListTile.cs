using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Meldanix.Common.Core.Canvas;
using Meldanix.Core;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// This is the class definition for the additional/alternate of ListTile case "Envelope: List".
    /// </summary>
    public class EnvelopeListTile : ListTile
    {
        /// <summary>
        /// Initializes a new instance of the EnvelopeListTile class. Source to create the EnvelopeListTile for the Envelope List.
        /// </summary>
        /// <param name="data">The ITile source to create the EnvelopeListTile.</param>
        public EnvelopeListTile(ITile data)
            : base(data)
        {
        }

        /// <summary>
        /// The name (including namespace) that is used to find this class when loading the XML.
        /// </summary>
        /// <remarks>
        /// This will be called behind the scenes in order to construct the class from the XML. Custom
        /// Tiles need to return their namespace qualified class name here.
        /// </remarks>
        protected override string ClassName
        {
            get
            {
                return "Meldanix.Canvas.Tiles.EnvelopeListTile";
            }
        }

        /// <summary>
        /// Initialization the ListTile with the values from the session.
        /// </summary>
        /// <remarks>
        /// All initialization work can take place in here. If all you need to do is populate the title
        /// and the icon then you do not need to override <see cref="TileBase.RegisterActions"/>.
        /// </remarks>
        /// <param name="session">The Session associated with the current operation.</param>
        internal override void Initialize(Session session)
        {
            base.Initialize(session);
            // Without the envelope privilege the envelope list is never loaded, and the tile is
            // marked invalid.
            if (!User.AccessPermissions(session, ClientPrivilege.Envelope))
            {
                this.MarkInvalid("STR_UC_TILE_INVALID_ENVELOPELAYOUT");
                return;
            }

            EnvelopeList envelopes = Envelope.GetEnvelopes(session);
            // All envelopes are listed without a cap. An empty list leaves a valid tile with no
            // items.
            foreach (Envelope env in envelopes)
            {
                NameValueCollection valueMap = new NameValueCollection();
                valueMap["Name"] = env.Name;
                valueMap["EnvelopeId"] = env.ID.ToString();
                this.AddItem("Meldanix.Canvas.Tiles.EnvelopeListTileLinkItem", valueMap);
            }
        }
    }
}
