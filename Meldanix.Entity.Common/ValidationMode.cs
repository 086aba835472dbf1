using System;

namespace Meldanix.Entity.Common
{
    /// <summary>
    /// How an entity item's save validates; tested bit by bit.
    /// </summary>
    [Flags]
    public enum ValidationMode
    {
        None = 0,
        IgnoreConfirmations = 1,
        ForceOperationDespiteValidationFailures = 2,
        PerformRelatedFieldValidation = 4,
        PerformSoftRelatedFieldValidation = 8
    }
}
