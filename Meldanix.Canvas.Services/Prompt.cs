/*
 * Wraps an element named Prompt so its buttons, image and text entries can be read and written as
 * strings; an entry that is not a string reads back as null.
 */
using Meldanix.Types;

namespace Meldanix.Canvas.Services
{
    public class Prompt : Element
    {
        public Prompt() : base("Prompt") { }

        public string Buttons {
            get { return this["buttons"] as string; }
            set { this["buttons"] = value; }
        }

        public string Image {
            get { return this["image"] as string; }
            set { this["image"] = value; }
        }

        public string Text {
            get { return this["text"] as string; }
            set { this["text"] = value; }
        }
    }
}
