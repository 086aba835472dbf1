using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    /// <summary>
    /// Structure
    /// </summary>
    [Serializable]
    [BAPIInformation(ABAPName = "BAPIADDRESS")]
    public class BAPIADDRESS : ISAPType
    {
        /// <summary>
        /// Every field is kept as a string, including dates and codes, so no length, digit or
        /// date-format check happens here. The limits in the property summaries are not enforced by
        /// this class.
        /// </summary>
        private string _Addrnumber;
        private string _Addrhandle;
        private string _Nation;
        /// <summary>
        /// Held as text, so a value such as "20240131" reaches the other side unchanged, with no
        /// conversion to or from DateTime.
        /// </summary>
        private string _Date;
        private string _Date_From;
        private string _Date_To;
        private string _Title;
        private string _Name1;
        private string _Name2;
        private string _Name3;
        private string _Name4;
        private string _Name_Txt;
        private string _Name_Co;
        private string _City1;
        private string _City2;
        private string _City_Code;
        /// <summary>
        /// Cityp_Code is a separate field from City_Code and maps to its own element.
        /// </summary>
        private string _Cityp_Code;
        private string _Chckstatus;
        private string _Post_Code1;
        private string _Post_Code2;
        private string _Post_Code3;
        private string _Po_Box;
        /// <summary>
        /// Po_Box_Num is text even though it is the numeric PO Box, so leading zeros survive the
        /// round trip.
        /// </summary>
        private string _Po_Box_Num;
        private string _Po_Box_Loc;
        private string _City_Code2;
        private string _Po_Box_Reg;
        private string _Po_Box_Cty;
        private string _Postalarea;
        private string _Transpzone;
        private string _Street;
        private string _Streetcode;
        private string _Streetabbr;
        /// <summary>
        /// House numbers are text because values like "12a" must pass through unchanged.
        /// </summary>
        private string _House_Num1;
        private string _House_Num2;
        private string _House_Num3;
        private string _Str_Suppl1;
        private string _Str_Suppl2;
        private string _Location;
        private string _Building;
        private string _Floor;
        private string _Roomnumber;
        private string _Country;
        private string _Langu;
        private string _Region;
        private string _Sort1;
        private string _Sort2;
        private string _Sort_Phn;
        private string _Addrorigin;
        private string _Extension1;
        private string _Extension2;
        private string _Time_Zone;
        private string _Taxjurcode;
        private string _Address_Id;
        private string _Remark;
        private string _Deflt_Comm;
        private string _Tel_Number;
        private string _Tel_Extens;
        private string _Fax_Number;
        private string _Fax_Extens;
        /// <summary>
        /// Build_Long is the widest field in the record, at 120 characters in its summary.
        /// </summary>
        private string _Build_Long;

        /// <summary>
        /// Address number Address number (character 10)
        /// </summary>
        [XmlElement("ADDRNUMBER", Form = XmlSchemaForm.Unqualified)]
        public string Addrnumber
        {
            // XmlSerializer leaves out a null string property, so an unset field produces no
            // element at all rather than an empty one.
            get
            {
                return _Addrnumber;
            }
            set
            {
                _Addrnumber = value;
            }
        }

        /// <summary>
        /// Client handle Address ID (character 10)
        /// </summary>
        [XmlElement("ADDRHANDLE", Form = XmlSchemaForm.Unqualified)]
        public string Addrhandle
        {
            get
            {
                return _Addrhandle;
            }
            set
            {
                _Addrhandle = value;
            }
        }

        /// <summary>
        /// Version ID for international addresses Version (character 1)
        /// </summary>
        [XmlElement("NATION", Form = XmlSchemaForm.Unqualified)]
        public string Nation
        {
            get
            {
                return _Nation;
            }
            set
            {
                _Nation = value;
            }
        }

        /// <summary>
        /// Last changed on Date of last change (character 8)
        /// </summary>
        [XmlElement("DATE", Form = XmlSchemaForm.Unqualified)]
        public string Date
        {
            get
            {
                return _Date;
            }
            set
            {
                _Date = value;
            }
        }

        /// <summary>
        /// Valid from DateFrom (character 8)
        /// </summary>
        [XmlElement("DATE_FROM", Form = XmlSchemaForm.Unqualified)]
        public string Date_From
        {
            get
            {
                return _Date_From;
            }
            set
            {
                _Date_From = value;
            }
        }

        /// <summary>
        /// Valid to DateTo (character 8)
        /// </summary>
        [XmlElement("DATE_TO", Form = XmlSchemaForm.Unqualified)]
        public string Date_To
        {
            get
            {
                return _Date_To;
            }
            set
            {
                _Date_To = value;
            }
        }

        /// <summary>
        /// Form of Address Title (character 4)
        /// </summary>
        [XmlElement("TITLE", Form = XmlSchemaForm.Unqualified)]
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
            }
        }

        /// <summary>
        /// Printable field 1 Name1 (character 40)
        /// </summary>
        [XmlElement("NAME1", Form = XmlSchemaForm.Unqualified)]
        public string Name1
        {
            get
            {
                return _Name1;
            }
            set
            {
                _Name1 = value;
            }
        }

        /// <summary>
        /// Printable field 2 Name2 (character 40)
        /// </summary>
        [XmlElement("NAME2", Form = XmlSchemaForm.Unqualified)]
        public string Name2
        {
            get
            {
                return _Name2;
            }
            set
            {
                _Name2 = value;
            }
        }

        /// <summary>
        /// Printable field 3 Name3 (character 40)
        /// </summary>
        [XmlElement("NAME3", Form = XmlSchemaForm.Unqualified)]
        public string Name3
        {
            get
            {
                return _Name3;
            }
            set
            {
                _Name3 = value;
            }
        }

        /// <summary>
        /// Printable field 4 Name4 (character 40)
        /// </summary>
        [XmlElement("NAME4", Form = XmlSchemaForm.Unqualified)]
        public string Name4
        {
            get
            {
                return _Name4;
            }
            set
            {
                _Name4 = value;
            }
        }

        /// <summary>
        /// Flag: Suppress Title Printing in Forms (= Salutation) Name_Text (character 1)
        /// </summary>
        [XmlElement("NAME_TXT", Form = XmlSchemaForm.Unqualified)]
        public string Name_Txt
        {
            get
            {
                return _Name_Txt;
            }
            set
            {
                _Name_Txt = value;
            }
        }

        /// <summary>
        /// Third party order Name_CO (character 40)
        /// </summary>
        [XmlElement("NAME_CO", Form = XmlSchemaForm.Unqualified)]
        public string Name_Co
        {
            get
            {
                return _Name_Co;
            }
            set
            {
                _Name_Co = value;
            }
        }

        /// <summary>
        /// City City (character 40)
        /// </summary>
        [XmlElement("CITY1", Form = XmlSchemaForm.Unqualified)]
        public string City1
        {
            get
            {
                return _City1;
            }
            set
            {
                _City1 = value;
            }
        }

        /// <summary>
        /// City part 2 City2 (character 40)
        /// </summary>
        [XmlElement("CITY2", Form = XmlSchemaForm.Unqualified)]
        public string City2
        {
            get
            {
                return _City2;
            }
            set
            {
                _City2 = value;
            }
        }

        /// <summary>
        /// City code for city/street file City_Code (character 12)
        /// </summary>
        [XmlElement("CITY_CODE", Form = XmlSchemaForm.Unqualified)]
        public string City_Code
        {
            get
            {
                return _City_Code;
            }
            set
            {
                _City_Code = value;
            }
        }

        /// <summary>
        /// Numerical city code for postal buildings with 'counter' delivery Cityp_Code (character 10)
        /// </summary>
        [XmlElement("CITYP_CODE", Form = XmlSchemaForm.Unqualified)]
        public string Cityp_Code
        {
            get
            {
                return _Cityp_Code;
            }
            set
            {
                _Cityp_Code = value;
            }
        }

        /// <summary>
        /// Check status of the city Chckstatus (character 1)
        /// </summary>
        [XmlElement("CHCKSTATUS", Form = XmlSchemaForm.Unqualified)]
        public string Chckstatus
        {
            get
            {
                return _Chckstatus;
            }
            set
            {
                _Chckstatus = value;
            }
        }

        /// <summary>
        /// City postal code Post_Code1 (character 10)
        /// </summary>
        [XmlElement("POST_CODE1", Form = XmlSchemaForm.Unqualified)]
        public string Post_Code1
        {
            get
            {
                return _Post_Code1;
            }
            set
            {
                _Post_Code1 = value;
            }
        }

        /// <summary>
        /// PO Box postal code Post_Code2 (character 10)
        /// </summary>
        [XmlElement("POST_CODE2", Form = XmlSchemaForm.Unqualified)]
        public string Post_Code2
        {
            get
            {
                return _Post_Code2;
            }
            set
            {
                _Post_Code2 = value;
            }
        }

        /// <summary>
        /// Major customer delivery service number Post_Code3 (character 10)
        /// </summary>
        [XmlElement("POST_CODE3", Form = XmlSchemaForm.Unqualified)]
        public string Post_Code3
        {
            get
            {
                return _Post_Code3;
            }
            set
            {
                _Post_Code3 = value;
            }
        }

        /// <summary>
        /// Nonindependent PO Box number (alphanumeric) Po_Box (character 10)
        /// </summary>
        [XmlElement("PO_BOX", Form = XmlSchemaForm.Unqualified)]
        public string Po_Box
        {
            get
            {
                return _Po_Box;
            }
            set
            {
                _Po_Box = value;
            }
        }

        /// <summary>
        /// Nonindependent PO Box number (numeric) Po_Box_Num (character 10)
        /// </summary>
        [XmlElement("PO_BOX_NUM", Form = XmlSchemaForm.Unqualified)]
        public string Po_Box_Num
        {
            get
            {
                return _Po_Box_Num;
            }
            set
            {
                _Po_Box_Num = value;
            }
        }

        /// <summary>
        /// PO Box locality Po_Box_Loc (character 40)
        /// </summary>
        [XmlElement("PO_BOX_LOC", Form = XmlSchemaForm.Unqualified)]
        public string Po_Box_Loc
        {
            get
            {
                return _Po_Box_Loc;
            }
            set
            {
                _Po_Box_Loc = value;
            }
        }

        /// <summary>
        /// City code for PO Box City_Code2 (character 12)
        /// </summary>
        [XmlElement("CITY_CODE2", Form = XmlSchemaForm.Unqualified)]
        public string City_Code2
        {
            get
            {
                return _City_Code2;
            }
            set
            {
                _City_Code2 = value;
            }
        }

        /// <summary>
        /// PO Box street address Po_Box_Reg (character 3)
        /// </summary>
        [XmlElement("PO_BOX_REG", Form = XmlSchemaForm.Unqualified)]
        public string Po_Box_Reg
        {
            get
            {
                return _Po_Box_Reg;
            }
            set
            {
                _Po_Box_Reg = value;
            }
        }

        /// <summary>
        /// Country Name (Bahamas for BS, Bosnia-Herzegovina for BA etc.) Po_Box_Cty (character 15)
        /// </summary>
        [XmlElement("PO_BOX_CTY", Form = XmlSchemaForm.Unqualified)]
        public string Po_Box_Cty
        {
            get
            {
                return _Po_Box_Cty;
            }
            set
            {
                _Po_Box_Cty = value;
            }
        }

        /// <summary>
        /// Postal standard zone Postalarea (character 10)
        /// </summary>
        [XmlElement("POSTALAREA", Form = XmlSchemaForm.Unqualified)]
        public string Postalarea
        {
            get
            {
                return _Postalarea;
            }
            set
            {
                _Postalarea = value;
            }
        }

        /// <summary>
        /// Transportation zone to or from which the goods are delivered Transpzone (character 10)
        /// </summary>
        [XmlElement("TRANSPZONE", Form = XmlSchemaForm.Unqualified)]
        public string Transpzone
        {
            get
            {
                return _Transpzone;
            }
            set
            {
                _Transpzone = value;
            }
        }

        /// <summary>
        /// Street Street (character 60)
        /// </summary>
        [XmlElement("STREET", Form = XmlSchemaForm.Unqualified)]
        public string Street
        {
            get
            {
                return _Street;
            }
            set
            {
                _Street = value;
            }
        }

        /// <summary>
        /// Street code for city/street file Streetcode (character 10)
        /// </summary>
        [XmlElement("STREETCODE", Form = XmlSchemaForm.Unqualified)]
        public string Streetcode
        {
            get
            {
                return _Streetcode;
            }
            set
            {
                _Streetcode = value;
            }
        }

        /// <summary>
        /// Street line (abbreviation) Streetabbr (character 10)
        /// </summary>
        [XmlElement("STREETABBR", Form = XmlSchemaForm.Unqualified)]
        public string Streetabbr
        {
            get
            {
                return _Streetabbr;
            }
            set
            {
                _Streetabbr = value;
            }
        }

        /// <summary>
        /// House number (first number in address number range) House_Num1 (character 10)
        /// </summary>
        [XmlElement("HOUSE_NUM1", Form = XmlSchemaForm.Unqualified)]
        public string House_Num1
        {
            get
            {
                return _House_Num1;
            }
            set
            {
                _House_Num1 = value;
            }
        }

        /// <summary>
        /// House number (second number in address number range) House_Num2 (character 10)
        /// </summary>
        [XmlElement("HOUSE_NUM2", Form = XmlSchemaForm.Unqualified)]
        public string House_Num2
        {
            get
            {
                return _House_Num2;
            }
            set
            {
                _House_Num2 = value;
            }
        }

        /// <summary>
        /// Building house number House_Num3 (character 10)
        /// </summary>
        [XmlElement("HOUSE_NUM3", Form = XmlSchemaForm.Unqualified)]
        public string House_Num3
        {
            get
            {
                return _House_Num3;
            }
            set
            {
                _House_Num3 = value;
            }
        }

        /// <summary>
        /// Location Str_Suppl1 (character 40)
        /// </summary>
        [XmlElement("STR_SUPPL1", Form = XmlSchemaForm.Unqualified)]
        public string Str_Suppl1
        {
            get
            {
                return _Str_Suppl1;
            }
            set
            {
                _Str_Suppl1 = value;
            }
        }

        /// <summary>
        /// Second part of street Str_Suppl2 (character 40)
        /// </summary>
        [XmlElement("STR_SUPPL2", Form = XmlSchemaForm.Unqualified)]
        public string Str_Suppl2
        {
            get
            {
                return _Str_Suppl2;
            }
            set
            {
                _Str_Suppl2 = value;
            }
        }

        /// <summary>
        /// Second row of company address Location (character 40)
        /// </summary>
        [XmlElement("LOCATION", Form = XmlSchemaForm.Unqualified)]
        public string Location
        {
            get
            {
                return _Location;
            }
            set
            {
                _Location = value;
            }
        }

        /// <summary>
        /// House number (building) Building (character 20)
        /// </summary>
        [XmlElement("BUILDING", Form = XmlSchemaForm.Unqualified)]
        public string Building
        {
            get
            {
                return _Building;
            }
            set
            {
                _Building = value;
            }
        }

        /// <summary>
        /// Floor in building Floor (character 10)
        /// </summary>
        [XmlElement("FLOOR", Form = XmlSchemaForm.Unqualified)]
        public string Floor
        {
            get
            {
                return _Floor;
            }
            set
            {
                _Floor = value;
            }
        }

        /// <summary>
        /// Room or door number Roomnumber (character 10)
        /// </summary>
        [XmlElement("ROOMNUMBER", Form = XmlSchemaForm.Unqualified)]
        public string Roomnumber
        {
            get
            {
                return _Roomnumber;
            }
            set
            {
                _Roomnumber = value;
            }
        }

        /// <summary>
        /// Country key Country (character 3)
        /// </summary>
        [XmlElement("COUNTRY", Form = XmlSchemaForm.Unqualified)]
        public string Country
        {
            get
            {
                return _Country;
            }
            set
            {
                _Country = value;
            }
        }

        /// <summary>
        /// Language Key Langu (character 1)
        /// </summary>
        [XmlElement("LANGU", Form = XmlSchemaForm.Unqualified)]
        public string Langu
        {
            get
            {
                return _Langu;
            }
            set
            {
                _Langu = value;
            }
        }

        /// <summary>
        /// Region (State, Province, County) Region (character 3)
        /// </summary>
        [XmlElement("REGION", Form = XmlSchemaForm.Unqualified)]
        public string Region
        {
            get
            {
                return _Region;
            }
            set
            {
                _Region = value;
            }
        }

        /// <summary>
        /// Sort field No. 1 Sort1 (character 20)
        /// </summary>
        [XmlElement("SORT1", Form = XmlSchemaForm.Unqualified)]
        public string Sort1
        {
            get
            {
                return _Sort1;
            }
            set
            {
                _Sort1 = value;
            }
        }

        /// <summary>
        /// Search field no.2 Sort2 (character 20)
        /// </summary>
        [XmlElement("SORT2", Form = XmlSchemaForm.Unqualified)]
        public string Sort2
        {
            get
            {
                return _Sort2;
            }
            set
            {
                _Sort2 = value;
            }
        }

        /// <summary>
        /// Search Term/Telephone Number Sort_Phn (character 20)
        /// </summary>
        [XmlElement("SORT_PHN", Form = XmlSchemaForm.Unqualified)]
        public string Sort_Phn
        {
            get
            {
                return _Sort_Phn;
            }
            set
            {
                _Sort_Phn = value;
            }
        }

        /// <summary>
        /// Special address Addrorigin (character 1)
        /// </summary>
        [XmlElement("ADDRORIGIN", Form = XmlSchemaForm.Unqualified)]
        public string Addrorigin
        {
            get
            {
                return _Addrorigin;
            }
            set
            {
                _Addrorigin = value;
            }
        }

        /// <summary>
        /// Name extension Extension1 (character 40)
        /// </summary>
        [XmlElement("EXTENSION1", Form = XmlSchemaForm.Unqualified)]
        public string Extension1
        {
            get
            {
                return _Extension1;
            }
            set
            {
                _Extension1 = value;
            }
        }

        /// <summary>
        /// Extended street Extension2 (character 40)
        /// </summary>
        [XmlElement("EXTENSION2", Form = XmlSchemaForm.Unqualified)]
        public string Extension2
        {
            get
            {
                return _Extension2;
            }
            set
            {
                _Extension2 = value;
            }
        }

        /// <summary>
        /// Time Zone for Vendor Time_Zone (character 6)
        /// </summary>
        [XmlElement("TIME_ZONE", Form = XmlSchemaForm.Unqualified)]
        public string Time_Zone
        {
            get
            {
                return _Time_Zone;
            }
            set
            {
                _Time_Zone = value;
            }
        }

        /// <summary>
        /// Tax Jurisdiction Code by City Taxjurcode (character 15)
        /// </summary>
        [XmlElement("TAXJURCODE", Form = XmlSchemaForm.Unqualified)]
        public string Taxjurcode
        {
            get
            {
                return _Taxjurcode;
            }
            set
            {
                _Taxjurcode = value;
            }
        }

        /// <summary>
        /// ID for an Address Object in OneAdress Address_Id (character 10)
        /// </summary>
        [XmlElement("ADDRESS_ID", Form = XmlSchemaForm.Unqualified)]
        public string Address_Id
        {
            get
            {
                return _Address_Id;
            }
            set
            {
                _Address_Id = value;
            }
        }

        /// <summary>
        /// R/3 Address Remarks Remark (character 40)
        /// </summary>
        [XmlElement("REMARK", Form = XmlSchemaForm.Unqualified)]
        public string Remark
        {
            get
            {
                return _Remark;
            }
            set
            {
                _Remark = value;
            }
        }

        /// <summary>
        /// Default Communication Method Deflt_Comm (character 3)
        /// </summary>
        [XmlElement("DEFLT_COMM", Form = XmlSchemaForm.Unqualified)]
        public string Deflt_Comm
        {
            get
            {
                return _Deflt_Comm;
            }
            set
            {
                _Deflt_Comm = value;
            }
        }

        /// <summary>
        /// First telephone no.: dialling code+number Tel_Number (character 30)
        /// </summary>
        [XmlElement("TEL_NUMBER", Form = XmlSchemaForm.Unqualified)]
        public string Tel_Number
        {
            get
            {
                return _Tel_Number;
            }
            set
            {
                _Tel_Number = value;
            }
        }

        /// <summary>
        /// Extension, first telephone number Tel_Extens (character 10)
        /// </summary>
        [XmlElement("TEL_EXTENS", Form = XmlSchemaForm.Unqualified)]
        public string Tel_Extens
        {
            get
            {
                return _Tel_Extens;
            }
            set
            {
                _Tel_Extens = value;
            }
        }

        /// <summary>
        /// First fax number: Dialling code+number Fax_Number (character 30)
        /// </summary>
        [XmlElement("FAX_NUMBER", Form = XmlSchemaForm.Unqualified)]
        public string Fax_Number
        {
            get
            {
                return _Fax_Number;
            }
            set
            {
                _Fax_Number = value;
            }
        }

        /// <summary>
        /// Extension, first fax number Fax_Extens (character 10)
        /// </summary>
        [XmlElement("FAX_EXTENS", Form = XmlSchemaForm.Unqualified)]
        public string Fax_Extens
        {
            get
            {
                return _Fax_Extens;
            }
            set
            {
                _Fax_Extens = value;
            }
        }

        /// <summary>
        /// Building (Long) Build_Long (character 120)
        /// </summary>
        [XmlElement("BUILD_LONG", Form = XmlSchemaForm.Unqualified)]
        public string Build_Long
        {
            get
            {
                return _Build_Long;
            }
            set
            {
                _Build_Long = value;
            }
        }
    }
}
