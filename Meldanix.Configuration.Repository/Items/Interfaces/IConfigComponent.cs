/*
 * Base contract for configurable components: a GUID identity, a component type, a read-only name
 * and editable help text. It also offers asynchronous navigation to the parent, the root and the
 * child components, and each of these calls takes an optional cancellation token.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Localization;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IConfigComponent : INotifyPropertyChanged
    {
        Guid
            Guid { get; }

        ComponentType ComponentType { get; }
        string Name { get; }
        string HelpText { get; set; }

        Task<IConfigComponent> GetParentComponentAsync(CancellationToken cancellation = default);
        Task<IConfigComponent> GetRootComponentAsync(CancellationToken cancellation = default);
        Task<IEnumerable<IConfigComponent>> GetChildComponentsAsync(CancellationToken cancellation = default);
    }
}
