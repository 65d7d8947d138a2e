/*
 * Saves one recognition result, a file name plus a JSON string, as a database row, with one public
 * handler per JSON result type. Each working handler builds the image path under form.m_szSavePath
 * and deserializes the JSON into its own type. If that fails, it either stores only the image path
 * and check-in time (when m_bSaveRecgFail is set) or shows the recognition error and deletes the
 * images. On success it walks the field controls of the form's current type, maps each JsonName to
 * a DBName, converts date fields and passes three parallel lists to form.m_DBConnecter.AddDBData.
 * Its return paths then hide the processing panel and, unless m_bReadImg is set, dispose the
 * form's timer.
 */
using System;
using System.IO;
using System.Collections;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Text;
using Newtonsoft.Json;

namespace iKnow
{
    public partial class AddMethods
    {
        /// <summary>
        /// Returns 1 when a row was written and -1 when nothing was stored and the image files were
        /// deleted; nul1 and nul2 are not read. It also passes the JSON to JpgXMPEditter and can
        /// show an age alert, which the other handlers do not.
        /// </summary>
        public int AddData_TwnHID(object filename, object jsonstr, object nul1, object nul2, FormMain form)
        {
            setCurrentUICulture();
            String JsonStr = Convert.ToString(jsonstr);
            String FileName = Convert.ToString(filename);
            // The face crop sits beside the main image with "_PHOTO" added, so a file name "A01"
            // gives "A01.jpg" and "A01_PHOTO.jpg".
            String FaceFileName = FileName + "_PHOTO";
            String Imgpath = null;
            Imgpath = form.m_szSavePath + "\\" + FileName + ".jpg";
            String Imgpath1 = null;
            Imgpath1 = form.m_szSavePath + "\\" + FaceFileName + ".jpg";
            // Blanking the path makes each later File.Exists check false, because File.Exists
            // returns false for an empty string, so no FaceImage column is added and no delete is
            // tried.
            if(!File.Exists(Imgpath1))
                Imgpath1 = "";
            // -1 means no birth year is known; only a converted Birthday whose year is not 1912
            // sets it, and only then can the age alert run.
            int userbirth = -1;
            try
            {
                JSONOBJ_TWNHID jsonTwnHids = null;
                // A parse exception is folded into null so that malformed JSON takes the same path
                // as missing JSON instead of reaching the outer catch.
                try
                {
                    jsonTwnHids = JsonConvert.DeserializeObject<JSONOBJ_TWNHID>(JsonStr);
                }
                catch (Exception e)
                {
                    jsonTwnHids = null;
                }
                if(jsonTwnHids == null || string.IsNullOrEmpty(JsonStr))
                {
                    // When saving failures is enabled, the row holds only ImagePath, an optional
                    // FaceImage and ChkinDate, the images are kept, and 1 is returned as for a
                    // normal save.
                    if(form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList arraColumn = new ArrayList();
                        ArrayList arraValue = new ArrayList();
                        ArrayList arraType = new ArrayList();
                        arraColumn.Add("ImagePath");
                        arraValue.Add(Imgpath);
                        arraType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);  //document
                        if(File.Exists(Imgpath1))
                        {
                            arraColumn.Add("FaceImage");
                            arraValue.Add(Imgpath1);
                            arraType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);  //document
                        }
                        arraColumn.Add("ChkinDate");
                        arraValue.Add(DateTime.Now);
                        arraType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);  //DateTime
                        // m_ListID[m_nType] selects both the target name passed as szType and the
                        // field controls used on the success path, so m_nType must already point
                        // at this document's entry.
                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, arraColumn, arraValue, arraType);
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();
                        return 1;   //將圖檔存入資料庫
                    }
                    // Without the save flag, the panel is reset before the modal message so it
                    // does not stay visible behind it, then both image files are removed and -1
                    // tells the caller nothing was stored.
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                        form.timer.Dispose();
                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);//流程圖第一個判斷--辨識失敗
                    if (Imgpath != null)
                        File.Delete(Imgpath);
                    if(File.Exists(Imgpath1))
                        File.Delete(Imgpath1);
                    return -1;
                }
                else
                {
                    // The three lists are parallel: index k in each gives one column's name, value
                    // and column type, so every Add must be matched in the other two or AddDBData
                    // pairs values with the wrong columns.
                    ArrayList DBname = new ArrayList();  //DB名陣列
                    ArrayList DBvalue = new ArrayList();
                    ArrayList arrDBtype = new ArrayList();
                    DBname.Add("ImagePath");
                    DBvalue.Add(Imgpath);
                    arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                    if(File.Exists(Imgpath1))
                    {
                        DBname.Add("FaceImage");
                        DBvalue.Add(Imgpath1);
                        arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);  //document
                    }
                    // Field order comes from the right panel's listItemCtrl of the current type,
                    // so the column list follows the UI layout rather than the JSON.
                    for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                    {
                        // The indexer is called before the JsonName check below, so it also runs
                        // for controls that have no JsonName.
                        object strValue = jsonTwnHids[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];//jsonString 對映右側classname
                        int intDatatype = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType; //DB的datatype
                        String strdbName = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;//DB名
                        // A control is stored only when it has a JsonName and the indexer returned
                        // a value; fields absent from the JSON produce no column at all, not an
                        // empty one.
                        if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && strValue != null)
                        {
                            // nFieldType above 0 marks a typed (date) column; for those, values
                            // whose text contains "1912" are left out, while columns of type 0 or
                            // below are stored as they came.
                            if (intDatatype > 0) //document
                            {
                                if (strdbName == "Birthday")
                                {
                                    // The cast needs the indexer to return a string for Birthday;
                                    // any other type throws InvalidCastException, which reaches
                                    // the outer catch and deletes the images.
                                    strValue = DateTimeConverter((string)strValue, "民國Y年MM月dd日", null);
                                    if (((DateTime)strValue).Year != 1912)
                                        userbirth = ((DateTime)strValue).Year;
                                }
                                // For a converted Birthday this tests DateTime.ToString(), so the
                                // year part is what usually matches; a skipped field adds nothing
                                // to any of the three lists.
                                if (strValue.ToString().Contains("1912"))
                                    continue;
                            }
                            DBname.Add(strdbName);
                            DBvalue.Add(strValue);
                            arrDBtype.Add(intDatatype);
                        }
                    }
                    // ChkinDate is added after all mapped fields, so it is always the last column,
                    // with the local time of the save.
                    DBname.Add("ChkinDate");
                    DBvalue.Add(DateTime.Now);
                    arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);  //DateTime

                    //*101 明細檔，呼叫DB object編輯
                    form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, DBname, DBvalue, arrDBtype);
                    
                    // Runs only after the row is written and receives the raw JSON rather than the
                    // converted values, keyed by "TWHID".
                    JpgXMPEditter("TWHID", JsonStr, Imgpath);//修改XMP
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                        form.timer.Dispose();
                    // The alert runs only when a threshold is configured and a birth year was
                    // read; any failure while showing it is swallowed because the row is already
                    // saved and 1 must still be returned.
                    if (form.m_FormSetting.m_nYearUnderAlert > 0 && userbirth != -1)
                        try
                        {
                            // Only year numbers are compared: with a threshold of 18, a difference
                            // of 17 shows the message and 18 does not, whatever the month and day
                            // of birth.
                            if (DateTime.Today.Year - userbirth < form.m_FormSetting.m_nYearUnderAlert)
                                MessageBox.Show(FormMain.m_ResLang.GetString("MESSAGE_LB_UNDER") + form.m_FormSetting.m_nYearUnderAlert.ToString() + FormMain.m_ResLang.GetString("MESSAGE_LB_YEARS"), "iKnow");
                        }
                        catch
                        {
                        }
                    return 1;
                }
            }
            catch (Exception ex)
            {
                // Any exception in parsing, mapping, the insert or XMP editing ends here: it is
                // logged, the UI is reset, the first preview picture is cleared and both images
                // are deleted.
                FormMain.WriteErrorLog(ex.ToString());
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (Imgpath != null)
                    File.Delete(Imgpath);
                if (File.Exists(Imgpath1))
                    File.Delete(Imgpath1);
                return -1;
            }
        }

        /// <summary>
        /// Same flow as AddData_TwnHID for JSONOBJ_IDID, but dates are read with "ddMMyyyy",
        /// ExpiryDate is always treated as a date, and there is no XMP step or age alert.
        /// </summary>
        public int AddData_IDID(object filename, object jsonstr, object nul, object nul2, FormMain form)
        {
            setCurrentUICulture();
            String JsonStr = Convert.ToString(jsonstr);
            String FileName = Convert.ToString(filename);
            String FaceFileName = FileName + "_PHOTO";
            String Imgpath = null;
            Imgpath = form.m_szSavePath + "\\" + FileName + ".jpg";
            String Imgpath1 = null;
            Imgpath1 = form.m_szSavePath + "\\" + FaceFileName + ".jpg";
            if(!File.Exists(Imgpath1))
                Imgpath1 = "";
            try
            {
                JSONOBJ_IDID jsonIdids = null;
                try
                {
                    jsonIdids = JsonConvert.DeserializeObject<JSONOBJ_IDID>(JsonStr);
                }
                catch (Exception e)
                {
                    jsonIdids = null;
                }
                // As in the other handlers, an empty string or an unparsable JSON both lead here;
                // the two sub-branches differ only in whether the images are kept and recorded.
                if(jsonIdids == null || string.IsNullOrEmpty(JsonStr))
                {
                    if(form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList arraColumn = new ArrayList();
                        ArrayList arraValue = new ArrayList();
                        ArrayList arraType = new ArrayList();
                        arraColumn.Add("ImagePath");
                        arraValue.Add(Imgpath);
                        arraType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);  //document
                        if(File.Exists(Imgpath1))
                        {
                            arraColumn.Add("FaceImage");
                            arraValue.Add(Imgpath1);
                            arraType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);  //document
                        }
                        arraColumn.Add("ChkinDate");
                        arraValue.Add(DateTime.Now);
                        arraType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);  //DateTime
                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, arraColumn, arraValue, arraType);
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();
                        return 1;   //將圖檔存入資料庫
                    }
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                        form.timer.Dispose();
                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);//流程圖第一個判斷--辨識失敗
                    if (Imgpath != null)
                        File.Delete(Imgpath);
                    if(File.Exists(Imgpath1))
                        File.Delete(Imgpath1);
                    return -1;
                }
                else
                {
                    ArrayList DBname = new ArrayList();  //DB名陣列
                    ArrayList DBvalue = new ArrayList();
                    ArrayList arrDBtype = new ArrayList();
                    DBname.Add("ImagePath");
                    DBvalue.Add(Imgpath);
                    arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                    if(File.Exists(Imgpath1))
                    {
                        DBname.Add("FaceImage");
                        DBvalue.Add(Imgpath1);
                        arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);  //document
                    }
                    for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                    {
                        object strValue = jsonIdids[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];//jsonString 對映右側classname
                        int intDatatype = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType; //DB的datatype
                        String strdbName = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;//DB名
                        if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && strValue != null)
                        {
                            // ExpiryDate is converted even when its control's nFieldType is 0 or
                            // below, so its type does not have to be set in the field
                            // configuration.
                            if (intDatatype > 0 || strdbName == "ExpiryDate")  //document
                            {
                                // Every typed field goes through the same pattern, so a date laid
                                // out differently in the JSON gives whatever DateTimeConverter
                                // returns for a mismatch.
                                strValue = DateTimeConverter((string)strValue, "ddMMyyyy", null);
                                if (strdbName == "ExpiryDate")
                                    intDatatype = (int)AddColumnType.COLUMN_TYPE_DATE;
                            }
                            // As in the other handlers, only a typed value whose text contains
                            // "1912" is left out.
                            if (intDatatype <= 0 || !strValue.ToString().Contains("1912"))
                            {
                                DBname.Add(strdbName);
                                DBvalue.Add(strValue);
                                arrDBtype.Add(intDatatype);
                            }
                        }
                    }
                    DBname.Add("ChkinDate");
                    DBvalue.Add(DateTime.Now);
                    arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);  //DateTime

                    //*101 明細檔，呼叫DB object編輯
                    form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, DBname, DBvalue, arrDBtype);
                    
                    // No XMP write happens for this type: once the row is inserted, the handler
                    // only resets the UI.
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                        form.timer.Dispose();
                    return 1;
                }
            }
            catch (Exception ex)
            {
                FormMain.WriteErrorLog(ex.ToString());
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (Imgpath != null)
                    File.Delete(Imgpath);
                if (File.Exists(Imgpath1))
                    File.Delete(Imgpath1);
                return -1;
            }
        }

        public int AddData_KwID(object filename, object jsonstr, object bCombineLast, object nul, FormMain form)
        {
            return 1;
        }

        /// <summary>
        /// Handles JSONOBJ_CNID results whose Type is "CNID-B"; it rebuilds Birthday from its parts
        /// before mapping and, like the other ID handlers, records an optional face image.
        /// </summary>
        public int AddData_CnID(object filename, object jsonstr, object nul1, object nul2, FormMain form)
        {
            setCurrentUICulture();
            String JsonStr = Convert.ToString(jsonstr);
            String FileName = Convert.ToString(filename);
            String FaceFileName = FileName + "_PHOTO";
            String Imgpath = null;
            Imgpath = form.m_szSavePath + "\\" + FileName + ".jpg";
            String Imgpath1 = null;
            Imgpath1 = form.m_szSavePath + "\\" + FaceFileName + ".jpg";
            if(!File.Exists(Imgpath1))
                Imgpath1 = "";
            try
            {
                JSONOBJ_CNID jsonCnids = null;
                try
                {
                    jsonCnids = JsonConvert.DeserializeObject<JSONOBJ_CNID>(JsonStr);
                    if(jsonCnids != null)
                    {
                        // Month and day are zero padded so the parts join into eight digits: year
                        // "2001", month "3" and day "9" give "20010309"; a null month or day makes
                        // PadLeft throw, which the catch below turns into a failed recognition.
                        jsonCnids.Birthday = jsonCnids.BirthdayYear + jsonCnids.BirthdayMonth.PadLeft(2, '0') + jsonCnids.BirthdayDay.PadLeft(2, '0');
                        // A result of any other Type, including a parsed "CNID-F", is treated as a
                        // failed recognition, so this handler stores only "CNID-B" records.
                        if(jsonCnids.Type != "CNID-B")
                            jsonCnids = null;
                    } 
                }
                catch (Exception e)
                {
                    jsonCnids = null;
                }
                if(jsonCnids == null || string.IsNullOrEmpty(JsonStr))
                {
                    if(form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList arraColumn = new ArrayList();
                        ArrayList arraValue = new ArrayList();
                        ArrayList arraType = new ArrayList();
                        arraColumn.Add("ImagePath");
                        arraValue.Add(Imgpath);
                        arraType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);  //document
                        if(File.Exists(Imgpath1))
                        {
                            arraColumn.Add("FaceImage");
                            arraValue.Add(Imgpath1);
                            arraType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);  //document
                        }
                        arraColumn.Add("ChkinDate");
                        arraValue.Add(DateTime.Now);
                        arraType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);  //DateTime
                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, arraColumn, arraValue, arraType);
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();
                        return 1;   //將圖檔存入資料庫
                    }
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                        form.timer.Dispose();
                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);//流程圖第一個判斷--辨識失敗
                    if (Imgpath != null)
                        File.Delete(Imgpath);
                    if(File.Exists(Imgpath1))
                        File.Delete(Imgpath1);
                    return -1;
                }
                else
                {
                    ArrayList DBname = new ArrayList();  //DB名陣列
                    ArrayList DBvalue = new ArrayList();
                    ArrayList arrDBtype = new ArrayList();
                    DBname.Add("ImagePath");
                    DBvalue.Add(Imgpath);
                    arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                    if(File.Exists(Imgpath1))
                    {
                        DBname.Add("FaceImage");
                        DBvalue.Add(Imgpath1);
                        arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);  //document
                    }
                    for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                    {
                        object strValue = jsonCnids[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];//jsonString 對映右側classname
                        int intDatatype = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType; //DB的datatype
                        String strdbName = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;//DB名
                        if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && strValue != null)
                        {
                            // Only Birthday is converted here; other typed fields keep their JSON
                            // text and only go through the "1912" filter.
                            if (intDatatype > 0)    //document
                            {
                                if (strdbName == "Birthday")
                                    strValue = DateTimeConverter((string)strValue, "yyyymmdd", null);
                                if (strValue.ToString().Contains("1912"))
                                    continue;
                            }
                            DBname.Add(strdbName);
                            DBvalue.Add(strValue);
                            arrDBtype.Add(intDatatype);
                        }
                    }
                    DBname.Add("ChkinDate");
                    DBvalue.Add(DateTime.Now);
                    arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);  //DateTime

                    //*101 明細檔，呼叫DB object編輯
                    form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, DBname, DBvalue, arrDBtype);
                    
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                        form.timer.Dispose();
                    return 1;
                }
            }
            catch (Exception ex)
            {
                FormMain.WriteErrorLog(ex.ToString());
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (Imgpath != null)
                    File.Delete(Imgpath);
                if (File.Exists(Imgpath1))
                    File.Delete(Imgpath1);
                return -1;
            }
        }
        
        /// <summary>
        /// Handles JSONOBJ_CNID results whose Type is "CNID-F"; it has no face image file, so only
        /// Imgpath is recorded or deleted.
        /// </summary>
        public int AddData_CnIDF(object filename, object jsonstr, object nul1, object nul2, FormMain form)
        {
            setCurrentUICulture();
            String JsonStr = Convert.ToString(jsonstr);
            String FileName = Convert.ToString(filename);
            String Imgpath = null;
            Imgpath = form.m_szSavePath + "\\" + FileName + ".jpg";
            try
            {
                JSONOBJ_CNID jsonCnids = null;
                try
                {
                    jsonCnids = JsonConvert.DeserializeObject<JSONOBJ_CNID>(JsonStr);
                    // The Type check is what keeps this handler and AddData_CnID apart, since both
                    // parse the same JSON class.
                    if(jsonCnids != null && jsonCnids.Type != "CNID-F")
                        jsonCnids = null;
                }
                catch (Exception e)
                {
                    jsonCnids = null;
                }
                if(jsonCnids == null || string.IsNullOrEmpty(JsonStr))
                {
                    if(form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList arraColumn = new ArrayList();
                        ArrayList arraValue = new ArrayList();
                        ArrayList arraType = new ArrayList();
                        arraColumn.Add("ImagePath");
                        arraValue.Add(Imgpath);
                        arraType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);  //document
                        arraColumn.Add("ChkinDate");
                        arraValue.Add(DateTime.Now);
                        arraType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);  //DateTime
                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, arraColumn, arraValue, arraType);
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();
                        return 1;   //將圖檔存入資料庫
                    }
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                        form.timer.Dispose();
                    // Unlike the ID handlers above, this failure path also clears the first
                    // preview picture before the message.
                    form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);//流程圖第一個判斷--辨識失敗
                    if (Imgpath != null)
                        File.Delete(Imgpath);
                    return -1;
                }
                else
                {
                    ArrayList DBname = new ArrayList();  //DB名陣列
                    ArrayList DBvalue = new ArrayList();
                    ArrayList arrDBtype = new ArrayList();
                    DBname.Add("ImagePath");
                    DBvalue.Add(Imgpath);
                    arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                    for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                    {
                        object strValue = jsonCnids[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];//jsonString 對映右側classname
                        int intDatatype = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType; //DB的datatype
                        String strdbName = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;//DB名
                        if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && strValue != null)
                        {
                            if (intDatatype > 0)    //document
                            {
                                // Both "ExpiryDate" and "ExpireDate" are accepted as column names,
                                // so either spelling in the field configuration is converted.
                                if (strdbName == "IssueDate" || strdbName == "ExpiryDate" || strdbName == "ExpireDate")
                                    strValue = DateTimeConverter((string)strValue, "yyyymmdd", null);
                                if (strValue.ToString().Contains("1912"))
                                    continue;
                            }
                            DBname.Add(strdbName);
                            DBvalue.Add(strValue);
                            arrDBtype.Add(intDatatype);
                        }
                    }
                    DBname.Add("ChkinDate");
                    DBvalue.Add(DateTime.Now);
                    arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);  //DateTime

                    //*101 明細檔，呼叫DB object編輯
                    form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, DBname, DBvalue, arrDBtype);
                    
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                        form.timer.Dispose();
                    return 1;
                }
            }
            catch (Exception ex)
            {
                // The UI is reset before the error is logged, the reverse of the ID handlers; the
                // outcome is the same.
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                FormMain.WriteErrorLog(ex.ToString());
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (Imgpath != null)
                    File.Delete(Imgpath);
                return -1;
            }
        }
        
        /// <summary>
        /// filenameBK names an optional back-side image and jsonmrz holds the recognised fields;
        /// the fourth argument is not read. Besides the row, it writes XMP data built from the
        /// converted values plus a bank and branch lookup.
        /// </summary>
        public int AddData_Check(object filename, object filenameBK, object jsonmrz, object nul, FormMain form)
        {
            setCurrentUICulture();
            String JsonStr = Convert.ToString(jsonmrz);
            String FileName = Convert.ToString(filename);
            String FileNameBK = Convert.ToString(filenameBK);
            String Imgpath = form.m_szSavePath + "\\" + FileName + ".jpg"; //正面檔路徑
            // This merge runs before the try block, so a failure in loading, merging or saving the
            // images goes to the caller instead of the cleanup handler below.
            if (!string.IsNullOrEmpty(FileNameBK))  //若有背面
            {
                String ImgpathBK = form.m_szSavePath + "\\" + FileNameBK + ".jpg";
                // GDI+ opens files by their native path, so the paths' backslashes are turned into
                // slashes for it; elsewhere the runtime maps them.
                Bitmap imgPhotoA = new Bitmap(Imgpath.Replace('\\', '/'));
                Bitmap imgPhotoB = new Bitmap(ImgpathBK.Replace('\\', '/'));
                Bitmap imgPhotoC = null;
                // Merge mode 0 is the only mode used here; the merged result is returned through
                // imgPhotoC.
                FormMain.IL_MergeImage(imgPhotoA, imgPhotoB, 0, ref imgPhotoC);   //合併正反面，IL_MergeImage(圖1, 圖2, 合併模式, 輸出圖)
                // The merged image gets "0" added to the front file's name, for example "C7.jpg"
                // and its back become "C70.jpg".
                imgPhotoC.Save((form.m_szSavePath + "\\" + FileName + "0.jpg").Replace('\\', '/'), System.Drawing.Imaging.ImageFormat.Jpeg);
                // All three bitmaps are disposed before the deletes because a Bitmap built from a
                // file keeps that file locked until disposed.
                imgPhotoC.Dispose();
                imgPhotoA.Dispose();
                imgPhotoB.Dispose();
                File.Delete(Imgpath);
                File.Delete(ImgpathBK);
                // From here on every stored path, XMP write and cleanup delete refers to the
                // merged image, not the deleted originals.
                Imgpath = form.m_szSavePath + "\\" + FileName + "0.jpg";
            }
            try
            {
                JSONOBJ_CHECK jsonChecks = null;
                // Deserializing is skipped for an empty string, so the null check below covers
                // both empty and unparsable input.
                if(!string.IsNullOrEmpty(JsonStr))
                {
                    try
                    {
                        jsonChecks = JsonConvert.DeserializeObject<JSONOBJ_CHECK>(JsonStr);
                    }
                    catch
                    {
                        jsonChecks = null;
                    }
                }
                if(jsonChecks == null || string.IsNullOrEmpty(JsonStr))
                {
                    if(form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList arraColumn = new ArrayList();
                        ArrayList arraValue = new ArrayList();
                        ArrayList arraType = new ArrayList();
                        arraColumn.Add("ImagePath");
                        arraValue.Add(Imgpath);
                        arraType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);  //document
                        arraColumn.Add("ChkinDate");
                        arraValue.Add(DateTime.Now);
                        arraType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);  //DateTime
                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, arraColumn, arraValue, arraType);
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();
                        return 1;   //將圖檔存入資料庫
                    }
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                        form.timer.Dispose();
                    form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);//流程圖第一個判斷--辨識失敗
                    if (Imgpath != null)
                        File.Delete(Imgpath);
                    return -1;
                }
                else
                {
                    ArrayList DBname = new ArrayList();  //DB名陣列
                    ArrayList DBvalue = new ArrayList();
                    ArrayList arrDBtype = new ArrayList();
                    DBname.Add("ImagePath");
                    DBvalue.Add(Imgpath);
                    arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                    for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                    {
                        object strValue = jsonChecks[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];//jsonString 對映右側classname
                        int intDatatype = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType; //DB的datatype
                        // nFieldType 4 is stored as type 0, so such a column skips date conversion
                        // and the "1912" filter and keeps the JSON text.
                        intDatatype = (intDatatype == 4) ? 0 : intDatatype; //tiffimage改imagepath
                        String strdbName = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;//DB名
                        if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && strValue != null)
                        {
                            // & does not short-circuit, so the (string) cast runs for every field,
                            // not only CheckNo; an empty CheckNo falls back to the JSON "Number"
                            // value, which is also written back so the XMP below uses it.
                            if (strdbName == "CheckNo" & string.IsNullOrEmpty((string)strValue))
                            {
                                strValue = jsonChecks["Number"].ToString();
                                jsonChecks.Number = strValue.ToString();
                            }
                            // Amount is also copied into OriginalCurrency as a whole number, with
                            // any decimal part cut off: "1250.75" becomes "1250".
                            if (strdbName == "Amount" && !string.IsNullOrEmpty(strValue.ToString()))
                            {
                                // The (int) cast truncates toward zero, "-3.9" gives "-3", and
                                // amounts beyond the int range throw and end in the catch; because
                                // strValue is replaced, the Amount column also gets the truncated
                                // text, placed after OriginalCurrency in the lists.
                                strValue = ((int)Convert.ToDecimal(strValue.ToString(), System.Globalization.CultureInfo.InvariantCulture)).ToString();  //強制不留小數點
                                DBname.Add("OriginalCurrency");
                                DBvalue.Add(strValue);
                                arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                            }
                            if (intDatatype > 0)    //document
                            {
                                // Typed check fields are read as "yyMMdd" with 1 as the third
                                // argument, unlike the ID handlers, which pass null.
                                strValue = DateTimeConverter((string)strValue, "yyMMdd", 1);
                                if (strValue.ToString().Contains("1912"))
                                    continue;
                            }
                            DBname.Add(strdbName);
                            DBvalue.Add(strValue);
                            arrDBtype.Add(intDatatype);
                        }
                    }
                    // DueDate is always today's date, not a value from the JSON, and it is added
                    // before ChkinDate.
                    DBname.Add("DueDate");
                    DBvalue.Add(DateTime.Today);
                    arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_DATE);  //Date
                    DBname.Add("ChkinDate");
                    DBvalue.Add(DateTime.Now);
                    arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);  //DateTime

                    //*101 明細檔，呼叫DB object編輯
                    form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, DBname, DBvalue, arrDBtype);
                    // Only the dates are copied back out of the lists; the fields of output that
                    // this method never sets keep whatever values JSONOBJ_CHECKFORXMP starts with.
                    JSONOBJ_CHECKFORXMP output = new JSONOBJ_CHECKFORXMP();
                    for(int x = 0; x < DBname.Count; x++)   //輸出XMP要用dataType轉string	
                    {
                        if(DBname[x].ToString() == "DueDate")
                            output.DueDate = ((DateTime)DBvalue[x]).ToString("yyyy/MM/dd");
                        if(DBname[x].ToString() == "ChkinDate")
                            output.ReceivingDate = ((DateTime)DBvalue[x]).ToString("yyyy/MM/dd");
                    }
                    // Only a nine-character transit is split: "001234567" gives bank code "123"
                    // (index 2, length 3) and branch code "4567" (index 5, length 4); a null
                    // Transit throws and lands in the catch.
                    if(jsonChecks.Transit.Length == 9)
                    {
                        ArrayList bankBranch = form.m_DBConnecter.GetBankAndBranchName(jsonChecks.Transit.Substring(2, 3), jsonChecks.Transit.Substring(5, 4));
                        // The lookup result is read as bank name at index 0 and branch name at
                        // index 1.
                        output.Bank = bankBranch[0].ToString();
                        output.Branch = bankBranch[1].ToString();
                    }
                    // The short key names are what the XMP write receives; this JSON is built from
                    // the converted values, while the ID handler passes its raw input.
                    string strJSON = JsonConvert.SerializeObject(new
                    {
                        checkno = jsonChecks.Number,
                        rqtdate = output.ReceivingDate,
                        duedate = output.DueDate,
                        learate = output.ExchangeRate,
                        openccy = output.OriginalCurrency,
                        totccy = output.FlocalCurrency,
                        rouco = jsonChecks.Transit,
                        rou = output.Bank,
                        bra = output.Branch,
                        acc = jsonChecks.Account,
                        okno = output.CustomerNumber,
                        okname = output.Customer,
                        eyk = output.EndorsementCheck,
                        datascan = jsonChecks.MICR,
                        notedata = output.NoteData
                    });
                    // The XMP write happens after the row has been inserted.
                    JpgXMPEditter("CHECK", strJSON, Imgpath);
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                        form.timer.Dispose();
                    return 1;
                }
            }
            catch (Exception ex)
            {
                // If an exception gets here after the back side was merged, the merged image is
                // deleted, so neither side's image file remains.
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                FormMain.WriteErrorLog(ex.ToString());
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (Imgpath != null)
                    File.Delete(Imgpath);
                return -1;
            }
        }

        /// <summary>
        /// Handles JSONOBJ_RECEIPT results and stores only the main image; besides converting
        /// IssueDate, it reshapes values by the receipt's Type before they are listed.
        /// </summary>
        public int AddData_Receipt(object filename, object jsonstr, object nul1, object nul2, FormMain form)
        {
            setCurrentUICulture();
            String JsonStr = Convert.ToString(jsonstr);
            String FileName = Convert.ToString(filename);
            String Imgpath = null;
            Imgpath = form.m_szSavePath + "\\" + FileName + ".jpg";
            try
            {
                JSONOBJ_RECEIPT jsonReceipts = null;
                try
                {
                    jsonReceipts = JsonConvert.DeserializeObject<JSONOBJ_RECEIPT>(JsonStr);
                }
                catch (Exception e)
                {
                    jsonReceipts = null;
                }
                if(jsonReceipts == null || string.IsNullOrEmpty(JsonStr))
                {
                    if(form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList arraColumn = new ArrayList();
                        ArrayList arraValue = new ArrayList();
                        ArrayList arraType = new ArrayList();
                        arraColumn.Add("ImagePath");
                        arraValue.Add(Imgpath);
                        arraType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);  //document
                        arraColumn.Add("ChkinDate");
                        arraValue.Add(DateTime.Now);
                        arraType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);  //DateTime
                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, arraColumn, arraValue, arraType);
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();
                        return 1;   //將圖檔存入資料庫
                    }
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                        form.timer.Dispose();
                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);//流程圖第一個判斷--辨識失敗
                    if (Imgpath != null)
                        File.Delete(Imgpath);
                    return -1;
                }
                else
                {
                    ArrayList DBname = new ArrayList();  //DB名陣列
                    ArrayList DBvalue = new ArrayList();
                    ArrayList arrDBtype = new ArrayList();
                    DBname.Add("ImagePath");
                    DBvalue.Add(Imgpath);
                    arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                    for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                    {
                        object strValue = jsonReceipts[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];//jsonString 對映右側classname
                        int intDatatype = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType; //DB的datatype
                        String strdbName = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;//DB名
                        if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && strValue != null)
                        {
                            if (intDatatype > 0)    //document
                            {
                                if(strdbName == "IssueDate")
                                {
                                    // A successful conversion is also written back to jsonReceipts
                                    // as "yyyy/MM/dd" text, so the object matches the stored
                                    // column.
                                    strValue = DateTimeConverter((string)strValue, "YMMdd", null);
                                    jsonReceipts.IssueDate = ((DateTime)strValue).ToString("yyyy/MM/dd");
                                }
                                // Any typed field whose text contains "1912" clears
                                // jsonReceipts.IssueDate, not only the IssueDate field itself, and
                                // is then left out.
                                if (strValue.ToString().Contains("1912"))
                                {
                                    jsonReceipts.IssueDate = "";
                                    continue;
                                }
                            }
                            // For these four Type values the issue date is moved to the first day
                            // of its month: a date on the 17th is stored as the 1st of that month.
                            if(jsonReceipts.Type == "HandTriplicate" || jsonReceipts.Type == "HandDuplicate" || jsonReceipts.Type == "CashDuplicate" ||  jsonReceipts.Type == "CashTriplicate")
                            {
                                if(strdbName == "IssueDate")
                                {
                                    DateTime tmpTime = new DateTime();
                                    // The cast needs IssueDate to have been converted above, which
                                    // happens only when its nFieldType is above 0; a string here
                                    // throws and reaches the catch.
                                    tmpTime = (DateTime)strValue;
                                    tmpTime = new DateTime(tmpTime.Year, tmpTime.Month, 1);
                                    strValue = tmpTime;
                                    jsonReceipts.IssueDate = ((DateTime)strValue).ToString("yyyy/MM/dd");
                                }
                            }
                            // For "ElectronicInvoice", the two tax fields arrive as hexadecimal
                            // text and are stored as decimal text.
                            if(jsonReceipts.Type == "ElectronicInvoice")
                            {
                                if(strdbName == "TaxExcluded" || strdbName == "TaxIncluded")
                                {
                                    if(!string.IsNullOrEmpty(strValue.ToString()))
                                    {
                                        // Base-16 parsing: "1F4" becomes "500"; text that is not
                                        // hexadecimal throws and ends in the outer catch, so no
                                        // row is written.
                                        strValue = Convert.ToInt32(strValue.ToString(), 16).ToString();
                                        if(strdbName == "TaxExcluded")
                                            jsonReceipts.TaxExcluded = strValue.ToString();
                                        if(strdbName == "TaxIncluded")
                                            jsonReceipts.TaxIncluded = strValue.ToString();
                                    }
                                }
                            }
                            DBname.Add(strdbName);
                            DBvalue.Add(strValue);
                            arrDBtype.Add(intDatatype);
                        }
                    }
                    DBname.Add("ChkinDate");
                    DBvalue.Add(DateTime.Now);
                    arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);  //DateTime

                    //*101 明細檔，呼叫DB object編輯
                    form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, DBname, DBvalue, arrDBtype);
                    
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                        form.timer.Dispose();
                    return 1;
                }
            }
            catch (Exception ex)
            {
                // Any exception ends here: it is logged, the UI is reset, the preview is cleared
                // and the receipt image is deleted before returning -1.
                FormMain.WriteErrorLog(ex.ToString());
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (Imgpath != null)
                    File.Delete(Imgpath);
                return -1;
            }
        }
    }
}
