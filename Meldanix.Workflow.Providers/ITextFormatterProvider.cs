/*
 * Creates text formatters from a session plus either a keyword list or a work item, with the
 * option of adding lifecycle, queue and property bag context.
 */
using Meldanix.Keywords;
using Meldanix.Workflow.PropertyBags;

namespace Meldanix.Workflow.Providers {
    public interface ITextFormatterProvider {
        ITextFormatter Create(ISession session, ICoreObjectList<IKeyword> keywordList);

        ITextFormatter Create(
            ISession session,
            IWorkItem workItem);

        ITextFormatter Create(
            ISession session,
            IWorkItem workItem,
            ILifeCycle lifeCycle,
            IQueue queue,
            IPropertyBag propertyBag);

        /// <summary>
        /// Takes the same arguments as the five-argument overload, plus a flag for HTML formatting.
        /// </summary>
        ITextFormatter Create(
            ISession session,
            IWorkItem workItem,
            ILifeCycle lifeCycle,
            IQueue queue,
            IPropertyBag propertyBag,
            bool formatForHTML);
    }
}
