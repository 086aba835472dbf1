/*
 * Finds bar codes on a page image and attaches them to the page, returning the page alone as a
 * one-element result. Detection runs only when the page has no bar codes yet, so a page that
 * arrives already holding codes keeps them unchanged. When checksum checking is on, a code with a
 * bad checksum becomes a message instead of being attached. Any exception from opening the stream
 * or detecting becomes a failure message on the page rather than escaping.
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
    public sealed class BarCodeDetectionFilter : IFilter<IPageInfo>, IFilter<IPageInfo, IPageInfo>
    {
        public BarCodeDetectionFilter(IBarCodeDetector detector,
                                      BarCodeDetectorSettings settings,
                                      bool verifyCheckSum)
        {
            RContract.RequiresNotNull(detector, "detector");
            RContract.RequiresNotNull(settings, "settings");

            _detector = detector;
            _settings = settings;
            _verifyCheckSum = verifyCheckSum;
        }

        /// <summary>
        /// Reports true; the filter keeps no state that changes after construction.
        /// </summary>
        public bool IsThreadSafe => true;

        private readonly IBarCodeDetector _detector;
        private readonly BarCodeDetectorSettings _settings;
        private readonly bool _verifyCheckSum;

        private void Apply(IPageInfo page)
        {
            if (page.BarCodes.Any())
            {
                return;
            }

            try
            {
                ICollection<BarCode> barCodes;
                using (var stream = page.OpenDataStream())
                {
                    barCodes = _detector.FindBarCodes(stream, _settings);
                }

                foreach (var barCode in barCodes)
                {
                    // With checking off, every detected code is attached whatever its checksum.
                    if (_verifyCheckSum && !barCode.IsCheckSumValid)
                    {
                        page.Messages.Add(new BarCodeCheckSumValidationFailedMessage(page.PageNumber, barCode));
                    }
                    else
                    {
                        page.BarCodes.Add(barCode);
                    }
                }
            }
            catch (Exception ex)
            {
                page.Messages.Add(new BarCodeDetectionFailedMessage(page.PageNumber, ex));
            }
        }

        public Task<IEnumerable<IPageInfo>> ApplyAsync(IPageInfo page)
        {
            Apply(page);
            return Task.FromResult((IEnumerable<IPageInfo>)new[] {page});
        }

        /// <summary>
        /// Nothing is buffered, so completion has no pages to release.
        /// </summary>
        IEnumerable<IPageInfo> IFilter<IPageInfo, IPageInfo>.Complete()
        {
            return Enumerable.Empty<IPageInfo>();
        }
    }
}
