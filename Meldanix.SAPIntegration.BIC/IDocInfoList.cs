using System.Collections;
namespace Meldanix.SAPIntegration.BIC
{
	/// <summary>
	/// The first-match lookups below depend on the order of the list.
	/// </summary>
	public class IDocInfoList:System.Collections.ArrayList
	{
		public IDocInfo Find(string idString)
		{
			IDocInfo info = null;
			foreach(IDocInfo i in this)
			{
				if(i.IdString == idString)
				{
					info = i;
					break;
				}
			}

			return info;
		}

		/// <summary>
		/// Returns the first entry whose MessageType matches. If none matches, it falls back to the
		/// first entry with the same IdString, and null when no IdString matches.
		/// </summary>
		public IDocInfo FindWithMessageType(string idString, string messageType)
		{
			IDocInfo info = null;

			foreach(IDocInfo i in this)
			{
				if(i.IdString == idString)
				{
					//weren't successful before, but assign a value anyway
					//so that we can cover the case where MessageType not provided
					if(info == null){
						info = i;}

					//filtering based on MessageType
					if(i.MessageType == messageType)
					{   
						info = i;
						break;
					}
				}
			}

			return info;
		}


	}
}
