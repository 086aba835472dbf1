using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using Meldanix.Common;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Services
{
	/// <summary>
	/// Service providing access to Message Templates.
	/// </summary>
	[Localizable( false )]
	public class DisplayTemplateService : IDisplayTemplateService
	{
		#region Dependencies

		private readonly ISystemPropertyProvider _systemPropertyProvider;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayTemplateService" /> class.
		/// </summary>
		/// <param name="systemPropertyProvider">The System property provider.</param>
		public DisplayTemplateService( ISystemPropertyProvider systemPropertyProvider )
		{
			Guard.VerifyArgumentNotNull( systemPropertyProvider, nameof( systemPropertyProvider ) );
			_systemPropertyProvider = systemPropertyProvider;
		}

		/// <summary>
		/// Get the message template file names.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <returns>List of file names.</returns>
		public IEnumerable<string> GetMessageTemplateFileNames( ISession session )
		{
			// Results are collected eagerly but yielded lazily, so none of this runs until the
			// caller first enumerates the sequence.
			List<string> fileNames = new List<string>();
			string templatesDir = null;
			try 
			{
				string resourcePath = _systemPropertyProvider.GetResourcePath( session.DataSourceName );
				templatesDir = Path.Combine( resourcePath, "Templates" );
				// A stack gives a depth-first walk over the whole tree without recursion; every
				// file under Templates, at any depth, is returned.
				Stack<string> directoriesToSearch = new Stack<string>();
				directoriesToSearch.Push( templatesDir );
				while ( directoriesToSearch.Any() )
				{
					string currentDir = directoriesToSearch.Pop();
					IEnumerable<string> files = Directory.EnumerateFiles( currentDir );
					foreach ( string file in files )
						fileNames.Add( file );


					IEnumerable<string> subDirs = Directory.EnumerateDirectories( currentDir );
					foreach ( string subDir in subDirs )
						directoriesToSearch.Push( subDir );
				}
			}
			catch ( Exception ex )
			{
				// Any failure, such as a missing Templates folder, is logged rather than thrown;
				// files found before the failure are still returned.
				ErrorViewerWriter.Write( ex );
			}

			// If GetResourcePath threw, templatesDir is still null, but the list is then empty, so
			// Length is never read on null here.
			foreach ( string filePath in fileNames )
			{
				// Remove the templates directory prefix from the file name.
				yield return filePath.Substring( (templatesDir.Length + 1) );
			}
		}

		/// <summary>
		/// Checks the if file exists in the WorkView templates directory.
		/// </summary>
		/// <param name="session">The WorkView session object.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <returns>True if the file exists in the file provider, false otherwise.</returns>
		public bool CheckIfWorkViewMessageTemplateFileExists(
				ISession session,
				string fileName )
		{
			// Both guards run before any path is built, so a rejected name never reaches the file
			// system.
			GuardAgainstDirectoryTraversal( fileName );
			GuardAgainstInvalidTemplateExtensions( fileName );
			var resourcePath = _systemPropertyProvider.GetResourcePath( session.DataSourceName );
			string filePath = Path.Combine( Path.Combine( resourcePath, "Templates" ), fileName );
			return File.Exists( filePath );
		}

		/// <summary>
		/// Gets the contents of a WorkView Message Template file which is located in the WorkView templates directory.
		/// </summary>
		/// <param name="session">The WorkView session object.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <returns>The contents of the file as string.</returns>
		public string GetWorkViewMessageTemplateContents(
				ISession session,
				string fileName )
		{
			GuardAgainstDirectoryTraversal( fileName );
			GuardAgainstInvalidTemplateExtensions( fileName );
			string resourcePath = _systemPropertyProvider.GetResourcePath( session.DataSourceName );
			string filePath = Path.Combine( Path.Combine( resourcePath, "Templates" ), fileName );
			// A missing file yields an empty string rather than an exception, so callers cannot
			// tell a missing file from an empty one.
			if ( File.Exists( filePath ) )
				return File.ReadAllText( filePath );
			return string.Empty;
		}

		/// <summary>
		/// Sets the WorkView Message Template contents of a WorkView file in the WorkView templates directory.
		/// </summary>
		/// <param name="session">The WorkView session object.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="contents">The contents.</param>
		public void SetWorkViewMessageTemplateContents(
				ISession session,
				string fileName,
				string contents )
		{
			// Path.Combine discards the left part when the right part is rooted, so a rooted name
			// would escape the Templates folder; this check is made here even when traversal is
			// allowed by configuration.
			if ( Path.IsPathRooted( fileName ) )
				throw new InvalidOperationException( "The file name cannot be rooted" );
			GuardAgainstDirectoryTraversal( fileName );
			GuardAgainstInvalidTemplateExtensions( fileName );
			string resourcePath = _systemPropertyProvider.GetResourcePath( session.DataSourceName );
			string filePath = Path.Combine( Path.Combine( resourcePath, "Templates" ), fileName );
			// The parent directory is created only for a new file, which lets names with
			// subfolders be written when traversal is allowed.
			if ( !File.Exists( filePath ) )
				Directory.CreateDirectory( Path.GetDirectoryName( filePath ) );

			File.WriteAllText( filePath, contents );
		}

		private void GuardAgainstDirectoryTraversal( string fileName )
		{
			var allowDirectoryTraversal = ConfigurationManager.AppSettings[ "AllowDirectoryTraversal" ];
			// Traversal is blocked unless AllowDirectoryTraversal is set to a value
			// Convert.ToBoolean reads as true; a value it cannot parse throws FormatException.
			if ( ( string.IsNullOrEmpty( allowDirectoryTraversal ) || !Convert.ToBoolean( allowDirectoryTraversal ) ) )
			{
				// The name must have no directory part at all: "a.html" passes, while "sub\a.html"
				// and "..\a.html" both fail, as does a null or empty name.
				if ( string.IsNullOrEmpty( fileName ) || Path.GetFileName( fileName ) != fileName )
					throw new InvalidOperationException( "Invalid characters in filename" );
			}
		}

		private void GuardAgainstInvalidTemplateExtensions( string fileName )
		{
			var allowedExtensions = ConfigurationManager.AppSettings[ "AllowTemplateSuffixes" ];
			// "*" turns off the extension check entirely.
			if ( allowedExtensions == "*" )
				return;
			var fileInfo = new FileInfo( fileName );
			// The leading period is dropped: ".html" gives "html", while a bare "." or no
			// extension gives an empty string.
			var extensionNoPeriod = fileInfo.Extension.Length > 1 ? fileInfo.Extension.Substring( 1 ) : string.Empty;
			// "tmp" is always accepted, whatever AllowTemplateSuffixes says.
			if ( extensionNoPeriod == "tmp" )
				return;
			if ( allowedExtensions != null )
			{
				// The comparison is exact and case-sensitive, with no trimming, so "html, txt"
				// accepts "html" but not "txt". An unset setting accepts nothing but "tmp".
				var extensionList = allowedExtensions.Split( ',' );
				foreach ( var extension in extensionList )
				{
					if ( extensionNoPeriod == extension )
						return;
				}
			}
			throw new InvalidOperationException( "Invalid file extension" );
		}
	}
}
