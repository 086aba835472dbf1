namespace Meldanix.Core.Forms.Data
{
	using Meldanix.Common;
	using Meldanix.Common.Core.UnityForms;
	using Meldanix.Common.Core.UnityForms.Attachments;
	using Meldanix.Common.Forms;
	using Meldanix.Core.UnityForms.Data;
	using Meldanix.Data;
	using Meldanix.Data.Legacy;
	using Meldanix.Data.StaticQuery;
	using Meldanix.Diagnostics;
	using Meldanix.Localization;
	using Meldanix.Logging;
	using FenteLor;

	/// <summary>
	/// UnityFormDataAccess class is used for reading and writing to the forms
	/// system tables.
	/// </summary>
	public partial class UnityFormDataAccess : DataAccessBase, IUnityFormDataAccess
	{
	}
}
