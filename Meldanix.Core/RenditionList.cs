using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Core
{
	/// <summary>
	/// Represent a collection of renditions.  Used when a document has more than one
	/// rendition reported by Folders (Search Results lists, etc.)
	/// </summary>
	public class RenditionList : DataObjectList<Rendition>, IRenditionList
	{
		#region Public Properties
		/// <summary>The default rendition for the document</summary>
		/// <remarks>Returns the lowest or newest viewable rendition, depending on the system's rendition sort setting</remarks>
		public Rendition Default
		{
			get
			{
				if( Count > 0 )
				{
					// The sort setting is read from the session of the first rendition's document.
					// All renditions in the list are assumed to belong to that same data source.
					RenditionSort renditionSort = SystemProperties.GetSystemProperties( GetAt( 0 ).Document.Session.DataSourceName ).RenditionSort;
					// A sort value without a case here makes the result null even when the list
					// has viewable renditions.
					switch( renditionSort )
					{
						case RenditionSort.Alpha:
							return LowestViewableRendition;
						case RenditionSort.AlphaTextFirst:
							return LowestViewableRenditionTextLast;
						case RenditionSort.Newest:
							return NewestViewableRendition;
					}
				}

				return null;
			}
		}
		IRendition IRenditionList.Default => Default;

		/// <summary>The lowest viewable rendition for the document</summary>
		/// <remarks>
		/// Using re-engineered logic, returns the FIRST VIEWABLE rendition in the collection
		/// Input order guaranteed only when sorting by renditionSort = Alpha
		/// </remarks>
		public Rendition LowestViewableRendition
		{
			get
			{
				if( Count > 0 )
				{
                    foreach( Rendition rendition in this )
                    {
                        // Thumbnails, text page annotations and page markup cannot be viewed as a
                        // document on their own, so they are never picked. The first remaining
                        // item in list order wins.
                        if( rendition.FileType.DisplayType != DisplayType.Thumbnail &&
                            rendition.FileType.DisplayType != DisplayType.TextPageAnnotation &&
                            rendition.FileType.DisplayType != DisplayType.PageMarkup )
                        {
                            return rendition;
                        }
                    }
				}

				return null;
			}
		}

		/// <summary>The lowest viewable rendition for the document</summary>
		/// <remarks>
		/// Using re-engineered logic, returns the FIRST VIEWABLE rendition in the collection
		/// Input order guaranteed only when sorting by renditionSort = AlphaTextFirst
		/// </remarks>
		public Rendition LowestViewableRenditionTextLast
        {
			get
			{
				Rendition lvr = null;
				if( Count > 0 )
				{
                    foreach( Rendition rendition in this )
                    {
                        // exclude Thumbs, Text-based Renditions, and markup/annotations
                        if( rendition.FileType.DisplayType != DisplayType.Text &&
                            rendition.FileType.DisplayType != DisplayType.Thumbnail &&
                            rendition.FileType.DisplayType != DisplayType.TextPageAnnotation &&
                            rendition.FileType.DisplayType != DisplayType.PageMarkup )
                        {
                            return rendition;
                        }
                    }
				}

				if( lvr == null )
					lvr = LowestViewableRendition;

				return lvr;
			}
		}

		/// <summary>The newest viewable rendition for the document</summary>
		/// <remarks>
		/// Using re-engineered logic, returns the FIRST VIEWABLE rendition in the collection
		/// Input order guaranteed only when sorting by renditionSort = Newest
		/// </remarks>
		public Rendition NewestViewableRendition
		{
			get
			{
				Rendition retPpage = null;
				if( Count > 0 )
				{
                    // The earliest item with the latest Date wins. Ties keep the earlier list
                    // position, because the comparison is strict.
                    foreach( Rendition rendition in this )
                    {
                        // exclude Thumbs and Image Marks from being viewable renditions
                        if( rendition.FileType.DisplayType != DisplayType.Thumbnail &&
                            rendition.FileType.DisplayType != DisplayType.TextPageAnnotation &&
                            rendition.FileType.DisplayType != DisplayType.PageMarkup )
                        {
                            // initialize return value on first found
                            if( retPpage == null )
                                retPpage = rendition;
                            // only change return value when finding newer rendition
                            if( retPpage.Date < rendition.Date )
                                retPpage = rendition;
                        }
                    }
				}

				return retPpage;
			}
		}
		#endregion

		int ICoreObjectList<IRendition>.Count
		{
			get
			{
				int i = 0;
                // Counts by walking the enumerator instead of using the base Count, so it reflects
                // whatever the enumerator yields.
                foreach( Rendition _ in this ) { i++; }
				return i;
			}
		}

		IRendition ICoreObjectList<IRendition>.this[int index] => base[index];

		/// <summary>
		/// Retrieves the rendition for the specified file type.
		/// </summary>
		/// <param name="fileType">The file type to retrieve.</param>
		/// <returns>The rendition for the specified fileType.</returns>
		public Rendition GetByFileType( FileType fileType )
		{
			return GetByFileType( fileType.ID );
		}

		/// <summary>
		/// Retrieves the rendition for the specified file type.
		/// </summary>
		/// <param name="fileTypeId">The ID of the file type to retrieve.</param>
		/// <returns>The rendition for the file type specified, or null if not found</returns>
		public Rendition GetByFileType( long fileTypeId )
		{
            // The list's lookup by ID. Because a rendition's ID is its file type ID, this finds by
            // file type and returns null when there is no match.
            return Find( fileTypeId );
		}
		IRendition IRenditionList.GetByFileType(long fileTypeId) => this.GetByFileType(fileTypeId);

		/// <summary>Gets the rendition for the specified file type.</summary>
		/// <returns>The rendition for the specified fileType.</returns>
		public Rendition this[long fileTypeID]
		{
			get
			{
				return GetByFileType( fileTypeID );
			}
			set
			{
				// The index is ignored: the setter adds the value instead of replacing the entry
				// at that file type.
				Add( value );
			}
		}

		internal Rendition GetAt( long index )
		{
			return base[(int)index];
		}

		protected override Rendition createObject( System.Object tag )
		{
			// Renditions need a session and a revision, which the list cannot supply, so creation
			// through the list is refused.
			throw new NotSupportedException( "Renditions cannot be created by the list." );
		}
		IRendition ICoreObjectList<IRendition>.Find( long id ) => Find( id );
		IRendition ICoreObjectList<IRendition>.Find( string name ) => Find( name );
		IEnumerator<IRendition> IEnumerable<IRendition>.GetEnumerator() => base.GetEnumerator();

		int ICoreObjectList<IRendition>.IndexOf( IRendition item ) => IndexOf((Rendition)item);
	}
}
