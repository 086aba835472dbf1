using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.TestsAndSurveys
{
  /// <summary>
  /// List class for dealing with a list of Test Categories
  /// </summary>
  public class TestCategoryList : DataObjectList<TestCategory>
  {
  }
}
