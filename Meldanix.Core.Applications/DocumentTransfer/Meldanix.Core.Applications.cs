namespace Meldanix.Core.Applications.DocumentTransfer
{
	/// <summary>
	/// PackageStatus is used in by the receive package function.
	/// </summary>
	[Meldanix.Types.Emit.ElementClass(Meldanix.Types.Emit.ElementSerialization.SerializationByPropertyElementName)]
	public class PackageStatus
	{
		private long _packageId;
		private long _status;
		private string _statusDescription;

		/// <summary>
		/// Construct PackageStatusObject
		/// </summary>
		public PackageStatus()
		{
		}

		/// <summary>
		/// Public access to the PackageId data.
		/// </summary>
		public long PackageId
		{
			get
			{
				return _packageId;
			}
			set
			{
				_packageId = value;
			}
		}

		/// <summary>
		/// Public access to the Status data.
		/// </summary>
		public long Status
		{
			get
			{
				return _status;
			}
			set
			{
				_status = value;
			}
		}

		/// <summary>
		/// Public access to the StatusDescription data.
		/// </summary>
		public string StatusDescription
		{
			get
			{
				return _statusDescription;
			}
			set
			{
				_statusDescription = value;
			}
		}
	}

	/// <summary>
	/// Container for a collection of PackageStatus objects.
	/// </summary>
	public class PackageStatusList : System.Collections.Generic.List<PackageStatus>
	{
		/// <summary>
		/// Construct a PackageStatusList Object
		/// </summary>
		public PackageStatusList()
		{
		}
	}
}

namespace Meldanix.Core.Applications.DocumentTransfer

{
	/// <summary>
	/// Container for xferpackageconfig
	/// </summary>
	public class XferPackageConfig : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.xferpackageconfig>
	{
		/// <summary>
		/// Create an empty XferPackageConfig
		/// </summary>
		public XferPackageConfig()
		{
		}

		/// <summary>
		/// Creates a XferPackageConfig object based on the given
		/// xferpackageconfig object.
		/// </summary>
		/// <param name="packageconfig">The source package configuration</param>
		public XferPackageConfig(FenteLor.xferpackageconfig packageconfig)
		{
			base.dataObject = packageconfig;
		}

		/// <summary>
		/// Construct a auto-name string associated with a receive queue.
		/// </summary>
		/// <param name="receiveQueue">Receive queue to get autoname for.</param>
		/// <param name="dataSourceName">The data source name associated with the receive queue.</param>
		/// <returns>Resulting auto-name string.</returns>
		public string ConstructAutoNameString(FenteLor.xferreceivequeue receiveQueue,  string dataSourceName)
		{
			// Builds the receive name from the package's autonamestring and also stores it on
			// receiveQueue.xferreceivename, so calling this changes the queue row passed in.
			string newName = "";
			//create data access object
			Meldanix.Core.Applications.DocumentTransfer.Data.DocumentTransferDataAccess dataAccess = new Meldanix.Core.Applications.DocumentTransfer.Data.DocumentTransferDataAccess(dataSourceName);

			//get the site information
			FenteLor.xfersiteinfo siteInfo = dataAccess.GetSiteInfo(receiveQueue.xfersitenum);
			//check the length of the autostring, if zero, set name to package name - site name
			if (base.dataObject.autonamestring.Length == 0)
			{
				// An empty pattern falls back to "package - site", e.g. "Invoices - North".
				newName = string.Format("{0} - {1}", base.dataObject.packagename, siteInfo.xfersitename);
				receiveQueue.xferreceivename = newName;
				return newName;
			}

			//start parsing the autonamestring
			int currentPosition = 0;
			// Each '%' consumes the following character as a placeholder code and everything else
			// is copied as is. For example, with package "Invoices", receive number 42 and site
			// "North", the pattern "%P_%n (%S) 100%%" gives "Invoices_42 (North) 100%".
			char currentChar = ' ';
			while (currentPosition < base.dataObject.autonamestring.Length)
			{
				//get the current character
				currentChar = base.dataObject.autonamestring[currentPosition];
				//perform a switch based on the %
				if (currentChar != '%')
					newName += currentChar;
				else
				{
					//move to the next character
					currentPosition++;
					// A trailing lone '%' ends parsing, so it adds nothing to the name.
					if (currentPosition >= base.dataObject.autonamestring.Length)
						//premature end of option, just exit
						break;
					//get the current character
					currentChar = base.dataObject.autonamestring[currentPosition];
					//take action based on the character
					switch (currentChar)
					{
						// Uses the current culture's short date format, so the same pattern can
						// give different names on machines with different regional settings.
						case 'D':
						case 'd':
							newName += receiveQueue.datereceived.ToShortDateString();
							break;

						case 'P':
						case 'p':
							newName += base.dataObject.packagename;
							break;

						case 'N':
						case 'n':
							newName += string.Format("{0}", receiveQueue.xferrecievenum);
							break;

						case 'T':
						case 't':
							newName += string.Format("{0}", receiveQueue.totaldocs);
							break;


						case 'C':
						case 'c':
							newName += string.Format("{0}", receiveQueue.pagecount);
							break;
							
						case 'S':
						case 's':
							newName += siteInfo.xfersitename;
							break;

						case 'Q':
						case 'q':
							newName += string.Format("{0}", receiveQueue.remotequeueid);
							break;

						// Only "%%" gives a literal percent sign. An unrecognised code such as
						// "%x" matches no case, so both the '%' and the letter are dropped from
						// the name.
						case '%':
							newName += "%";
							break;
					}
				}

				//move the current position
				currentPosition++;
			}

			//update the new name and return it
			receiveQueue.xferreceivename = newName;
			return newName;
		}
	}
}

