using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Meldanix.Canvas.Automation
{
    [Serializable]
    public class CustomQueryAction : UpopAction, ISupportUriSharing
    {
        public CustomQueryAction()
            : this(new StandardCustomQueryActionProperties())
        {
        }

        public CustomQueryAction(StandardCustomQueryActionProperties properties)
        {
            Properties = properties;
        }

        public StandardCustomQueryActionProperties Properties { get; set; }

        public override object GetHash()
        {
            // A null Properties is treated as a fresh empty set, so it hashes like a default one
            // instead of failing.
            var p = Properties ?? new StandardCustomQueryActionProperties();
            // The hash also covers the query name, the folder flag and each keyword's type name.
            // An unset date joins as an empty field.
            return string.Join("|", p.CustomQueryID, p.QueryName, FormatDate(p.FromDate), FormatDate(p.ToDate),
                p.FullTextSearchValue, p.IsFolderType,
                string.Join("|", (p.Keywords ?? new List<UpopKeyword>()).Select(k =>
                    string.Join(",", k.ID, k.TypeName, k.Connector, k.Operator, k.CurrencyFormat, k.Value))));
        }

        public string ResolveUri()
        {
            var p = Properties ?? new StandardCustomQueryActionProperties();
            var query = "cqId=" + p.CustomQueryID;
            // Unset dates and an empty full-text value are left out of the link, so the link can
            // hold only cqId.
            if (p.FromDate != null)
                query += "&fromDate=" + FormatDate(p.FromDate);
            if (p.ToDate != null)
                query += "&toDate=" + FormatDate(p.ToDate);
            if (!string.IsNullOrEmpty(p.FullTextSearchValue))
                query += "&fullText=" + Uri.EscapeDataString(p.FullTextSearchValue);
            foreach (UpopKeyword k in p.Keywords ?? new List<UpopKeyword>())
            {
                // Each keyword becomes one kw pair of ID, operator, connector, currency format and
                // escaped value, comma-separated, for example kw=101,0,1,0,Smith.
                query += "&kw=" + string.Join(",", k.ID, k.Operator, k.Connector, k.CurrencyFormat, Uri.EscapeDataString(k.Value ?? string.Empty));
            }
            return "onbase://cq/open/?" + query + "&Sig=" + ComputeSignature();
        }

        private static string FormatDate(DateTime? date)
        {
            // Invariant culture and a fixed pattern give the same text on every machine, so hashes
            // and links match across locales.
            return date == null ? string.Empty : date.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
