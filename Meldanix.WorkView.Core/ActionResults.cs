/*
 * Carries what an action hands back to the UI: the display data to show, a UI effect string and a
 * security error code. Any constructor without an error code argument sets it to
 * SecurityErrorCode.None. All three values can be replaced afterwards through their setters.
 */
using Meldanix.Types;

namespace Meldanix.WorkView.Core
{
    public class ActionResults : IActionResults
    {
        /// <summary>
        /// Starts with a new empty DisplayData, so DisplayData is not null here unless a setter
        /// later assigns null.
        /// </summary>
        public ActionResults( string uiEffect )
        {
			this._displayData = new DisplayData();
			this._uiEffect = uiEffect;
			this._errorCode = SecurityErrorCode.None;
        }

		public ActionResults( IDisplayData displayData, string uiEffect )
        {
            this._displayData = displayData;
            this._uiEffect = uiEffect;
            this._errorCode = SecurityErrorCode.None;
        }

		/// <summary>
		/// The only constructor that stores a caller-chosen SecurityErrorCode instead of None.
		/// </summary>
		public ActionResults( IDisplayData displayData, string uiEffect, SecurityErrorCode errorCode )
		{
			this._displayData = displayData;
			this._uiEffect = uiEffect;
			this._errorCode = errorCode;
		}

		public IDisplayData DisplayData
		{
			get { return this._displayData; }
            set { this._displayData = value; }
		}

        public string UIEffect
        {
            get { return this._uiEffect; }
            set { this._uiEffect = value; }
        }

		public SecurityErrorCode SecurityErrorCode
		{
			get { return this._errorCode; }
			set { this._errorCode = value; }
		}

        #region private variables
        private IDisplayData _displayData;
		private string _uiEffect;
		private SecurityErrorCode _errorCode;
		#endregion
	}
}
