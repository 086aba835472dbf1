using System.Collections.Specialized;
using System.Linq;

using Meldanix.Common.Core.Canvas;
using Meldanix.Core;
using Meldanix.Core.Collaboration;
using Meldanix.Core.Collaboration.KnowledgeTransfer;
using Meldanix.Core.License;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// This is the class definition for the additional/alternate of ListTile case "DKT.Documents.ToView".
    /// </summary>
    public class DKTListTile : ListTile
    {
        /// <summary>
        /// Initializes a new instance of the DKTListTile class.
        /// </summary>
        /// <param name="data">The ITile source to create this from.</param>
        public DKTListTile(ITile data)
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
                return "Meldanix.Canvas.Tiles.DKTListTile";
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
            // The base class has to initialize first so that MarkInvalid and AddItem work on
            // prepared tile data.
            base.Initialize(session);
            // Make sure the user has reading group access before showing it on the user group page.
            if (DKTTileUtility.HasReadingGroupAccess(session) == false)
            {
                this.MarkInvalid("STR_UC_TILE_INVALID_DKT_READINGGROUP");
                return;
            }

            // This asks for up to 50 distinct documents for the current user, starting at offset 0
            // and limited to those displayable by default.
            var documentList = new Meldanix.Core.Collaboration.Module(session).GetKnowledgeTransfer().
                GetDistinctDocumentsToViewForOBUser(session.User.ID,
                0, DocumentRetrievalFilterFlags.DisplayableByDefault, 50);

            foreach(Meldanix.Core.Collaboration.KnowledgeTransfer.Document document in documentList)
            {
                NameValueCollection valueMap = new NameValueCollection();
                valueMap["Name"] = document.NameLocalized;
                // The repository document ID, the reading group and the reading group entry ID are
                // all passed on, because the link item needs all three to open the entry.
                valueMap["DocumentId"] = document.OnbaseDocumentID.ToString();
                valueMap["ReadingGroupId"] = document.ReadingGroupID.ToString();
                valueMap["ReadingGroupDocumentId"] = document.ID.ToString();
                this.AddItem("Meldanix.Canvas.Tiles.DKTListTileLinkItem", valueMap);
            }
        }
    }
}
