using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace Meldanix.WorkView.Core.Services
{
	/// <summary>
	/// Access to the notification templates embedded in this assembly.
	/// </summary>
	[Localizable( false )]
	public static class EmbeddedResource
	{
		private const string UserDefinedNotificationPath = "Resources.UserOptInNotificationTemplate.html";

		/// <summary>
		/// Gets the User Opt-In Notification Template.
		/// </summary>
		/// <returns>The User Opt-In Email template.</returns>
		public static string GetUserOptInNotificationTemplate()
		{
			return GetResourceString( UserDefinedNotificationPath );
		}

		#region Private Methods
		private static string GetResourceString( string resourcePath )
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			// Manifest resource names are prefixed with the assembly name, for example
			// "MyAssembly.Resources.UserOptInNotificationTemplate.html".
			string pathToResource = $"{assembly.GetName( false ).Name}.{resourcePath}";
			// If the resource is missing, the stream is null and the StreamReader constructor
			// throws ArgumentNullException.
			using ( StreamReader reader = new StreamReader( assembly.GetManifestResourceStream( pathToResource ) ) )
			{
				return reader.ReadToEnd();
			}
		}
		#endregion
	}
}
