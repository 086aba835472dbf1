/*
 * Returns date format strings, either from a date string or from a DateFormatter.DateFormatType
 * value. The two overloads differ only in the kind of argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    public interface IDateFormatter
    {
        string GetDateFormat(string date);
        string GetDateFormat(DateFormatter.DateFormatType format);
    }
}
