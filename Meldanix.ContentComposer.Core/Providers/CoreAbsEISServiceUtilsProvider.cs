/*
 * Creates an EIS format writer over the given stream and wraps it; the long format is cast to
 * MessageFormat with no range check.
 */
using System.IO;

namespace Meldanix.ContentComposer.Core.Providers{
    public class CoreAbsEISServiceUtilsProvider: ICoreAbsEISServiceUtilProvider{
            public ICoreAbsIFormatWriter CreateFormatWriter(long format, Stream stream) {
                return new Meldanix.ContentComposer.Core.Wrappers.CoreAbsIFormatWriter(Meldanix.Integrations.Server.EISServiceUtil.CreateFormatWriter((Meldanix.Integrations.Server.MessageFormat)format, stream));
            }
    }
}
