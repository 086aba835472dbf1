using System.Collections.Generic;

namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI;

/// <summary>Defines methods to set Response Header data.</summary>
public interface ICallRestApiResponseHeaderMappingCallback
{
  /// <summary>
  /// Receives the values of a mapped response header; one header may have several values.
  /// </summary>
  void AddKeyword(long keywordTypeID, IEnumerable<string> headerValues);

  void SetProperty(string propertyName, IEnumerable<string> headerValues);
}
