using System;

namespace Meldanix.Core.Media.Twistage
{
	
	/// <summary>Internal class that aids in the validation of media types on some of the internal entry points to the media API.</summary>
	internal static class MediaType
	{
		public const string VIDEO 	= "video";
		public const string TRACK 	= "track";
		public const string PLAYLIST= "playlist";
		public const string ALBUM	= "album";
		public const string IMAGE	= "image";

		/// <summary>
		/// Method appends an "s" to the given media type and returns it.  This method
		/// calls the MediaAPIValidation.ValidateMediaType method in order to first validate
		/// that the given media type matches one of the internal class constants for media
		/// types.
		/// </summary>
		/// <exception cref="MediaAPIException">Thrown if the given media type does not exist
		///    within the internal constants stored inside this class.</exception>
		/// <param name="mediaType">The String value to add an "s" to.</param>
		public static String ToString(String mediaType)
		{
			// Throws for any type not defined in this class before pluralising, for example
			// "image" becomes "images".
			MediaAPIValidation.ValidateMediaType(mediaType);
			return mediaType + "s";
		}

		/// <param name="mediaType">The String value to compare against the internal constant Video.</param>
		/// <returns>Method returns true if the given media type equals "video" and false if not.</returns>
		public static Boolean IsVideo(String mediaType)
		{
			// The comparison is exact and case-sensitive, so "Video" gives false.
			if (mediaType == VIDEO)
				return true;
			return false;
		}

		/// <param name="mediaType">The String value to compare against the internal constant Track.</param>
		/// <returns>Method returns true if the given media type equals "track" and false if not.</returns>
		public static Boolean IsAudio(String mediaType)
		{
			if (mediaType == TRACK)
				return true;
			return false;
		}
	}
}
