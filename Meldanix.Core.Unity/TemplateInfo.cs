using FenteLor;
using System;


namespace Meldanix.Core.Unity
{
	/// <summary>
	/// Represents a record in the unitytemplateinfo table.
	/// </summary>
	internal class TemplateInfo
	{
		/// <summary>
		/// The data object for the unitytemplateinfo table for this Data Object.
		/// </summary>
		internal unitytemplateinfo DataObject;
		string _code = string.Empty;

		/// <summary>
		/// Initialises an instance of the <see cref="TemplateInfo"/> class.
		/// </summary>
		public TemplateInfo() : base()
		{
			this.DataObject = new unitytemplateinfo();
		}

		/// <summary>
		/// Initialises an instance of the <see cref="TemplateInfo"/> class.
		/// </summary>
		/// <param name="info">The information object used to populate this instance; may not be null.</param>
		public TemplateInfo(unitytemplateinfo info) : base()
		{
			this.DataObject = info ?? throw new ArgumentNullException(nameof(info));
		}

		/// <summary>
		/// The unique identifier for the template.
		/// </summary>
		public long ID
		{
			get { return this.DataObject.unitytemplatenum; }
			set { this.DataObject.unitytemplatenum = value; }
		}

		/// <summary>
		/// The name of the template.
		/// </summary>
		public string Name
		{
			get { return this.DataObject.unitytemplatename; }
			set { this.DataObject.unitytemplatename = value; }
		}

		/// <summary>
		/// Gets the date/time of last modification.
		/// </summary>
		public DateTime LastMod
		{
			get { return this.DataObject.lastmodified; }
			set { this.DataObject.lastmodified = value; }
		}

		/// <summary>
		/// The code wrapped within this object.
		/// </summary>
		public string Code 
		{ 
			get 
			{  
				return this._code;  
			} 
			set 
			{ 
				this._code = value; 
				this.LastMod = DateTime.Now; 
			} 
		}
	}
}
