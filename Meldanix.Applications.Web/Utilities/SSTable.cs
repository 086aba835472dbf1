/*
 * Collects the distinct strings of a spreadsheet as a shared string table. GetId returns each
 * string's index, and GenerateSharedStringTablePartContent later writes the strings in that same
 * order, so the indexes handed out stay valid.
 */
using System;
using System.Collections.Generic;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Meldanix.Common.Core.WorkView;

namespace Meldanix.Applications.Web.Utilities
{
    class SSTable
    {
        LinkedList<string> list;
        uint count;
        uint uniqueCount;

        public SSTable()
        {
            list = new LinkedList<string>();
        }

        public bool HasStrings { get { return this.uniqueCount != 0; } }

        public int GetId(string str)
        {
            // count tallies every request and uniqueCount only new strings; "a", "b", "a" return
            // 0, 1, 0 with count 3 and uniqueCount 2.
            count++;
            int i = 0;
            foreach (string v in list)
            {
                if (v.Equals(str))
                {
                    return i;
                }
                i++;
            }

            uniqueCount++;
            list.AddLast(str);
            // Matching is ordinal and case-sensitive; a new string's index equals the list length
            // before it was added.
            return i;
        }

        public void GenerateSharedStringTablePartContent(SharedStringTablePart sharedStringTablePart)
        {
            SharedStringTable sharedStringTable1 = new SharedStringTable() { Count = (UInt32Value)this.count, UniqueCount = (UInt32Value)this.uniqueCount };
            foreach (string v in list)
            {
                // Only Item2 of the sanitizing result becomes the cell text.
                var sanitizedValue = WorkViewUtilities.GetSanitizedExcelValue(v).Item2;

                SharedStringItem sharedStringItem = new SharedStringItem();
                Text text = new Text();
                text.Text = sanitizedValue;

                sharedStringItem.Append(text);
                sharedStringTable1.Append(sharedStringItem);
            }

            sharedStringTablePart.SharedStringTable = sharedStringTable1;
        }
    }
}
