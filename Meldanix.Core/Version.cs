using System;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	/// <summary>
	/// A versioning entry of a document: a rendition that was released as a version.
	/// </summary>
	public class Version : IDataIndexedById
	{
		private readonly Rendition _rendition;

		/// <summary>Creates the version entry of a released rendition.</summary>
		/// <param name="rendition">The rendition stamped with the version.</param>
		public Version(Rendition rendition)
		{
			if (rendition == null)
				throw new ArgumentNullException(nameof(rendition));
			_rendition = rendition;
		}

		/// <summary>The ID of the version.</summary>
		public long ID => _rendition.VersionID;

		/// <summary>The name the version was released under.</summary>
		public string Name => _rendition.ReleaseName;

		/// <summary>The date the version was released.</summary>
		public DateTime ReleaseDate => _rendition.ReleaseDate;

		/// <summary>The ID of the user who released the version.</summary>
		public long ReleaseUserID => _rendition.ReleaseUserID;

		/// <summary>The rendition of the version.</summary>
		public Rendition Rendition => _rendition;
	}
}
