/*
 * Runs child components on the object related to the IObject source through the relationship named
 * in the block detail, and does nothing when no related object is returned.
 */
namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class RelatedObjectBlock : TemplateBlock
    {
        internal RelatedObjectBlock(TemplateBlock parent, string blockParameters)
            : base(parent, MacroType.RelatedObject, blockParameters)
        {
        }

        protected internal override void Execute(object sourceObject)
        {
            //Get the related object
            IObject objToExec = (sourceObject as IObject).GetRelatedObject(_blockDetail);

            if (objToExec != null)
            {
                executeComponents(objToExec);
            }
        }
    }
}
