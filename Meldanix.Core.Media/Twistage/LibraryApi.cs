using System.Xml;
using System.Xml.XPath;
using System.Collections;

namespace Meldanix.Core.Media.Twistage
{
	public class LibraryApi: MediaApi
	{
		/// <value>The id of the library the instance of this class operates on.</value>
		public string libraryId = "";

		/// <summary>Constructor.</summary>
		public LibraryApi(string bu, string ci, string lk) : base (bu, ci, lk) { }
		/// <summary>Constructor.</summary>
		public LibraryApi(string bu, string ci, string lk, string li) : base (bu, ci, lk) 
		{ 
			libraryId = li; 
		}

		/// <summary>Creates a library.</summary>
		/// <param name="args">The hashtable with parameters. See <a href="http://info.twistage.com/media_api/libraries#CreateLibrary">this album API documentation</a> for the parameters description.</param>
		/// <returns>An XmlDocument containing result with information about the library created. See <a href="http://info.twistage.com/media_api/libraries#CreateLibrary">this album API documentation</a> for details.</returns>
		public string createLibraryFromHash(Hashtable args) {
			var signature = AuthorizeForUpdate();
			// Creates a library under the company given to the constructor, with the args added to
			// the signed query string. The body is empty because Post sends null data.
			return HttpClient.Post(BaseURL + "/companies/" + CompanyID + "/libraries?signature=" + signature + MakeUrlQueryFromArgs(args));
		}
		
		
		/// <summary>Updates a library.</summary>
		/// <param name="libraryid">The library id.</param>
		/// <param name="args">The hashtable with parameters. See <a href="http://info.twistage.com/media_api/libraries#UpdateLibrary">this album API documentation</a> for the parameters description.</param>
		/// <returns>An XmlDocument containing result with information about the library updated. See <a href="http://info.twistage.com/media_api/libraries#UpdateLibrary">this album API documentation</a> for details.</returns>
		public string updateLibrary(string libraryid, Hashtable args) {
			MediaAPIValidation.ValidateStringInput(libraryid, "libraryid");
			var signature = AuthorizeForUpdate();
			// The library id is placed in the path unencoded, so it must already be URL-safe.
			return HttpClient.Put(BaseURL + "/companies/" + CompanyID + "/libraries/" + libraryid + "?signature=" + signature + MakeUrlQueryFromArgs(args));
		}

		/// <summary>
		/// Updates a library create with this instance of LibraryApi.
		/// </summary>
		/// <param name="args">The hashtable with parameters.</param>
		public string updateLibrary(Hashtable args){
			MediaAPIValidation.ValidateStringInput(libraryId, "libraryId");
			return updateLibrary(libraryId, args);
		}

		/// <summary>Deletes a library.</summary>
		/// <param name="libraryid">The library id.</param>
		/// <returns>An XmlDocument containing result with information about the library deleted. See <a href="http://info.twistage.com/media_api/libraries#DeleteLibrary">this album API documentation</a> for details.</returns>
		public string deleteLibrary(string libraryid) {			
			MediaAPIValidation.ValidateStringInput(libraryid, "libraryid");
			var signature = AuthorizeForUpdate();
			return HttpClient.Delete(BaseURL + "/companies/" + CompanyID + "/libraries/" + libraryid + "?signature=" + signature);
		}

		/// <summary>Deletes a library that is refrenced by this LibraryApi instance.</summary>
		/// <returns>An result of this API which is an XmlDocument.</returns>
		public string deleteLibrary(){
			MediaAPIValidation.ValidateStringInput(libraryId, "libraryId");
			return deleteLibrary(libraryId);
		}

		/// <summary>Gets a list of libraries.</summary>
		/// <returns>An XmlDocument containing results.</returns>
		public string getLibraries() {
			// Listing needs only a view signature, while changes need an update signature.
			return HttpClient.Get(BaseURL + "/companies/" + CompanyID + "/libraries.xml?signature=" + AuthorizeForView());
		}
	}
}
