/*
 * Carries the inputs of a folder type query as four lists, each null until a caller assigns it.
 */
using Meldanix.Common.Core;

using System.Collections.Generic;

namespace Meldanix.Applications.Web.ApiServices.Models
{
    public class FolderTypeQueryContract
    {
        public List<KeyValuePair<string, string>> Constraints;
        public List<IdQueryContractItem> Categories;
        public List<DocumentQueryKeyword> Keywords;
        public List<DocumentQueryKeywordRecord> KeywordRecords;
    }
}
