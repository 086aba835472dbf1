/*
 * A list of OdbcInput objects that converts to an ElementList of "odbcsource" elements and back.
 * Every input built from elements gets the same data source name, which OdbcInput uses when it
 * encrypts a password read from an element.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.DocumentComposition.Shared.Data
{
    public class OdbcInputList : List<OdbcInput>
    {
        public ElementList ToElementList() {
            ElementList el = new ElementList("odbcsource");

            this.ForEach(o => el.Add(o.ToElement()));

            return el;
        }

        public static OdbcInputList FromElementList(ElementList odbcElements, string dataSourceName) {
            OdbcInputList odbcInputs = new OdbcInputList();

            foreach (Element e in odbcElements) {
                odbcInputs.Add(OdbcInput.FromElement(e, dataSourceName));
            }

            return odbcInputs;
        }
    }
}
