using System.Linq;

using Meldanix.Common.Core.Canvas;
using Meldanix.Core;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// This is the class definition for the command tile case "Document Template: View".
    /// </summary>
    public class DocumentTemplateCommandTile : CommandTile
    {
        /// <summary>
        /// Initializes a new instance of the CommandTile class. Lets the user specify a TempleteID to populate for Document Template Retrieval.
        /// </summary>
        /// <param name="data">The ITile source to create this from.</param>
        public DocumentTemplateCommandTile(ITile data)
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
                return "Meldanix.Canvas.Tiles.DocumentTemplateCommandTile";
            }
        }

        /// <summary>
        /// Get the <see cref="long"/> value of the <see cref="DocumentTemplate"/>.
        /// </summary>
        private long TemplateId
        {
            get
            {
                // Each read fetches the required value again, so a missing "templateid" throws at
                // the point of access.
                return this.GetRequiredValue<long>("templateid");
            }
        }

        /// <summary>
        /// Initialization the CommandTile with the values from the session.
        /// </summary>
        /// <param name="session">The Session associated with the current operation.</param>
        internal override void Initialize(Session session)
        {
            base.Initialize(session);

            // Only templates returned for this session can be found, so any other ID is treated as
            // missing.
            DocumentTemplateList templates = DocumentTemplate.GetDocumentTemplates(session);
            DocumentTemplate documentTemplate = templates.Find(this.TemplateId);

            //Make sure we found the template
            if (documentTemplate == null)
            {
                this.MarkInvalid("STR_UC_TILE_INVALID_DOCUMENTTEMPLATE");
                return;
            }

            // Only the title is set; this tile keeps its existing icon.
            if (!TileData.IsTitleOverridden)
            {
                this.TileData.Title = documentTemplate.NameLocalized;
            }
        }
    }
}
