using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.TestsAndSurveys
{
  /// <summary>
  /// List class for dealing with a list of Tests
  /// </summary>
  public class TestList : DataObjectList<Test>
  {
  }
}
