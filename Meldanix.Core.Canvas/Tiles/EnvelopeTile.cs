using System;
using System.Linq;

using Meldanix.Common.Core.Canvas;
using Meldanix.Core;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// This is the class definition for the command tile case "Single Envelope Layout: View".
    /// </summary>
    public class EnvelopeTile : CommandTile
    {
        /// <summary>
        /// Initializes a new instance of the CommandTile class. Lets the user specify envelopeID to populate the single Envelope Layout Case.
        /// </summary>
        /// <param name="data">The ITile source to create this from.</param>
        public EnvelopeTile(ITile data)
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
                return "Meldanix.Canvas.Tiles.EnvelopeTile";
            }
        }

        /// <summary>
        /// Initialization the CommandTile with the values from the session.
        /// </summary>
        /// <param name="session">The Session associated with the current operation.</param>
        internal override void Initialize(Session session)
        {
            base.Initialize(session);
            // The privilege is checked before the envelope ID is read, so an unprivileged user
            // gets the privilege message even when the ID is missing.
            if (!User.AccessPermissions(session, ClientPrivilege.Envelope))
            {
                this.MarkInvalid("STR_UC_TILE_INVALID_ENVELOPELAYOUT");
                return;
            }
            long envelopeID = this.GetRequiredValue<long>("envelopeid");
            Envelope envelope = Envelope.GetEnvelopes(session).Find(envelopeID);
            
            //Make sure we found the envelope
            if (envelope == null)
            {
                this.MarkInvalid("STR_UC_TILE_INVALID_ENVELOPE");
                return;
            }

            if(!TileData.IsTitleOverridden)
            {
                this.TileData.Title = envelope.Name;
            }
            // The large icon is used because this is a command tile rather than a list item.
            TileData.IconId = envelope.LargeIconID;
        }
    }
}
