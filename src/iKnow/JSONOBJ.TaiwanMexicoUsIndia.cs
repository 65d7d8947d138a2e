using System.Collections.Generic;
using Newtonsoft.Json;

namespace iKnow
{
    public class JSONOBJ_VATINVOICE : JSONOBJ
    {
        public string No;
    }

    /// <summary>
    /// Both sides of the card: the front carries ID, the back the same number as code128.
    /// </summary>
    public class JSONOBJ_TWNID : JSONOBJ
    {
        public string Type = "";
        public string ID = "";
        public string code128 = "";
    }

    /// <summary>
    /// The recogniser gives every member as a list of text lines.
    /// </summary>
    public class JSONOBJ_MXID : JSONOBJ
    {
        public List<string> Name;
        public List<string> CURP;
        public List<string> Address;
        public List<string> OCRCardID;
        public List<string> MUNICIPIO;
        public List<string> ESTADO;
        public List<string> CLAVE;
        public List<string> EDAD;
        public List<string> VIGENCIA_HASTA;
        public List<string> VIGENCIA;
    }

    /// <summary>
    /// JSONOBJ_MXID with each list joined into one line.
    /// </summary>
    public class JSONOBJ_MXIDMODI : JSONOBJ
    {
        public string Name;
        public string CURP;
        public string Address;
        public string OCRCardID;
        public string MUNICIPIO;
        public string ESTADO;
        public string CLAVE;
        public string EDAD;
        public string VIGENCIA_HASTA;
        public string VIGENCIA;
    }

    public class JSONOBJ_GOVDOC_NY : JSONOBJ
    {
    }

    /// <summary>
    /// The back of the licence. A side without the barcode has no PDF417 member, which leaves "";
    /// a PDF417 object replaces that "" instead of being read into it.
    /// </summary>
    public class JSONOBJ_US_CA_DL_B : JSONOBJ
    {
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public object PDF417 = "";
    }

    public class JSONOBJ_US_CA_DL_B_PDF417 : JSONOBJ
    {
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public object Data = "";
        public string Raw;
    }

    /// <summary>
    /// The decoded barcode; dates are MMddyyyy.
    /// </summary>
    public class JSONOBJ_US_CA_DL_DATA : JSONOBJ
    {
        public string IDNumber;
        public string ExpirationDate;
        public string FamilyName;
        public string FirstName;
        public string GivenNames;
        public string MiddleNames;
        public string AddressStreet1;
        public string AddressCity;
        public string AddressJurisdictionCode;
        public string AddressPostalCode;
        public string DateOfBirth;
        public string IssueDate;
        public string Sex;
        public string EyeColor;
        public string HairColor;
        public string Height;
        public string DocumentDiscriminator;
        public string CountryIdentification;
        public string FamilyNameTruncation;
        public string FirstNameTruncation;
        public string MiddleNameTruncation;
        public string Raw;
    }

    public class JSONOBJ_IN_PASS : JSONOBJ
    {
    }
}
