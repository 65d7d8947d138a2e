/*
 * Each class holds the ordered table names of one database schema version as a public instance
 * array, so a caller has to create an instance to read the list.
 */
namespace iKnow
{
    public class DB_VERSION_V1
    {
        public string[] TABLE_VERSION = { "CHECK", "PASSPORT", "TWNID", "TWNHID", "KWID" };
    }

    public class DB_VERSION_V2
    {
        public string[] TABLE_VERSION = { "CHECK", "PASSPORT", "TWNID", "TWNHID", "KWID", "CNID" };
    }

    public class DB_VERSION_V3
    {
        /// <summary>
        /// From this version the first table is named "CHK" instead of "CHECK", and the other names
        /// carry over unchanged.
        /// </summary>
        public string[] TABLE_VERSION = { "CHK", "PASSPORT", "TWNID", "TWNHID", "KWID", "CNID" };
    }

    public class DB_VERSION_V4
    {
        public string[] TABLE_VERSION = { "CHK", "PASSPORT", "TWNID", "TWNHID", "KWID", "CNID", "CNIDF" };
    }

    public class DB_VERSION_V5
    {
        public string[] TABLE_VERSION = { "CHK", "PASSPORT", "TWNID", "TWNHID", "KWID", "CNID", "CNIDF", "IDID" };
    }

    public class DB_VERSION_V6
    {
        public string[] TABLE_VERSION = { "CHK", "PASSPORT", "TWNID", "TWNHID", "KWID", "CNID", "CNIDF", "IDID", "RECEIPT" };
    }

    public class DB_VERSION_V7
    {
        /// <summary>
        /// V6, V7 and V8 list the same nine tables, so nothing this array shows tells these
        /// versions apart.
        /// </summary>
        public string[] TABLE_VERSION = { "CHK", "PASSPORT", "TWNID", "TWNHID", "KWID", "CNID", "CNIDF", "IDID", "RECEIPT" };
    }

    public class DB_VERSION_V8
    {
        public string[] TABLE_VERSION = { "CHK", "PASSPORT", "TWNID", "TWNHID", "KWID", "CNID", "CNIDF", "IDID", "RECEIPT" };
    }

    public class DB_VERSION_V9
    {
        public string[] TABLE_VERSION = { "CHK", "PASSPORT", "TWNID", "TWNHID", "KWID", "CNID", "CNIDF", "IDID", "RECEIPT", "VATINVOICE" };
    }

    public class DB_VERSION_V10
    {
        /// <summary>
        /// Two tables are added at once here, bringing the list to twelve entries.
        /// </summary>
        public string[] TABLE_VERSION = { "CHK", "PASSPORT", "TWNID", "TWNHID", "KWID", "CNID", "CNIDF", "IDID", "RECEIPT", "VATINVOICE", "TWNID_EDU", "TWNHID_EDU"};
    }

    public class DB_VERSION_V14
    {
        public string[] TABLE_VERSION = { "CHK", "PASSPORT", "TWNID", "TWNHID", "KWID", "CNID", "CNIDF", "IDID", "RECEIPT", "VATINVOICE", "TWNID_EDU", "TWNHID_EDU", "MXID" };
    }

    public class DB_VERSION_V16
    {
        /// <summary>
        /// Unlike the earlier lists, this one is in alphabetical order and also adds "GOVDOC_NY",
        /// giving fourteen entries; positions therefore shift even for shared tables, e.g. TWNID
        /// moves from index 2 in V14 to index 11 here.
        /// </summary>
        public string[] TABLE_VERSION = { "CHK", "CNID", "CNIDF", "GOVDOC_NY", "IDID", "KWID", "MXID", "PASSPORT", "RECEIPT", "TWNHID", "TWNHID_EDU", "TWNID", "TWNID_EDU", "VATINVOICE" };
    }
}
