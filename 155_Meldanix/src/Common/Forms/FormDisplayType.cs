namespace Meldanix.Common.Forms {
    /// <summary>
    /// Undefined is the zero value, so it is what an unset field of this type holds.
    /// </summary>
    public enum FormDisplayType {
        Undefined,
        ElectronicForm,
        Html,
        Mht,
        Unrecognized,
        // The disconnected core's name for an e-form page shown in the browser: an electronic form.
        Browser = ElectronicForm,
    }
}
