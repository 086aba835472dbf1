/*
 * A named select list with an ID, flags, a global-list marker and its XmlElement. Source says
 * whether it is Static or Sql, and SelectSql holds the SQL text. AddItem takes a label and value
 * and returns the created item; ReverseAutoFillSources yields strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.Core;
using Meldanix.ReportingDashboards.Shared.Core.SqlQueryEngine;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.SqlQueryEngine {
    public interface ISelectList {
        ISelectListItem AddItem(string label, string value);
        string SelectSql { get; set; }
        string Name { get; set; }
        bool IsGlobalList { get; set; }
        SelectListSource Source { get; set; }
        IEnumerable<ISelectListItem> Items { get; }
        IEnumerable<string> ReverseAutoFillSources { get; }
        long ID { get; set; }
        long Flags { get; set; }
        XmlElement XmlElem { get; }
    }
}
