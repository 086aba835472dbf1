/*
 * Exposes tile and tile-group operations as named service calls. Each method marked with
 * ServiceMethod reads its inputs from the current request, hands them to a TileModule or
 * TileGroupModule built from the caller's Session, and writes any result to SoaResponse under the
 * names its ServiceParameter attributes declare. The class keeps no fields of its own, and every
 * call creates a fresh module, so calls share only Session and the base class's request and
 * response objects. Scalar inputs are read with GetRequestProperty and a typed default (0L,
 * string.Empty or false), and models are built directly from request elements. Results go back as
 * backing elements or as element lists of the returned models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Canvas.Tiles;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model.Tile;
using Meldanix.Scanning;
using Meldanix.Services;

namespace Meldanix.Canvas.Services.Tiles
{
    /// <summary>
    /// A clas to expose the Tile Modules' methods within the SOA Service.
    /// </summary>
    [ServiceClass(typeof(CanvasProvider), "TilesService")]
    public class TilesService : ServiceClassBase
    {
        /// <summary>
        /// Returns the tile groups that TileGroupModule.GetTileGroupsForUser resolves for the
        /// session, as an element list under "items" in the out parameter "TileGroups".
        /// </summary>
        [ServiceMethod("GetUserTileGroups")]
        [ServiceParameter("TileGroups", true, ServiceParameterDirection.Out)]
        protected void GetUserTileGroups()
        {
            ModelListBase<AdminTileGroupModel> tileGroups = new TileGroupModule(Session).GetTileGroupsForUser();
            SoaResponse.AddParameter("TileGroups", tileGroups.GetBackingElementList("items"));
        }

        [ServiceMethod("AddPersonalTile")]
        [ServiceParameter("tile", true, ServiceParameterDirection.In)]
        [ServiceParameter("tile", true, ServiceParameterDirection.Out)]
        protected void AddPersonalTile()
        {
            TileModel tileModel = new TileModel(this.GetRequestElement("tile"));
            // The model goes through AsEnumerable into the same AddPersonalTiles call the batch
            // method uses, with the same true flag. First then takes the first returned tile, and
            // it throws InvalidOperationException if the returned sequence is empty.
            TileModel addedTile = new TileModule(Session)
                .AddPersonalTiles(tileModel.AsEnumerable(), true)
                .First();
            // The response carries the returned model's backing element, not the request element,
            // under the same name "tile" as the input.
            SoaResponse.AddParameter("tile", addedTile.BackingElement);
        }

        [ServiceMethod("AddPersonalTiles")]
        [ServiceParameter("tiles", true, ServiceParameterDirection.In)]
        [ServiceParameter("tiles", true, ServiceParameterDirection.Out)]
        protected void AddPersonalTiles()
        {
            var tileList = new ModelListBase<TileModel>(GetRequestElementList("tiles"));
            // The variable is replaced by the list the module returns, so the response holds the
            // module's result rather than the parsed input.
            tileList = new TileModule(Session).AddPersonalTiles(tileList, true);
            SoaResponse.AddParameter("tiles", tileList.BackingElementList);
        }

        [ServiceMethod("DeleteTile")]
        [ServiceParameter("tileID", true, ServiceParameterDirection.In)]
        private void DeleteTile()
        {
            // The 0L default passed to GetRequestProperty also fixes the value's type as long;
            // every numeric id in this class is read the same way.
            long tileId = GetRequestProperty("tileID", 0L);
            new TileModule(Session).DeleteTile(tileId);
        }

        [ServiceMethod("DeleteAdminTile")]
        [ServiceParameter("tileID", true, ServiceParameterDirection.In)]
        private void DeleteAdminTile()
        {
            long tileId = GetRequestProperty("tileID", 0L);
            new TileModule(Session).DeleteAdminTile(tileId);
        }

        [ServiceMethod("MoveTile")]
        [ServiceParameter("tileID", true, ServiceParameterDirection.In)]
        [ServiceParameter("row", true, ServiceParameterDirection.In)]
        [ServiceParameter("col", true, ServiceParameterDirection.In)]
        private void MoveTile()
        {
            long tileId = GetRequestProperty("tileID", 0L);
            // Row and col are read as long and passed on unchanged, with no range check here, so
            // any bounds are left to TileModule.MoveTile.
            long row = GetRequestProperty("row", 0L);
            long col = GetRequestProperty("col", 0L);

            new TileModule(Session).MoveTile(tileId, row, col);
        }

        [ServiceMethod("MoveTemplateTile")]
        [ServiceParameter("tileID", true, ServiceParameterDirection.In)]
        [ServiceParameter("row", true, ServiceParameterDirection.In)]
        [ServiceParameter("col", true, ServiceParameterDirection.In)]
        private void MoveTemplateTile()
        {
            long tileId = GetRequestProperty("tileID", 0L);
            long row = GetRequestProperty("row", 0L);
            long col = GetRequestProperty("col", 0L);

            // Takes the same inputs as MoveTile but routes them to MoveTemplateTile; rename and
            // color follow the same split between personal and template methods.
            new TileModule(Session).MoveTemplateTile(tileId, row, col);
        }

        [ServiceMethod("RenameTile")]
        [ServiceParameter("tileID", true, ServiceParameterDirection.In)]
        [ServiceParameter("title", true, ServiceParameterDirection.In)]
        private void RenameTile()
        {
            long tileId = GetRequestProperty("tileID", 0L);
            // The title defaults to string.Empty and reaches RenameTile without trimming or length
            // checks in this method.
            string title = GetRequestProperty("title", string.Empty);
            new TileModule(Session).RenameTile(tileId, title);
        }

        [ServiceMethod("RenameTemplateTile")]
        [ServiceParameter("tileID", true, ServiceParameterDirection.In)]
        [ServiceParameter("title", true, ServiceParameterDirection.In)]
        private void RenameTemplateTile()
        {
            long tileId = GetRequestProperty("tileID", 0L);
            string title = GetRequestProperty("title", string.Empty);
            new TileModule(Session).RenameTemplateTile(tileId, title);
        }

        [ServiceMethod("UpdatePersonalTile")]
        [ServiceParameter("tile", true, ServiceParameterDirection.In)]
        protected void UpdatePersonalTile()
        {
            TileModel tile = new TileModel(this.GetRequestElement("tile"));
            // Nothing is sent back, so the caller receives no updated copy, unlike
            // UpdateTemplateTileForUser.
            new TileModule(Session).UpdateTile(tile);
        }

        [ServiceMethod("UpdateTileColor")]
        [ServiceParameter("tileID", true, ServiceParameterDirection.In)]
        [ServiceParameter("colorID", true, ServiceParameterDirection.In)]
        private void UpdateTileColor()
        {
            long tileId = GetRequestProperty("tileID", 0L);
            // Casting the long to TileColor does not check that the number is a defined member.
            // For example, colorID 999 reaches UpdateTileColor as (TileColor)999.
            TileColor color = (TileColor)GetRequestProperty("colorID", 0L);
            new TileModule(Session).UpdateTileColor(tileId, color);
        }

        [ServiceMethod("UpdateTemplateTileColor")]
        [ServiceParameter("tileID", true, ServiceParameterDirection.In)]
        [ServiceParameter("colorID", true, ServiceParameterDirection.In)]
        private void UpdateTemplateTileColor()
        {
            long tileId = GetRequestProperty("tileID", 0L);
            TileColor color = (TileColor)GetRequestProperty("colorID", 0L);
            new TileModule(Session).UpdateTemplateTileColor(tileId, color);
        }

        [ServiceMethod("RefreshTile")]
        [ServiceParameter("tileID", true, ServiceParameterDirection.In)]
        [ServiceParameter("flavor", true, ServiceParameterDirection.In)]
        [ServiceParameter("tile", true, ServiceParameterDirection.Out)]
        private void RefreshTile()
        {
            long tileId = GetRequestProperty("tileID", 0L);
            // Flavor goes through the same unchecked enum cast. The module's result is converted
            // with ToModel before its backing element is returned.
            TileFlavor flavor = (TileFlavor)GetRequestProperty("flavor", 0L);
            TileModel refreshedTile = new TileModule(Session).RefreshTile(tileId, flavor).ToModel();

            SoaResponse.AddParameter("tile", refreshedTile.BackingElement);
        }

        [ServiceMethod("GetTileGroups")]
        [ServiceParameter("tileGroups", true, ServiceParameterDirection.Out)]
        private void GetTileGroups()
        {
            // Unlike GetUserTileGroups, this returns the admin tile group models from
            // GetAdminTileGroupModels rather than the per-user set.
            var tileGroups = new TileGroupModule(Session).GetAdminTileGroupModels();
            SoaResponse.AddParameter("tileGroups", tileGroups.GetBackingElementList("items"));
        }

        [ServiceMethod("CreateTileGroup")]
        [ServiceParameter("name", true, ServiceParameterDirection.In)]
        [ServiceParameter("tileGroupId", true, ServiceParameterDirection.Out)]
        private void CreateTileGroup()
        {
            string tileGroupName = GetRequestProperty("name", string.Empty);
            var tileGroupModel = new TileGroupModule(Session).CreateTileGroup(tileGroupName);

            // Only the new group's TileGroupId is returned, not the whole model. The name is read
            // with string.Empty as its default.
            SoaResponse.AddParameter("tileGroupId", tileGroupModel.TileGroupId);
        }

        [ServiceMethod("GetTileGroup")]
        [ServiceParameter("tileGroupId", true, ServiceParameterDirection.In)]
        [ServiceParameter("tileGroup", true, ServiceParameterDirection.Out)]
        private void GetTileGroup()
        {
            long tileGroupId = GetRequestProperty("tileGroupId", 0L);
            // The group is looked up by id and returned as a single backing element, not as a
            // list.
            var tileGroupModel = new TileGroupModule(Session).GetInitializedAdminTileGroupModel(tileGroupId);

            SoaResponse.AddParameter("tileGroup", tileGroupModel.BackingElement);
        }

        [ServiceMethod("UpdateTileGroup")]
        [ServiceParameter("tileGroup", true, ServiceParameterDirection.In)]
        private void UpdateTileGroup()
        {
            // The whole group is rebuilt from the request element and handed to UpdateTileGroup,
            // and nothing is returned.
            var tileGroupModel = new AdminTileGroupModel(GetRequestElement("tileGroup"));

            new TileGroupModule(Session).UpdateTileGroup(tileGroupModel);
        }

        [ServiceMethod("DeleteTileGroup")]
        [ServiceParameter("tileGroupId", true, ServiceParameterDirection.In)]
        private void DeleteTileGroup()
        {
            long tileGroupId = GetRequestProperty("tileGroupId", 0L);

            new TileGroupModule(Session).DeleteTileGroup(tileGroupId);
        }

        [ServiceMethod("GetTileGroupUserGroupsConfiguration")]
        [ServiceParameter("tileGroupId", true, ServiceParameterDirection.In)]
        [ServiceParameter("assignedUserGroups", true, ServiceParameterDirection.Out)]
        [ServiceParameter("availableUserGroups", true, ServiceParameterDirection.Out)]
        private void GetTileGroupUserGroupsConfiguration()
        {
            long tileGroupId = GetRequestProperty("tileGroupId", 0L);
            TileGroupUserGroupConfiguration userGroupConfiguration = new TileGroupModule(Session)
                .GetTileGroupUserGroupConfiguration(tileGroupId);
            // A single module call yields both lists, so the assigned and available user groups
            // come from the same lookup and each is sent as its own out parameter.
            SoaResponse.AddParameter("assignedUserGroups", userGroupConfiguration.AssignedUserGroups.GetBackingElementList("items"));
            SoaResponse.AddParameter("availableUserGroups", userGroupConfiguration.AvailableUserGroups.GetBackingElementList("items"));
        }

        [ServiceMethod("updateTileGroupUserGroups")]
        [ServiceParameter("tileGroupId", true, ServiceParameterDirection.In)]
        [ServiceParameter("assignedUserGroups", true, ServiceParameterDirection.In)]
        private void updateTileGroupUserGroups()
        {
            long tileGroupId = GetRequestProperty("tileGroupId", 0L);
            // The list is read directly from SoaRequest.Parameters instead of through
            // GetRequestElementList. The as cast yields null when the parameter is not an
            // ElementList, and that null is what reaches the ModelListBase constructor.
            ModelListBase<UserGroupConfiguration> assignedUserGroups =
                new ModelListBase<UserGroupConfiguration>(SoaRequest.Parameters.AccessList("assignedUserGroups") as Meldanix.Types.ElementList);
            new TileGroupModule(Session).UpdateTileGroupUserGroups(tileGroupId, assignedUserGroups);
        }

        [ServiceMethod("AddTileToTileGroups")]
        [ServiceParameter("tile", true, ServiceParameterDirection.In)]
        [ServiceParameter("tileGroups", false, ServiceParameterDirection.In)]
        [ServiceParameter("adminTileModelList", false, ServiceParameterDirection.Out)]
        private void AddTileToTileGroups()
        {
            var tileElement = GetRequestElement("tile");
            // The tileGroups parameter arrives as one semicolon-separated string of ids. For
            // example, "12;;34;" splits into "12" and "34" because empty entries are removed,
            // giving [12, 34], and an empty string gives an empty list. Convert.ToInt64 throws
            // FormatException for text such as "a" and OverflowException beyond the long range.
            // ToList forces all parsing to finish before the module is called.
            IEnumerable<long> tileGroupsList =
                GetRequestProperty("tileGroups", string.Empty)
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => Convert.ToInt64(s))
                .ToList();
            var tileModel = new TileModel(tileElement);
            var adminTileModelList = new TileGroupModule(Session).AddTileToTileGroups(tileModel, tileGroupsList);
            // The admin tile models the module returns are sent as an element list under "items".
            SoaResponse.AddParameter("adminTileModelList", adminTileModelList.GetBackingElementList("items"));
        }

        [ServiceMethod("GetTilePreview")]
        [ServiceParameter("tile", true, ServiceParameterDirection.In)]
        [ServiceParameter("tile", true, ServiceParameterDirection.Out)]
        private void GetTilePreview()
        {
            TileModel tileModel = new TileModel(this.GetRequestElement("tile"));
            // The preview is computed from the request model and converted with ToModel, and only
            // that result goes back, under the input's name "tile".
            TileModel tileResult = new TileModule(Session).GetTilePreview(tileModel).ToModel();
            SoaResponse.AddParameter("tile", tileResult.BackingElement);
        }

        [ServiceMethod("UpdateTemplateTileForUser")]
        [ServiceParameter("tile", true, ServiceParameterDirection.In)]
        [ServiceParameter("tile", true, ServiceParameterDirection.Out)]
        protected void UpdateTemplateTileForUser()
        {
            TileModel tile = new TileModel(this.GetRequestElement("tile"));
            // The model returned by SeverAndCreatePersonal replaces the request model in tile, and
            // the response carries that returned model.
            tile = new TileModule(Session).SeverAndCreatePersonal(tile);
            SoaResponse.AddParameter("tile", tile.BackingElement);
        }

        [ServiceMethod("UpdateTemplateTile")]
        [ServiceParameter("templateTile", true, ServiceParameterDirection.In)]
        [ServiceParameter("customParametersChanged", true, ServiceParameterDirection.In)]
        private void UpdateTemplateTile()
        {
            AdminTileModel adminTileModel = new AdminTileModel(GetRequestElement("templateTile"));
            // The flag is read as a bool with false as its default and passed unchanged beside the
            // admin model; nothing is returned.
            var customParametersChanged = GetRequestProperty("customParametersChanged", false);
            new TileModule(Session).UpdateTemplateTile(adminTileModel, customParametersChanged);
        }
    }
}
