/*
 * Tracks the item count, page size and current page of a filtered result list, and derives the
 * page count and the offset of the first item. currentPage is set to 1 by the constructor and can
 * otherwise change only through changePage.
 */
using System;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
    class PaginationDetails
    {
        private long _numberOfItems;
        private int _currentPage = 1;
        private int _itemsPerPage = 10;

        public int currentPage {
            get { return _currentPage; }
        }
        public int itemsPerPage
        {
            get { return _itemsPerPage; }
            set { _itemsPerPage = value; }
        }
        public int numberOfPages {
            get {
                double result = Convert.ToDouble(_numberOfItems) / Convert.ToDouble(_itemsPerPage);
                // Any count up to one page, zero included, gives one page; larger counts are
                // rounded up. For example, 25 items at 10 per page give 2.5 and then 3.
                return Convert.ToUInt16(_numberOfItems <= _itemsPerPage ? 1.0 : Math.Ceiling(result));
            }
        }
        public long numberOfItems {
            get { return _numberOfItems; }
            set { _numberOfItems= value; }
        }
        public int offsetIndex
        {
            get { 
                // This is the zero-based index of the first item on the current page, so page 3 at
                // 10 per page starts at 20. The Max keeps a page of 0 or below from producing a
                // negative offset.
                return _itemsPerPage * Math.Max(0,this._currentPage - 1 ); 
            }
        }
        
        public PaginationDetails(long numberOfItems, int itemsPerPage = 10)
        {
            _numberOfItems = numberOfItems;
            _itemsPerPage = itemsPerPage;
            _currentPage = 1;
        }

        public void changePage(PaginationType navigate)
        {
            // Next stops at the last page and Previous stops at page 1. Values not listed, such as
            // navigateRefresh, leave the page unchanged.
            switch (navigate) {
                case PaginationType.navigateFirst:
                    _currentPage = 1;
                    return;
                case PaginationType.navigatePrevious:
                    _currentPage = Math.Max(_currentPage - 1, 1);
                    return;
                case PaginationType.navigateNext:
                    _currentPage = Math.Min(_currentPage + 1,this.numberOfPages);
                    return;
                case PaginationType.navigateLast:
                    _currentPage = this.numberOfPages;
                    return;
            }
        }
    }
}
