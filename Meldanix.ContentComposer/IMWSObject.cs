namespace Meldanix.ContentComposer
{
	/// <summary>
	/// An object of an MWS communication: a bundle or a generated document.
	/// </summary>
	public interface IMWSObject
	{
		string Name { get; }

		string Title { get; }

		string FileName { get; }

		string Index { get; }
	}
}
