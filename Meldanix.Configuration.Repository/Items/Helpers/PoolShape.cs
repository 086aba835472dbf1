/*
 * Lifecycle diagram shape that adds an angle, stored in the shape's data object, on top of the
 * shared shape behaviour.
 */
using FenteLor;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public class PoolShape : LifeCycleShapeBase
    {
        public PoolShape(WFLifeCycle lifeCycle, lifecycleshape dataObject, wfgfxstyle styleDataObject) : base(lifeCycle, dataObject, styleDataObject)
        {
        }

        public long Angle
        {
            get { return DataObject.lcshapeangle; }
            set
            {
                // Angle is raised only when SetDataObjectProperty returns true, so an unchanged
                // assignment stays silent.
                if (SetDataObjectProperty(DataObject.lcshapeangle, value, p => DataObject.lcshapeangle = p))
                {
                    OnPropertyChanged("Angle");
                }
            }
        }
    }
}
