using System;

namespace Meldanix.Common.Core.Integrations
{
    public sealed class EISMessagingCategoryAttribute : Attribute
    {
    }
}
