using System;
using Meldanix.Unity;
using Meldanix.Unity.WorkView;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Provides functionality for object deletion.
	/// </summary>
	public sealed class DeleteObject : BaseObject
	{
		/// <summary>
		/// Null when the single-argument constructor is used, so every member that reads it would
		/// throw.
		/// </summary>
		private readonly Object _wvObject = null;

		/// <summary>
		/// Gets the <see cref="AttributeValueList"/> of the object being deleted.
		/// </summary>
		public AttributeValueList AttributeValues
		{
			// The values are read live from the wrapped object; no copy is taken.
			get { return _wvObject.AttributeValues; }
		}

		/// <summary>
		/// <see cref="Class"/> of the object being deleted.
		/// </summary>
		public Class Class
		{
			get { return _wvObject.Class; }
		}

		internal DeleteObject(Meldanix.Unity.Application app)
			: base(app)
		{
		}

		internal DeleteObject(Meldanix.Unity.Application app, Meldanix.Unity.WorkView.Object wvObject)
			: base(app, wvObject)
		{
			_wvObject = wvObject;
		}

		/// <summary>
		/// Retrieves the <see cref="Object"/> for the specified dotted address, if it exists.
		/// </summary>
		/// <param name="dottedAddress">The dotted address of the <see cref="Object"/> (e.g. "Invoice.Line.Order.Case").</param>
		/// <returns>The WorkView object the dotted address resolves to, or null if it cannot be resolved.</returns>
		public Object GetRelatedObject(string dottedAddress)
		{
			return _wvObject.GetRelatedObject(dottedAddress);
		}
	}
}
