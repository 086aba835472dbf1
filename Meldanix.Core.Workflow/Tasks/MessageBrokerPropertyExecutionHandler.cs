/*
 * Writes a mapping's values into a workflow property bag. The constructor fetches the bag once for
 * the given bag type and content, and each ProcessMapping call then either removes the property,
 * stores the whole value array, or stores only the first value through the property bag service.
 * Every call returns true, so a property mapping always counts as mapped.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Xml;

using Meldanix;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Core.Workflow.Tasks;
using Meldanix.Workflow.Services;

namespace Meldanix.Core.Workflow.Tasks
{
  /// <summary>Handles all mapping variations to on base workflow</summary>
  internal class MessageBrokerPropertyExecutionHandler : MapperExecutionHandlerBase
  {
    IPropertyBag _userProperties;
    readonly IPropertyBagService _propertyBagService;

    internal override string HandlerName()
    {
      return "Workflow Property Handler";
    }

    internal static MappedItem.OBTypeData CreateMapData(XmlNode xmlMappingNode)
    {
      PropertyMapData data = new PropertyMapData();
      // The node text is used as the property name directly, with no parsing, unlike the keyword
      // handler's numeric ID.
      data.propertyName = xmlMappingNode.InnerText;
      return data;
    }

    public MessageBrokerPropertyExecutionHandler(Session session, ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, IWorkItem content, ITaskExecutionArgs args, PropertyBagType propertyBagType)
        : base(MappedItem.MappedObjectTypeEnum.Property, session, content, args)
    {
      _propertyBagService = propertyBagService;
      // The bag is resolved once here with the session from args, so every mapping processed by
      // this handler writes to the same bag.
      _userProperties = taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, propertyBagType,
                                                                             content, args);
    }

    PropertyMapData DestinationData(MappedItem mappedItem)
    {
      return mappedItem.DestinationData as PropertyMapData;
    }

    /// <summary>
    /// Performs mapping for workflow properties
    /// </summary>
    internal override bool ProcessMapping(ITaskExecutionUtils taskExecutionUtils, MappedItem mappedItem, string[] newDestinationValues, string sourceData, IEnumerable<MappedItem> searchMappings = null)
    {
      PropertyMapData pmd = DestinationData(mappedItem);

      XmlToOnBaseMapper.Trace(_session, WorkflowTraceLevel.Debug, "Mapped Property '{0}' to data: '{1}'", pmd.propertyName, sourceData);

      // Only the first element is checked for blankness: ["", "x"] still removes the property, and
      // removal counts as a successful mapping.
      if (newDestinationValues == null || newDestinationValues.Length == 0 ||
          String.IsNullOrWhiteSpace(newDestinationValues[0]))
      {
        ((IDictionary<string, object>)_userProperties).Remove(pmd.propertyName);
        return true;
      }

      if (mappedItem.IsArray)
      {
        // Array mappings store the array object itself and bypass the property bag service.
        _userProperties.Set(pmd.propertyName, newDestinationValues);
      }
      else
      {
        // Non-array mappings keep only the first value; any further values are ignored.
        _propertyBagService.SetProperty(_userProperties, _args.WorkflowTrace, pmd.propertyName, newDestinationValues[0]);
      }

      return true;
    }

    class PropertyMapData : MappedItem.OBTypeData
    {
      internal string propertyName = string.Empty;
      internal override void Dump(StringBuilder sb)
      {
        sb.AppendFormat("Property = '{0}'", propertyName);
      }
    }
  }
}