namespace Meldanix.Core.Applications.DocumentTransfer
{
	/// <summary>
	/// Xfer receive queue container. Contains xferreceivequeue container within.
	/// </summary>
	[Meldanix.Types.Emit.ElementClass(Meldanix.Types.Emit.ElementSerialization.SerializationByPropertyElementName)]
	public class XferReceiveQueue : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.xferreceivequeue>, Meldanix.Data.Legacy.IDataIndexedById, Meldanix.ICoreObjectIndexedById
	{
		/// <summary>
		/// Construct an XferReceiveQueueContainer
		/// </summary>
		public XferReceiveQueue()
		{
		}

		/// <summary>
		/// Construct an XferReceiveQueueContainer given an 
		/// xferreceivequeue object
		/// </summary>
		/// <param name="recqueue">XferReceiveQueue originating from the database</param>
		public XferReceiveQueue(FenteLor.xferreceivequeue recqueue)
		{
			base.dataObject = recqueue;
		}

		/// <summary>
		/// XferReceiveQueue specific ID property.
		/// </summary>
		public long ID
		{
			get
			{
				// The ID maps to xferrecievenum, with that spelling, which is the same value the
				// %N/%n placeholder writes into auto names.
				return base.dataObject.xferrecievenum;
			}
			
			set
			{
				base.dataObject.xferrecievenum = value;
			}
		}

		/// <summary>
		/// Converts the base dataObject's datereceived property to a date time
		/// object
		/// </summary>
		public System.DateTime DateReceived
		{
			get
			{
				// Convert.ToDateTime is applied to the stored datereceived value before it is
				// returned.
				return System.Convert.ToDateTime(base.dataObject.datereceived);
			}
			set
			{
				base.dataObject.datereceived = value;
			}
		}

		/// <summary>
		/// Converts the base dataObject's datereceived property to a string time
		/// object
		/// </summary>
		public string DateReceivedString
		{
			get
			{
				// Formatted with the current culture's default DateTime format. The setter parses
				// with the current culture as well, so a string produced under one culture may
				// fail to parse or be misread under another.
				return System.Convert.ToDateTime(base.dataObject.datereceived).ToString();
			}
			set
			{
				base.dataObject.datereceived = System.Convert.ToDateTime(value);
			}
		}

		/// <summary>
		/// Converts the base dataObject's laststatusupdate property to a date time
		/// object
		/// </summary>
		public System.DateTime LastStatusUpdate
		{
			get
			{
				return System.Convert.ToDateTime(base.dataObject.laststatusupdate);
			}
			set
			{
				base.dataObject.laststatusupdate = value;
			}
		}

		/// <summary>
		/// Gets or sets the PackageNum property
		/// </summary>
		public long PackageNum
		{
			get
			{
				return base.dataObject.xferpackagenum;
			}
			set
			{
				base.dataObject.xferpackagenum = value;
			}
		}

