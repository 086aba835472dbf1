namespace Meldanix.ContentComposer
{
	/// <summary>
	/// A Content Composer process started for a work item, as stored in the database.
	/// </summary>
	public interface IContentComposerProcess
	{
		long ID { get; set; }

		string ComposerProcessID { get; }

		long ItemID { get; }

		long ClassID { get; }

		long ContentType { get; }

		string BundleId { get; }

		void Persist( ISession session );

		void Delete( ISession session );
	}
}
