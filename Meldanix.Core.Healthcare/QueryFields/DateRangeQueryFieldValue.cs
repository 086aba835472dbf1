/*
 * Holds a nullable from/to date range for a query and adjusts dates as they are set. The end date
 * goes through ToEndOfDay, and a start date that BelviZaEmptyTime reports as null is moved one
 * millisecond past midnight and flagged. Setting Type fills both dates for the four rolling-window
 * types, each ending today; other types leave the dates as they are.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.Healthcare.QueryFields
{
	public class DateRangeQueryFieldValue
	{
		private static readonly TimeSpan _beginningOfOnBaseNullDay = new TimeSpan(0, 0, 0, 0, 1);
		private DateTime? _fromDate;
		private Boolean _isValidOnBaseNullFromDate;
		private DateTime? _toDate;
		private DateRangeQueryFieldType _type;

		public DateTime? FromDate
		{
			get
			{
				return _fromDate;
			}
			set
			{
				if(!value.HasValue)
				{
					_fromDate = null;
					_isValidOnBaseNullFromDate = false;
				}
				else if(BelviZaEmptyTime.IsBelviZaNull(value.Value))
				{
					// Example: a matching value at any time of a given day becomes that day at
					// 00:00:00.001, and IsValidOnBaseNullFromDate becomes true.
					_fromDate = value.Value.Date.Add(_beginningOfOnBaseNullDay);
					_isValidOnBaseNullFromDate = true;
				}
				else
				{
					_fromDate = value;
					_isValidOnBaseNullFromDate = false;
				}
			}
		}

		public Boolean IsValidOnBaseNullFromDate
		{
			get
			{
				return _isValidOnBaseNullFromDate;
			}
		}

		public DateTime? ToDate
		{
			get
			{
				return _toDate;
			}
			set
			{
				if (value.HasValue == false)
				{
					_toDate = null;
				}
				else
				{
					_toDate = value.Value.ToEndOfDay();
				}
			} 
		}

		public virtual DateRangeQueryFieldType Type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
				// The dates are recomputed each time Type is set, using the clock at that moment.
				setDateRangeFilterItemDates();
			}
		}

		private void setDateRangeFilterItemDates()
		{
			switch(Type)
			{
				case DateRangeQueryFieldType.Last60Days:
					FromDate = DateTime.Now.Date.AddDays(-60);
					ToDate = DateTime.Now.Date;
					break;
				case DateRangeQueryFieldType.Last120Days:
					// Last120Days reaches back 120 days, and Last30Days one calendar month.
					FromDate = DateTime.Now.Date.AddDays(-120);
					ToDate = DateTime.Now.Date;
					break;
				case DateRangeQueryFieldType.Last30Days:
					FromDate = DateTime.Now.AddMonths(-1).Date;
					ToDate = DateTime.Now.Date;
					break;
				case DateRangeQueryFieldType.Last7Days:
					FromDate = DateTime.Now.AddHours(-7 * 24).Date;
					ToDate = DateTime.Now.Date;
					break;
			}
		}
	}
}
