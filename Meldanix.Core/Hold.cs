using System;
using System.Xml.Serialization;

using Meldanix.Data.DynamicQuery;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;

using Meldanix.Data.Legacy;

using Meldanix.Common;
using Meldanix.Security;


using Meldanix.Types;


using FenteLor;
using Schema = FenteLor;

namespace Meldanix.Core
{
	/// <summary>
    /// Represents a Hold object in the OnBase data source.  Includes information about the Hold.
	/// </summary>
	[VirtualColumn("folderName", DataType.Character, 61, "_folderName")]
	public class Hold : CoreDataObjectContainerDataSourceBased<folderhold>, IHold
	{

		#region Members

		private string _folderName;
        private HoldReason _holdReason;

		#endregion

		#region Constructors

		/// <summary>
		/// The error flag makes any compiled use of this constructor fail. It exists only so the
		/// type has a parameterless constructor.
		/// </summary>
		[Obsolete("Do Not Use", true)]
		public Hold()
		{
		}

		/// <summary>
		/// The aggregate must hold both a folderhold and a folder data object, because both are
		/// read here.
		/// </summary>
		internal Hold(string dataSourceName, AggregateDataObject ado)
		{
			this.DataSourceName = dataSourceName;
			this.dataObject = ado.GetDataObject<folderhold>();
			_folderName = ado.GetDataObject<FenteLor.folder>().foldername;
		}

		/// <summary>
		/// This constructor sets only the data source. The folder, reason and other fields must be
		/// set before ID, Name or HoldReason return meaningful values.
		/// </summary>
		public Hold(string dataSourceName)
		{
			this.DataSourceName = dataSourceName;
		}

		#endregion


        #region IHold Implementation

        /// <summary>
        /// Gets the folder id of this Hold.
        /// </summary>
        public long ID
        {
            get { return this.dataObject.foldernum; }
        }

        /// <summary>
        /// Gets the folder name of this Hold.
        /// </summary>
        public string Name
        {
            get { return this._folderName; }
        }

        /// <summary>
        /// Gets the HoldReason name of this Hold.
        /// </summary>
        public string ReasonName
        {
            get { return this.HoldReason.NameLocalized; }
        }

        /// <summary>
        /// Gets the user that put the folder on hold.
        /// </summary>
        public long UserID
        {
            get { return this.dataObject.usernum; }
            internal set { this.dataObject.usernum = value; }
        }

        /// <summary>
        /// Gets the <see cref="Meldanix.Core.HoldReason"/> for this Document Hold.
        /// <para>
        /// Will fetch the HoldReason object if it is not already loaded.
        /// </para>
        /// </summary>
        public HoldReason HoldReason
        {
            // The reason list is cached per data source. Find may return null for an unknown
            // reason number, in which case ReasonName throws a NullReferenceException.
            get
            {
                if (this._holdReason == null)
                    this._holdReason = HoldReason.GetHoldReasons(this.DataSourceName).Find(this.dataObject.holdreasonnum);
                return this._holdReason;
            }
        }

        IHoldReason IHold.HoldReason
        {
            get { return this.HoldReason; }
        }

        /// <summary>
        /// Gets the time that the folder was held.
        /// </summary>
        public DateTime HoldTime
        {
            get { return this.dataObject.holdtime; }
            internal set { this.dataObject.holdtime = value; }
        }

        /// <summary>
        /// Gets the Description of this Folder Hold.
        /// </summary>
        public string Description
        {
            get { return this.dataObject.additionaldesc; }
            internal set { this.dataObject.additionaldesc = value; }
        }

        /// <summary>
        /// Identifies the HoldType.
        /// </summary>
        public HoldType HoldType
        {
            get { return HoldType.Folder; }
        }

        #endregion

        #region Methods

        internal void SetFolder(Folder folder)
        {
            this.dataObject.foldernum = folder.ID;
            this._folderName = folder.Name;
        }

        internal void SetDescription(string description)
        {
            this.dataObject.additionaldesc = description;
        }

		#endregion

		#region Internal Properties
		internal long FolderID
		{
			get { return this.dataObject.foldernum; }
		}

		internal long HoldReasonID
		{
			get { return this.dataObject.holdreasonnum; }
			// The cached reason is dropped and reloaded straight away, so HoldReason always
			// matches the new number.
			set
			{
				this.dataObject.holdreasonnum = value;
				this._holdReason = null;
				this._holdReason = this.HoldReason;
			}
		}
		#endregion Internal Properties

		#region IDataIndexedById implementation

        /// <summary>
        /// Loads a Hold into memory. A <see cref="Hold"/> is a Hold placed
        /// on a Document or Document Folder requiring the approval of a
        /// security administrator to remove.
        /// </summary>
        /// <param name="loader">Loaded data used to construct this object.</param>
		public override void Load(IDataObjectLoader loader)
		{
			base.Load(loader);
			// Trailing whitespace is trimmed because the name column is fixed-width; TrimEnd(null)
			// removes all trailing white-space characters.
			this._folderName = Convert.ToString(loader.GetValue(Schema.folder.Columns.FOLDERNAME)).TrimEnd(null);
		}

		#endregion
	}

	/// <summary>
	///  Represents a collection of <see cref="Hold"> Folder Holds or Document Holds</see>on an object.
	/// </summary>
	public class HoldList : Meldanix.Data.Legacy.DataObjectList<Hold>
	{
        /// <summary>
        /// Constructs an empty HoldList.
        /// </summary>
		public HoldList() { }
	}
}
