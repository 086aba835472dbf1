namespace Meldanix.Core.Media.Twistage
{
	/// <summary>
	/// These are the format values passed into searches. "cvs" is the literal string that gets
	/// sent.
	/// </summary>
	public class FeedFormat
	{
		/// <summary>Format XML.</summary>
		public const string XML		= "xml";
		/// <summary>Format JSON.</summary>
		public const string JSON	= "json";
		/// <summary>Format RSS.</summary>
		public const string RSS		= "rss";
		/// <summary>Format CVS.</summary>
		public const string CVS		= "cvs";
		/// <summary>Format HTML.</summary>
		public const string HTML	= "html";
	}
}
