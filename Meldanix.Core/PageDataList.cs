using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core
{
    /// <summary>
    /// The pages of one store call. Disposing the list disposes each page it holds.
    /// </summary>
    public class PageDataList : List<PageData>, IDisposable
    {
        public PageDataList()
        {
        }

        public PageDataList(PageData pageData)
        {
            Add(pageData);
        }

        public PageDataList(IEnumerable<PageData> pages)
            : base(pages ?? Enumerable.Empty<PageData>())
        {
        }

        public void Dispose()
        {
            foreach (PageData pageData in this)
            {
                (pageData as IDisposable)?.Dispose();
            }
            Clear();
        }
    }
}
