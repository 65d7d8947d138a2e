namespace iKnow
{
    /// <summary>
    /// The wrapper of a smart-zone result: the recognised fields are the JSON object in Data, which
    /// the AddData methods parse a second time. A result without Data leaves it null.
    /// </summary>
    public class JSONOBJ_SMARTZONE : JSONOBJ
    {
        public string Type;
        public object Data;
        public object MRZ;
    }

    public class JSONOBJ_CN_VAT_INVOICE : JSONOBJ
    {
        public string No;
    }

    /// <summary>The front of a New York driving licence; its dates are read as "MM/dd/yyyy".</summary>
    public class JSONOBJ_US_CA_DL_F : JSONOBJ
    {
        public string Type;
        public string id;
        public string first;
        public string last;
        public string Address;
        public string dob;
        public string expires;
    }

    public class JSONOBJ_VNID : JSONOBJ
    {
    }

    public class JSONOBJ_CN_INSURE : JSONOBJ
    {
    }

    public class JSONOBJ_COID_F : JSONOBJ
    {
    }

    public class JSONOBJ_COID_B : JSONOBJ
    {
    }

    public class JSONOBJ_PEID_F : JSONOBJ
    {
    }

    public class JSONOBJ_PEID_B : JSONOBJ
    {
    }

    public class JSONOBJ_JP_DL : JSONOBJ
    {
    }

    public class JSONOBJ_HKID : JSONOBJ
    {
    }

    public class JSONOBJ_UNID : JSONOBJ
    {
        public string UNID;
    }
}
