/*
 * Finds patch codes on a page, keeps only the types allowed by the exclude setting, and reports
 * the top-left one as a message, returning the page alone. Detection runs only when the page has
 * no patch codes yet. The type filter always applies, so codes of excluded types that were already
 * on the page are removed too. Any exception becomes a failure message on the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.BarCodes;
using Meldanix.BarCodes.Detection;
using Meldanix.BarCodes.Messages;
using Meldanix.ServiceModel;

namespace Meldanix.Scanning.Pipeline
{
    public sealed class PatchCodeDetectionFilter : IFilter<IPageInfo>, IFilter<IPageInfo, IPageInfo>
    {
        public PatchCodeDetectionFilter(IBarCodeDetector detector,
                                        long patchExclude)
        {
            RContract.RequiresNotNull(detector, "detector");

            _detector = detector;
            // The detector is asked for patch types only, and each instance gets its own settings
            // object.
            _settings = new BarCodeDetectorSettings();
            _settings.BarCodeTypes.AddRange(BarCodeType.EnumeratePatchTypes());
            _includedPatchCodes = BarCodeType.EnumeratePatchCodeTypesFromPatchExclude(patchExclude);
        }

        public bool IsThreadSafe => true;

        private readonly IBarCodeDetector _detector;
        private readonly BarCodeDetectorSettings _settings;
        private readonly IEnumerable<BarCodeType> _includedPatchCodes;

        private void Apply(IPageInfo page)
        {
            try
            {
                if (!page.PatchCodes.Any())
                {
                    ICollection<BarCode> barCodes;
                    using (var stream = page.OpenDataStream())
                    {
                        barCodes = _detector.FindBarCodes(stream, _settings);
                    }

                    page.PatchCodes.AddRange(barCodes);
                }

                page.PatchCodes.RemoveAll(code => !_includedPatchCodes.Contains(code.Type));

                BarCode topBarCode = null;

                // Highest and furthest to the left is the TopPatchCode
                foreach (var barCode in page.PatchCodes)
                {
                    // The smallest X plus Y wins: a code at (40, 10) scores 50 and beats one at
                    // (10, 50) scoring 60. On a tie the earlier code stays, because the comparison
                    // is strict.
                    if (topBarCode == null || barCode.Location.X + barCode.Location.Y < topBarCode.Location.X + topBarCode.Location.Y)
                    {
                        topBarCode = barCode;
                    }
                }

                // No message is added when no allowed patch code remains.
                if (topBarCode != null)
                {
                    page.Messages.Add(new PatchCodeFoundMessage(topBarCode, page.PageNumber));
                }
            }
            catch (Exception ex)
            {
                page.Messages.Add(new PatchCodeDetectionFailedMessage(page.PageNumber, ex));
            }
        }

        public Task<IEnumerable<IPageInfo>> ApplyAsync(IPageInfo page)
        {
            Apply(page);
            return Task.FromResult((IEnumerable<IPageInfo>)new[] {page});
        }

        public IEnumerable<IPageInfo> Complete()
        {
            return Enumerable.Empty<IPageInfo>();
        }
    }
}
