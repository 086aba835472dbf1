using System;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// DataContract used to pass simple display object information to the client
	/// </summary>
	public class DisplayObject : DataContractBase
    {
		/// <summary>
		/// Gets or sets the object id.
		/// </summary>
		/// <value>
		/// The object id.
		/// </value>
		public String ObjectId { get; set; }

		/// <summary>
		/// Gets or sets whether direct create is allowed.
		/// </summary>
		/// <value>
		/// The direct create.
		/// </value>
		public bool AllowDirectCreate { get; set; }

		/// <summary>
		/// Gets or sets the string representation of available access rights.
		/// </summary>
		/// <value>
		/// The rights.
		/// </value>
		public string Rights { get; set; }
		
		/// <summary>
		/// Gets or sets the created by user.
		/// </summary>
		/// <value>
		/// The created by user.
		/// </value>
		public string CreatedBy { get; set; }

		/// <summary>
		/// Gets or sets the created date.
		/// </summary>
		/// <value>
		/// The created date.
		/// </value>
		public string CreatedDate { get; set; }

		/// <summary>
		/// Gets or sets the name of the object.
		/// </summary>
		/// <value>
		/// The name of the object.
		/// </value>
		public string ObjectName { get; set; }


		/// <summary>
		/// Gets or sets the display class name.
		/// </summary>
		/// <value>
		/// The display class name.
		/// </value>
		public string ClassDisplayName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the object is favorite.
		/// </summary>
		/// <value>
		/// The object favorite.
		/// </value>
		public bool IsFavorite { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether copy is restricted.
		/// </summary>
		/// <value>
		/// The copy restrictions.
		/// </value>
		public bool IsCopyRestricted { get; set; }

		/// <summary>
		/// Gets or sets the coordinates of the popup window of the object.
		/// </summary>
		/// <value>
		/// The display coordinates.
		/// </value>
		public DisplayCoordinates DisplayCoordinates { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether related folders exist.
		/// </summary>
		/// <value>
		/// The related folders.
		/// </value>
		public bool RelatedFoldersExist { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether user has access to view history for the object or not.
		/// </summary>
		/// <value>
		/// The object instance history.
		/// </value>
		public bool CanViewHistory { get; set; }

		/// <summary>
		/// Gets or sets the application identifier.
		/// </summary>
		/// <value>
		/// The application identifier.
		/// </value>
		public String ApplicationID { get; set; }

		/// <summary>
		/// Gets or sets the class identifier.
		/// </summary>
		/// <value>
		/// The class identifier.
		/// </value>
		public String ClassId { get; set; }

		/// <summary>
		/// Gets or sets the screen identifier.
		/// </summary>
		/// <value>
		/// The screen identifier.
		/// </value>
		public String ScreenID { get; set; }

		/// <summary>
		/// Gets or sets forms assigned to the class.
		/// </summary>
		/// <value>
		/// The forms.
		/// </value>
		public String Forms { get; set; }

		/// <summary>
		/// Gets or sets the object status.
		/// </summary>
		/// <value>
		/// The object status.
		/// </value>
		public String ObjectStatus { get; set; }

		/// <summary>
		/// Gets or sets the serialized value representing ObjectUIFlags from the Screen.
		/// </summary>
		/// <value>
		/// The object UI flags.
		/// </value>
		public String ScreenUIFlags { get; set; }

		/// <summary>
		/// Gets or sets whether a user specifically has an email subscription for the object.
		/// </summary>
		/// <value>
		/// User specific email subscription indicator.
		/// </value>
		public bool UserDefinedNotificationCheck { get; set; }
	}
}
