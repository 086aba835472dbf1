/*
 * Writes mapped values into the keywords of a work item. CreateMapData reads a keyword type ID
 * from a mapping node, and ProcessMapping then takes one of three paths: a negative ID sets a
 * system keyword from the first value only, a non-reference mapping appends one new keyword per
 * value, and a reference mapping overwrites the existing keywords of that type by position, blanks
 * the surplus and adds any missing. The content is cast to IWorkItemWithKeywords throughout, so it
 * must support keywords.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Meldanix;
using Meldanix.Workflow;
using Meldanix.Core.Workflow.Tasks;
using System.Xml;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Workflow.Tasks
{
  /// <summary>Handles all mapping variations to on base workflow</summary>
  internal class MessageBrokerDocumentExecutionHandler : MapperExecutionHandlerBase
  {
    readonly ITaskExecutionUtils _taskExecutionUtils;

    internal override string HandlerName()
    {
      return "Document Keyword Handler";
    }

    internal static MappedItem.OBTypeData CreateMapData(XmlNode xmlMappingNode)
    {
      KeywordMapData keywordData = new KeywordMapData();
      keywordData.keywordTypeID = Convert.ToInt64(XmlToOnBaseMapper.parseMapString(xmlMappingNode.InnerText));
      // isRef keeps its default of true, so mappings built here take the overwrite-by-position
      // path in ProcessMapping.
      return keywordData;
    }

    public MessageBrokerDocumentExecutionHandler(Session session, ITaskExecutionUtils taskExecutionUtils, IWorkItem content, ITaskExecutionArgs args)
      : base(MappedItem.MappedObjectTypeEnum.Keyword, session, content, args)
    {
      _taskExecutionUtils = taskExecutionUtils;
    }

    KeywordMapData DestinationData(MappedItem mappedItem)
    {
      // Yields null when the item's destination data belongs to another handler type.
      return mappedItem.DestinationData as KeywordMapData;
    }

    /// <summary>
    /// Performs mapping for workflow properties
    /// </summary>
    internal override bool ProcessMapping(ITaskExecutionUtils taskExecutionUtils, MappedItem mappedItem, string[] newDestinationValues, string sourceData, IEnumerable<MappedItem> searchMappings = null)
    {
      KeywordMapData kmd = DestinationData(mappedItem);

      bool mappedValue = false;

      XmlToOnBaseMapper.Trace(_session, WorkflowTraceLevel.Debug, "Mapped Keyword '{0}' to data: '{1}'", mappedItem.FullSourceName, sourceData);

      // These casts throw InvalidCastException when the content does not implement the keyword
      // interface or returns another list type.
      KeywordTypeList kwTypes = (KeywordTypeList)((IWorkItemWithKeywords)_content).KeywordTypes;
      IWorkflowTrace workflowTrace = Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(_session);

      // If it's a system keyword, set it and get out
      if (kmd.keywordTypeID < 0)
      {
        // With an empty value array nothing is set; either way this path returns false, so a
        // system keyword mapping never reports a mapped value.
        if (newDestinationValues.Length != 0)
          _taskExecutionUtils.WorkItems.SetSystemKeywordValue(_session, workflowTrace, _content, kmd.keywordTypeID, newDestinationValues[0], _args.LifeCycleID, false);
        return false;
      }

      // A type ID not defined for the content's item type is only traced and reported as unmapped.
      KeywordType kwType = kwTypes.Find(kmd.keywordTypeID);
      if (kwType == null)
      {
        XmlToOnBaseMapper.Trace(_session, WorkflowTraceLevel.Debug, "Keyword type ID {0} is not on content '{1}' item type {2}", kmd.keywordTypeID, 
          _content.IdentificationStringShort, _content.ItemTypeID);
        return false;
      }

      // Append path: returns true only if at least one value was added, so an empty array yields
      // false.
      if (!kmd.isRef)
      {
        foreach (string v in newDestinationValues)
        {
          XmlToOnBaseMapper.Trace(_session, WorkflowTraceLevel.Debug, "Adding keyword [{0}] '{1}' with the value '{2}'", kwType.ID, kwType.Name, v);
          Keyword nkw = KeywordType.CreateKeyword(_session, kwType);
          nkw.SetLocalizedString(v);
          taskExecutionUtils.Keywords.TryAddKeywordToDocument(_session, workflowTrace, (IWorkItemWithKeywords)_content, nkw);
          mappedValue = true;
        }

        return mappedValue;
      }

      KeywordList kl = new KeywordList();
      kl.AddRange(((IWorkItemWithKeywords)_content).GetKeywordsOfType(KeywordType.FromID(_session.DataSourceName, kmd.keywordTypeID)).Cast<Keyword>());

      // Update the existing ones
      for (int i = 0; i < newDestinationValues.Length; i++)
      {
        string v = newDestinationValues[i];
        // Only the first min(values, existing) keywords are overwritten; with 3 existing and 2
        // values, indexes 0 and 1 are updated and index 2 is blanked below, while 1 existing and 3
        // values updates index 0 and adds two.
        if (i >= kl.Count)
          break;

        XmlToOnBaseMapper.Trace(_session, WorkflowTraceLevel.Debug, "Updating keyword [{0}] '{1}' with the value '{2}'", kwType.ID, kwType.Name, v);
        kl[i].SetLocalizedString(v);
      }

      // Blank out the rest of the keywords
      if (kl.Count > newDestinationValues.Length)
      {
        for (int idx = newDestinationValues.Length; idx < kl.Count; idx++)
        {
          // Surplus keywords are blanked rather than removed, so the keyword count on the item
          // never shrinks.
          kl[idx].SetBlank();
        }
      }

      // Add ones that were not there
      else if (kl.Count < newDestinationValues.Length)
      {
        for (int idx = kl.Count; idx < newDestinationValues.Length; idx++)
        {
          XmlToOnBaseMapper.Trace(_session, WorkflowTraceLevel.Debug, "Adding keyword [{0}] '{1}' with the value '{2}'", kwType.ID, kwType.Name, newDestinationValues[idx]);
          Keyword nkw = KeywordType.CreateKeyword(_session, kwType);
          nkw.SetLocalizedString(newDestinationValues[idx]);
          taskExecutionUtils.Keywords.TryAddKeywordToDocument(_session, workflowTrace, (IWorkItemWithKeywords)_content, nkw);
        }
      }

      // The overwrite path reports success even when there were no values and no existing
      // keywords.
      mappedValue = true;
      return mappedValue;
    }

    /// <summary>
    /// Holds the target keyword type and whether existing keywords are overwritten (true) or new
    /// ones appended (false).
    /// </summary>
    class KeywordMapData : MappedItem.OBTypeData
    {
      internal long keywordTypeID = 0;
      internal bool isRef = true;

      internal override void Dump(StringBuilder sb)
      {
        sb.AppendFormat("Keyword ID = '{0}'", keywordTypeID);
      }
    }
  }
}
