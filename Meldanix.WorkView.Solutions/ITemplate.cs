/*
 * Describes a template component whose contained components are loaded per session, with inline
 * styles included by default.
 */
using Meldanix.WorkView.Internal;
using System.Collections.Generic;

namespace Meldanix.WorkView.Solutions
{
    public interface ITemplate : IComponent, ICoreObjectIndexedById, IDataSourceContainer, IStyledComponent
    {
		ComponentTemplateBehaviors Behaviors { get; }

		IReadOnlyList<IComponent> GetContentComponents(ISession session, bool includeStyles = true);
	}
}
