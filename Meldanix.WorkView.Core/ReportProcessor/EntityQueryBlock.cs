/*
 * Iterates entity items from a query whose text is the block detail, created in the type
 * repository for the session's data source. When the source object is itself an entity item, the
 * results are constrained to items under that parent by its type ID and item ID.
 */
using Meldanix.Entity;
using System;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    class EntityQueryBlock : IterativeTemplateBlock
    {
        private Results _results;

        internal EntityQueryBlock(TemplateBlock parent, string filterSpec)
            : base(parent, MacroType.Filter, filterSpec)
        {
            this.MaintainsDataCount = true;
        }

        protected override bool InitializeIteration(object sourceObject)
        {
            Meldanix.Entity.Query entityQuery = TypeRepository.GetRepository(this.Session.DataSourceName).CreateQuery(this.Session, this._blockDetail);

            //if the source object is an entity item filter results based on your relationship with it by attribute and pass it in as a parent
            if (sourceObject is EntityItem)
            {
                EntityItem entityItem = sourceObject as EntityItem;
                entityQuery.ConstrainToParentItem(entityItem.Type.ID, entityItem.ID);
            }

            _results = entityQuery.Execute();
            
            return true;
        }

        protected override object GetNextObject()
        {
            // Iteration stops after 2000 items whatever the results hold, and also when no query
            // has run.
            if (this._iterationCount >= 2000) return null;
            if (this._results == null) return null;
            return _results.GetNextResultItem();
        }

        protected override bool ShutdownIteration()
        {
            return true;
        }
    }
}
