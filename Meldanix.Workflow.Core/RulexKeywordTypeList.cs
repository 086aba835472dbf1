/*
 * Turns the keyword type IDs held by this list into full keyword type objects loaded for the named
 * data source, keeping this list's order.
 */
using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.Shared;
using Meldanix.Data.Legacy;

namespace Meldanix.Workflow.Core
{
  public class RulexKeywordTypeList : DataObjectList<RulexKeywordType>
  {
    public KeywordTypeList GetKeywordTypes(string dataSourceName)
    {
      Guard.DoNotVerify(dataSourceName);

      KeywordTypeList keywordTypes = new KeywordTypeList();
      KeywordTypeList keyTypesBase = KeywordType.GetKeywordTypes(dataSourceName);

      foreach (RulexKeywordType keyX in this)
      {
        // IDs not found among the data source's keyword types are skipped, so the result can be
        // shorter than this list.
        KeywordType temp = keyTypesBase.Find(keyX.KeywordTypeID);
        if (temp != null)
        {
          keywordTypes.Add(temp);
        }
      }

      return keywordTypes;
    }
  }
}