		/// <summary>
		/// Gets or sets the SiteNum property
		/// </summary>
		public long SiteNum
		{
			get
			{
				return base.dataObject.xfersitenum;
			}
			set
			{
				base.dataObject.xfersitenum = value;
			}
		}

		/// <summary>
		/// Gets or sets the Status property
		/// </summary>
		public long Status
		{
			get
			{
				return base.dataObject.status;
			}
			set
			{
				base.dataObject.status = value;
			}
		}

		/// <summary>
		/// Gets or sets the TransferReceiveName property
		/// </summary>
		public string TransferReceiveName
		{
			get
			{
				return base.dataObject.xferreceivename;
			}
			set
			{
				base.dataObject.xferreceivename = value;
			}
		}

		/// <summary>
		/// Gets or sets the TotalDocuments property
		/// </summary>
		public long TotalDocuments
		{

			get
			{
				return base.dataObject.totaldocs;
			}

			set
			{
				base.dataObject.totaldocs = value;
			}
		}

		/// <summary>
		/// Gets or sets the PageCount property
		/// </summary>
		public long PageCount
		{
			get
			{
				return base.dataObject.pagecount;
			}

			set
			{
				base.dataObject.pagecount = value;
			}
		}

		/// <summary>
		/// Gets or sets the BatchNum property
		/// </summary>
		public long BatchNum
		{
			get
			{
				return base.dataObject.batchnum;
			}

			set
			{
				base.dataObject.batchnum = value;
			}
		}

		/// <summary>
		/// Gets or sets the UserNum property
		/// </summary>
		public long UserNum
		{
			get
			{
				return base.dataObject.usernum;
			}
			set
			{
				base.dataObject.usernum = value;
			}
		}

		/// <summary>
		/// Gets or sets the RemoteQueueId property
		/// </summary>
		public long RemoteQueueId
		{
			get
			{
				return base.dataObject.remotequeueid;
			}
			set
			{
				base.dataObject.remotequeueid = value;
			}

		}
	}

	/// <summary>
	/// Container for a collection of XferReceiveQueue Objects
	/// </summary>
	public class XferReceiveQueueList : Meldanix.Data.Legacy.DataObjectList<XferReceiveQueue>
	{
		/// <summary>
		/// Construct XferReceiveQueueList
		/// </summary>
		public XferReceiveQueueList()
		{
		}
	}
}

namespace Meldanix.Core.Applications.DocumentTransfer
{
	/// <summary>
	/// Xfer send queue container. Contains xfersendqueue container within.
	/// </summary>
	[Meldanix.Types.Emit.ElementClass(Meldanix.Types.Emit.ElementSerialization.SerializationByPropertyElementName)]
	public class XferSendQueue : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.xfersendqueue>, Meldanix.Data.Legacy.IDataIndexedById, Meldanix.ICoreObjectIndexedById
	{
		/// <summary>
		/// Construct an XferSendQueueContainer
		/// </summary>
		public XferSendQueue()
		{
		}

		/// <summary>
		/// Construct an XferSendQueueContainer given an 
		/// xfersendqueue object
		/// </summary>
		/// <param name="sendqueue">XferSendQueue originating from the database</param>
		public XferSendQueue(FenteLor.xfersendqueue sendqueue)
		{
			base.dataObject = sendqueue;
		}

		/// <summary>
		/// XferSendQueue specific ID property.
		/// </summary>
		public long ID
		{
			get
			{
				return base.dataObject.xfersendnum;
			}
			
			set
			{
				base.dataObject.xfersendnum = value;
			}
		}

		/// <summary>
		/// Gets or sets the TransferPackageNum property
		/// </summary>
		public long TransferPackageNum
		{
			get
			{
				return base.dataObject.xferpackagenum;
			}
			
			set
			{
				base.dataObject.xferpackagenum = value;
			}
		}

		/// <summary>
		/// Gets or sets the TransferSiteNum property
		/// </summary>
		public long TransferSiteNum
		{
			get
			{
				return base.dataObject.xfersitenum;
			}
			
			set
			{
				base.dataObject.xfersitenum = value;
			}
		}

		/// <summary>
		/// Gets or sets the Status property
		/// </summary>
		public long Status
		{
			get
			{
				return base.dataObject.status;
			}
			
			set
			{
				base.dataObject.status = value;
			}
		}

