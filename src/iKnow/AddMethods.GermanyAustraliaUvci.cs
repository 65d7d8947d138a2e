/*
 * Turns one JSON recognition result for a scanned document into a database row, with one method
 * per document layout; the last method reads certificate entries that carry dose numbers. Each
 * method builds the capture path and an optional face-photo path from the save name, then parses
 * the JSON. If parsing fails, it either stores a row with only the images and check-in time or
 * deletes the images and returns -1. On success it fills three parallel lists of column names,
 * values and type flags, driven mostly by the field controls configured for
 * form.m_ListID[form.m_nType], adds ChkinDate last and passes the lists to AddDBData. Every return
 * path hides the processing panel and disposes the form's timer unless m_bReadImg is set.
 */
using System;
using System.Collections;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Management;
using System.Resources;
using System.Drawing;
using System.Drawing.Imaging;
using Newtonsoft.Json;

using System.Data.SQLite;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;


namespace iKnow
{
    public partial class AddMethods
    {
        /// <summary>
        /// Returns 1 when a row is written, or when a failed recognition is still stored. Returns
        /// -1 when recognition fails and nothing is stored, or when any step throws; in those cases
        /// the capture and any face photo are deleted. Person fields come from the Data member of
        /// the result, parsed a second time as JSONOBJ_DEDL.
        /// </summary>
        public int AddData_DEDL(object filename, object jsonstr, object nul, object photopath, FormMain form)
        {
            setCurrentUICulture();
            string szRecognitionResult = jsonstr.ToString();  //辨識結果(JSON字串)
            string szSavefileName = filename.ToString();
            // Both images share one save name: a save path S and a name abc give S\abc.jpg for the
            // capture and S\abc_PHOTO.jpg for the face crop.
            string szFaceFile = szSavefileName + "_PHOTO";

            //拍照路徑
            string szImagePath1_save = form.m_szSavePath + "\\" + szSavefileName + ".jpg";
            //臉部照片路徑
            string szImagePath2_save = form.m_szSavePath + "\\" + szFaceFile + ".jpg";
            // An empty string marks a missing face photo. Later File.Exists checks on "" return
            // false, so the FaceImage column is left out and nothing is deleted for it.
            if (!File.Exists(szImagePath2_save))
                szImagePath2_save = "";

            try
            {
                //jsonstr轉換成JSONOBJ
                JSONOBJ_SMARTZONE obj_smartzone = null;
                JSONOBJ_DEDL obj_dedl = null;
                try 
                {
                    // Any parse error, like an empty Data, leaves obj_dedl null below, so
                    // malformed JSON takes the same path as an empty result.
                    obj_smartzone = JsonConvert.DeserializeObject<JSONOBJ_SMARTZONE>(szRecognitionResult); 
                    // Data is parsed again into the layout-specific type only when the outer parse
                    // gives an object.
                    if (obj_smartzone!=null && !string.IsNullOrEmpty(obj_smartzone.Data.ToString()))
                        obj_dedl = JsonConvert.DeserializeObject<JSONOBJ_DEDL>(obj_smartzone.Data.ToString());
                }
                catch (Exception e1) { obj_smartzone = null; }

                //辨識結果為Null
                if (obj_dedl == null || string.IsNullOrEmpty(szRecognitionResult))
                {
                    // With the save-on-failure setting on, the scan is kept as a row with no
                    // recognized fields, so the image and scan time are still recorded.
                    if (form.m_FormSetting.m_bSaveRecgFail)
                    {
                        // These three lists are parallel: entry i of each describes one column, so
                        // every Add to one list must be matched by an Add to the other two before
                        // AddDBData reads them.
                        ArrayList fields = new ArrayList();
                        ArrayList values = new ArrayList();
                        ArrayList flag = new ArrayList();

                        fields.Add("ImagePath");
                        values.Add(szImagePath1_save);
                        flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        if (File.Exists(szImagePath2_save))
                        {
                            fields.Add("FaceImage");
                            values.Add(szImagePath2_save);
                            flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                        }
                        fields.Add("ChkinDate");
                        values.Add(DateTime.Now);
                        flag.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                        // The table is chosen by the current document type's szType. The result of
                        // AddDBData is not checked on this path, and the method returns 1 either
                        // way.
                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, fields, values, flag);
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();
                        return 1;
                    }
                    else
                    {
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();
                        // The message text is looked up in the language resources under the key
                        // MSG_ERR_RECOGNIZE.
                        MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                        if (szImagePath1_save != null)
                        {
                            // No row is written on this path, so the saved images are removed
                            // here.
                            File.Delete(szImagePath1_save);
                        }

                        if (File.Exists(szImagePath2_save))
                        {
                            File.Delete(szImagePath2_save);
                        }
                        return -1;
                    }
                }
                               
                //欄位組合
                ArrayList str_field = new ArrayList();
                ArrayList str_value = new ArrayList();
                ArrayList field_flag = new ArrayList();

                str_field.Add("ImagePath");
                str_value.Add(szImagePath1_save);
                field_flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                if (File.Exists(szImagePath2_save))
                {
                    str_field.Add("FaceImage");
                    str_value.Add(szImagePath2_save);
                    field_flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                }

                // Each configured field control maps a JSON member name (JsonName) to a column
                // name (DBName) and a type flag (nFieldType). The control list, not the JSON,
                // decides which columns are written and in what order.
                for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    // The value is looked up through the object's string indexer before JsonName
                    // is checked. A control with an empty JsonName, or one whose lookup gives
                    // null, adds no column, so an unread field is absent from the row rather than
                    // stored empty.
                    object objValue = obj_dedl[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    int nFlag = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                    string fieldName = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;

                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && objValue != null)
                    {
                        //姓(Surname)，多個部分以空白串接
                        if (fieldName == "Surname")
                        {
                            string strSurname = "";
                            // The Surname column is built from the Surname array itself rather
                            // than from objValue, and it always gets the normal flag. For example,
                            // ["AB","CD"] becomes "AB CD" once the trailing space is trimmed.
                            foreach (string surname in obj_dedl.Surname)
                            {
                                strSurname += surname + " ";
                            }

                            strSurname = strSurname.TrimEnd(' ');
                            str_field.Add(fieldName);
                            str_value.Add(strSurname);
                            field_flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                        }
                        else
                        {
                            //日期格式轉換
                            if (nFlag > 0)
                            {
                                // Only BOD, DateIssue and DateExpiry are converted, all from the
                                // dd.MM.YY pattern, with 0 as the third argument for BOD and 1 for
                                // the other two. Other fields with a positive flag pass through
                                // unchanged.
                                if (fieldName == "BOD")
                                {
                                    // The (string) cast needs the member to hold text; any other
                                    // value throws, and the catch below treats the whole scan as
                                    // failed and deletes its images.
                                    objValue = DateTimeConverter((string)objValue, "dd.MM.YY",0);
                                }

                                if (fieldName == "DateIssue" || fieldName == "DateExpiry")
                                {
                                    objValue = DateTimeConverter((string)objValue, "dd.MM.YY",1);
                                }
                                // A value whose text contains "1912" is dropped: the column is
                                // skipped entirely, not written empty. This test applies to every
                                // field with a positive flag, whether converted or not.
                                if (objValue.ToString().Contains("1912")) { continue; }
                            }

                            str_field.Add(fieldName);
                            str_value.Add(objValue);
                            // Here the control's own nFlag is passed on, unlike the Surname
                            // branch, which forces the normal flag.
                            field_flag.Add(nFlag);
                        }
                    }
                }

