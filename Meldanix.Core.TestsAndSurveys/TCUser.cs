/*
 * Pairs a user's ID and name, read from the held UserInfo, with that user's privileges on a test
 * category; the constructor fixes both values and they are exposed read-only.
 */
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Core.TestsAndSurveys
{
  [ElementClass(ElementSerialization.AllAttributes)]
  public class TCUser : DataObjectContainer<tsugxtestcategory>
  {
	  private UserInfo _user;
    private TestCategoryPrivileges _privileges;

    public TCUser(UserInfo user, TestCategoryPrivileges privileges)
    {
      _user = user;
      _privileges = privileges;
    }

    public long ID
    {
      get
      {
		return _user.ID;
      }
    }

	public string Name
	{
		get
		{
			return _user.Name;
		}
	}

	public TestCategoryPrivileges Privileges
	{
      get
      {
		return _privileges;
      }
    }
  }
}
