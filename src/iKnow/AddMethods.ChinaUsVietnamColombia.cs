/*
 * Turns the JSON output of document recognition into one database row per scan, for five card and
 * invoice layouts. Each method builds the saved image path from the file name(s), parses the JSON
 * into a typed object, and fills three parallel lists (column, value, value type) that
 * form.m_DBConnecter.AddDBData inserts into the table of the current type,
 * form.m_ListID[form.m_nType].szType. The right panel's listItemCtrl entries map JSON names to DB
 * columns, and every row starts with ImagePath and ends with ChkinDate. When nothing is
 * recognised, the method either stores an image-only row (if m_bSaveRecgFail is set) and returns
 * 1, or shows an error, deletes the image files and returns -1. Exceptions are logged, the preview
 * image is cleared, the files are deleted and -1 is returned; every exit first resets the
 * processing panel and disposes the timer unless m_bReadImg is set.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace iKnow
{
    public partial class AddMethods
    {
        #region 中國_發票
        /// <summary>
        /// Handles one invoice image. filename is a base name without extension, and the image is
        /// expected at m_szSavePath\name.jpg. nul1 and nul2 are not read. Returns 1 when a row is
        /// written, which includes the image-only row written for a failed recognition, and -1
        /// after an error message or exception.
        /// </summary>
        public int AddData_CN_VAT_INVOICE(object filename, object jsonstr, object nul1, object nul2, FormMain form)
        {
            setCurrentUICulture();

            string jsondata = Convert.ToString(jsonstr);
            string name = Convert.ToString(filename);
            string szPath = null;

            // The ".jpg" extension and backslash separator are fixed here. The later rename and
            // deletes all work from this path.
            szPath = form.m_szSavePath + "\\" + name + ".jpg";

            try
            {
                JSONOBJ_CN_VAT_INVOICE data = null;

                // The inner catch turns malformed JSON into a null result. That sends it down the
                // recognition-failed branch below instead of the outer handler, which shows
                // "Exception!" and clears the preview.
                try
                {
                    data = JsonConvert.DeserializeObject<JSONOBJ_CN_VAT_INVOICE>(jsondata);
                }
                catch (Exception)
                {
                    data = null;
                }

                // An empty string and unparseable text both land here, so either case is treated
                // as a failed recognition rather than an error.
                if (data == null || string.IsNullOrEmpty(jsondata))
                {
                    // With m_bSaveRecgFail set, the failed scan is still recorded, but only with
                    // its image path and check-in time, and the image file is kept.
                    if (form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList cols = new ArrayList();
                        ArrayList vals = new ArrayList();
                        ArrayList types = new ArrayList();

                        cols.Add("ImagePath");
                        vals.Add(szPath);
                        types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        cols.Add("ChkinDate");
                        vals.Add(DateTime.Now);
                        types.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                        // The table name comes from the currently selected type entry, so m_nType
                        // must still point at the type the scan was made for.
                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, cols, vals, types);

                        // There is no finally block, so this UI reset and timer disposal are
                        // repeated before every return; a new exit path must repeat them too.
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                        {
                            form.timer.Dispose();
                        }

                        return 1;
                    }

                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                    {
                        form.timer.Dispose();
                    }

                    // Without the save-failed option, the user sees the localised recognition
                    // error and the image file is removed, so nothing of the scan remains.
                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                    if (szPath != null)
                    {
                        File.Delete(szPath);
                    }
                    return -1;
                }

                // With naming rule 1 on and a non-empty invoice number, the image is renamed to
                // that number. Example: No = "12345" gives 12345.jpg; if that exists,
                // 12345-001.jpg, then 12345-002.jpg, and so on.
                if (!string.IsNullOrEmpty(data.No) && form.m_FormSetting.m_bNamingRule_1)
                {
                    string szNewPath = Path.Combine(Path.GetDirectoryName(szPath), data.No.ToString() + Path.GetExtension(szPath));
                    int nRenamed = 1;
                    while (File.Exists(szNewPath))
                    {
                        // The counter is post-incremented and padded to three digits, so the first
                        // collision suffix is -001.
                        szNewPath = Path.Combine(Path.GetDirectoryName(szPath), data.No.ToString() + "-" + (nRenamed++).ToString("000") + Path.GetExtension(szPath));
                    }
                    // szPath is only updated after the move succeeds, so if File.Move throws, the
                    // outer handler deletes the file under its original name.
                    File.Move(szPath, szNewPath);
                    szPath = szNewPath;
                }

                // These three lists are parallel: entry i of each describes one column, so every
                // Add must happen on all three together and in the same order.
                ArrayList m_arrColoumn;
                ArrayList m_arrData;
                ArrayList m_arrValType;
                m_arrColoumn = new ArrayList();
                m_arrData = new ArrayList();
                m_arrValType = new ArrayList();

                m_arrColoumn.Add("ImagePath");
                m_arrData.Add(szPath);
                m_arrValType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                // Each configured field of the current type's right panel supplies a JSON property
                // name, a DB column name and a field type. A field is added only when its JSON
                // name is set and the parsed object returns a non-null value for it.
                for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    object data_info = data[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    int nValueType = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                    string szColumn = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;
                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && data_info != null)
                    {
                        // A positive field type is treated as a date. The string is parsed with a
                        // pattern using the Chinese year, month and day characters.
                        if (nValueType > 0)
                        {
                            data_info = DateTimeConverter((string)data_info, "yyyy年MM月dd日", null);
                            // The converted value is unboxed as DateTime. A result with year 1912
                            // is left out of the row entirely, so that column receives no value.
                            if (((DateTime)data_info).Year == 1912)
                                continue;
                        }
                        m_arrColoumn.Add(szColumn);
                        m_arrData.Add(data_info);
                        m_arrValType.Add(nValueType);
                    }
                }

                // ChkinDate is always the last column and takes the local clock at insert time.
                m_arrColoumn.Add("ChkinDate");
                m_arrData.Add(DateTime.Now);
                m_arrValType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, m_arrColoumn, m_arrData, m_arrValType);

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                {
                    form.timer.Dispose();
                }
            }
            catch (Exception e)
            {
                // The full exception text, stack included, goes to the error log before any
                // cleanup runs.
                FormMain.WriteErrorLog(e.ToString());

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                {
                    form.timer.Dispose();
                }

                // The first picture box of the left panel is emptied, because the image behind it
                // is about to be deleted.
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                // szPath is the renamed path if the rename completed before the exception, so the
                // file under its current name is the one removed.
                if (szPath != null)
                {
                    File.Delete(szPath);
                }
                return -1;
            }

            return 1;
        }
        #endregion

        #region 美國_紐約駕照
        /// <summary>
        /// Handles a licence scan made of one or two images. filename holds one base name or
        /// "front,back". jsonstr_F is the first result and jsonstr_B the second; nul is not read.
        /// With a single image, jsonstr_F may hold either side, and the side is told apart by the
        /// tags checked below.
        /// </summary>
        public int AddData_US_NY_DL(object filename, object jsonstr_F, object jsonstr_B, object nul, FormMain form)
        {
            setCurrentUICulture();

            bool blnGetBack = true;
            bool bDLInfo = false;

            string szPath = null;
            string jsondata_F = Convert.ToString(jsonstr_F);
            string jsondata_B = "";


            // Example: "a,b" gives szPath "<save>\a.jpg;<save>\b.jpg". That joined string is what
            // gets stored in ImagePath and later split again for deletion.
            string[] arrfName = filename.ToString().Split(',');
            if (arrfName.Count() == 1)
            {
                blnGetBack = false;
                szPath = form.m_szSavePath + "\\" + arrfName[0] + ".jpg";
            }
            else
            {
                szPath = form.m_szSavePath + "\\" + arrfName[0] + ".jpg" + ';' + form.m_szSavePath + "\\" + arrfName[1] + ".jpg";
                jsondata_B = Convert.ToString(jsonstr_B);
            }

            try
            {
                JSONOBJ_US_CA_DL_B data_B = null;
                JSONOBJ_US_CA_DL_B_PDF417 data_Bpdf = null;
                JSONOBJ_US_CA_DL_DATA data_Bdata = null;

                JSONOBJ_US_CA_DL_F data_FA = null;
                JSONOBJ_US_CA_DL_DATA data_Fdata = null;


                JSONOBJ_US_CA_DL_DATA data = new JSONOBJ_US_CA_DL_DATA();

                // The front is parsed whenever there are two images, or, with one image, only when
                // its JSON contains the front tag.
                if (blnGetBack || (!blnGetBack && jsondata_F.Contains("US_NYDL0_F")))
                {
                    // This parse has no inner try, so malformed front JSON goes straight to the
                    // outer exception handler rather than the recognition-failed branch.
                    data_FA = JsonConvert.DeserializeObject<JSONOBJ_US_CA_DL_F>(jsondata_F);
                    data_Fdata = new JSONOBJ_US_CA_DL_DATA();
                    if (data_FA != null)
                    {
                        data_Fdata.IDNumber = data_FA.id;
                        data_Fdata.ExpirationDate = StringTransfer(data_FA.expires);
                        data_Fdata.FamilyName = data_FA.last;
                        data_Fdata.FirstName = data_FA.first;
                        data_Fdata.AddressStreet1 = data_FA.Address;
                        data_Fdata.DateOfBirth = StringTransfer(data_FA.dob);

                    }
                }

                if (blnGetBack || (!blnGetBack && jsondata_F.Contains("US_NYDL0_B")))
                {
                    // With two images the back JSON comes from the second argument; with one image
                    // it is the single result string itself.
                    data_B = JsonConvert.DeserializeObject<JSONOBJ_US_CA_DL_B>(blnGetBack ? jsondata_B : jsondata_F);

                    // The back result nests JSON twice. The PDF417 node is turned back into text
                    // and parsed, and then its Data node is parsed again into the licence data
                    // type.
                    if (data_B != null && !string.IsNullOrEmpty(Convert.ToString(data_B.PDF417)))
                    {
                        data_Bpdf = JsonConvert.DeserializeObject<JSONOBJ_US_CA_DL_B_PDF417>(data_B.PDF417.ToString());
                    }
                    if (data_Bpdf != null && !string.IsNullOrEmpty(Convert.ToString(data_Bpdf.Data)))
                    {
                        data_Bdata = JsonConvert.DeserializeObject<JSONOBJ_US_CA_DL_DATA>(data_Bpdf.Data.ToString());
                        // A missing FirstName is filled from GivenNames before the merge, so the
                        // back can still override the front's first name.
                        if (string.IsNullOrEmpty(data_Bdata.FirstName))
                        {
                            data_Bdata.FirstName = data_Bdata.GivenNames;
                        }
                    }
                }

                // Front fields are copied first so that back values, when present, can replace
                // them in the next block.
                if (data_FA != null)
                {
                    bDLInfo = true;
                    data.IDNumber = data_Fdata.IDNumber;
                    data.ExpirationDate = data_Fdata.ExpirationDate;
                    data.FamilyName = data_Fdata.FamilyName;
                    data.FirstName = data_Fdata.FirstName;
                    data.AddressStreet1 = data_Fdata.AddressStreet1;
                    data.DateOfBirth = data_Fdata.DateOfBirth;
                }

                // These back-only fields are copied as they are, even when empty, since the front
                // never supplies them.
                if (data_Bdata != null)
                {
                    bDLInfo = true;
                    data.MiddleNames = data_Bdata.MiddleNames;
                    data.IssueDate = data_Bdata.IssueDate;
                    data.Sex = data_Bdata.Sex;
                    data.EyeColor = data_Bdata.EyeColor;
                    data.Height = data_Bdata.Height;
                    data.AddressCity = data_Bdata.AddressCity;
                    data.AddressJurisdictionCode = data_Bdata.AddressJurisdictionCode;
                    data.AddressPostalCode = data_Bdata.AddressPostalCode;
                    data.DocumentDiscriminator = data_Bdata.DocumentDiscriminator;
                    data.CountryIdentification = data_Bdata.CountryIdentification;
                    data.FamilyNameTruncation = data_Bdata.FamilyNameTruncation;
                    data.FirstNameTruncation = data_Bdata.FirstNameTruncation;
                    data.MiddleNameTruncation = data_Bdata.MiddleNameTruncation;
                    data.HairColor = data_Bdata.HairColor;
                    // data_Bpdf is never null here, because data_Bdata is only set after data_Bpdf
                    // is parsed.
                    data.Raw = data_Bpdf.Raw;

                    // For the six fields both sides can carry, a back value wins only when it is
                    // non-empty. Example: front FamilyName "A" and empty back FamilyName leaves
                    // "A".
                    if (!string.IsNullOrEmpty(data_Bdata.IDNumber))
                    {
                        data.IDNumber = data_Bdata.IDNumber;
                    }
                    if (!string.IsNullOrEmpty(data_Bdata.ExpirationDate))
                    {
                        data.ExpirationDate = data_Bdata.ExpirationDate;
                    }
                    if (!string.IsNullOrEmpty(data_Bdata.FamilyName))
                    {
                        data.FamilyName = data_Bdata.FamilyName;
                    }
                    if (!string.IsNullOrEmpty(data_Bdata.FirstName))
                    {
                        data.FirstName = data_Bdata.FirstName;
                    }
                    if (!string.IsNullOrEmpty(data_Bdata.AddressStreet1))
                    {
                        data.AddressStreet1 = data_Bdata.AddressStreet1;
                    }
                    if (!string.IsNullOrEmpty(data_Bdata.DateOfBirth))
                    {
                        data.DateOfBirth = data_Bdata.DateOfBirth;
                    }
                }

                // bDLInfo is set only when a front object or back data object was produced, so an
                // unparsed or tag-less single image ends up here.
                if (!bDLInfo)
                {
                    //if check save failed image, if true then save to database
                    if (form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList cols = new ArrayList();
                        ArrayList vals = new ArrayList();
                        ArrayList types = new ArrayList();

                        cols.Add("ImagePath");
                        vals.Add(szPath);
                        types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        cols.Add("ChkinDate");
                        vals.Add(DateTime.Now);
                        types.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, cols, vals, types);

                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                        {
                            form.timer.Dispose();
                        }

                        return 1;
                    }


                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                    {
                        form.timer.Dispose();
                    }

                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                    // Each base name from the original list is deleted as its own .jpg file,
                    // whether one or two images were given.
                    if (arrfName.Count() > 0)
                    {
                        foreach (string fileName in arrfName)
                        {
                            File.Delete(form.m_szSavePath + "\\" + fileName + ".jpg");
                        }
                    }
                    return -1;
                }


                ArrayList m_arrColoumn;
                ArrayList m_arrData;
                ArrayList m_arrValType;
                m_arrColoumn = new ArrayList();
                m_arrData = new ArrayList();
                m_arrValType = new ArrayList();

                m_arrColoumn.Add("ImagePath");
                m_arrData.Add(szPath);
                m_arrValType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                // The Raw column goes right after ImagePath and only when the back barcode
                // produced raw text.
                if (data_Bpdf != null && !string.IsNullOrEmpty(data_Bpdf.Raw))
                {
                    m_arrColoumn.Add("Raw");
                    m_arrData.Add(data_Bpdf.Raw);
                    m_arrValType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                }

                for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    object data_info = data[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    int nValueType = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                    string szColumn = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;
                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && data_info != null)
                    {
                        if (nValueType > 0)
                        {
                            // Only these three date columns are parsed, using a month-day-year
                            // pattern without separators. Other date-typed fields keep their raw
                            // value.
                            if (szColumn == "ExpirationDate" || szColumn == "IssueDate" || szColumn == "DateOfBirth")
                            {
                                data_info = DateTimeConverter((string)data_info, "MMddyyyy", null);
                            }
                            // The year check runs on the text form of the value, so it also
                            // applies to date fields that were not converted above.
                            if (data_info.ToString().Contains("1912"))
                                continue;
                        }
                        m_arrColoumn.Add(szColumn);
                        m_arrData.Add(data_info);
                        m_arrValType.Add(nValueType);
                    }
                }

                m_arrColoumn.Add("ChkinDate");
                m_arrData.Add(DateTime.Now);
                m_arrValType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, m_arrColoumn, m_arrData, m_arrValType);

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                {
                    form.timer.Dispose();
                }
            }
            catch (Exception e)
            {
                FormMain.WriteErrorLog(e.ToString());

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                {
                    form.timer.Dispose();
                }

                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (szPath != null)
                {
                    // The joined path is split on ';' so each image file is deleted separately.
                    foreach (string p in szPath.Split(';')) File.Delete(p);
                }
                return -1;
            }

            return 1;
        }
        #endregion

        #region 越南_身分證
        /// <summary>
        /// Handles one ID image. filename is a base name without extension, and nul1 and nul2 are
        /// not read. It uses the same return codes and cleanup as the invoice method, but has no
        /// renaming step.
        /// </summary>
        public int AddData_VNID(object filename, object jsonstr, object nul1, object nul2, FormMain form)
        {
            setCurrentUICulture();

            string jsondata = Convert.ToString(jsonstr);
            string name = Convert.ToString(filename);
            string szPath = null;

            szPath = form.m_szSavePath + "\\" + name + ".jpg";


            try
            {
                JSONOBJ_VNID data = null;

                // As with the invoice, a parse error is caught here so that bad JSON takes the
                // recognition-failed branch.
                try
                {
                    data = JsonConvert.DeserializeObject<JSONOBJ_VNID>(jsondata);
                }
                catch (Exception)
                {
                    data = null;
                }

                if (data == null || string.IsNullOrEmpty(jsondata))
                {
                    if (form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList cols = new ArrayList();
                        ArrayList vals = new ArrayList();
                        ArrayList types = new ArrayList();

                        cols.Add("ImagePath");
                        vals.Add(szPath);
                        types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        cols.Add("ChkinDate");
                        vals.Add(DateTime.Now);
                        types.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, cols, vals, types);

                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                        {
                            form.timer.Dispose();
                        }

                        return 1;
                    }

                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                    {
                        form.timer.Dispose();
                    }

                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                    if (szPath != null)
                    {
                        File.Delete(szPath);
                    }
                    return -1;
                }


                ArrayList m_arrColoumn;
                ArrayList m_arrData;
                ArrayList m_arrValType;
                m_arrColoumn = new ArrayList();
                m_arrData = new ArrayList();
                m_arrValType = new ArrayList();

                m_arrColoumn.Add("ImagePath");
                m_arrData.Add(szPath);
                m_arrValType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                // The panel's field list drives which JSON properties become columns; properties
                // not listed there are dropped.
                for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    object data_info = data[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    int nValueType = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                    string szColumn = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;
                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && data_info != null)
                    {
                        if (nValueType > 0)
                        {
                            // Only the Birthday and ExpiredDate columns are run through
                            // DateTimeConverter, with a day/month/year pattern. Other date-typed
                            // fields are kept as they are.
                            if (szColumn == "Birthday" || szColumn == "ExpiredDate")
                            {
                                data_info = DateTimeConverter((string)data_info, "dd/MM/YYYY", null);
                            }
                            // Any date-typed value whose text contains "1912" is left out of the
                            // row.
                            if (data_info.ToString().Contains("1912"))
                                continue;
                        }

                        m_arrColoumn.Add(szColumn);
                        m_arrData.Add(data_info);
                        m_arrValType.Add(nValueType);
                    }
                }

                m_arrColoumn.Add("ChkinDate");
                m_arrData.Add(DateTime.Now);
                m_arrValType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, m_arrColoumn, m_arrData, m_arrValType);

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                {
                    form.timer.Dispose();
                }
            }
            catch (Exception e)
            {
                FormMain.WriteErrorLog(e.ToString());

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                {
                    form.timer.Dispose();
                }

                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (szPath != null)
                {
                    File.Delete(szPath);
                }
                return -1;
            }

            return 1;
        }
        #endregion
        #region SmartZone
        /// <summary>
        /// Handles one insurance-card image plus an optional face image. photopath is the face
        /// image's file path; nul is not read. The recognition JSON is a wrapper whose Data node
        /// holds the card fields.
        /// </summary>
        public int AddData_CN_Insure(object filename, object jsonstr, object nul, object photopath, FormMain form)
        {
            setCurrentUICulture();

            string jsondata = Convert.ToString(jsonstr);
            string name = Convert.ToString(filename);
            string szPath = form.m_szSavePath + "\\" + name + ".jpg";
            string faceimage = Convert.ToString(photopath);
            // A missing face image file is replaced by an empty string. Later File.Exists checks
            // on "" are false, so no FaceImage column is written and no delete is attempted.
            if (!File.Exists(faceimage))
                faceimage = "";
            try
            {
                JSONOBJ_SMARTZONE data = null;
                JSONOBJ_CN_INSURE dataCLI = null;
                try
                {
                    data = JsonConvert.DeserializeObject<JSONOBJ_SMARTZONE>(jsondata);
                    // The Data node is converted to text and parsed a second time into the card
                    // type. If Data is null, ToString throws, and the catch below treats that as a
                    // failed recognition.
                    if (data != null && !string.IsNullOrEmpty(data.Data.ToString()))
                    {
                        dataCLI = JsonConvert.DeserializeObject<JSONOBJ_CN_INSURE>(data.Data.ToString());
                    }

                }
                catch (Exception)
                {
                    // Only the wrapper is reset here; dataCLI is still null if either parse threw,
                    // which is what the check below tests.
                    data = null;
                }

                // Success depends on the inner card object, not on the wrapper, so a wrapper with
                // no usable Data still counts as a failed recognition.
                if (dataCLI == null || string.IsNullOrEmpty(jsondata))
                {
                    if (form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList cols = new ArrayList();
                        ArrayList vals = new ArrayList();
                        ArrayList types = new ArrayList();

                        cols.Add("ImagePath");
                        vals.Add(szPath);
                        types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                        // The face image path is recorded with the failed scan when that file
                        // exists, so both images stay linked in the stored row.
                        if (File.Exists(faceimage))
                        {
                            cols.Add("FaceImage");
                            vals.Add(faceimage);
                            types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                        }

                        cols.Add("ChkinDate");
                        vals.Add(DateTime.Now);
                        types.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, cols, vals, types);

                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                        {
                            form.timer.Dispose();
                        }

                        return 1;
                    }

                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                    {
                        form.timer.Dispose();
                    }

                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                    if (szPath != null)
                    {
                        File.Delete(szPath);
                    }
                    // On an unsaved failure, the face image is deleted together with the card
                    // image.
                    if (File.Exists(faceimage))
                        File.Delete(faceimage);
                    return -1;
                }

                ArrayList m_arrColoumn;
                ArrayList m_arrData;
                ArrayList m_arrValType;
                m_arrColoumn = new ArrayList();
                m_arrData = new ArrayList();
                m_arrValType = new ArrayList();

                m_arrColoumn.Add("ImagePath");
                m_arrData.Add(szPath);
                m_arrValType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                // FaceImage sits between ImagePath and the recognised fields when the file exists.
                if (File.Exists(faceimage))
                {
                    m_arrColoumn.Add("FaceImage");
                    m_arrData.Add(faceimage);
                    m_arrValType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                }

                for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    // dataCLI is not null here: an empty Data took the failed-recognition path
                    // above.
                    object data_info = dataCLI[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    int nValueType = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                    string szColumn = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;
                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && data_info != null)
                    {
                        if (nValueType > 0)
                        {
                            // Only the BOD column is parsed, with the year-month-day pattern using
                            // Chinese characters. Other date-typed fields keep their raw text for
                            // the 1912 check.
                            if (szColumn == "BOD")  //生日
                            {
                                data_info = DateTimeConverter((string)data_info, "yyyy年MM月dd日", null);
                            }
                            if (data_info.ToString().Contains("1912"))
                                continue;
                        }

                        m_arrColoumn.Add(szColumn);
                        m_arrData.Add(data_info);
                        m_arrValType.Add(nValueType);
                    }
                }

                m_arrColoumn.Add("ChkinDate");
                m_arrData.Add(DateTime.Now);
                m_arrValType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, m_arrColoumn, m_arrData, m_arrValType);

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                {
                    form.timer.Dispose();
                }
            }
            catch (Exception e)
            {
                FormMain.WriteErrorLog(e.ToString());

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                {
                    form.timer.Dispose();
                }

                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (szPath != null)
                {
                    File.Delete(szPath);
                }
                // The face image is removed on an exception as well, and only when it still
                // exists.
                if (File.Exists(faceimage))
                    File.Delete(faceimage);
                return -1;
            }

            return 1;
        }
        /// <summary>
        /// Handles an ID scan of one or two images plus an optional face image. filename is one
        /// base name or "front,back". With a single image, the JSON tags decide whether it is read
        /// as the front, the back, or both.
        /// </summary>
        public int AddData_COID(object filename, object jsonstr_F, object jsonstr_B, object photopath, FormMain form)
        {
            setCurrentUICulture();

            // blnGetBack starts false and is set only when two file names are given; bCOIDInfo
            // records whether any side produced card data.
            bool blnGetBack = false, bCOIDInfo = false;
            string szPath = null;
            string faceimage = Convert.ToString(photopath);
            if (!File.Exists(faceimage))
                faceimage = "";
            string jsondata_F = Convert.ToString(jsonstr_F);
            string jsondata_B = "";

            string[] arrfName = filename.ToString().Split(',');
            if (arrfName.Count() == 1)
            {
                szPath = form.m_szSavePath + "\\" + arrfName[0] + ".jpg";
            }
            else
            {
                blnGetBack = true;
                szPath = form.m_szSavePath + "\\" + arrfName[0] + ".jpg" + ';' + form.m_szSavePath + "\\" + arrfName[1] + ".jpg";
                jsondata_B = Convert.ToString(jsonstr_B);
            }

            // Both sides are created up front and outside the try, so the field loop can index
            // either one without a null check even when only one side was parsed.
            JSONOBJ_SMARTZONE data_F = new JSONOBJ_SMARTZONE();
            JSONOBJ_COID_F data_Fcoid = new JSONOBJ_COID_F();

            JSONOBJ_SMARTZONE data_B = new JSONOBJ_SMARTZONE();
            JSONOBJ_COID_B data_Bcoid = new JSONOBJ_COID_B();

            try
            {
                // The condition reduces to two images, or one image whose JSON contains the front
                // tag.
                if (blnGetBack || (!blnGetBack && jsondata_F.Contains("COID_0")))  //身分證
                {
                    data_F = JsonConvert.DeserializeObject<JSONOBJ_SMARTZONE>(jsonstr_F.ToString());
                    if (data_F != null && !string.IsNullOrEmpty(Convert.ToString(data_F.Data)))
                    {
                        data_Fcoid = JsonConvert.DeserializeObject<JSONOBJ_COID_F>(data_F.Data.ToString());
                        // Recognition counts as successful as soon as either side has a non-empty
                        // Data node.
                        bCOIDInfo = true;
                    }

                }

                // With two images the back always comes from jsonstr_B. With one image the back is
                // read from the single string only if it carries the back tag, so a single string
                // carrying both tags fills both sides.
                if (blnGetBack)  //身分證
                {
                    data_B = JsonConvert.DeserializeObject<JSONOBJ_SMARTZONE>(jsondata_B);
                    if (data_B != null && !string.IsNullOrEmpty(Convert.ToString(data_B.Data)))
                    {
                        data_Bcoid = JsonConvert.DeserializeObject<JSONOBJ_COID_B>(data_B.Data.ToString());
                        bCOIDInfo = true;
                    }
                }
                else if (!blnGetBack && jsondata_F.Contains("COID_1"))
                {
                    data_B = JsonConvert.DeserializeObject<JSONOBJ_SMARTZONE>(jsondata_F);
                    if (data_B != null && !string.IsNullOrEmpty(Convert.ToString(data_B.Data)))
                    {
                        data_Bcoid = JsonConvert.DeserializeObject<JSONOBJ_COID_B>(data_B.Data.ToString());
                        bCOIDInfo = true;
                    }
                }

                // When neither side produced Data, the failed-scan path runs, keeping images only
                // if m_bSaveRecgFail is set.
                if (!bCOIDInfo)  //判斷是否有辨識資料
                {
                    //if check save failed image, if true then save to database
                    if (form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList cols = new ArrayList();
                        ArrayList vals = new ArrayList();
                        ArrayList types = new ArrayList();

                        cols.Add("ImagePath");
                        vals.Add(szPath);
                        types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                        if (File.Exists(faceimage))
                        {
                            cols.Add("FaceImage");
                            vals.Add(faceimage);
                            types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                        }
                        cols.Add("ChkinDate");
                        vals.Add(DateTime.Now);
                        types.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, cols, vals, types);

                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                        {
                            form.timer.Dispose();
                        }

                        return 1;
                    }


                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                    {
                        form.timer.Dispose();
                    }

                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                    if (arrfName.Count() > 0)
                    {
                        // Each listed base name is deleted as a .jpg, along with the face image
                        // further below.
                        foreach (string fileName in arrfName)
                        {
                            File.Delete(form.m_szSavePath + "\\" + fileName + ".jpg");
                        }
                    }
                    if (File.Exists(faceimage))
                        File.Delete(faceimage);
                    return -1;
                }

                ArrayList m_arrColoumn;
                ArrayList m_arrData;
                ArrayList m_arrValType;
                m_arrColoumn = new ArrayList();
                m_arrData = new ArrayList();
                m_arrValType = new ArrayList();

                m_arrColoumn.Add("ImagePath");
                m_arrData.Add(szPath);
                m_arrValType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                //確防辨識到的結果在兩個json為有效值
                for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    // Each field is looked up on both sides by the same JSON name, front first.
                    object dataWithF = data_Fcoid[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    object dataWithB = data_Bcoid[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    int nValueType = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                    string szColumn = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;
                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName))
                    {
                        // A non-null front value is used; the back value is used only when the
                        // front is null. No date conversion is done here, so values are stored as
                        // parsed.
                        if (dataWithF != null)
                        {
                            if (nValueType > 0)
                            {
                                // A date-typed front value containing "1912" skips the field with
                                // continue, so the back value for that field is not tried.
                                if (dataWithF.ToString().Contains("1912"))
                                    continue;
                            }

                            m_arrColoumn.Add(szColumn);
                            m_arrData.Add(dataWithF);
                            m_arrValType.Add(nValueType);
                        }
                        else if (dataWithB != null)
                        {
                            if (nValueType > 0)
                            {
                                // The same year check applies to a back value that is used because
                                // the front one is null.
                                if (dataWithB.ToString().Contains("1912"))
                                    continue;
                            }

                            m_arrColoumn.Add(szColumn);
                            m_arrData.Add(dataWithB);
                            m_arrValType.Add(nValueType);
                        }
                    }
                }

                m_arrColoumn.Add("ChkinDate");
                m_arrData.Add(DateTime.Now);
                m_arrValType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, m_arrColoumn, m_arrData, m_arrValType);

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                {
                    form.timer.Dispose();
                }
            }
            catch (Exception e)
            {
                FormMain.WriteErrorLog(e.ToString());

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                {
                    form.timer.Dispose();
                }

                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (szPath != null)
                {
                    // The ';'-joined path is split so that one or both images are deleted,
                    // followed by the face image.
                    foreach (string p in szPath.Split(';')) File.Delete(p);
                }
                if (File.Exists(faceimage))
                    File.Delete(faceimage);
                return -1;
            }

            return 1;
        }
        #endregion

    }
}
