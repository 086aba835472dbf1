/*
 * Turns a list of display column elements into DisplayColumns by pairing each element, by
 * position, with the configuration at the same index in DisplayColumnConfigurations. For example,
 * element 0 uses configuration 0 and element 1 uses configuration 1. That property must be set
 * before DeserializeList runs and must hold an entry for every element. Keyword columns are read
 * through a KeywordDeserializer, while other columns read a blank flag, a raw value and an LzdStr
 * string.
 */
using System;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    internal class DisplayColumnDeserializer : IElementListDeserializer<DisplayColumn, DisplayColumnList>
    {
        private readonly Application _application;
        private readonly KeywordDeserializer KeywordDeserializer;

        internal DisplayColumnConfigurationList DisplayColumnConfigurations { get; set; }

        public DisplayColumnDeserializer(Application app)
        {
            _application = app;
            KeywordDeserializer = new KeywordDeserializer(app);
        }

        public DisplayColumnList CreateItemList()
        {
            return new DisplayColumnList();
        }

        public DisplayColumnList DeserializeList(Meldanix.Types.ElementList elementList)
        {
            var ret = new DisplayColumnList();

            int i = 0;
            foreach (Meldanix.Types.Element e in elementList)
            {
                // The index i advances once per element, keeping each element paired with its
                // configuration by position.
                ret.Add(Deserialize(e, DisplayColumnConfigurations[i]));
                i++;
            }

            return ret;
        }

        private DisplayColumn Deserialize(Meldanix.Types.Element element, DisplayColumnConfiguration dcc)
        {
            DisplayColumn dc;
            if (dcc.Type == DisplayColumnType.Keyword)
            {
                var keyword = KeywordDeserializer.Deserialize(element);
                dc = new DisplayColumn(dcc, keyword);
            }
            else
            {
                bool isBlank = element.GetBool("IsBlank");
                object val = null;
                string lzdStr = string.Empty;

                // Blank columns skip reading Value and LzdStr, so the column gets a null value and
                // an empty string.
                if (!isBlank)
                {
                    val = element.GetProperty("Value");
                    lzdStr = element.GetString("LzdStr");
                    if (dcc.DataType == KeywordDataType.Date
                        || dcc.DataType == KeywordDataType.DateTime)
                    {
                        // For Date and DateTime columns, the value arrives as an epoch number and
                        // is converted to a DateTime here.
                        val = Public.Utility.EpochToDateTime(Convert.ToInt64(val));
                    }
                }

                dc = new DisplayColumn(dcc, isBlank, val, lzdStr);
            }

            return dc;
        }
    }
}
