using System.Text.RegularExpressions;

namespace iKnow
{
    public partial class AddMethods
    {
        /// <summary>
        /// Turns a licence date such as "01/31/1980" or "1-31-1980" (month, day, year) into the
        /// "MMddyyyy" text that DateTimeConverter reads, here "01311980". Text that does not hold
        /// three numbers keeps only its digits.
        /// </summary>
        private string StringTransfer(string szDate)
        {
            if (szDate == null)
                return null;
            MatchCollection matches = Regex.Matches(szDate, @"\d+");
            if (matches.Count == 3)
                return matches[0].Value.PadLeft(2, '0') + matches[1].Value.PadLeft(2, '0') + matches[2].Value;
            return Regex.Replace(szDate, @"\D", "");
        }

        private string getSolution()
        {
            return Setting.m_szSolution;
        }
    }
}
