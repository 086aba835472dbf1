using Meldanix.Data;
using Meldanix.Data.Legacy;
using System;

namespace Meldanix.Core
{
	/// <summary>
	/// List of documents built on DataObjectListBase. Clone and createObject both throw
	/// NotImplementedException, so any base-class path that clones the list or builds items from a
	/// tag fails here.
	/// </summary>
	public class DocumentList : DataObjectListBase<Document>
	{
		/// <summary>
		/// Default constructor for DocumentList.
		/// </summary>
		public DocumentList() : base()
		{
		}

		/// <summary>
		/// DocumentList constructor
		/// </summary>
		public DocumentList(int size) : base(size)
		{
		}

		/// <summary>
		/// Clones this object.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			throw new NotImplementedException("The method or operation is not implemented.");
		}

		/// <summary>
		/// create new object from parameter tag. 
		/// </summary>
		/// <param name="tag"></param>
		/// <returns></returns>
		protected override Document createObject(object tag)
		{
			throw new NotImplementedException("The method or operation is not implemented.");
		}
	}
}
