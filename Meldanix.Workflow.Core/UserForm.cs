using System;
using System.IO;
using Meldanix;
using Meldanix.Core;
using Meldanix.Core.PlatterManagement;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Security;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.CLI.Services;
using Meldanix.Workflow.Attributes;

namespace Meldanix.Workflow.Core
{
	/// <summary>
	/// This class represents a user form.
	/// </summary>
	internal class UserForm : WFCoreDataObjectContainer<wfform>, IUserForm
	{
		private readonly IFileService _fileService;
		private readonly ICultureInfoService _cultureInfoService;

		/// <summary>
		/// General constructor
		/// </summary>
		/// <param name="dataSourceName">Datasource name that this object was created from</param>
		/// <param name="dataObject">Schema item that represents the user form</param>
		public UserForm( string dataSourceName, wfform dataObject, IFileService fileService, ICultureInfoService cultureInfoService)
			: base(dataSourceName, dataObject)
		{
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
			Guard.VerifyArgumentNotNull(fileService, nameof(fileService));
			Guard.VerifyArgumentNotNull(cultureInfoService, nameof(cultureInfoService));

			_fileService = fileService;
			_cultureInfoService = cultureInfoService;
		}

		/// <summary>
		/// Gets the unique ID of this user form. Guaranteed to be greater than 0.
		/// </summary>
		[TestDatabaseColumn("formnum")]
		public long ID
		{
			get
			{
				return this.dataObject.formnum;
			}
		} // End:ID

		/// <summary>
		/// Gets the textual name of this user form.
		/// </summary>
		[TestDatabaseColumn("formname")]
		public string Name
		{
			get
			{
				return this.dataObject.formname;
			}
		} // End:Name

		/// <summary>
		/// Is the user form a URL
		/// </summary>
		public bool IsURL
		{
			get
			{
				// A document-store form is never a URL, even when pathtofile holds an address.
				if (this.FormLocation == UserFormLocation.LocalFileSystem)
				{
					string pathtofile = this.dataObject.pathtofile;
					return (pathtofile.StartsWith("http://") || pathtofile.StartsWith("https://"));
				}
				else
				{
					return false;
				}
			}
		} // End:IsURL
		
		/// <summary>
		/// Gets the URL of this user form, or empty string if not an URL.
		/// </summary>
		public string URL
		{
			get
			{
				if(this.IsURL)
					return this.dataObject.pathtofile;

				return string.Empty;
			}
		} //End:URL

		/// <summary>
		/// The file system type of the User Form
		/// </summary>
		public UserFormLocation FormLocation
		{
			get
			{
				// DocumentStore is tested first, so a form with both flags set is read from
				// document storage.
				if( FlagUtility.IsFlagSet(this.dataObject.flags, DatabaseFlags.WfFormFlags.DocumentStore ) )
					return UserFormLocation.DocumentStorage;

				// OptionalForm and the fallback give the same answer; any form without the
				// DocumentStore flag is on the local file system.
				if (FlagUtility.IsFlagSet(this.dataObject.flags, DatabaseFlags.WfFormFlags.OptionalForm))
					return UserFormLocation.LocalFileSystem;

				return UserFormLocation.LocalFileSystem;
			}
		} // End:FormLocation

		/// <summary>
		/// Gets the internal ID of the lifecycle this user form belongs to.
		/// </summary>
		[TestDatabaseColumn("scope")]
		public long LifeCycleID
		{
			get
			{
				return this.dataObject.scope;
			}
		} // End:LifeCycleID

        /// <summary>
        /// Gets the FormName!
        /// </summary>
        public string GetFileName( string dataSourceName )
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            if (!this.IsURL)
            {
                if (LocalizedConfigItem.UsePrimaryLanguage(dataSourceName))
                {
                    return this.dataObject.pathtofile;
                }
                else
                {
                    string formPath = this.dataObject.pathtofile;
                    string fileName = Path.GetFileName(formPath);
                    string dirName = Path.GetDirectoryName(formPath);
                    // The culture folder sits beside the form, e.g. "C:\forms\a.htm" under culture
                    // "de-DE" becomes "C:\forms\de-DE\a.htm".
                    string localizedFile = dirName + @"\" + _cultureInfoService.CurrentUICulture.Name + @"\" + fileName;

                    // The localized copy is used only if it exists; otherwise the primary path is
                    // returned unchanged.
                    if (_fileService.Exists(localizedFile))
                    {
                        return localizedFile;
                    }

                    return this.dataObject.pathtofile;
                }
            }
            else
            {
                // URL forms have no file name, so callers receive an empty string rather than the
                // address.
                return string.Empty;
            }
        }

        /// <summary>
        /// Open the form for reading. This method will throw a System.IO.FileNotFoundException if the user form
        /// does not exist.
        /// </summary>
        /// <returns>Seekable Stream containing the form.</returns>
        public Stream GetStream(ISession sessionIn)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));

            // The cast throws InvalidCastException for any ISession that is not a Session.
            Session session = (Session)sessionIn;

            if (this.FormLocation == UserFormLocation.LocalFileSystem)
            {
                // For a URL form this name is empty, so the open below fails and raises
                // FileNotFoundException.
                string fileName = GetFileName(session.DataSourceName);

                Stream s = Meldanix.Core.PlatterManagement.Factory.GetRetrieval(session).OpenFileReadStream(fileName);

                if (s == null)
                    throw new System.IO.FileNotFoundException("Failed to open file at location: '" + fileName + "'");
                
                return s;
            }
            else
            {
                Document d = null;
                // The query security override is limited to the lookup; the type check below still
                // runs on the result.
                using (IDisposable overrideDocumentSecurity = session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    d = Document.FromID( session, this.dataObject.itemnum );
                }
                if (d == null)
                {
                    throw new Exception(string.Format("Unable to retrieve HTML User Form document: {0}", this.dataObject.itemnum));
                }

                // Only documents of this document type are accepted as HTML user forms; any other
                // type throws.
                const long SYS_HTML_FORMS_DOCTYPE = 66;
                if (d.DocumentType.ID != SYS_HTML_FORMS_DOCTYPE)
                {
                    throw new Exception(string.Format("The document id {0} configured for the user form is not contained in the SYS HTML Forms document type", this.dataObject.itemnum));
                }

                IRetrieval retrieval = Meldanix.Core.PlatterManagement.Factory.GetRetrieval(session);

                using (IDisposable overrideDocumentSecurity = session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewDocument))
                {
                    // Only the first page of the default rendition of the latest revision is
                    // returned, with view privilege checks bypassed while the stream is fetched.
                    return retrieval.GetStream(d.LatestRevision.Renditions.Default.Pages[0]);
                }
            }
        }

    } // End:UserForm
} // End:Namespace
