/*
 * Adds a content template UUID and editor version to a styled, data-source component.
 */
using System;

namespace Meldanix.WorkView
{
    public interface ITemplatedComponent : IComponent, ICoreObjectIndexedById, IDataSourceContainer, IStyledComponent
    {
        Guid ContentTemplateUUID { get; }
        EditorVersion EditorVersion { get; }
    }
}
