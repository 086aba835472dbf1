using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core;
using Meldanix.Core;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// This is the class definition for the additional/alternate of ListTile case "Docket Track Folder Type: List".
    /// </summary>
    public class DocTrackFolderListTile : ListTile
    {
        /// <summary>
        /// Initializes a new instance of the DocTrackFolderListTile class. Source to create the DocTrackFolderListTile for the Docket Track folder List.
        /// </summary>
        /// <param name="data">The ITile sourse to create the DokTrackFolderListTile.</param>
        public DocTrackFolderListTile(ITile data)
            : base(data)
        {
        }

        /// <summary>
        /// Name (including namespace) that is used to find this class while loading for the XML.
        /// </summary>
        protected override string ClassName
        {
            get
            {
                // The assembly-qualified name is needed because this class is loaded from the
                // DocumentTracking assembly.
                return "Meldanix.Canvas.Tiles.DocTrackFolderListTile, Meldanix.Applications.DocumentTracking";
            }
        }

        /// <summary>
        /// Initialization the ListTile with the values from the session for Docket Track.
        /// </summary>
        /// <remarks>
        /// All initialization work can take place in here. If all you need to do is populate the title
        /// and the icon then you do not need to override <see cref="TileBase.RegisterActions"/>.
        /// </remarks>
        /// <param name="session">The Session associated with the current operation.</param>
        internal override void Initialize(Session session)
        {
            base.Initialize(session);
            long folderTypeID = this.GetRequiredValue<long>("foldertypeid");
            FolderType type = FolderType.GetFolderTypes(session).Find(folderTypeID);
            // Only a missing folder type leaves the icon and title unset. Every other failure path
            // still sets them after marking the tile invalid.
            if (type != null)
            {
                DocTrackChecklist checkList = DocTrackChecklist.GetDocTrackChecklist(session.DataSourceName, type);
                if (checkList != null)
                {
                    DocTrackFolderQuery query = new DocTrackFolderQuery(session);
                    // Without View privilege on the checklist's folder type the query is never
                    // run, and the tile is marked invalid.
                    if (User.GetFolderTypePrivileges(session, Meldanix.Foldering.FolderPrivilege.View, checkList.FolderTypeID))
                    {
                        // Only active DocTrack folders are listed.
                        query.ActiveStatus = DocTrackActiveStatus.Active;
                        query.AddFolderType(checkList.FolderTypeID);
                        bool foundResult = false;
                        using (FolderResults results = query.Execute())
                        {
                            foreach (Folder folder in results)
                            {
                                NameValueCollection valueMap = new NameValueCollection();
                                valueMap["Name"] = folder.NameLocalized;
                                valueMap["FolderId"] = folder.ID.ToString();
                                valueMap["FolderTypeId"] = folder.FolderTypeID.ToString();
                                this.AddItem("Meldanix.Canvas.Tiles.DocTrackFolderListTileLinkItem, Meldanix.Applications.DocumentTracking", valueMap);
                                foundResult = true;
                            }
                        }
                        // An empty result marks the tile invalid, but the tile still keeps the
                        // icon and title of the type.
                        if (!foundResult)
                        {
                            this.MarkInvalid("STR_UC_TILE_INVALID_FOLDER");
                        }
                    }
                    else
                    {
                        this.MarkInvalid("STR_UC_TILE_INVALID_FOLDER");
                    }
                }
                else
                {
                    this.MarkInvalid("STR_UC_TILE_INVALID_FOLDER");
                }
                this.TileData.IconId = type.IconID;

                if (!TileData.IsTitleOverridden)
                {
                    this.TileData.Title = type.NameLocalized;
                }
            }
            else
            {
                this.MarkInvalid("STR_UC_TILE_INVALID_FOLDER");
            }
        }
    }
}
