using Meldanix.Entity;
using Meldanix.Types;
using System;

namespace Meldanix.Applications.PlanReview.Services
{
	/// <summary>
	/// EPlanProjectEntityItem implements an object based wrapper for EPlanProjectEntityItem
	/// </summary>
	public class EPlanProjectEntityItem : EntityItem
	{
		/// <summary>
		/// Gets or sets the value of ProjectDate as a System.DateTime
		/// </summary>
		public System.DateTime ProjectDate
		{
			get
			{
				object value = GetValue ("epprojdate");
				if (value is System.DateTime)
				{
					return (System.DateTime)value;
				}
				if (value is string)
				{
					return Convert.ToDateTime ((string)value);
				}
				// A value that is neither a DateTime nor a string yields this fixed fallback date.
				// A string that does not parse throws from Convert.ToDateTime.
				return new System.DateTime (1964, 1, 1);
			}
			set
			{
				SetValue ("epprojdate", value);
			}
		}

		/// <summary>
		/// Gets or sets the value of ProjectID as a System.Int64
		/// </summary>
		public System.Int64 ProjectID
		{
			get
			{
				return (long)GetLongValue ("epprojectnum");
			}
			set
			{
				SetValue ("epprojectnum", value);
			}
		}

		/// <summary>
		/// Gets or sets the value of ExternalID as a System.String
		/// </summary>
		public System.String ExternalID
		{
			get
			{
				return GetStringValue ("epprojextid");
			}
			set
			{
				SetValue ("epprojextid", value);
			}
		}

		/// <summary>
		/// Gets or sets the value of ProjectIdentifier as a System.String
		/// </summary>
		public System.String ProjectIdentifier
		{
			get
			{
				return GetStringValue ("epprojidentifier");
			}
			set
			{
				SetValue ("epprojidentifier", value);
			}
		}

		/// <summary>
		/// Gets or sets the value of ProjectName as a System.String
		/// </summary>
		public System.String ProjectName
		{
			get
			{
				return GetStringValue ("epprojname");
			}
			set
			{
				SetValue ("epprojname", value);
			}
		}


		/// <summary>
		/// Gets or sets the value of ReviewTypeID as a System.Int64
		/// </summary>
		public System.Int64 ReviewTypeID
		{
			get
			{
				return (long)GetLongValue ("epreviewtypenum");
			}
			set
			{
				SetValue ("epreviewtypenum", value);
			}
		}

		/// <summary>
		/// Gets or sets the value of ProjectGroupID as a System.Int64
		/// </summary>
		public System.Int64 ProjectGroupID
		{
			get
			{
				return (long)GetLongValue ("epprojectgroupnum");
			}
			set
			{
				SetValue ("epprojectgroupnum", value);
			}
		}

		/// <summary>
		/// Gets or sets the value of Flags as a System.Int64
		/// </summary>
		public System.Int64 Flags
		{
			get
			{
				return (long)GetLongValue ("flags");
			}
			set
			{
				SetValue ("flags", value);
			}
		}

		/// <summary>
		/// Gets or sets the value of DisplayName as a System.String
		/// </summary>
		public System.String DisplayName
		{
			get
			{
				return GetStringValue ("projectdisplayname");
			}
			set
			{
				SetValue ("projectdisplayname", value);
			}
		}

		/// <summary>
		/// Gets or sets the value of FormID as a System.Int64
		/// </summary>
		public System.Int64 FormID
		{
			get
			{
				return (long)GetLongValue ("formitemnum");
			}
			set
			{
				SetValue ("formitemnum", value);
			}
		}

		/// <summary>
		/// Performs the named action; "GetProjectXML" returns the project's XML.
		/// </summary>
		public override Element PerformAction (string actionName, Element parameters)
		{
			//This one is nice to have during development and testing
			if (actionName == "GetProjectXML")
			{
				// All three loads run before ToString so the XML holds comments, details and
				// review cycles.
				PlanProjectXML ppxml = new PlanProjectXML (Session, ProjectID);
				ppxml.LoadProjectComments ();
				ppxml.LoadProjectDetails ();
				ppxml.LoadReviewCycleInformation ();
				string xml = ppxml.ToString ();
				Element retVal = new Element ("Result");
				retVal.SetProperty ("planXML", ppxml.ToString ());
				return retVal;
			}
			return base.PerformAction (actionName, parameters);
		}
	}

	/// <summary>
	/// Operates similarly to DataObject list, less the database specific functionability.
	/// </summary>
	public class EPlanProjectEntityItemList : System.Collections.Generic.List<EPlanProjectEntityItem>
	{
	}
}
