using System;

namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// The flags of a portfolio relation row. No code or data gives the bits; the names the
    /// configuration repository reads a flag under are the same bit.
    /// </summary>
    [Flags]
    public enum PortfolioRelationFlags : long
    {
        None = 0,
        RequireAllCommonMetadata = 0x0001,
        ExcludePrimaryItem = 0x0002,
        AutoCreated = 0x0004,
        AdHocPortfolioRelation = 0x0008,
        IsCaseCreationRelation = 0x0010,
        RequireAllCommonValuesOnPrimaryItem = RequireAllCommonMetadata,
        ExcludePrimaryItemFromResult = ExcludePrimaryItem,
    }
}
