namespace Meldanix.Unity
{
	/// <summary>
	/// A class that represents a collection of user group objects.
	/// </summary>
	public class UserGroupList : SearchableIndexedList<UserGroup>
	{
		internal UserGroupList() { }
		/// <summary>
		/// Application is set only by this constructor. The parameterless one leaves it null.
		/// </summary>
		internal UserGroupList(Application application)
		{
			this.Application = application;
		}
		internal Application Application;
	}
}
