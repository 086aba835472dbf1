namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class IfBlock : ConditionalBlockBase
    {
        internal IfBlock(TemplateBlock parent, string blockParameters) :
            base(parent, MacroType.If, blockParameters)
        {
        }

        #region Execute and related methods

        protected internal override void Execute(object sourceObject)
        {

            if (conditionIsTrue(sourceObject))
            {
                executeComponents(sourceObject);
                return;
            }

            //Execute Else Block when condition is false
            if (ElseBlock != null)
            {
                ElseBlock.Execute(sourceObject);
            }
        }

        //Else block will be set if present when If block parsed
        internal TemplateBlock ElseBlock { get; set; }

        #endregion
    }
}
