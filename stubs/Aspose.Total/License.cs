// Stand-in for the Aspose product licences: no licence can be applied here, so every SetLicense refuses.
using System;
using System.IO;

namespace Aspose
{
    /// <summary>
    /// The refusal each product's License gives: no Aspose product is installed to licence.
    /// </summary>
    public abstract class LicenseBase
    {
        public void SetLicense(Stream stream)
        {
            throw new InvalidOperationException("No Aspose product is installed here; the licence cannot be applied.");
        }
    }
}

namespace Aspose.Words
{
    public class License : Aspose.LicenseBase { }
}

namespace Aspose.Pdf
{
    public class License : Aspose.LicenseBase { }
}

namespace Aspose.Cells
{
    public class License : Aspose.LicenseBase { }
}

namespace Aspose.Slides
{
    public class License : Aspose.LicenseBase { }
}

namespace Aspose.Email
{
    public class License : Aspose.LicenseBase { }
}
