using System.Linq;

using Meldanix.Common.Core.Canvas;
using Meldanix.Core;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// This is the class definition for the command tile case "Folder: View".
    /// </summary>
    public class FolderCommandTile : CommandTile
    {
        /// <summary>
        /// Initializes a new instance of the CommandTile class. Lets the user specify a FolderID to populate for Folder Retrieval.
        /// </summary>
        /// <param name="data">The ITile source to create this from.</param>
        public FolderCommandTile(ITile data)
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
                return "Meldanix.Canvas.Tiles.FolderCommandTile";
            }
        }

        /// <summary>
        /// Initialization the CommandTile with the values from the session.
        /// </summary>
        /// <param name="session">The Session associated with the current operation.</param>
        internal override void Initialize(Session session)
        {
            base.Initialize(session);
            long folderID = this.GetRequiredValue<long>("folderid");
            // A missing folder and a folder that is not current both make the tile invalid.
            Folder folder = Folder.FromID(session, folderID);

            //Make sure we found the folder
            if ((folder == null) || (folder.Status != Folder.FolderStatus.Current))
            {
                this.MarkInvalid("STR_UC_TILE_INVALID_FOLDER");
                return;
            }

            // The icon comes from the folder type, and it is set even when the title is
            // overridden.
            this.TileData.IconId = folder.FolderType.IconID;

            if (!TileData.IsTitleOverridden)
            {
                this.TileData.Title = folder.NameLocalized;
            }
        }
    }
}
