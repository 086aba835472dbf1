using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// Scope for items placed under an integration messaging type.
    /// </summary>
    public interface IEISMessagingTypeScope : IScope
    {
        /// <summary>
        /// A tool to locate EIS Messaging Types.
        /// </summary>
        EISMessagingType EISMessagingType { get; }

        bool IsOrphaned();
        new Repository Repository { get; }
    }
}
