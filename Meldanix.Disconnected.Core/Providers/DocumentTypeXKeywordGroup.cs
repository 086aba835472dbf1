using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Disconnected.Core.Providers
{
    /// <summary>
    /// A document type's keyword group: one doctypekeyset row (document type, keyword group).
    /// </summary>
    internal class DocumentTypeXKeywordGroup : DataObjectContainer<doctypekeyset>
    {
    }
}
