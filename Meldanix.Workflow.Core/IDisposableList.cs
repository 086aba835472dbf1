using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// A list that owns its items: disposing the list disposes them.
    /// </summary>
    internal interface IDisposableList<T> : IList<T>, IDisposable where T : IDisposable
    {
    }
}
