/*
 * Holds one UI action: its type, an object id, a class id and a parameter string. The
 * parameterless constructor sets the type to None, both ids to 0 and the parameters to an empty
 * string. Every value can be changed afterwards through its setter.
 */
namespace Meldanix.WorkView.Core
{
    public class UIAction : IUIAction
    {
        
        public UIAction()
        {
            this._actionType = UIActionType.None;
            this._itemId = 0;
            this._sourceId = 0;
            this._uiParameters = string.Empty;
        }

        /// <summary>
        /// uiParameters defaults to an empty string, which matches the parameterless constructor; a
        /// null passed explicitly is stored as it is.
        /// </summary>
        public UIAction( UIActionType actionType, long objectId, long classId, string uiParameters = "" )
        {
            this._actionType = actionType;
            this._itemId = objectId;
            this._sourceId = classId;
            this._uiParameters = uiParameters;
        }

        #region IUIAction Members

        public UIActionType ActionType
        {
            get { return this._actionType; }
            set { this._actionType = value; }
        }

        public long ObjectId
        {
            get { return this._itemId; }
            set { this._itemId = value; }
        }

        public long ClassId
        {
            get { return this._sourceId; }
            set { this._sourceId = value; }
        }

        public string Parameters
        {
            get { return this._uiParameters; }
            set { this._uiParameters = value; }
        }

        #endregion

        #region private variables
        private UIActionType _actionType;
        /// <summary>
        /// Backs ObjectId; _sourceId below backs ClassId, despite the different field names.
        /// </summary>
        private long _itemId;
        private long _sourceId;
        private string _uiParameters;
		#endregion
	}
}
