using Meldanix.Common.Core.Canvas;
using Meldanix.Core;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// This is the class definition for the command tile case "Document: View".
    /// </summary>
    public class DocumentCommandTile : CommandTile
    {
        /// <summary>
        /// Initializes a new instance of the CommandTile class. Lets the user specify KeywordID to populate for Document Retrieval
        /// </summary>
        /// <param name="data">The ITile source to create this from.</param>
        public DocumentCommandTile(ITile data)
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
                return "Meldanix.Canvas.Tiles.DocumentCommandTile";
            }
        }

        /// <summary>
        /// Initialization the CommandTile with the values from the session.
        /// </summary>
        /// <param name="session">The Session associated with the current operation.</param>
        internal override void Initialize(Session session)
        {
            base.Initialize(session);
            DefaultColor = TileColor.Green;

            long documentID = this.GetRequiredValue<long>("documentid");
            // A missing document and a document that is not current both make the tile invalid.
            Document document = DocumentHelper.GetDocument(session, documentID, false, false);

            //Make sure we found the document
            if ((document == null) || (document.Status != DocumentStatus.Current))
            {
                this.MarkInvalid("STR_UC_TILE_INVALID_DOCUMENT");
                return;
            }
            
            if (!TileData.IsTitleOverridden)
            {
                this.TileData.Title = document.NameLocalized;
            }

            // The icon comes from the document type, and it is set even when the title is
            // overridden.
            this.TileData.IconId = document.DocumentType.IconID;
        }
    }
}
