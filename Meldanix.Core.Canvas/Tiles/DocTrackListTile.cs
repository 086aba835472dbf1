using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core;
using Meldanix.Core;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// This is the class definition for the additional/alternate of ListTile case "DocTrack Root Folder: List".
    /// </summary>
    public class DocTrackListTile : ListTile
    {
        /// <summary>
        /// Initializes a new instance of the DocTrackListTile class. Source to create the DocTrackListTile for the Docket Track root folder List.
        /// </summary>
        /// <param name="data">The ITile sourse to create the DokTrackListTile.</param>
        public DocTrackListTile(ITile data)
            : base(data)
        {
        }

        /// <summary>
        /// Name (including namespace) for the Meldanix DocumentTracking Tile List.
        /// </summary>
        protected override string ClassName
        {
            get
            {
                return "Meldanix.Canvas.Tiles.DocTrackListTile, Meldanix.Applications.DocumentTracking";
            }
        }

        /// <summary>
        /// Initialization the ListTile with the values from the session for the Document Tracking root folder.
        /// </summary>
        /// <remarks>
        /// All initialization work can take place in here. If all you need to do is populate the title
        /// and the icon then you do not need to override <see cref="TileBase.RegisterActions"/>.
        /// </remarks>
        /// <param name="session">The Session associated with the current operation.</param>
        internal override void Initialize(Session session)
        {
            base.Initialize(session);

            FolderTypeList types = FolderType.GetFolderTypes(session);
            // Only root DocTrack checklists whose folder type is visible to this session are
            // listed. A checklist whose type is not found is skipped without a message.
            DocTrackChecklistList checkLists = DocTrackChecklist.GetAllDocTrackChecklistsOfType(session.DataSourceName, DocTrackFolderType.Root);
            FolderTypeList folderTypes = new FolderTypeList();
            foreach (DocTrackChecklist checkList in checkLists)
            {
                FolderType type = types.Find(checkList.FolderTypeID);
                if (type != null)
                {
                    folderTypes.Add(type);
                }
            }
            // Items are added in order of localized name.
            folderTypes.SortByNameLocalized();

            // The tile is invalid only when none of the root checklists map to a visible folder
            // type.
            if (folderTypes.Count == 0)
            {
                this.MarkInvalid("STR_UC_TILE_INVALID_FOLDER");
                return;
            }

            foreach (FolderType folderType in folderTypes)
            {
                NameValueCollection valueMap = new NameValueCollection();
                valueMap["Name"] = folderType.NameLocalized;
                valueMap["FolderTypeId"] = folderType.ID.ToString();
                this.AddItem("Meldanix.Canvas.Tiles.DocTrackListTileLinkItem, Meldanix.Applications.DocumentTracking", valueMap);
            }
        }
    }
}
