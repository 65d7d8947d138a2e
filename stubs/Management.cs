// Stand-in for the System.Management assembly (WMI), which Mono does not implement
// (ManagementObjectSearcher.Get() throws there). Only what FormMain's constructor uses:
// a "Select * from Win32_Process Where Name = 'a' or Name = 'b' ..." query answered from the
// running processes, each result's ["Name"], and InvokeMethod("GetOwner", args).
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }

        public string QueryString { get; set; }
    }

    public class ManagementObjectSearcher
    {
        private ObjectQuery m_query;

        public ManagementObjectSearcher(ObjectQuery query)
        {
            m_query = query;
        }

        /// <summary>
        /// A process matches when its name, or its name + ".exe", equals one of the quoted names
        /// of the query (compared without case, as WMI does).
        /// </summary>
        public ManagementObjectCollection Get()
        {
            List<string> names = new List<string>();
            foreach (Match match in Regex.Matches(m_query.QueryString, @"Name\s*=\s*'([^']*)'", RegexOptions.IgnoreCase))
            {
                names.Add(match.Groups[1].Value);
            }

            List<ManagementObject> found = new List<ManagementObject>();
            foreach (Process process in Process.GetProcesses())
            {
                string processName;
                try
                {
                    processName = process.ProcessName;
                }
                catch (InvalidOperationException)
                {
                    continue;   // it ended while the list was read
                }
                foreach (string name in names)
                {
                    if (string.Equals(processName, name, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(processName + ".exe", name, StringComparison.OrdinalIgnoreCase))
                    {
                        found.Add(new ManagementObject(name));
                        break;
                    }
                }
            }
            return new ManagementObjectCollection(found);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private List<ManagementObject> m_list;

        internal ManagementObjectCollection(List<ManagementObject> list)
        {
            m_list = list;
        }

        public int Count
        {
            get { return m_list.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_list.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        private string m_name;

        internal ManagementObject(string name)
        {
            m_name = name;
        }

        /// <summary>
        /// Only "Name" is known; it is the name as the query wrote it.
        /// </summary>
        public object this[string propertyName]
        {
            get { return propertyName == "Name" ? m_name : null; }
        }

        /// <summary>
        /// "GetOwner" puts the owner's user name into args[0] and returns 0 (success); the owner
        /// is given as the current user.
        /// </summary>
        public object InvokeMethod(string methodName, object[] args)
        {
            if (methodName == "GetOwner")
            {
                args[0] = Environment.UserName;
                return 0;
            }
            return null;
        }
    }
}
