/*
 * Groups prompt settings with a validation block. GetPrompts extracts the PromptSetting children
 * once and caches them. ToElementList turns each prompt into a "prompts" item with an empty
 * PromptValue. Execute clears the _errorMessage variable and runs the validation components.
 */
using Meldanix.Entity;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class PromptsBlock : TemplateBlock
    {
        private TemplateBlockList _validationBlock = null; //This is the RecordCheck block set, if it exists
        private TemplateBlockList _settings = null;

        #region Standard Variable Names
        private const string errorMessageVariableName = "_errorMessage";
        #endregion

        /// <summary>
        /// The constructor registers _errorMessage so that the GetVariable lookup in Execute can
        /// find it.
        /// </summary>
        internal PromptsBlock(TemplateBlock parent, string blockParameters, MacroType macroType = MacroType.Prompts)
            : base(parent, macroType, blockParameters)
        {
            //Add the variables defined from this block
            AddVariable(new Variable(errorMessageVariableName));
        }
        internal TemplateBlockList GetPrompts()
        {
            if(_settings == null)
            {
                // Extraction runs once, and later calls return the same list.
                _settings = ExtractComponentsOfType(MacroType.PromptSetting);
            }
            return _settings;
        }
        internal ReportableItemList ToElementList()
        {
            TemplateBlockList promptsList = GetPrompts();
            ReportableItemList viewableList = new ReportableItemList("prompts");
            foreach (TemplateBlock prompt in promptsList)
            {
                ReportableItem map = new ReportableItem("prompts");
                // Each prompt needs at least three value parts; with fewer, indexing throws
                // IndexOutOfRangeException.
                string[] valueParts = prompt.ValueParts;
                map["DataType"] = valueParts[0];
                map["PropertyName"] = valueParts[1];
                map["PromptText"] = valueParts[2];
                map["PromptValue"] = "";
                viewableList.Add(map);
            }

            return viewableList;
        }
        /// <summary>
        /// On every call, extracts the validation components, sets _errorMessage to an empty string
        /// and then executes only those validation blocks.
        /// </summary>
        protected internal override void Execute(object sourceObject)
        {
            //Find the pieces we use
            _validationBlock = ExtractComponentsOfType(MacroType.PromptValidation);

            //Set variables to default
            GetVariable(sourceObject, errorMessageVariableName, false).Value = "";

            //Execute everything that remains
            _validationBlock.Execute(sourceObject);
        }
    }
}
