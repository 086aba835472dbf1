/*
 * Holds a content composer profile read from a contentcomposerprofile row, with its connection
 * options packed into Flags as bits.
 */
using System;
using Meldanix.Common;

namespace Meldanix.ContentComposer.Core
{
	public class ContentComposerProfile : IContentComposerProfile
	{
		public ContentComposerProfile( long id, string url, string name, long flags )
		{
			ID		= id;
			URL		= url;
			Name	= name;
			Flags	= flags;
		}

		public long ID { get; private set; }

		public string URL { get; private set; }

		public string Name { get; private set; }

		public long Flags { get; private set; }

		/// <summary>
		/// True when the ConnectionTypeHttps bit of Flags is set. HasRestEndpoint below tests its
		/// own bit the same way, so the two values are independent.
		/// </summary>
		public bool UseSSL
		{
			get
			{
				return FlagUtility.IsFlagSet(Flags, ContentComposerProfileFlags.ConnectionTypeHttps);
			}
		}

		public bool HasRestEndpoint
		{
			get
			{
				return FlagUtility.IsFlagSet(Flags, ContentComposerProfileFlags.HasRestEndpoint);
			}
		}
	}
}
