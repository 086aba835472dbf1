namespace Meldanix.Unity
{
	/// <summary>
	/// A class that represents a collection of user objects.
	/// </summary>
	public class UserList : SearchableIndexedList<User>
	{
		internal UserList() { }

		/// <summary>
		/// Application is set only by this constructor. The parameterless one leaves it null.
		/// </summary>
		internal UserList(Application application)
		{
			this.Application = application;
		}

		internal Application Application;
	}
}
