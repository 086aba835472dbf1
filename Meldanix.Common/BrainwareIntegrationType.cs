namespace Meldanix.Common
{
	/// <summary>
	/// enum used for the Brainware integration version
	/// </summary>
    public enum BrainwareIntegrationType
	{
		/// <summary>
		/// No Brainware Integration
		/// </summary>
        None,
		/// <summary>
		/// Brainware is setup for classification only
		/// </summary>
        GenericClassification,
		/// <summary>
		/// Brainware is setup for classification and extraction
		/// </summary>
        GenericClassificationAndExtraction,
		/// <summary>
		/// Brainware is setup for Accounts Payable
		/// </summary>
        AP,
		/// <summary>
		/// Brainware is setup for transcripts
		/// </summary>
        Transcript
		
	}
}
