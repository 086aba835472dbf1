using System;

using Meldanix.WorkView.Internal;
using FenteLor;

namespace Meldanix.WorkView.Solutions
{
	/// <summary>
	/// A writable view of resource properties. Flags and ID are redeclared with new so they can be
	/// set.
	/// </summary>
	public interface IMutableResourceProperties : IReadOnlyResourceProperties, ICoreObjectIndexedById
	{
		/// <summary>
		/// The content type.
		/// </summary>
		string ContentType { get; set; }

		/// <summary>
		/// Hides the read-only Flags so the value can be set.
		/// </summary>
		new ResourceOption Flags { get; set; }

		/// <summary>
		/// Hides the base ID so the value can be set.
		/// </summary>
		new long ID { get; set; }

		/// <summary>
		/// The last modified time.
		/// </summary>
		DateTime LastModified { get; set; }

		/// <summary>
		/// The resource name.
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// The resource data as a string.
		/// </summary>
		string ResourceData { get; set; }
	}

	/// <summary>
	/// Interchangable base interface for exposure to read from general resource data information.
	/// Should be used instead of IResource wherever possible.
	/// </summary>
	public interface IReadOnlyResourceProperties : ICoreObjectIndexedById
	{
		/// <summary>
		/// The content type.
		/// </summary>
		string ContentType { get; }

		/// <summary>
		/// Resource option flags.
		/// </summary>
		ResourceOption Flags { get; }

		/// <summary>
		/// The last modified time.
		/// </summary>
		DateTime LastModified { get; }

		/// <summary>
		/// The resource name.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// The resource data as a string.
		/// </summary>
		string ResourceData { get; }

		/// <summary>
		/// Returns the underlying data row.
		/// </summary>
		rmresource GetDataObjectCopy();
	}

	/// <summary>
	/// Interface for getting and saving all parts of a resource.
	/// In most cases you should use an <see cref="IReadOnlyResourceProperties"/> instead and if needed, get to this interface using the 
	/// <see cref="IReadOnlyResourceProperties.ID"/> to retrieve that IResource.
	/// </summary>
	public interface IResource : IReadOnlyResourceProperties, ICoreObjectIndexedById, IDataObjectContainer<rmresource>
	{
		/// <summary>
		/// If the contents of the resource are a string in base64 string data (not just an encoded string).
		/// It is expected that the resource utility on the server will Decode and encode as long as the data is stored in the right format.
		/// </summary>
		new string ResourceData { get; set; }

		/// <summary>
		/// Gets the last modified resource type.
		/// </summary>
		LastModifiedResourceType GetLastModifiedResourceType();

		/// <summary>
		/// Redeclared here with a setter.
		/// </summary>
		string ContentType { get; set; }

		/// <summary>
		/// Redeclared here with a setter.
		/// </summary>
		DateTime LastModified { get; set; }

		/// <summary>
		/// Redeclared here with a setter.
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// Selects how the stored data is encoded.
		/// </summary>
		DatabaseEncodingOption EncodingOption { get; set; }

		/// <summary>
		/// Whether the data is stored in the database.
		/// </summary>
		bool IsStoredOnDB { get; set; }

		/// <summary>
		/// Marks a CARS resource.
		/// </summary>
		bool IsCARSResource { get; set; }

		/// <summary>
		/// The file path of the resource. It has no setter.
		/// </summary>
		string ResourceFilePath { get; }

		/// <summary>
		/// Parses the contents of a Jpg (or other image file) that lives in the database to grab height, width and resolution.
		/// </summary>
		IPageData PageData { get; }

		/// <summary>
		/// Gets the byte data that lives on the database in IResource.Data after decoding from base64 or decoding the custom encoding stored in the database.
		/// Does not send queries to the database.
		/// </summary>
		byte[] ByteData { get; }

		/// <summary>
		/// Updates the resource object in the database.
		/// </summary>
		void Update();

		/// <summary>
		/// Base64 encodes the data (assuming it isn't already base64 encoded) and returns it in the form it would live in the database.
		/// Expected to only be used prior to inserting or updating.
		/// </summary>
		string GenerateBase64String();
	}

	/// <summary>
	/// Implemented by components that point to a resource.
	/// </summary>
	public interface IResourceContainer
	{
		/// <summary>
		/// The ID of the resource being pointed to.
		/// </summary>
		long ResourceID { get; }
	}
}
