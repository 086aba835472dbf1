/*
 * Holds one found barcode's type name, value, position and size as XML-serializable properties.
 * PegasusBarcodeProcessor.Process fills the position and size from the reader result's Area.
 */
using System;
using System.Xml.Serialization;

namespace Meldanix.Core.BarcodeRecognition
{
    [Serializable]
    public class BarcodeData
    {
        [XmlElement]
        public string BarcodeTypeName { get; set ;}

        [XmlElement]
        public string BarcodeValue { get; set; }

        [XmlElement]
        public int XPosition { get; set; }

        [XmlElement]
        public int YPosition { get; set; }

        [XmlElement]
        public int Height { get; set; }

        [XmlElement]
        public int Width { get; set; }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances while reading
        /// XML.
        /// </summary>
        public BarcodeData()
        {
        }

        /// <summary>
        /// Parameter order is type, value, x, y, height, width, with height before width.
        /// </summary>
        public BarcodeData(string type,string value, int xpos, int ypos, int height, int width)
        {
            this.BarcodeTypeName= type;
            this.BarcodeValue = value;
            this.XPosition = xpos;
            this.YPosition = ypos;
            this.Height = height;
            this.Width = width;
        }
    }
}
