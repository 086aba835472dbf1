namespace Meldanix.Expressions
{
    /// <summary>
    /// What a new language definition starts with.
    /// </summary>
    public class CreateLanguageDefinitionOptions : IDeepCloneable<CreateLanguageDefinitionOptions>
    {
        /// <summary>
        /// Every standard function and the NewLine constant.
        /// </summary>
        public static CreateLanguageDefinitionOptions Default => new CreateLanguageDefinitionOptions();

        public bool IncludeNewLineConstant { get; set; } = true;

        public StandardFunctionCategories IncludeFunctionCategories { get; set; } = StandardFunctionCategories.All;

        public CreateLanguageDefinitionOptions DeepClone()
        {
            return new CreateLanguageDefinitionOptions
                   {
                       IncludeNewLineConstant = IncludeNewLineConstant,
                       IncludeFunctionCategories = IncludeFunctionCategories
                   };
        }
    }
}
