using System.Threading.Tasks;

namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// An event handler that the firing code awaits.
    /// </summary>
    public delegate Task EventHandlerAsync<TEventArgs>(object sender, TEventArgs e);
}