                //發證機關,共用同一個欄位
                if (!string.IsNullOrEmpty(obj_dedl.IssueAuth1) || !string.IsNullOrEmpty(obj_dedl.IssueAuth2))
                {
                    // The two authority parts share one IssueAuth column, joined by a space that
                    // is kept even if one part is missing. For example, IssueAuth1 "X" and
                    // IssueAuth2 null give "X ".
                    str_field.Add("IssueAuth");
                    str_value.Add(obj_dedl.IssueAuth1 + " " + obj_dedl.IssueAuth2);
                    field_flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                }


                // The check-in time is always the last column, stamped from the local clock at
                // write time and flagged as a timestamp.
                str_field.Add("ChkinDate");
                str_value.Add(DateTime.Now);
                field_flag.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                //寫入SQLite
                if (form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, str_field, str_value, field_flag) > 0)
                {
                    // m_szCombineData gets the capture path only when AddDBData returns a positive
                    // value. When it returns zero or less, no error is shown and the method still
                    // returns 1.
                    form.m_szCombineData = szImagePath1_save;
                }

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
            }
            catch (Exception ex)
            {
                // ToString writes the full exception text, stack trace included, to the error log
                // before any UI cleanup.
                FormMain.WriteErrorLog(ex.ToString());
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();

                // The first picture box of the current type's left panel is cleared, so no image
                // stays on screen for a scan that was not stored.
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (szImagePath1_save != null)
                {
                    File.Delete(szImagePath1_save);
                }

                if (File.Exists(szImagePath2_save))
                {
                    File.Delete(szImagePath2_save);
                }
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Follows the same flow as AddData_DEDL, but person fields come from the MRZ member
        /// (JSONOBJ_DEID) and the address from the Data member (JSONOBJ_DEID_ADDR). Only a missing
        /// MRZ result sends the scan down the failure path; the address is optional.
        /// </summary>
        public int AddData_DEID(object filename, object jsonstr, object nul, object photopath, FormMain form)
        {
            setCurrentUICulture();
            string szRecognitionResult = jsonstr.ToString();  //辨識結果(JSON字串)
            string szSavefileName = filename.ToString();
            string szFaceFile = szSavefileName + "_PHOTO";

            //拍照路徑
            string szImagePath1_save = form.m_szSavePath + "\\" + szSavefileName + ".jpg";
            //臉部照片路徑
            string szImagePath2_save = form.m_szSavePath + "\\" + szFaceFile + ".jpg";
            if (!File.Exists(szImagePath2_save))
                szImagePath2_save = "";

            try
            {
                //jsonstr轉換成JSONOBJ
                JSONOBJ_SMARTZONE obj_smartzone = null;
                JSONOBJ_DEID obj_deid = null;
                JSONOBJ_DEID_ADDR obj_deid_addr = null;

                try 
                {
                    obj_smartzone = JsonConvert.DeserializeObject<JSONOBJ_SMARTZONE>(szRecognitionResult); 
                    // MRZ is parsed before Data, so if parsing Data throws, obj_deid keeps its
                    // value and the scan is not treated as a failure.
                    if (obj_smartzone != null && !string.IsNullOrEmpty(obj_smartzone.MRZ.ToString()))
                        obj_deid = JsonConvert.DeserializeObject<JSONOBJ_DEID>(obj_smartzone.MRZ.ToString());
                    if (obj_smartzone != null && !string.IsNullOrEmpty(obj_smartzone.Data.ToString()))
                    {
                        // If this parse fails, obj_deid_addr stays null and the Address block
                        // below is skipped.
                        obj_deid_addr = JsonConvert.DeserializeObject<JSONOBJ_DEID_ADDR>(obj_smartzone.Data.ToString());

                        // Of a two-line address, missing lines become empty strings so the join
                        // below never concatenates nulls.
                        if (obj_deid_addr.Addr.Count() > 1 && obj_deid_addr.Addr[0] == null)
                            obj_deid_addr.Addr[0] = "";
                        if (obj_deid_addr.Addr.Count() > 1 && obj_deid_addr.Addr[1] == null)
                            obj_deid_addr.Addr[1] = "";
                    }
                }
                catch (Exception e1) { obj_smartzone = null; }

                //辨識結果為Null
                if (obj_deid == null || string.IsNullOrEmpty(szRecognitionResult))
                {
                    if (form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList fields = new ArrayList();
                        ArrayList values = new ArrayList();
                        ArrayList flag = new ArrayList();

                        fields.Add("ImagePath");
                        values.Add(szImagePath1_save);
                        flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        if (File.Exists(szImagePath2_save))
                        {
                            fields.Add("FaceImage");
                            values.Add(szImagePath2_save);
                            flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                        }
                        fields.Add("ChkinDate");
                        values.Add(DateTime.Now);
                        flag.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, fields, values, flag);
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();
                        return 1;
                    }
                    else
                    {
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();
                        MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                        if (szImagePath1_save != null)
                        {
                            File.Delete(szImagePath1_save);
                        }

                        if (File.Exists(szImagePath2_save))
                        {
                            File.Delete(szImagePath2_save);
                        }
                        return -1;
                    }
                }

                //欄位組合
                ArrayList str_field = new ArrayList();
                ArrayList str_value = new ArrayList();
                ArrayList field_flag = new ArrayList();

                str_field.Add("ImagePath");
                str_value.Add(szImagePath1_save);
                field_flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                if (File.Exists(szImagePath2_save))
                {
                    str_field.Add("FaceImage");
                    str_value.Add(szImagePath2_save);
                    field_flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                }

                // Every configured field here is read from the MRZ object, and no field needs
                // joining.
                for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    object objValue = obj_deid[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    int nFlag = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                    string fieldName = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;

                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && objValue != null)
                    {
                        //日期格式轉換
                        if (nFlag > 0)
                        {
                            // MRZ dates use the six-digit yyMMdd pattern, with 0 as the third
                            // argument for Birthday and 1 for Dateofexpiry.
                            if (fieldName == "Birthday")
                            {
                                objValue = DateTimeConverter((string)objValue, "yyMMdd",0);
                            }

                            if (fieldName == "Dateofexpiry")
                            {
                                objValue = DateTimeConverter((string)objValue, "yyMMdd",1);
                            }
                            // As in the other layouts, any positive-flag value whose text contains
                            // "1912" is skipped rather than stored.
                            if (objValue.ToString().Contains("1912")) { continue; }
                        }

                        str_field.Add(fieldName);
                        str_value.Add(objValue);
                        field_flag.Add(nFlag);
                    }
                }

                // Address needs at least two lines, and only the first two are joined. For
                // example, ["A","B","C"] gives "A B", and a one-line ["A"] writes no Address
                // column.
                if (obj_deid_addr != null && obj_deid_addr.Addr.Count()>1)
                {
                    // Nulls were already replaced by "" during parsing, so one filled line is
                    // enough. For example, ["", "B"] passes and gives " B".
                    if (!string.IsNullOrEmpty(obj_deid_addr.Addr[0]) || !string.IsNullOrEmpty(obj_deid_addr.Addr[1]))
                    {
                        str_field.Add("Address");
                        str_value.Add(obj_deid_addr.Addr[0] + " " + obj_deid_addr.Addr[1]);
                        field_flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                    }
                }

                str_field.Add("ChkinDate");
                str_value.Add(DateTime.Now);
                field_flag.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                //寫入SQLite
                if (form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, str_field, str_value, field_flag) > 0)
                {
                    form.m_szCombineData = szImagePath1_save;
                }

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
            }
            catch (Exception ex)
            {
                FormMain.WriteErrorLog(ex.ToString());
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();

                // The same cleanup as in AddData_DEDL runs: the shown image is cleared, a short
                // message appears, and both saved images are deleted before returning -1.
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (szImagePath1_save != null)
                {
                    File.Delete(szImagePath1_save);
                }

                if (File.Exists(szImagePath2_save))
                {
                    File.Delete(szImagePath2_save);
                }
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Follows the same flow as AddData_DEDL, but everything comes from the Data member parsed
        /// as JSONOBJ_AUID, and the smart-zone Type picks the date pattern.
        /// </summary>
        public int AddData_AUID(object filename, object jsonstr, object nul, object photopath, FormMain form)
        {
            setCurrentUICulture();
            string szRecognitionResult = jsonstr.ToString();  //辨識結果(JSON字串)
            string szSavefileName = filename.ToString();
            string szFaceFile = szSavefileName + "_PHOTO";

            //拍照路徑
            string szImagePath1_save = form.m_szSavePath + "\\" + szSavefileName + ".jpg";
            //臉部照片路徑
            string szImagePath2_save = form.m_szSavePath + "\\" + szFaceFile + ".jpg";
            if (!File.Exists(szImagePath2_save))
                szImagePath2_save = "";

            try
            {
                //jsonstr轉換成JSONOBJ
                JSONOBJ_SMARTZONE obj_smartzone = null;
                JSONOBJ_AUID obj_auid = null;
                try 
                {
                    obj_smartzone = JsonConvert.DeserializeObject<JSONOBJ_SMARTZONE>(szRecognitionResult); 
                    if (obj_smartzone!=null && !string.IsNullOrEmpty(obj_smartzone.Data.ToString()))
                        obj_auid = JsonConvert.DeserializeObject<JSONOBJ_AUID>(obj_smartzone.Data.ToString());
                }
                catch (Exception e1) { obj_smartzone = null; }

                //辨識結果為Null
                if (obj_auid == null || string.IsNullOrEmpty(szRecognitionResult))
                {
                    if (form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList fields = new ArrayList();
                        ArrayList values = new ArrayList();
                        ArrayList flag = new ArrayList();

                        fields.Add("ImagePath");
                        values.Add(szImagePath1_save);
                        flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        if (File.Exists(szImagePath2_save))
                        {
                            fields.Add("FaceImage");
                            values.Add(szImagePath2_save);
                            flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                        }
                        fields.Add("ChkinDate");
                        values.Add(DateTime.Now);
                        flag.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, fields, values, flag);
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();
                        return 1;
                    }
                    else
                    {
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();
                        MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                        if (szImagePath1_save != null)
                        {
                            File.Delete(szImagePath1_save);
                        }

                        if (File.Exists(szImagePath2_save))
                        {
                            File.Delete(szImagePath2_save);
                        }
                        return -1;
                    }
                }
                               
                //欄位組合
                ArrayList str_field = new ArrayList();
                ArrayList str_value = new ArrayList();
                ArrayList field_flag = new ArrayList();

                str_field.Add("ImagePath");
                str_value.Add(szImagePath1_save);
                field_flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                if (File.Exists(szImagePath2_save))
                {
                    str_field.Add("FaceImage");
                    str_value.Add(szImagePath2_save);
                    field_flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                }

                for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    object objValue = obj_auid[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    int nFlag = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                    string fieldName = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;

                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && objValue != null)
                    {
                        //地址，多行以空白串接
                        if (fieldName == "Address")
                        {
                            string address = "";
                            // Address uses the whole array, however many lines it has, joined by
                            // single spaces. For example, ["1 A ST","TOWN"] becomes "1 A ST TOWN",
                            // and the column always gets the normal flag.
                            foreach (string str in obj_auid.Address)
                            {
                                address += str + " ";
                            }

                            address = address.TrimEnd(' ');
                            str_field.Add(fieldName);
                            str_value.Add(address);
                            field_flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                        }
                        else
                        {
                            //日期格式轉換
                            if (nFlag > 0)
                            {
                                // Only ExpiryDate and DOB are converted; other positive-flag
                                // fields are subject only to the "1912" test.
                                if (fieldName == "ExpiryDate" || fieldName=="DOB")
                                {
                                    // obj_smartzone is non-null here, because obj_auid can only be
                                    // set after it parses. Type "AUDL0_F" selects the dd-MM-YYYY
                                    // pattern, and every other type uses dd JAN yyyy; both calls
                                    // pass null as the third argument.
                                    if (obj_smartzone.Type == "AUDL0_F") //澳洲駕照
                                    {
                                        objValue = DateTimeConverter((string)objValue, "dd-MM-YYYY", null);
                                    }
                                    else
                                    {
                                        objValue = DateTimeConverter((string)objValue, "dd JAN yyyy", null);
                                    }
                                }
                                if (objValue.ToString().Contains("1912")) { continue; }
                            }

                            str_field.Add(fieldName);
                            str_value.Add(objValue);
                            field_flag.Add(nFlag);
                        }
                    }
                }

                // This layout adds no joined authority or address column beyond what the controls
                // produce, so ChkinDate follows the configured fields directly.
                str_field.Add("ChkinDate");
                str_value.Add(DateTime.Now);
                field_flag.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                //寫入SQLite
                if (form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, str_field, str_value, field_flag) > 0)
                {
                    form.m_szCombineData = szImagePath1_save;
                }

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
            }
            catch (Exception ex)
            {
                FormMain.WriteErrorLog(ex.ToString());
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();

                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (szImagePath1_save != null)
                {
                    File.Delete(szImagePath1_save);
                }

                if (File.Exists(szImagePath2_save))
                {
                    File.Delete(szImagePath2_save);
                }
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Reads a certificate held as raw JSON with numeric-string keys, walking it as a JObject
        /// instead of a typed object. Each group of columns (name, birth date, issue time, entries)
        /// is read in its own try block, so a missing or malformed key drops only that group. After
        /// the write, it totals the dose numbers and updates a pass or not-pass box.
        /// </summary>
        public int AddData_UVCI(object filename, object jsonstr, object nul, object nul2,FormMain form)
        {
            setCurrentUICulture();
            string szRecognitionResult = jsonstr.ToString();  //辨識結果(JSON字串)
            string szSavefileName = filename.ToString();
            string szFaceFile = szSavefileName + "_PHOTO";

            //拍照路徑
            string szImagePath1_save = form.m_szSavePath + "\\" + szSavefileName + ".jpg";
            //臉部照片路徑
            string szImagePath2_save = form.m_szSavePath + "\\" + szFaceFile + ".jpg";
            if (!File.Exists(szImagePath2_save))
                szImagePath2_save = "";

            // Holds the sum of dn over the entries that parse fully; it stays 0 when the entry
            // list is missing or empty.
            int doseNum = 0;

            try
            {
                //jsonstr轉換成JSONOBJ
                JObject jInfo = null;

                try
                {
                    // Only a failed parse of the whole document leads to the failure path; nested
                    // keys are checked later, one group at a time.
                    jInfo = JObject.Parse(szRecognitionResult);
                }
                catch (Exception e1) { jInfo = null; }
                //辨識結果為Null
                if (jInfo == null || string.IsNullOrEmpty(szRecognitionResult))
                {
                    if (form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList fields = new ArrayList();
                        ArrayList values = new ArrayList();
                        ArrayList flag = new ArrayList();

                        fields.Add("ImagePath");
                        values.Add(szImagePath1_save);
                        flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        if (File.Exists(szImagePath2_save))
                        {
                            fields.Add("FaceImage");
                            values.Add(szImagePath2_save);
                            flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                        }
                        fields.Add("ChkinDate");
                        values.Add(DateTime.Now);
                        flag.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, fields, values, flag);
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();
                        return 1;
                    }
                    else
                    {
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();

                        MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                        if (szImagePath1_save != null)
                        {
                            File.Delete(szImagePath1_save);
                        }

                        if (File.Exists(szImagePath2_save))
                        {
                            File.Delete(szImagePath2_save);
                        }
                        return -1;
                    }
                }

                //欄位組合
                ArrayList str_field = new ArrayList();
                ArrayList str_value = new ArrayList();
                ArrayList field_flag = new ArrayList();

                str_field.Add("ImagePath");
                str_value.Add(szImagePath1_save);
                field_flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                if (File.Exists(szImagePath2_save))
                {
                    str_field.Add("FaceImage");
                    str_value.Add(szImagePath2_save);
                    field_flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                }

                // Given and family names come from the nam object under jInfo["-260"]["1"], joined
                // given name first; for example, gn "ANN" and fn "LEE" give "ANN LEE". Every
                // lookup runs before any Add, so a missing key adds nothing and the three lists
                // stay aligned.
                try
                {
                    //name         
                    JObject jInfoNam = JObject.Parse(jInfo["-260"]["1"]["nam"].ToString());
                    string strNameGn = jInfoNam["gn"].ToString();
                    string strNameFn = jInfoNam["fn"].ToString();
                    string strName = strNameGn +' '+ strNameFn;
                    str_field.Add("Name");
                    str_value.Add(strName);
                    field_flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                }
                catch { }

                try
                {
                    //DOB
                    string strDOBDateString = jInfo["-260"]["1"]["dob"].ToString();
                    // The birth date text is converted with the YYYY-MM-dd pattern and stored with
                    // the date flag. Unlike the typed layouts, no "1912" filter applies here.
                    object objDOBDateTime = DateTimeConverter(strDOBDateString, "YYYY-MM-dd",null);
                    str_field.Add("DOB");
                    str_value.Add(objDOBDateTime);
                    field_flag.Add((int)AddColumnType.COLUMN_TYPE_DATE);
                }
                catch { }

                try
                {
                    //Issued Date
                    object objIssuedDateTime = ConvertIntDateTime(Convert.ToDouble(jInfo["6"].ToString()));
                    str_field.Add("CertificateIssued");
                    str_value.Add(objIssuedDateTime);
                    field_flag.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);
                }
                catch { }

                //VC Information
                try
                {
                    // Each entry i of the v array becomes four columns numbered from 1: Type1,
                    // Date1, Brand1 and Dose1 for the first entry, Type2 and so on for the second.
                    JArray jInfoVList = JArray.Parse(jInfo["-260"]["1"]["v"].ToString());

                    for (int i = 0; i <jInfoVList.Count<JToken>(); i++)
                    {
                        try
                        {
                            JObject jObject = JObject.Parse(jInfoVList[i].ToString());


                            // In each triple the value is computed before anything is added. If a
                            // member is missing, the lookup throws before its column is added, and
                            // earlier columns of the same entry stay, so the lists never get out
                            // of step.
                            str_value.Add(jObject["vp"].ToString());
                            str_field.Add("Type" + (i + 1).ToString());
                            field_flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                            // The dt text is stored as is with the date flag; no pattern
                            // conversion is applied to entry dates.
                            str_value.Add(jObject["dt"].ToString());
                            str_field.Add("Date" + (i + 1).ToString());
                            field_flag.Add((int)AddColumnType.COLUMN_TYPE_DATE);

                            str_value.Add(jObject["mp"].ToString());
                            str_field.Add("Brand" + (i + 1).ToString());
                            field_flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                            str_value.Add(jObject["dn"].ToString());
                            str_field.Add("Dose" + (i + 1).ToString());
                            field_flag.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                            // Only entries that reach this line count toward doseNum. If dn is not
                            // an integer, the entry's four columns are already added but its dose
                            // is not summed. For example, entries with dn "1" and "2" give doseNum
                            // 3.
                            doseNum += Convert.ToInt32(jObject["dn"].ToString());
                        }
                        catch
                        {
                        }
                    }
                }
                catch { }

                str_field.Add("ChkinDate");
                str_value.Add(DateTime.Now);
                field_flag.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                //寫入SQLite
                if (form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, str_field, str_value, field_flag) > 0)
                {
                    // As in the other methods, only a positive AddDBData result sets
                    // m_szCombineData.
                    form.m_szCombineData = szImagePath1_save;
                }

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();

                // Dose Alert (the box belongs to the UI thread; AddData runs on a worker thread)
                form.Invoke(new MethodInvoker(delegate
                {
                    // The box is updated only on this success path; the failure paths never touch
                    // it. With the alert setting on, a total below 2 marks it as not passed: one
                    // entry with dn "1" gives 1, so notPass runs. With the setting off, it always
                    // shows pass.
                    if (form.m_FormSetting.m_bDoseAlert && doseNum<2)
                        form.m_FormMsgBox5.notPass();
                    else
                        form.m_FormMsgBox5.isPass();

                    // isShow keeps the box from being shown a second time while it is already up;
                    // later scans only switch its pass state.
                    if (!form.m_FormMsgBox5.isShow)
                    {
                        form.m_FormMsgBox5.isShow = true;
                        form.m_FormMsgBox5.Show();
                    }
                }));
            }
            catch (Exception ex)
            {
                FormMain.WriteErrorLog(ex.ToString());
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();

                // Any exception, including one from the UI update above, ends here: the shown
                // image is cleared and both saved images are deleted before returning -1.
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (szImagePath1_save != null)
                {
                    File.Delete(szImagePath1_save);
                }

                if (File.Exists(szImagePath2_save))
                {
                    File.Delete(szImagePath2_save);
                }
                return -1;
            }

            
            return 1;
        }

        /// <summary>
        /// Treats d as seconds since the Unix epoch (UTC) and returns that moment in local time.
        /// For example, 86400 gives 1970-01-02 00:00 UTC in local time.
        /// </summary>
        public static DateTime ConvertIntDateTime(double d)
        {
            // The seconds are added to the UTC epoch before the shift to local time, so the zone's
            // offset of that date (daylight saving included) applies.
            DateTime startTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return startTime.AddSeconds(d).ToLocalTime();
        }

        /// <summary>
        /// 取得國家代碼轉國家
        /// </summary>
        /// <param name="szCode">國家代碼</param>
        /// <returns></returns>
        private string GetCNStateByCode(string szCode)
        {
            // Callers get "not found" for an unknown code, never null.
            string value = "not found";
            // The table file is opened by a relative name, so it resolves against the process's
            // current directory, and it is read and parsed again on every call. A missing file
            // throws to the caller.
            using (StreamReader r = new StreamReader("CNStateCode.json"))
            {
                string json = r.ReadToEnd();
                JObject Jdata = JObject.Parse(json);

                // Indexing a JObject with an absent key yields null, which this test catches; a
                // present key's value is converted to a string.
                if (Jdata[szCode] != null)
                {
                    value = Jdata[szCode].Value<string>();
                }
            }
            return value;
        }
    }
}
