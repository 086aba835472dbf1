using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// An Icon for a content object.
	/// </summary>
	public sealed class Icon : UnityObject
	{
		/// <summary>
		/// Filled on first read of LargeIcon and then reused.
		/// </summary>
		private byte[] _large;

		private byte[] _small;

		/// <summary>
		/// The bitmap for the large icon
		/// </summary>
		public byte[] LargeIcon
		{
			get
			{
				// An ID of 0 means no icon, and null is returned without a cache lookup.
				return this.LargeIconID == 0L ? null : CopyAndSave(ref this._large, this.LargeIconID);
			}
		}

		/// <summary>
		/// The bitmap ID for the large icon
		/// </summary>
		public long LargeIconID { get; }

		/// <summary>
		/// The bitmap for the small icon
		/// </summary>
		public byte[] SmallIcon
		{
			get
			{
                // An ID of 0 means no icon, and null is returned without a cache lookup.
                return this.SmallIconID == 0L ? null : this.CopyAndSave(ref this._small, SmallIconID);
			}
		}

		/// <summary>
		/// The bitmap ID for the small icon
		/// </summary>
		public long SmallIconID { get; }

		internal Icon(Application app, long largeID, long smallID)
			: base(app)
		{
			this.LargeIconID = largeID;
			this.SmallIconID = smallID;
		}

		/// <summary>
		/// Copies the source byte array into an entirely new array. The custom copy method is used rather than
		/// ICloneable because BlockCopy is significantly faster than ICloneable or Array.CopyTo()
		/// <para>If the source is not loaded yet, it is fetched from the application's icon cache first.</para>
		/// </summary>
		/// <param name="source">The source array to copy.</param>
		/// <param name="id">The bitmap ID used to fetch the source if it is not loaded yet.</param>
		/// <returns>A new byte array with copied data from the source.</returns>
		private byte[] CopyAndSave(ref byte[] source, long id)
		{
			if (source == null)
			{
				// Loaded once per field through the ref argument; later calls reuse the stored
				// array.
				source = this.Application.GetCachedIcon(id);
			}

			var copy = new byte[source.Length];
			Buffer.BlockCopy(source, 0, copy, 0, source.Length);

			return copy;
		}
	}
}
