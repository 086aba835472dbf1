/*
 * Treats a page as blank when its image data is smaller than a size threshold, then applies the
 * configured handling to it: starting a new document, marking it for deletion, or both. Each page
 * is returned alone. A page that is not blank is never modified, so any IsBlank value it already
 * had stays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Scanning.Messages;

namespace Meldanix.Scanning.Pipeline
{
    public class BlankPageSeparationFilter : IFilter<IPageInfo>, IFilter<IPageInfo, IPageInfo>
    {
        public BlankPageSeparationFilter(BlankPageSeparationSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            _settings = settings;
        }

        public bool IsThreadSafe => false;

        private readonly BlankPageSeparationSettings _settings;

        public Task<IEnumerable<IPageInfo>> ApplyAsync(IPageInfo page)
        {
            var isBlank = false;

            using (var pageData = page.OpenDataStream())
            {
                // The test is a strict less-than, so a threshold of 0 never finds a blank page,
                // and a page exactly at the threshold is not blank.
                if (pageData.Length < _settings.SizeThreshold)
                {
                    isBlank = true;
                }
            }

            if (isBlank)
            {
                // IsBlank takes the MaintainBlankPages value, so a blank page is flagged only when
                // blank pages are kept.
                page.IsBlank = _settings.MaintainBlankPages;

                if (_settings.SeparateOnBlankPages)
                {
                    page.ShouldStartNewDocument = true;
                    page.Messages.Add(new DocumentStartedByBlankPageSeparationMessage(page.PageNumber));
                }

                // Keeping blank pages wins over discarding them.
                if (_settings.DiscardBlankPages && !_settings.MaintainBlankPages)
                {
                    page.Messages.Add(new PageDeletedByBlankPageSeparationMessage(page.PageNumber));
                    page.IsMarkedForDeletion = true;
                }
            }

            return Task.FromResult((IEnumerable<IPageInfo>)new[] {page});
        }

        public IEnumerable<IPageInfo> Complete() => Enumerable.Empty<IPageInfo>();

        public class BlankPageSeparationSettings
        {
            public long SizeThreshold {get; set;}
            public bool DiscardBlankPages {get; set;}
            public bool SeparateOnBlankPages {get; set;}
            public bool MaintainBlankPages {get; set;}
        }
    }
}
