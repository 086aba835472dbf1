/*
 * Fills a list tile with one link item per custom query returned for the session, leaving out
 * workflow-only and folder-filter queries.
 */
using System.Collections.Specialized;
using Meldanix.Common.Core.Canvas;

namespace Meldanix.Core.Canvas.Tiles
{
    public class CustomQueryListTile : ListTile
    {
        public CustomQueryListTile(ITile data) : base(data)
        { }

        #region Overrides

        protected override string ClassName
        {
            get { return "Meldanix.Canvas.Tiles.CustomQueryListTile"; }
        }

        internal override void Initialize(Session session)
        {
            base.Initialize(session);

            // A query is kept only when both WorkflowFilterOnly and FolderFilter are false, so
            // either flag alone removes its link.
            var customQueries = CustomQuery.GetCustomQueries(session, delegate(CustomQuery cq)
                                                                        {
                                                                            return !cq.WorkflowFilterOnly && !cq.FolderFilter;
                                                                        });

            foreach (var query in customQueries)
            {
                // A new collection is made for each query, so no item shares its name and ID
                // entries with another.
                var parameters = new NameValueCollection();
                parameters["Name"] = query.NameLocalized;
                parameters["CustomQueryId"] = query.ID.ToString();

                AddItem("Meldanix.Canvas.Tiles.CustomQueryListTileLinkItem", parameters);
            }
        }

        #endregion
    }
}
