using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	/// <summary>
	/// A collection of Revision objects
	/// </summary>
	public class RevisionList : DataObjectList<Revision>
	{
		/// <summary>
		/// Gets the revision with the specified ID
		/// </summary>
		/// <param name="revisionId">Revision ID</param>
		/// <returns></returns>
		public Revision this[long revisionId]
		{
			get
			{
				return this.Find(revisionId);
			}
			set
			{
				this.Add(value);
			}
		}

		internal Revision GetAt(long index) { return base[(int)index]; }

      /// <summary>
      /// Keeps the revisions that have a rendition of the given file type and returns them sorted
      /// by ID. The source list is not modified.
      /// </summary>
      internal RevisionList FindByFileType(FileTypes fileType)
      {
         RevisionList retList = new RevisionList();

         foreach (Revision rev in this)
         {
            // The indexer result is compared to null, so a missing rendition is treated as absent
            // rather than as an error.
            if (rev.Renditions[(long)fileType] != null)
               retList.Add(rev);
         }

         retList.SortByID();

         return retList;
      }

      protected override Revision createObject(object tag)
      {
         throw new System.NotImplementedException("The method or operation is not implemented.");
      }
   }
}
