/*
 * Adds a WHERE condition that keeps only items with at least one page of a listed file type. The
 * file types are read from the query state under the key "FileTypes", and the subquery is tied to
 * the primary element's alias.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data;

namespace Meldanix.Core
{
    public class FileTypeQueryElement : CustomQueryElementBase
    {
        public FileTypeQueryElement()
        {

        }

        public override string TableName
        {
            get
            {
                return null;
            }
        }

        public override object Clone()
        {
            return null;
        }

        public override bool Equals(object obj)
        {
            return false;
        }

        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            IList<FileTypes> fileTypes = queryState.GetItemList<FileTypes>("FileTypes");
            if (fileTypes.Count > 0)
            {
                // Each file type is converted to its numeric value and inlined, so values 2 and 3
                // give "IN (2, 3)"; no parameters are added.
                String sqlString = String.Join(", ", fileTypes.Select(f => Convert.ToInt64(f)));

                // EXISTS SELECT NULL FROM dranerel.itemdatapage idp WHERE xxx.itemnum = idp.itemnum AND idp.filetypenum IN ({1},... {n})
                queryState.Builder.AppendFormat("EXISTS (SELECT NULL FROM dranerel.itemdatapage idp WHERE {0}.itemnum = idp.itemnum AND idp.filetypenum IN ({1}))", PrimaryElement.Alias, sqlString);
                return true;
            }
            // An empty file type list writes nothing and returns false.
            return false;
        }
    }
}
