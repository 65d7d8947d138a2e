using System.Collections.Generic;

namespace iKnow
{
    // The recognition results of the types of AddMethods.EastAfrica.cs and AddMethods.GermanyAustraliaUvci.cs: each is the
    // "Data" (or, for DEID, the "MRZ") member of a JSONOBJ_SMARTZONE, parsed again on its own.
    // Only the members the code names are typed; the rest are read through the base indexer.

    public class JSONOBJ_KEDL : JSONOBJ
    {
        public string LicenseNo;
        public string Surname;
        public string OtherNames;
    }

    public class JSONOBJ_RWID : JSONOBJ
    {
        public string IDNO;
        public string DLNO;
        public string DOE;
        public string Expiry;
    }

    public class JSONOBJ_SSDL : JSONOBJ
    {
        public string Name;
        public string Surname;
        public string LicenceNO;
    }

    public class JSONOBJ_UGDL : JSONOBJ
    {
        public string PermitNO;
        // "dd/MM/yyyy - dd/MM/yyyy": the second date is the expiry.
        public string Validity;
    }

    public class JSONOBJ_DEDL : JSONOBJ
    {
        // One entry per line of the surname field.
        public List<string> Surname;
        public string IssueAuth1;
        public string IssueAuth2;
    }

    public class JSONOBJ_DEID : JSONOBJ
    {
    }

    public class JSONOBJ_DEID_ADDR : JSONOBJ
    {
        // One entry per line of the address on the back.
        public List<string> Addr;
    }

    public class JSONOBJ_AUID : JSONOBJ
    {
        // One entry per line of the address.
        public List<string> Address;
    }
}
