/*
 * Resolves a lookup mapping's value by locating the matching object instance and reading a data
 * address from it. The value is refused when the locator reports that an object with the same
 * unique value already exists.
 */
using System;
using Meldanix.Logging;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core
{
  public class AttributeLookupMappingResolver : IAttributeMappingResolver
  {
    #region IAttributeMappingResolver Members

    public object ResolveValue(Meldanix.ISession session, IAttributeMapping mapping, IImportContext context)
    {
      IAttributeLookupMapping lookupMapping = mapping as IAttributeLookupMapping;
      ITransientObjectInstance toi = context.Locator.GetObjectInstance(lookupMapping, context, true);
      var result = context.Locator.HasExistingObjectWithUniqueValue(context.Application.Classes.Find(lookupMapping.LookupClassName), lookupMapping.KeyMappings, context, toi);
      // On a conflict the error goes both to the error viewer and to the transfer log, and the
      // instance is dropped so the method returns null.
      if (result.Item1)
      {
        var uniqueValue = result.Item3;
        string error = String.Format("Cannot import '{0}' object: value '{1}' for unique attribute '{2}' already exists.", lookupMapping.LookupClassName, uniqueValue.ToString(), result.Item2);
        ErrorViewerWriter.WriteMessage(error);
        context.TransferLog.Errors.Add(error);
        if (toi != null)
        {
          toi = null;
        }
      }
      object retVal = null;
      if (toi != null)
      {
        AttributeMappingUtility.TryResolveDataAddress(toi, lookupMapping.ValueDataAddress, out retVal);
      }

      return retVal;
    }

    #endregion
  }
}
