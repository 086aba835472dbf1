namespace Meldanix.Unity
{
	/// <summary>
	/// Represents a list of <see cref="FileType"/> objects, providing the ability to efficiently reference
    /// the objects by index, ID, or (possibly duplicate) name.
	/// </summary>
	public class FileTypeList : SearchableIndexedList<FileType>
	{
        /// <summary>
        /// Left null when the list is built with the parameterless constructor.
        /// </summary>
        internal Application _application;

        internal FileTypeList()
        {
        }

        internal FileTypeList( Application application )
        {
            _application = application;
        }
    }
}
