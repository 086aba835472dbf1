/*
 * Gives requests and responses named parameters: AddParameter overloads put typed values in, and
 * the Get methods read bytes, files, dates, XML nodes and streamed files back out by name.
 */
using System;
using System.Xml;

namespace Meldanix.Public
{
	// interface to describe objects that contain a parameter list
	public interface IParameterized
	{
        IParameterList Parameters { get; }
        /// <summary>
        /// The compiler picks among these overloads by the static type of the argument, so a value
        /// typed as object always goes to the Object overload even when its runtime type has its
        /// own.
        /// </summary>
        void AddParameter( string name, ISupportCustomXmlFormat val );
        void AddParameter( string name, ServiceObject val );
		void AddParameter( string name, bool val );
		void AddParameter( string name, long val );
		void AddParameter( string name, string val );
		void AddParameter( string name, byte[] val );
		void AddParameter( string name, XmlNode val );
        void AddParameter( string name, System.DateTime val );
        void AddParameter( string name, Object val );
		/// <summary>
		/// AddFile takes a file path, and GetFile writes the named parameter out to the path given.
		/// </summary>
		void AddFile( string name, string path );
        /// <summary>
        /// Returns the streamed file registered under the name, for data that travels outside the
        /// parameter list.
        /// </summary>
        IStreamedFile GetStreamedFile(string name);
		byte[] GetBytes( string name );
		void GetFile( string name, string pathToSaveTo );
		System.DateTime GetDateTime( string name );
		XmlNode GetXmlNode( string name );
	}
}