		/// <summary>
		/// Gets or sets the DateCreated property
		/// </summary>
		public System.DateTime DateCreated
		{
			get
			{
				return System.Convert.ToDateTime(base.dataObject.datecreated);
			}
			
			set
			{
				base.dataObject.datecreated = value;
			}
		}

		/// <summary>
		/// Gets or sets the DateCreatedString property
		/// </summary>
		public string DateCreatedString
		{
			get
			{
				// Same culture-dependent round trip as DateReceivedString: the getter formats and
				// the setter parses using the current culture.
				return System.Convert.ToDateTime(base.dataObject.datecreated).ToString();	
			}
			
			set
			{
				base.dataObject.datecreated = System.Convert.ToDateTime(value);
			}
		}

		/// <summary>
		/// Converts the base dataObject's laststatusupdate property to a date time
		/// object
		/// </summary>
		public System.DateTime LastStatusUpdate
		{
			get
			{
				return System.Convert.ToDateTime(base.dataObject.laststatusupdate);
			}
			
			set
			{
				base.dataObject.laststatusupdate = value;
			}
		}

		/// <summary>
		/// Gets or sets the TransferSendName property
		/// </summary>
		public string TransferSendName
		{
			get
			{
				return base.dataObject.xfersendname;
			}
			
			set
			{
				base.dataObject.xfersendname = value;
			}
		}

		/// <summary>
		/// Gets or sets the UserNum property
		/// </summary>
		public long UserNum
		{
			get
			{
				return base.dataObject.usernum;
			}
			
			set
			{
				base.dataObject.usernum = value;
			}
		}

		/// <summary>
		/// Gets or sets the TotalDocs property
		/// </summary>
		public long TotalDocs
		{
			get
			{
				return base.dataObject.totaldocs;
			}
			
			set
			{
				base.dataObject.totaldocs = value;
			}
		}

		/// <summary>
		/// Gets or sets the PageCount property
		/// </summary>
		public long PageCount
		{
			get
			{
				return base.dataObject.pagecount;
			}

			set
			{
				base.dataObject.pagecount = value;
			}
		}

		/// <summary>
		/// Gets or sets the BatchNum property
		/// </summary>
		public long BatchNum
		{
			get
			{
				return base.dataObject.batchnum;
			}
			
			set
			{
				base.dataObject.batchnum = value;
			}
		}
	}

	/// <summary>
	/// Container for a collection of XferSendQueue Objects
	/// </summary>
	public class XferSendQueueList : Meldanix.Data.Legacy.DataObjectList<XferSendQueue>
	{
		/// <summary>
		/// Construct XferSendQueueList
		/// </summary>
		public XferSendQueueList()
		{
		}
	}
}

namespace Meldanix.Core.Applications.DocumentTransfer
{
	/// <summary>
	/// XferSiteInfo container
	/// </summary>
	[Meldanix.Types.Emit.ElementClass(Meldanix.Types.Emit.ElementSerialization.SerializationByPropertyElementName)]
	public class XferSiteInfo : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.xfersiteinfo>, Meldanix.Data.Legacy.IDataIndexedById, Meldanix.ICoreObjectIndexedById
	{
		/// <summary>
		/// Construct an XferSiteInfoContainer
		/// </summary>
		public XferSiteInfo()
		{
		}
		
		/// <summary>
		/// Construct an XferSiteInfoContainer given an 
		/// xferlocalinfo object
		/// </summary>
		/// <param name="localInfo">Local site info.</param>
		public XferSiteInfo(FenteLor.xferlocalinfo localInfo)
		{
			// Copies the local site fields one by one into the contained object. Fields not listed
			// here, such as the ID, flags, URL and issender, are not set by this constructor.
			base.dataObject.xfersitename = localInfo.xfersitename;
			base.dataObject.serverid = localInfo.serverid;
			base.dataObject.reccontactname = localInfo.reccontactname;
			base.dataObject.phonenumber = localInfo.phonenumber;
			base.dataObject.address1 = localInfo.address1;
			base.dataObject.city = localInfo.city;
			base.dataObject.state = localInfo.state;
			base.dataObject.zipcode = localInfo.zipcode;
			base.dataObject.country = localInfo.country;
			base.dataObject.dtipaddress = localInfo.dtipaddress;
			base.dataObject.commport = localInfo.commport;
		}

