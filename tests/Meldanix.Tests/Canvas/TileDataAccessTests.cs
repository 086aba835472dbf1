/*
 * Inserts tile group item 801 with one custom parameter straight into the created database, then
 * loads it through TileDataAccess's non-public methods, renames it, clears its parameters and
 * saves it as a template tile. On reload the tile must show the new title and no parameters, so an
 * empty parameter list must delete the stored rows.
 */
using System;
using System.Reflection;
using FenteLor;
using Meldanix.Core.Canvas.Tiles;
using Meldanix.Data;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Canvas
{
    /// <summary>
    /// The administrator tiles' rows and settings, run against the created database by its data
    /// source name.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class TileDataAccessTests
    {
        private const string DataSource = CreatedDatabase.DataSourceName;

        public TileDataAccessTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        /// <summary>
        /// Reaches the non-public instance methods by name. If a method is renamed, GetMethod
        /// returns null and the call throws.
        /// </summary>
        private static object Call(TileDataAccess dataAccess, string name, params object[] args) =>
            typeof(TileDataAccess).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dataAccess, args);

        [Fact]
        public void RemovingEveryCustomSettingOfATemplateTileIsStored()
        {
            using (var context = new DatabaseContext(DataSource))
            {
                Assert.True(context.Insert(new tilegroupitems { tilegroupitemnum = 801, tilegroupnum = 80, tiletitle = "Claims", tiledesc = "All claims", createtime = DateTime.Now, updatedtime = DateTime.Now }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new tilegroupitemsparams { tilegroupitemnum = 801, tilelayoutparamname = "query", tilelayoutparamvalue = "12" }, overrideMaxNumKey: true));
            }
            var dataAccess = new TileDataAccess(DataSource);
            var tile = (AdminTile)Call(dataAccess, "GetAdminTileByIdForConfiguration", 801L);
            tile.Title = "Open claims";
            tile.CustomParameters.Clear();

            Call(dataAccess, "UpdateTemplateTile", tile, true);

            var stored = (AdminTile)Call(dataAccess, "GetAdminTileByIdForConfiguration", 801L);
            // The title is trimmed before comparing, so trailing spaces in the stored value do not
            // fail the check.
            Assert.Equal("Open claims", stored.Title.Trim());
            Assert.Empty(stored.CustomParameters);
        }
    }
}
