/*
 * Gives tasks access to property bags: it resolves a bag of a given PropertyBagType for a work
 * item, validates a set-property task configuration, and applies that configuration to a bag.
 */
using Meldanix.Workflow.PropertyBags;

namespace Meldanix.Workflow.Tasks.Utilities
{
	public interface ITaskExecutionPropertyBagUtils
	{
		IPropertyBag GetPropertyBag(ISession session, PropertyBagType propertyBagType, IWorkItem item, ITaskExecutionArgs args);
		void ValidateSetPropertyValueConfiguration(ISetPropertyValueTaskConfiguration config);
		bool HandleSetProperty(ISession session, IWorkItem item, IQueue queue, IPropertyBag propertyBag, ISetPropertyValueTaskConfiguration config, ITaskExecutionArgs args);
	}
}
