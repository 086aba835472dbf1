using System.Linq;

using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core;
using Meldanix.Core;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// This is the class definition for the command tile case "DocTrack Root Folder: View".
    /// </summary>
    public class DocTrackCommandTile : CommandTile
    {
        /// <summary>
        /// Initializes a new instance of the CommandTile class. Docket Track Command Tile utilities functionalities for the Custome Module System.
        /// </summary>
        /// <param name="data">The ITile source to create this from.</param>
        public DocTrackCommandTile(ITile data)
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
                // The assembly-qualified name is needed because this class is loaded from the
                // DocumentTracking assembly.
                return "Meldanix.Canvas.Tiles.DocTrackCommandTile, Meldanix.Applications.DocumentTracking";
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
            Folder folder = Folder.FromID(session, folderID);

            // Missing folders and folders that are not current are both shown as an invalid
            // folder.
            if (folder == null || folder.Status != Folder.FolderStatus.Current)
            {
                // Mark the command tile invalid
                this.MarkInvalid("STR_UC_TILE_INVALID_FOLDER");
                return;
            }

            DocTrackDetail detail = DocTrackDetail.GetDocTrackDetail(session.DataSourceName, folder);
            // A folder that exists but has no active DocTrack detail gets a separate DocTrack
            // message instead of the generic folder message.
            if (detail == null || detail.ActiveStatus == DocTrackActiveStatus.Inactive)
            {
                this.MarkInvalid("STR_RC_TILE_INVALID_DOCTRACK_FOLDER");
                return;
            }

            // The icon comes from the folder type, not from the folder itself.
            this.TileData.IconId = folder.FolderType.IconID;

            if (!TileData.IsTitleOverridden)
            {
                this.TileData.Title = folder.NameLocalized;
            }
        }
    }
}
