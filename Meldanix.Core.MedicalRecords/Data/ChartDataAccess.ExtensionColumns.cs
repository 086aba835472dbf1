using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data;

namespace Meldanix.Core.MedicalRecords.Data
{
    public partial class ChartDataAccess : Meldanix.Data.Legacy.DataAccessBase
    {
        #region extension columns

        /// <summary>
        /// Internal class for accessing chart extension columns
        /// </summary>
        internal class chtextensionprops
        {
            /// <summary>
            /// Chart Extension column names.
            /// </summary>
            private static string[] _columns =
            {
                FenteLor.chtextension.Columns.MEDSERVICENUM,
                FenteLor.chtextension.Columns.CHTDISPOSITION,
                FenteLor.chtextension.Columns.TOTALCHARGES,
                FenteLor.chtextension.Columns.FINANCIALCLASS,
                FenteLor.chtextension.Columns.ADMITSRC,
                FenteLor.chtextension.Columns.PRIMCAREPHYSNUM,
                FenteLor.chtextension.Columns.REFERPHYSNUM,
                FenteLor.chtextension.Columns.MEDPAYORNUM,
                FenteLor.chtextension.Columns.PTROOM
            };

            /// <summary>
            /// Get an array of extension column names for the Chart Extension.
            /// </summary>
            public static string[] ExtensionColumns
            {
                // Static accessor for the same column list as the instance Columns property.
                get
                {
                    // Returns the shared array itself, so a caller that changes an element changes
                    // the column list for every later query.
                    return _columns;
                }
            }


            /// <summary>
            /// Get an array of extension column names including this type only.
            /// </summary>
            public string[] Columns
            {
                get
                {
                    // Same array as ExtensionColumns; instances hold no columns of their own.
                    return _columns;
                }
            }


            /// <summary>
            /// Given a table name, return a string containing all the column names but prepended with the table name.
            /// With no trailing comma.  For generating query strings.
            /// </summary>
            public static string GetChartExtensionColumns(string tableName)
            {
                var ext = new System.Text.StringBuilder();
                foreach (string s in _columns)
                {
                    // Columns come out in the order of _columns, so generated query text keeps
                    // that order.
                    ext.AppendFormat("{0}.{1}, ", tableName, s);
                }
                // Drops the final ", " so the list ends on a column. Example: table "ce" gives
                // "ce.MEDSERVICENUM, ..., ce.PTROOM".
                return ext.ToString().TrimEnd(',', ' ');
            }
        }
        #endregion

    }
}
