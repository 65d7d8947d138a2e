/*
 * Converts date text from recognized documents into DateTime values for AddData, and sets the UI
 * culture of the worker thread. DateTimeConverter chooses a parsing branch by the layout name in
 * szFeature. Each branch fills year, month and day, and a single DateTime is built from them at
 * the end. A parse that throws, a failed length check, an unknown layout, or a date outside the
 * DateTimePicker range all come back as 1912-01-01. An all-zero ddMMyyyy or MMddyyyy string comes
 * back as 1913-01-01. Two-digit years get their century from Decide20or19_BOD when obj is 0 and
 * from Decide20or19_EX otherwise.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace iKnow
{
    public partial class AddMethods
    {
        // Month abbreviations in calendar order, read by DateTimeConverter's "dd MMM YYYY" layout.
        private List<string> listMonthFormat = new List<string> { "JAN", "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" };

        /// <summary>
        /// AddData runs on a worker thread, which does not inherit the UI culture that Program.Main
        /// gave the UI thread, so each AddData method picks it again the same way: the current
        /// culture for zh, es and vi, else English, and always English under APMS.
        /// </summary>
        private void setCurrentUICulture()
        {
            string szLang = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
            if (Setting.m_szSolution != "APMS" && (szLang == "zh" || szLang == "es" || szLang == "vi"))
                Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            else
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
        }

        /// <summary>
        /// Returns the date in szJson, read with the layout named by szFeature. Only the yyMMdd and
        /// dd.MM.YY branches read obj, and there it must be a boxed int: 0 selects the birth-date
        /// century rule and any other value selects the expiry rule. A null obj there makes the
        /// cast throw, and the result is the 1912-01-01 sentinel.
        /// </summary>
        private DateTime DateTimeConverter(string szJson, string szFeature,object obj = null)
        {
            DateTime time = new DateTime(1912, 1, 1);

            // These defaults are returned as 1912-01-01 when a branch's length or count check
            // fails or szFeature matches no case.
            int year = 1912;
            int month = 1;
            int date = 1;

            try
            {
                switch (szFeature)
                {
                    //yyyymmdd
                    case "yyyymmdd":  

                        // Only the first eight characters are read, so longer text is accepted:
                        // "19800523xx" gives 1980-05-23.
                        if (szJson.Length >= 8)
                        {
                            string yyyy = szJson.Substring(0, 4);
                            string mm = szJson.Substring(4, 2);
                            string dd = szJson.Substring(6, 2);

                            year = Convert.ToInt32(yyyy);
                            month = Convert.ToInt32(mm);
                            date = Convert.ToInt32(dd);
                        }
                        break;
                    //yyMMdd表示YYMMdd
                    case "yyMMdd":

                        if (szJson.Length == 6)
                        {
                            year = Convert.ToInt32(szJson.Substring(0, 2));
                            // For the century choice, take obj 0 and a Decide20or19_BOD pivot of
                            // 30: "850312" gives 85, which is not below 30, so the year becomes
                            // 1985.
                            if (((int)obj==0)?(this.Decide20or19_BOD(year) ):this.Decide20or19_EX(year))
                            {
                                year = Convert.ToInt32("20" + year);
                            }
                            else
                            {
                                year = Convert.ToInt32("19" + year);
                            }

                            month = Convert.ToInt32(szJson.Substring(2, 2));
                            date = Convert.ToInt32(szJson.Substring(4, 2));
                        }

                        break;
                    //dd MMM YYYY
                    case "dd MMM YYYY":

                        // Fixed positions: "05 MAR 2030" gives day 05 from index 0-1, MAR from 3-5
                        // and year 2030 from 7-10. Text shorter than 11 characters throws and
                        // returns the sentinel. The month must match the uppercase list exactly; a
                        // miss leaves month 1 without an error.
                        date = Convert.ToInt32(szJson.Substring(0, 2));
                        string strJsonMonth = szJson.Substring(3, 3);

                        for (int i = 0; i < this.listMonthFormat.Count; i++)
                        {
                            if (strJsonMonth.Equals(listMonthFormat[i]))
                            {
                                month = i + 1;
                                break;
                            }
                        }

                        year = Convert.ToInt32(szJson.Substring(7, 4));
                        break;
                    //民國Y年MM月dd日 跟 Y年MM月dd日
                    case "民國Y年MM月dd日":
                    // Both layouts treat the first number as a Minguo year and add 1911:
                    // "民國85年3月12日" yields 85, 3 and 12, so 1996-03-12. Fewer than three numbers
                    // keeps the sentinel.
                    case "Y年MM月dd日":
                        //正則表達式抓出字串中的數字
                        MatchCollection matches = Regex.Matches(szJson, @"\d+");

                        if (matches.Count >= 3)
                        {
                            year = int.Parse(matches[0].Captures[0].Value) + 1911;
                            month = int.Parse(matches[1].Captures[0].Value);
                            date = int.Parse(matches[2].Captures[0].Value);
                        }

                        break;
                    //ddMMyyyy
                    case "ddMMyyyy":

                        // An all-zero string yields 1913-01-01, a value kept apart from the
                        // 1912-01-01 failure date. Any length other than 8 keeps 1912-01-01.
                        if (szJson != "00000000")
                        {
                            if (szJson.Length == 8)
                            {
                                year = Convert.ToInt32(szJson.Substring(4, 4));
                                month = Convert.ToInt32(szJson.Substring(2, 2));
                                date = Convert.ToInt32(szJson.Substring(0, 2));
                            }
                        }
                        else
                        {
                            year = 1913;
                            month = 1;
                            date = 1;
                        }
                        break;
                    //MMddyyyy
                    case "MMddyyyy":

                        // The zero rule is the same as for ddMMyyyy; here "03122030" reads month
                        // 03, day 12 and year 2030.
                        if (szJson != "00000000")
                        {
                            if (szJson.Length == 8)
                            {
                                year = Convert.ToInt32(szJson.Substring(4, 4));
                                month = Convert.ToInt32(szJson.Substring(0, 2));
                                date = Convert.ToInt32(szJson.Substring(2, 2));
                            }
                        }
                        else
                        {
                            year = 1913;
                            month = 1;
                            date = 1;
                        }

                        break;
                    //YMMdd
                    case "YMMdd":

                        // Seven digits with a three-digit Minguo year: "0850312" gives 085 + 1911
                        // = 1996, then month 03 and day 12.
                        if (szJson.Length == 7)
                        {
                            year = Convert.ToInt32(szJson.Substring(0, 3)) + 1911;
                            month = Convert.ToInt32(szJson.Substring(3, 2));
                            date = Convert.ToInt32(szJson.Substring(5, 2));
                        }
                        
                        break;
                    //yyyy年MM月dd日
                    case "yyyy年MM月dd日":
                        //正則表達式抓出字串中的數字
                        MatchCollection matchesDate = Regex.Matches(szJson, @"\d+");

                        if (matchesDate.Count >= 3)
                        {
                            // Unlike the Minguo layouts, the first number is taken as the
                            // Gregorian year with no offset.
                            year = int.Parse(matchesDate[0].Captures[0].Value);
                            
                            month = int.Parse(matchesDate[1].Captures[0].Value);
                            date = int.Parse(matchesDate[2].Captures[0].Value);
                        }

                        break;
                    // dd/MM/YYYY  有效期限
                    case "dd/MM/YYYY":
                        // There is no length check here: text with fewer than two slashes throws
                        // on the index, and the catch returns 1912-01-01.
                        string[] slashParts = szJson.Split('/');
                        year = int.Parse(slashParts[2]);
                        month = int.Parse(slashParts[1]);
                        date = int.Parse(slashParts[0]);

                        break;
                    // dd-MM-YYYY  有效期限
                    case "dd-MM-YYYY":
                        string[] dashParts = szJson.Split('-');
                        // Each part is trimmed, so "12 - 03 - 2030" parses as 2030-03-12.
                        year = int.Parse(dashParts[2].Trim());
                        month = int.Parse(dashParts[1].Trim());
                        date = int.Parse(dashParts[0].Trim());

                        break;
                    // dd JAN yyyy  有效期限
                    case "dd JAN yyyy":
                        string[] spaceParts = szJson.Split(' ');
                        date = int.Parse(spaceParts[0].Trim());
                        // Only the first four characters of the third word are read, so text after
                        // the year is ignored, and the words must be separated by single spaces.
                        // Month names match only in all caps or title case; any other spelling
                        // leaves month 1.
                        year = int.Parse(spaceParts[2].Substring(0,4));

                        switch (spaceParts[1])
                        {
                            case "JAN":
                            case "Jan":
                                month = 1;
                                break;
                            case "FEB":
                            case "Feb":
                                month = 2;
                                break;
                            case "MAR":
                            case "Mar":
                                month = 3;
                                break;
                            case "APR":
                            case "Apr":
                                month = 4;
                                break;
                            case "MAY":
                            case "May":
                                month = 5;
                                break;
                            case "JUN":
                            case "Jun":
                                month = 6;
                                break;
                            case "JUL":
                            case "Jul":
                                month = 7;
                                break;
                            case "AUG":
                            case "Aug":
                                month = 8;
                                break;
                            case "SEP":
                            case "Sep":
                                month = 9;
                                break;
                            case "OCT":
                            case "Oct":
                                month = 10;
                                break;
                            case "NOV":
                            case "Nov":
                                month = 11;
                                break;
                            case "DEC":
                            case "Dec":
                                month = 12;
                                break;        
                        }

                        break;
                    // dd.MM.YYYY
                    case "dd.MM.YYYY":
                        string[] dotParts = szJson.Split('.');
                        // A four-digit year is expected. A two-digit year is taken literally:
                        // "12.03.30" builds year 30, falls below the DateTimePicker minimum and
                        // becomes 1912-01-01.
                        year = int.Parse(dotParts[2]);
                        month = int.Parse(dotParts[1]);
                        date = int.Parse(dotParts[0]);

                        break;
                    // dd.MM.YY    
                    case "dd.MM.YY":
                        // The text must be exactly eight characters, such as "12.03.30". With a
                        // nonzero obj the expiry rule finds 30 below 75, giving 2030; D2 keeps a
                        // year such as 5 as "05", so it becomes 2005.
                        if (szJson.Length == 8)
                        {
                            string[] shortDotParts = szJson.Split('.');
                            year = int.Parse(shortDotParts[2]);
                            month = int.Parse(shortDotParts[1]);
                            date = int.Parse(shortDotParts[0]);

                            if (((int)obj == 0) ? (this.Decide20or19_BOD(year)) : this.Decide20or19_EX(year))
                            {
                                year = Convert.ToInt32("20" + year.ToString("D2"));
                            }
                            else
                            {
                                year = Convert.ToInt32("19" + year.ToString("D2"));
                            }
                        }

                        break;
                    // YYYY-MM-dd
                    case "YYYY-MM-dd":
                        string[] isoParts = szJson.Split('-');
                        year = int.Parse(isoParts[0].Trim());
                        month = int.Parse(isoParts[1].Trim());
                        date = int.Parse(isoParts[2].Trim());

                        break;
                }

                // Invalid combinations such as month 13 or 30 February throw here and are caught.
                time = new DateTime(year, month, date);
            }
            catch
            {
                // Every exception from the branches or the constructor lands here and returns the
                // sentinel directly, skipping the range check.
                time = new DateTime(1912, 1, 1);
                return time;
            }

            //最大日期
            if (time < DateTimePicker.MinimumDateTime || time > DateTimePicker.MaximumDateTime)
            {
                // DateTimePicker accepts 1753-01-01 through 9998-12-31, and a parsed date outside
                // that range is replaced by the sentinel.
                time = new DateTime(1912, 1, 1);
            }

            return time;
        }

        /// <summary>
        /// This is the birth-date rule: the pivot is the current year minus 2000, and a two-digit
        /// year below it is placed in the 2000s. If Today.Year is 2030 the pivot is 30, so 29 means
        /// 2029 and 30 means 1930.
        /// </summary>
        private bool Decide20or19_BOD(int nYear)
        {
            int nCurYear = System.DateTime.Today.Year;
            if (nYear < (nCurYear - 2000))
                return true;

            return false;
        }

        private bool Decide20or19_EX(int nYear)
        {
            // This is the expiry rule with a fixed pivot: 0 to 74 map to the 2000s and 75 to 99
            // map to the 1900s, so 74 gives 2074 and 75 gives 1975.
            if (nYear < 75)
                return true;

            return false;
        }

        private void JpgXMPEditter(string szType, string szJsonString, string szImagePath)
        {
        }
    }
}
