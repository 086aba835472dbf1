using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Commands.Workflow;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using System;
using System.ComponentModel;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// The base for both lifecycle shapes and lifecycle states 
    /// </summary>
    public class LifeCycleShapeBase : INotifyPropertyChanged
    {
        private WFLifeCycle _lifeCycle;
        private GfxStyle _graphicalStyle;
        private lifecycleshape _dataObject;
        private wfgfxstyle _styleDataObject;
        private ItemID _id;
        /// <summary>
        /// This lock guards only the lazy creation of the graphical style.
        /// </summary>
        public object _lock = new object();

        public LifeCycleShapeBase(WFLifeCycle lifeCycle, lifecycleshape dataObject, wfgfxstyle styleDataObject)
        {
            _lifeCycle = lifeCycle;
            _dataObject = dataObject;
            _styleDataObject = styleDataObject;

            // The ID is fixed when the shape is built. A shape that has not been saved yet gets a
            // real ID later through SetDatabaseID.
            _id = new ItemID(RepositoryItemType.OnBaseLifecycleShape, _dataObject.lcshapenum);
        }


        /// <summary>
        /// The _dataObject
        /// </summary>
        internal lifecycleshape DataObject { get { return _dataObject; } }

        /// <summary>
        /// The ItemID with OnBaseLifeCycleShape type
        /// </summary>
        public ItemID ID { get { return _id; } }

        /// <summary>
        /// What Type this shape represents.  (i.e Document or Folder or State or Hyperlink)
        /// </summary>
        public LifeCycleShapeType ShapeType { get { return (LifeCycleShapeType)_dataObject.shapetype; } }

        /// <summary>
        /// The X-coordinate of the shape's upper-left corner
        /// </summary>
        public double X
        {
            get { return _dataObject.xpos / 100d; }
            set
            {
                // Position and size are stored in hundredths and truncated, so 12.345 is stored as
                // 1234. A change smaller than 0.01 is not saved.
                SetDataObjectProperty(_dataObject.xpos, (long)(value * 100),
                    v => { _dataObject.xpos = v; });
            }
        }

        /// <summary>
        /// The Y-coordinate of the shape's upper-left corner
        /// </summary>
        public double Y
        {
            get { return _dataObject.ypos / 100d; }
            set
            {
                SetDataObjectProperty(_dataObject.ypos, (long)(value * 100),
                    v => { _dataObject.ypos = v; });
            }
        }

        /// <summary>
        /// The width of the shape
        /// </summary>
        public double Width
        {
            get { return _dataObject.width / 100d; }
            set
            {
                SetDataObjectProperty(_dataObject.width, (long)(value * 100),
                    v => { _dataObject.width = v; });
            }
        }

        /// <summary>
        /// The height of the shape
        /// </summary>
        public double Height
        {
            get { return _dataObject.height / 100d; }
            set
            {
                SetDataObjectProperty(_dataObject.height, (long)(value * 100),
                    v => { _dataObject.height = v; });
            }
        }

        /// <summary>
        /// The shown caption of the shape
        /// </summary>
        public string Caption
        {
            get { return _dataObject.caption; }
            set
            {
                // The caption is compared with the current culture. A change the culture treats as
                // equal is neither stored nor saved.
                SetDataObjectProperty(_dataObject.caption, value, StringComparison.CurrentCulture, 
                    v => { _dataObject.caption = v; });
            }
        }

        /// <summary>
        /// The graphical z-index.  Larger numbers are further to the front
        /// </summary>
        public long ZIndex
        {
            get { return _dataObject.zindex; }
            set
            {
                SetDataObjectProperty(_dataObject.zindex, value,
                    v => { _dataObject.zindex = v; } );
            }
        }

        /// <summary>
        /// THe graphical style object
        /// </summary>
        public GfxStyle GraphicalStyle
        {
            get
            {
                // Double-checked creation makes sure only one GfxStyle, and so only one
                // StyleChanged subscription, exists per shape, even when first accessed from
                // several threads.
                if (_graphicalStyle == null)
                {
                    lock (_lock)
                    {
                        if (_graphicalStyle == null)
                            CreateGraphicalStyle();
                    }
                }
                return _graphicalStyle;
            }
        }




        #region Notifications

        /// <summary>
        /// Updates the database for LifecycleShapeModification
        /// </summary>
        protected void OnShapeModified()
        {
            // The command is built before the task starts, so it captures this shape at the moment
            // of the change.
            UpdateLifeCycleShapeCommand command = new UpdateLifeCycleShapeCommand(_lifeCycle, this);
            //We need to allow the save to occur in the background for speed.
            Common.Core.OnBaseStudio.AsyncUtils.RunAndDontWait(async () =>
            {
              await _lifeCycle.Repository.ExecuteCommandAsync(command);
              // The lifecycle is only flagged as modified after its command has run.
              await _lifeCycle.OnModifiedAsync(RepositoryItem.ChangeType.Unknown, null);
            });
        }

        /// <summary>
        /// Helper function to set object properties and save the changes
        /// </summary>
        protected bool SetDataObjectProperty(long currentValue, long newValue, Action<long> fnSetValue)
        {
            if (currentValue != newValue)
            {
                fnSetValue(newValue);
                OnShapeModified();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Helper function to set string object properties and save the changes
        /// </summary>
        protected bool SetDataObjectProperty(string currentValue, string newValue, StringComparison comparisonType, Action<string> fnSetValue)
        {
            if (!String.Equals(currentValue, newValue, comparisonType))
            {
                fnSetValue(newValue);
                OnShapeModified();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the database ID fro this item
        /// </summary>
        internal void SetDatabaseID(long databaseID)
        {
            // The record and the ItemID are both updated so they agree on the database ID.
            _dataObject.lcshapenum = databaseID;
            _id.SetDatabaseID(databaseID);
        }

        /// <summary>
        /// Sets the database ID fro this item's style
        /// </summary>
        internal void SetStyleDatabaseID(long databaseID)
        {
            // If the style was never created, nothing happens here. A style created later reads
            // its ID from the shared style record.
            if (_graphicalStyle != null)
                _graphicalStyle.ID = databaseID;
        }


        private void CreateGraphicalStyle()
        {
            // With no stored style, a blank record is created so the shape always has a style
            // object. It is saved only after its first change.
            if (_styleDataObject == null)
                _styleDataObject = new wfgfxstyle();
            // The style wraps the same record this shape holds, so style edits update the record
            // the save command sees.
            _graphicalStyle = new GfxStyle(_styleDataObject);
            _graphicalStyle.StyleChanged += (s, a) =>
            {
                AddOrUpdateGraphicalStyleCommand command = new AddOrUpdateGraphicalStyleCommand(_lifeCycle, _graphicalStyle, this);
                //We need to allow the save to occur in the background for speed.
                Common.Core.OnBaseStudio.AsyncUtils.RunAndDontWait(async () =>
                {
                    await _lifeCycle.Repository.ExecuteCommandAsync(command);
                    await _lifeCycle.OnModifiedAsync(RepositoryItem.ChangeType.Unknown, null);
                });
            };
        }

        #endregion




        #region INotifyPropertyChanged

        /// <summary>
        /// Event for when a property changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
