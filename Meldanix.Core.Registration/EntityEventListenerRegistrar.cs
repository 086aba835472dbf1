/*
 * Maps ten workflow products to one entity listener type and attaches a listener's entity event
 * handler for a data source. The constructor hands each product, a false flag and the same "type,
 * assembly" string to AddListener. RegisterEventListener overrides the base hook and adds the
 * handler from GetEntityEventHandler to EventManager under the data source name.
 */
using System;

namespace Meldanix.Core.Registration
{
    /// <summary>
    /// Class for registering Entity Event Listeners.
    /// </summary>
    internal class EntityEventListenerRegistrar : EventListenerRegistrar<IEntityListener>
    {
        internal override string Name { get { return "Entity Listeners"; } }

        /// <summary>
        /// The product list matches the Workflow.Core group in DocumentEventListenerRegistrar, so
        /// each of these products is paired with both a document listener and an entity listener
        /// from Meldanix.Workflow.Core.
        /// </summary>
        public EntityEventListenerRegistrar()
        {
            //ProductId, suppressInfrastructureInitialize, TypeString
            AddListener(ProductType.RecordsManagement, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.WorkItemMeta.Entity.EntityListener, Meldanix.Workflow.Core");
            // Every entry in this constructor passes false for suppressInfrastructureInitialize.
            AddListener(ProductType.ProcessMonitor, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.WorkItemMeta.Entity.EntityListener, Meldanix.Workflow.Core");
            AddListener(ProductType.Invoice, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.WorkItemMeta.Entity.EntityListener, Meldanix.Workflow.Core");
            AddListener(ProductType.BOConsole, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.WorkItemMeta.Entity.EntityListener, Meldanix.Workflow.Core");
            AddListener(ProductType.BusinessProcessAdmin, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.WorkItemMeta.Entity.EntityListener, Meldanix.Workflow.Core");
            AddListener(ProductType.BusinessProcessBatch, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.WorkItemMeta.Entity.EntityListener, Meldanix.Workflow.Core");
            AddListener(ProductType.BusinessProcessClient, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.WorkItemMeta.Entity.EntityListener, Meldanix.Workflow.Core");
            AddListener(ProductType.WorkFlowPlugin, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.WorkItemMeta.Entity.EntityListener, Meldanix.Workflow.Core");
            AddListener(ProductType.ConfigWizard, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.WorkItemMeta.Entity.EntityListener, Meldanix.Workflow.Core");
            AddListener(ProductType.WorkView, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.WorkItemMeta.Entity.EntityListener, Meldanix.Workflow.Core");
        }
        protected override void RegisterEventListener(String dataSource, IEntityListener listener)
        {
            // The handler is added for the given data source on the BusinessProcess event manager.
            EventManager.AddEventHandler(dataSource, listener.GetEntityEventHandler());
        }
    }
}
