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
        // A form shown in the document viewer (the briefcase's XFDF pages, sent as HTML).
        Viewer = 5,
        // The disconnected core's name for an e-form page shown in the browser: an electronic form.
        Browser = ElectronicForm,
    }
}
