using System;
using System.Xml.Serialization;
using Meldanix.Drawing;
using System.Windows;

namespace Meldanix.Core
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class DynamicDocumentSTMTOverlay
    {

        private string imageSizeField;

        private string imageField;

        private long imageWidthField;

        private bool imageWidthFieldSpecified;

        private long imageHeightField;

        private bool imageHeightFieldSpecified;

        private bool imageColorField;

        private bool imageColorFieldSpecified;

        private long startXField;

        private bool startXFieldSpecified;

        private long startYField;

        private bool startYFieldSpecified;

        private bool sizeAbsoluteField;

        private bool sizeAbsoluteFieldSpecified;

        private bool letterAbsoluteField;

        private bool letterAbsoluteFieldSpecified;

        private long imageLocationField;

        private bool imageLocationFieldSpecified;

        private enum eImageLocation : int
        {
            NODATE = 0,
            INMEMORY = 1,  // Base64 encoded text is in the image element
            INDIB = 2
        };

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ImageSize
        {
            get
            {
                return this.imageSizeField;
            }
            set
            {
                this.imageSizeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Image
        {
            get
            {
                return this.imageField;
            }
            set
            {
                this.imageField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ImageWidth
        {
            get
            {
                return this.imageWidthField;
            }
            set
            {
                this.imageWidthField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ImageWidthSpecified
        {
            get
            {
                return this.imageWidthFieldSpecified;
            }
            set
            {
                this.imageWidthFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ImageHeight
        {
            get
            {
                return this.imageHeightField;
            }
            set
            {
                this.imageHeightField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ImageHeightSpecified
        {
            get
            {
                return this.imageHeightFieldSpecified;
            }
            set
            {
                this.imageHeightFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ImageColor
        {
            get
            {
                return this.imageColorField;
            }
            set
            {
                this.imageColorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ImageColorSpecified
        {
            get
            {
                return this.imageColorFieldSpecified;
            }
            set
            {
                this.imageColorFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartXSpecified
        {
            get
            {
                return this.startXFieldSpecified;
            }
            set
            {
                this.startXFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long StartY
        {
            get
            {
                return this.startYField;
            }
            set
            {
                this.startYField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartYSpecified
        {
            get
            {
                return this.startYFieldSpecified;
            }
            set
            {
                this.startYFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool SizeAbsolute
        {
            get
            {
                return this.sizeAbsoluteField;
            }
            set
            {
                this.sizeAbsoluteField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SizeAbsoluteSpecified
        {
            get
            {
                return this.sizeAbsoluteFieldSpecified;
            }
            set
            {
                this.sizeAbsoluteFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool LetterAbsolute
        {
            get
            {
                return this.letterAbsoluteField;
            }
            set
            {
                this.letterAbsoluteField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LetterAbsoluteSpecified
        {
            get
            {
                return this.letterAbsoluteFieldSpecified;
            }
            set
            {
                this.letterAbsoluteFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ImageLocation
        {
            get
            {
                return this.imageLocationField;
            }
            set
            {
                this.imageLocationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ImageLocationSpecified
        {
            get
            {
                return this.imageLocationFieldSpecified;
            }
            set
            {
                this.imageLocationFieldSpecified = value;
            }
        }

        Meldanix.Drawing.IImage OverlayImage;
        public void DitherImage()
        {
            if (this.ImageLocation == (long)eImageLocation.INMEMORY)
                MemoryToDIB();
            if (this.ImageLocation == (long)eImageLocation.INDIB && this.ImageColor == true && this.OverlayImage != null)
            {
                this.OverlayImage.DitherHalftoneMono();
                this.ImageColor = false;
            }
        }

        bool MemoryToDIB()
        {
            bool rc = false;
            if (this.ImageLocation == (long)eImageLocation.INDIB)
                rc = true;
            else if (this.ImageLocation == (long)eImageLocation.INMEMORY)
            {
                if (this.OverlayImage != null)
                    this.OverlayImage.Dispose();

                if (Image.HasItems() && this.ImageSize.IsNotNullOrEmpty())
                {
                    byte[] img = Convert.FromBase64String(Image);
                    this.OverlayImage = Meldanix.Drawing.Image.FromMemory(img, 0);

                    if (this.OverlayImage != null)
                    {
                        rc = true;
                        this.ImageLocation = (long)eImageLocation.INDIB;
                    }
                    if (rc)
                        Image = null;
                }
            }
            return rc;
        }

        public void RenderOverlay(IntPtr DC)
        {
            if (this.ImageLocation == (long)eImageLocation.INMEMORY)
                MemoryToDIB();

            if (this.ImageLocation == (long)eImageLocation.INDIB && this.OverlayImage != null)
            {
                POINT userImgSize = new POINT((int)this.ImageWidth, (int)this.ImageHeight);
                POINT[] pp = { userImgSize };
                GDI32.DPtoLP(DC, pp, 1);
                userImgSize = pp[0];

                long newStartX = -25;
                long newStartY = 25;

                if (this.StartX != 0)
                    newStartX = this.StartX;
                if (this.StartY != 0)
                    newStartY = this.StartY;

                this.OverlayImage.RenderToDevice(DC, newStartX, newStartY, userImgSize.X, userImgSize.Y);
            }
        }
    }
}
