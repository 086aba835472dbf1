namespace Meldanix.Data.Database
{
    /// <summary>
    /// Represents a tablespace in a database
    /// </summary>
    public sealed class Tablespace
    {
        private string _fileName;

        /// <summary>
        /// Constructs a new <see cref='Tablespace'/> object
        /// </summary>
        /// <param name="logicalName">Name of the tablespace</param>
        /// <param name="sizeInMB">Size of the tablespace in megabytes</param>
        /// <param name="fileGrowthInMB">Filegrowth of the tablespace in megabytes</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="logicalName"/> is null or empty</exception>
        /// <exception cref="System.ArgumentException"><paramref name="sizeInMB"/> less than or equal to 0</exception>
        /// <exception cref="System.ArgumentException"><paramref name="fileGrowthInMB"/> less than or equal to 0</exception>
        public Tablespace(string logicalName, int sizeInMB, int fileGrowthInMB)
        {
            Guard.StringIsNotNullOrEmpty(logicalName, nameof(logicalName));
            // Zero and negative sizes are rejected, and so is zero growth.
            Guard.VerifyArgumentIsPositive(sizeInMB, nameof(sizeInMB));
            Guard.VerifyArgumentIsPositive(fileGrowthInMB, nameof(fileGrowthInMB));

            // Path stays null until InitializeSizeInfoAndPath is called.
            this.LogicalName = logicalName;
            this.Size = sizeInMB;
            this.FileGrowth = fileGrowthInMB;
        }

        /// <summary>
        /// Gets the logical name of the tablespace
        /// </summary>
        public string LogicalName { get; }

        /// <summary>
        /// Gets the size of the tablespace in megabytes
        /// </summary>
        public int Size { get; private set; }

        /// <summary>
        /// Gets the path to the tablespace
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Gets the file name of the tablespace
        /// </summary>
        public string FileName
        {
            get
            {
                // The file name is computed once from LogicalName, which cannot change, so caching
                // it is stable. For example, "data1" gives "data1.db".
                if (_fileName == null)
                {
                    _fileName = LogicalName + ".db";
                }

                return _fileName;
            }
        }

        /// <summary>
        /// Gets the file grow of the tablespace in megabytes
        /// </summary>
        public int FileGrowth { get; private set; }

        /// <summary>
        /// Initializes the size information and the path for the tablespace
        /// </summary>
        /// <param name="sizeInMB">Size of the tablespace in megabytes</param>
        /// <param name="fileGrowthInMB">Filegrowth of the tablespace in megabytes</param>
        /// <param name="path">Path to the tablespace</param>
        /// <exception cref="System.ArgumentException"><paramref name="sizeInMB"/> less than or equal to 0</exception>
        /// <exception cref="System.ArgumentException"><paramref name="fileGrowthInMB"/> less than or equal to 0</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="path"/> is null or empty</exception>
        /// <remarks>Being that it isn't determined whether this tablespace exists and what characteristics it has until
        /// the "context" is created, this method is necessary to complete creation of this object.
        /// This method cannot be called from the constructor or passed in to it with defined values because neither the
        /// "context"'s data source name, the path, nor whether the tablespace exists is known.</remarks>
        public void InitializeSizeInfoAndPath(int sizeInMB, int fileGrowthInMB, string path)
        {
            Guard.VerifyArgumentIsPositive(sizeInMB, nameof(sizeInMB));
            Guard.VerifyArgumentIsPositive(fileGrowthInMB, nameof(fileGrowthInMB));
            Guard.StringIsNotNullOrEmpty(path, nameof(path));

            // This overwrites the size and growth given to the constructor with the values found
            // for the context.
            this.Size = sizeInMB;
            this.FileGrowth = fileGrowthInMB;
            this.Path = path;
        }
    }
}
