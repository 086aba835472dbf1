/*
 * Finds attributes that carry a related class ID they should not have and, when the doctor runs in
 * SaveChanges mode, clears them. RunAsync walks every attribute of the session's data source,
 * collecting the offending IDs and a log entry paired with each attribute's class. It then issues
 * one bulk update and adds a single maintenance section to the results log.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.Doctor.Maintenance
{
  class AttributesCheckForVestigialRelatedClassIDs : WorkViewDoctorTestBase, IWorkViewDoctorTest
  {
    private ISession _session;
    private readonly IAttributeProvider _attributeProvider;
    private readonly IAttributeService _attributeSerivce;

    public AttributesCheckForVestigialRelatedClassIDs(ISession session, ICoreAbsStrings coreAbsStrings, IAttributeProvider attributeProvider, IAttributeService attributeService)
      : base(coreAbsStrings)
    {
      _session = session;
      _attributeProvider = attributeProvider;
      _attributeSerivce = attributeService;
    }

    public Task RunAsync(IProgress<WVDoctorProgressInfo> progress, WVResultsLog log, WorkViewDoctorMode mode, CancellationToken cancellation)
    {
      var repair = mode == WorkViewDoctorMode.SaveChanges;
      var allModifiedLogInfos = new List<Tuple<IClass, WVResultsLogItem>>();

      var attributeIdsToClear = new List<long>();

      WriteProgressToClient(progress, Strings.GetString("STR_WV_DOC_FINDING_ATTRIBUTES_ELLIPSIS"), 0);

      foreach (var attribute in _attributeProvider.GetAttributes(_session.DataSourceName))
      {
        // DynaCompute attributes are exempt; any other attribute with a nonzero related class is
        // flagged, so a plain attribute with RelatedClassID 12 is reported, and cleared in repair
        // mode.
        if (attribute.Type != AttributeType.DynaCompute && attribute.RelatedClassID != 0)
        {

          if (repair)
          {
            attributeIdsToClear.Add(attribute.ID);
          }

          var logKeyGet = repair ? "STR_WV_DOC_ATTR_REL_CLASS_CLEARED" : "STR_WV_DOC_ATTR_REL_CLASS_SET";
          var logInfo = new WVResultsLogItem(Strings.GetString(logKeyGet, attribute.Name, attribute.ID), WVLogIconType.Information);
          allModifiedLogInfos.Add(Tuple.Create(attribute.Class, logInfo));
        }

        // Cancellation is checked after each attribute, so a cancelled repair run throws before
        // the bulk update below and nothing is written.
        cancellation.ThrowIfCancellationRequested();
      }

      if (repair)
      {
        // One call sets the related class to 0 for every collected ID, and it runs even when the
        // list is empty.
        _attributeSerivce.UpdateRelatedClassIDs(_session.DataSourceName, 0, attributeIdsToClear);
      }

      var changedClassLogs = buildLog(Strings.GetString("STR_WV_DOC_ATTRIBUTE_MAINTENANCE"), allModifiedLogInfos);

      // When nothing was flagged, a placeholder entry keeps the section from appearing empty.
      if (changedClassLogs.Children.Count == 0)
      {
        changedClassLogs.Children.Add(new WVResultsLogItem(Strings.GetString("STR_WV_DOC_NO_ISSUES_FOUND")));
      }

      log.Items.Add(changedClassLogs);

      // All work above runs synchronously, so the returned task is already complete.
      return Task.CompletedTask;
    }
  }
}
