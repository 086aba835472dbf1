using System;
using System.Collections.Generic;
using System.Xml;

namespace Meldanix.ReportingDashboards.Shared.SqlQueryEngine {
    public interface ISelectList {
        ISelectListItem AddItem(string label, string value);
        string SelectSql { get; set; }
        string Name { get; set; }
        bool IsGlobalList { get; set; }
        object Source { get; set; }
        IEnumerable<ISelectListItem> Items { get; set; }
        IEnumerable<string> ReverseAutoFillSources { get; set; }
        long ID { get; set; }
        long Flags { get; set; }
        XmlElement XmlElem { get; set; }
    }
}
