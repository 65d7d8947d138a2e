using Newtonsoft.Json;

namespace iKnow
{
    /// <summary>
    /// The back of a US driving licence. A licence without a back has no PDF417 member, which then
    /// stays "" so the callers' empty-text test skips it; a member that is there replaces the "".
    /// </summary>
    public class JSONOBJ_US_CA_DL_B : JSONOBJ
    {
        public string Type;
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public object PDF417 = "";
    }

    public class JSONOBJ_US_CA_DL_B_PDF417 : JSONOBJ
    {
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public object Data = "";
        public string Raw;
    }

    /// <summary>The fields decoded from the PDF417 barcode; the dates are "MMddyyyy".</summary>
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
}
