namespace iKnow
{
    /// <summary>
    /// The outer recognition result of the SMARTZONE types: the document's "Type" and its "Data"
    /// and "MRZ" members, kept as they came to be parsed again into the type's own JSONOBJ.
    /// </summary>
    public class JSONOBJ_SMARTZONE : JSONOBJ
    {
        public object Data;
        public object MRZ;
        public string Type;
    }
}
