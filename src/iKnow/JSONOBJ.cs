using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace iKnow
{
    /// <summary>
    /// A recognition result. The members the code names are typed fields of the subclasses; every
    /// other member of the JSON is kept as it came, because the settings file (JsonNames) decides
    /// which of them are read.
    /// </summary>
    public class JSONOBJ
    {
        [JsonExtensionData]
        private IDictionary<string, JToken> m_Members;

        /// <summary>
        /// The value of the member called name: a typed field first, else the JSON member as text.
        /// null for "", for an unknown name and for a JSON null.
        /// </summary>
        public object this[string name]
        {
            get
            {
                if (string.IsNullOrEmpty(name))
                    return null;
                FieldInfo field = GetType().GetField(name);
                if (field != null)
                    return field.GetValue(this);
                JToken token;
                if (m_Members == null || !m_Members.TryGetValue(name, out token) || token.Type == JTokenType.Null)
                    return null;
                JValue value = token as JValue;
                return value != null ? Convert.ToString(value.Value, CultureInfo.InvariantCulture) : token.ToString(Formatting.None);
            }
        }
    }

    public class JSONOBJ_TWNHID : JSONOBJ
    {
        public string ID = "";
    }

    public class JSONOBJ_IDID : JSONOBJ
    {
    }

    public class JSONOBJ_CNID : JSONOBJ
    {
        public string Type;
        public string BirthdayYear;
        public string BirthdayMonth;
        public string BirthdayDay;
        public string Birthday;
    }

    public class JSONOBJ_CHECK : JSONOBJ
    {
        public string Number = "";
        public string Transit = "";
        public string Account;
        public string MICR;
    }

    public class JSONOBJ_CHECKFORXMP
    {
        public string DueDate;
        public string ReceivingDate;
        public string Bank;
        public string Branch;
        public string ExchangeRate;
        public string OriginalCurrency;
        public string FlocalCurrency;
        public string CustomerNumber;
        public string Customer;
        public string EndorsementCheck;
        public string NoteData;
    }

    public class JSONOBJ_RECEIPT : JSONOBJ
    {
        public string Type;
        public string IssueDate;
        public string TaxExcluded;
        public string TaxIncluded;
    }

    public class JSONOBJ_PASSPORT : JSONOBJ
    {
    }
}
