using Meldanix.Data;
using Meldanix.Data.Legacy;
using StaticQuery = Meldanix.Data.StaticQuery;
using FenteLor;


namespace Meldanix.Core.Applications.DocumentTransfer.Data
{
	/// <summary>
	/// Summary description for DocumentTransferDataAccess.
	/// Container for Document Transfer Data Access.
	/// </summary>
	internal class DocumentTransferDataAccess : DataAccessBase
	{
		/// <summary>
		/// The static queries are built once and shared by all instances. Their parameters are
		/// bound by position when the query is executed, in the order the Value placeholders
		/// appear.
		/// </summary>
		private static StaticQuery.IQuery _getNotificationListForScopesQuery =
					StaticQuery.Select.From<notificationlist>().
				   Where.Column(notificationlist.Columns.PROCESSSCOPE).Equals.Value.
				   And.Column(notificationlist.Columns.SCOPE).Equals.Value.
				   EndQuery;

		private static StaticQuery.IQuery _getNotificationForNotificationListQuery =
					StaticQuery.Select.From<notification>().
				   Where.Column(notification.Columns.NOTILISTNUM).Equals.Value.
				   EndQuery;

		private static StaticQuery.IQuery _getXferSiteInfoForSiteNumQuery =
					StaticQuery.Select.From<xfersiteinfo>().
				   Where.Column(xfersiteinfo.Columns.XFERSITENUM).Equals.Value.
				   EndQuery;

		/// <summary>
		/// This query has the same shape as _getXferSiteInfoForSiteNumQuery but is used only for
		/// name lookups.
		/// </summary>
		private static StaticQuery.IQuery _getSiteName =
					StaticQuery.Select.From<xfersiteinfo>().
				   Where.Column(xfersiteinfo.Columns.XFERSITENUM).Equals.Value.
				   EndQuery;

		private static StaticQuery.IQuery _getBatchName =
					StaticQuery.Select.From<parsedqueue>().
				   Where.Column(parsedqueue.Columns.BATCHNUM).Equals.Value.
				   EndQuery;

		private static StaticQuery.IQuery _getSendPackageTypeName =
					StaticQuery.Select.From<xferpackageinfo>().
				   Where.Column(xferpackageinfo.Columns.XFERPACKAGENUM).Equals.Value.
				   EndQuery;

		private static StaticQuery.IQuery _getUserName =
					StaticQuery.Select.From<useraccount>().
				   Where.Column(useraccount.Columns.USERNUM).Equals.Value.
				   EndQuery;

		private static StaticQuery.IQuery _getReceivePackageTypeName =
					StaticQuery.Select.From<xferpackageconfig>().
				   Where.Column(xferpackageconfig.Columns.XFERPACKAGENUM).Equals.Value.
				   EndQuery;

		/// <summary>
		/// Constructs a TransferDataAccess object
		/// </summary>
		/// <param name="dataSourceName">Datasource Name</param>
		public DocumentTransferDataAccess(string dataSourceName) : base (dataSourceName)
		{
		
		}

		/// <summary>
		/// Retrieves a list of notifications for the document transfer classes.
		/// </summary>
		public DataObjectList<notificationlist> GetNotificationlistList(long processScope, long scope)
		{
			// processScope and scope are bound in that order to PROCESSSCOPE and SCOPE.
			return _getNotificationListForScopesQuery.
					ExecuteList<notificationlist>(NewDataOperation(), processScope, scope);
		}

		/// <summary>
		/// Retrieves a list of notification for the document transfer classes.
		/// </summary>
		public DataObjectList<notification> GetNotificationList(long notilistnum)
		{
			return _getNotificationForNotificationListQuery.
					ExecuteList<notification>(NewDataOperation(), notilistnum);
		}

		/// <summary>
		/// Retrieves an instance of xfersiteinfo
		/// </summary>
		/// <param name="siteinfonum">Site information number to retrieve.</param>
		/// <returns>xfersiteinfo object</returns>
		public xfersiteinfo GetSiteInfo(long siteinfonum)
		{
			// Unlike GetSiteName, this returns whatever Execute gives back without a fallback
			// value, so callers such as ConstructAutoNameString read from the result directly.
			return _getXferSiteInfoForSiteNumQuery.
				Execute<xfersiteinfo>(NewDataOperation(), siteinfonum);
		}

		/// <summary>
		/// Given a sitenum, retrieves the site name associated with it
		/// </summary>
		/// <param name="siteinfonum">Site information number to retrieve.</param>
		public string GetSiteName(long siteinfonum)
		{
			xfersiteinfo siteInfo = _getSiteName.
				Execute<xfersiteinfo>(NewDataOperation(), siteinfonum);

			string retVal = "";

			// A missing site row and an empty name both produce an empty string, so notification
			// tokens never receive a null.
			if (siteInfo != null && siteInfo.xfersitename.Length > 0)
				retVal = siteInfo.xfersitename;

			return retVal;
		}

		/// <summary>
		/// Given a batchnum, retrieves the batch name associated with it
		/// </summary>
		/// <param name="batchnum">Batch number to retrieve.</param>
		public string GetBatchName(long batchnum)
		{
			parsedqueue batch = _getBatchName.
				Execute<parsedqueue>(NewDataOperation(), batchnum);

			string retVal = "";

			// The batch "name" is the parsedqueue file name for that batch number.
			if (batch != null && batch.parsefilename.Length > 0)
				retVal = batch.parsefilename;

			return retVal;
		}

		/// <summary>
		/// Given a package number, retrieves the package type name associated with it
		/// </summary>
		/// <param name="packagenum">Transfer package (config) number to retrieve packagename from.</param>
		public string GetSendPackageTypeName(long packagenum)
		{
			xferpackageinfo package = _getSendPackageTypeName.
				Execute<xferpackageinfo>(NewDataOperation(), packagenum);

			string retVal = "";

			// The send package type name comes from xferpackageinfo, keyed by the send queue's
			// package number.
			if (package != null && package.packagename.Length > 0)
				retVal = package.packagename;

			return retVal;
		}

		/// <summary>
		/// Given a package number, retrieves the package type name associated with it
		/// </summary>
		/// <param name="packagenum">Transfer package (config) number to retrieve packagename from.</param>
		public string GetReceivePackageTypeName(long packagenum)
		{
			xferpackageconfig package = _getReceivePackageTypeName.
				Execute<xferpackageconfig>(NewDataOperation(), packagenum);

			string retVal = "";

			// The receive package type name comes from xferpackageconfig, the same table whose
			// packagename the auto-name pattern uses for %P.
			if (package != null && package.packagename.Length > 0)
				retVal = package.packagename;

			return retVal;
		}

		/// <summary>
		/// Given a user number, retrieves the user name associated with it
		/// </summary>
		/// <param name="usernum">User number to retrieve username from.</param>
		public string GetUserAccountName(long usernum)
		{
			useraccount user = _getUserName.
				Execute<FenteLor.useraccount>(NewDataOperation(), usernum);

			string retVal = "";

			// A missing user row and an empty user name both produce an empty string.
			if (user != null && user.username.Length > 0)
				retVal = user.username;

			return retVal;
		}
	}
}