		/// <summary>
		/// XferSiteInfo specific ID property.
		/// </summary>
		public long ID
		{
			get
			{
				return base.dataObject.xfersitenum;
			}
			
			set
			{
				base.dataObject.xfersitenum = value;
			}
		}

		/// <summary>
		/// Gets or sets the TransferSiteName property
		/// </summary>
		public string TransferSiteName
		{
			get
			{
				return base.dataObject.xfersitename;
			}
			
			set
			{
				base.dataObject.xfersitename = value;
			}
		}

		/// <summary>
		/// Gets or sets the ServerId property
		/// </summary>
		public string ServerId
		{
			get
			{
				return base.dataObject.serverid;
			}
			
			set
			{
				base.dataObject.serverid = value;
			}
		}

		/// <summary>
		/// Gets or sets the ContactName property
		/// </summary>
		public string ContactName
		{
			get
			{
				return base.dataObject.reccontactname;
			}
			
			set
			{
				base.dataObject.reccontactname = value;
			}
		}

		/// <summary>
		/// Gets or sets the PhoneNumber property
		/// </summary>
		public string PhoneNumber
		{
			get
			{
				return base.dataObject.phonenumber;
			}

			set
			{
				base.dataObject.phonenumber = value;
			}
		}

		/// <summary>
		/// Gets or sets the Address1 property
		/// </summary>
		public string Address1
		{
			get
			{
				return base.dataObject.address1;
			}

			set
			{
				base.dataObject.address1 = value;
			}
		}

		/// <summary>
		/// Gets or sets the City property
		/// </summary>
		public string City
		{
			get
			{
				return base.dataObject.city;
			}
			set
			{
				base.dataObject.city = value;
			}
		}

		/// <summary>
		/// Gets or sets the State property
		/// </summary>
		public string State
		{
			get
			{
				return base.dataObject.state;
			}
			
			set
			{
				base.dataObject.state = value;
			}
		}

		/// <summary>
		/// Gets or sets the ZipCode property
		/// </summary>
		public string ZipCode
		{
			get
			{
				return base.dataObject.zipcode;
			}
			
			set
			{
				base.dataObject.zipcode = value;
			}
		}

		/// <summary>
		/// Gets or sets the CommPort property
		/// </summary>
		public long CommPort
		{
			get
			{
				return base.dataObject.commport;
			}

			set
			{
				base.dataObject.commport = value;
			}
		}

		/// <summary>
		/// Gets or sets the IpAddress property
		/// </summary>
		public string IpAddress
		{
			get
			{
				return base.dataObject.dtipaddress;
			}

			set
			{
				base.dataObject.dtipaddress = value;
			}
		}

		/// <summary>
		/// Gets or sets the Flags property
		/// </summary>
		public long Flags
		{
			get
			{
				return base.dataObject.flags;
			}

			set
			{
				base.dataObject.flags = value;
			}
		}

		/// <summary>
		/// Gets or sets the Country property
		/// </summary>
		public string Country
		{
			get
			{
				return base.dataObject.country;
			}
			set
			{
				base.dataObject.country = value;
			}
		}

		/// <summary>
		/// Gets or sets the Url property
		/// </summary>
		public string Url
		{
			get
			{
				return base.dataObject.dturl;
			}

			set
			{
				base.dataObject.dturl = value;
			}
		}

		/// <summary>
		/// Gets or sets the IsSender property
		/// </summary>
		public long IsSender
		{
			get
			{
				return base.dataObject.issender;
			}

			set
			{
				base.dataObject.issender = value;
			}
		}

		/// <summary>
		/// Returns the underlying data object
		/// </summary>
		/// <returns>XferSiteInfo Container Data Object</returns>
		public FenteLor.xfersiteinfo GetDataObject()
		{
			// Returns the contained object itself rather than a copy, so changes made through it
			// are seen by this container.
			return base.dataObject;
		}
	}

	/// <summary> 
	/// Container for a collection of XferSiteInfo Objects
	/// </summary>
	public class XferSiteInfoList : Meldanix.Data.Legacy.DataObjectList<XferSiteInfo>
	{
		/// <summary>
		/// Construct XferSiteInfoList
		/// </summary>
		public XferSiteInfoList()
		{
		}
	}
}
