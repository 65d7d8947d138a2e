/*
 * Turns a recognition result for a scanned document image into a database row for the currently
 * selected document type. Each method takes the saved image name and a JSON result, unwraps the
 * JSON, maps its fields onto columns and hands the columns to the form's database connecter.
 * Column names, values and column types travel in three parallel ArrayLists that must stay aligned
 * index for index. When nothing usable is recognized, a row with only the image path and check-in
 * time is stored if the form's save-on-failure setting is on; otherwise the images are deleted and
 * failure is returned. The UNID method also keeps a pending front image path in
 * form.m_szCombineData between calls, so that a later back scan is merged with it and the earlier
 * row is updated. Every method returns a QUERY_PROCESS value as int, and on each return path it
 * calls myUI with false for the processing panel and disposes the form's timer unless m_bReadImg
 * is set.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.IO;
using System.Drawing;
using System.Text;

namespace iKnow
{
    public partial class AddMethods
    {
        /// <summary>
        /// PEID UI 에 데이터 입력
        /// </summary>
        public int AddData_PEID(object filename, object jsonstr_F, object jsonstr_B, object photopath, FormMain form)
        {
            // Handles one- or two-sided scans. filename holds one base name, or a front and a back
            // name separated by a comma. jsonstr_F is the front result, or the only result, and
            // jsonstr_B is the back result, which is read only for two-sided input. photopath
            // names an extracted photo file. Returns QUERY_SUCCESS when a row is stored, including
            // a failure-only row, and QUERY_FAIL after the files are deleted.
            setCurrentUICulture();
            bool IsBIdCard = false;
            bool IsJson = false;
            string imgfullpath = null;
            string pathPicFile = Convert.ToString(photopath);
            // A missing photo file leaves pathPicFile empty, so the later File.Exists checks on it
            // fail and it is neither stored nor deleted.
            if (!File.Exists(pathPicFile)) pathPicFile = "";
            string jsonstr = Convert.ToString(jsonstr_F);
            string jsondata_B = "";

            // Example: "A,B" splits into two names, so the input is two-sided and imgfullpath
            // becomes "<save>\A.jpg;<save>\B.jpg". "A" alone gives "<save>\A.jpg". With more than
            // two names the else branch is taken and only the first two go into the path.
            string[] fsplit = filename.ToString().Split(',');
            if (fsplit.Count() == 1)
            {
                IsBIdCard = false;
                imgfullpath = form.m_szSavePath + "\\" + fsplit[0] + ".jpg";
            }
            else
            {
                IsBIdCard = true;
                imgfullpath = form.m_szSavePath + "\\" + fsplit[0] + ".jpg;" + form.m_szSavePath + "\\" + fsplit[1] + ".jpg";
                // For single-sided input jsonstr_B is not read; the side is told by the marker in
                // jsonstr_F instead.
                jsondata_B = Convert.ToString(jsonstr_B);
            }

            // Both sides start as empty objects, so the field loop below can look up every column
            // on both, whichever side was actually parsed.
            JSONOBJ_SMARTZONE jsonobjSmartZoneF = new JSONOBJ_SMARTZONE();
            JSONOBJ_PEID_F jsonobjf = new JSONOBJ_PEID_F();
            JSONOBJ_SMARTZONE jsonobjSmartZoneB = new JSONOBJ_SMARTZONE();
            JSONOBJ_PEID_B jsonobjb = new JSONOBJ_PEID_B();
            // A result that does not parse, e.g. one without Data, takes the recognition-failure
            // path below like an empty one.
            try
            {
                // The front is parsed for every two-sided input. Single-sided input is parsed as a
                // front only when its text contains "PEID_0". A single-sided result with neither
                // marker leaves IsJson false.
                if (IsBIdCard || !IsBIdCard && jsonstr.Contains("PEID_0"))
                {
                    jsonobjSmartZoneF = JsonConvert.DeserializeObject<JSONOBJ_SMARTZONE>(jsonstr_F.ToString());
                    if (jsonobjSmartZoneF != null && !string.IsNullOrEmpty(jsonobjSmartZoneF.Data.ToString()))
                    {
                        jsonobjf = JsonConvert.DeserializeObject<JSONOBJ_PEID_F>(jsonobjSmartZoneF.Data.ToString());
                        IsJson = true;
                    }
                }
                // For two-sided cards the back JSON is parsed from jsonstr_B; IsJson becomes true if
                // either side yields data and neither fails to parse.
                if (IsBIdCard)
                {
                    jsonobjSmartZoneB = JsonConvert.DeserializeObject<JSONOBJ_SMARTZONE>(jsondata_B);
                    if (jsonobjSmartZoneB != null && !string.IsNullOrEmpty(jsonobjSmartZoneB.Data.ToString()))
                    {
                        jsonobjb = JsonConvert.DeserializeObject<JSONOBJ_PEID_B>(jsonobjSmartZoneB.Data.ToString());
                        IsJson = true;
                    }
                }
                else if (!IsBIdCard && jsonstr.Contains("PEID_1"))
                {
                    // A single-sided result marked "PEID_1" is the back alone, so the same jsonstr
                    // is parsed into the back object and the front object stays empty.
                    jsonobjSmartZoneB = JsonConvert.DeserializeObject<JSONOBJ_SMARTZONE>(jsonstr);
                    if (jsonobjSmartZoneB != null && !string.IsNullOrEmpty(jsonobjSmartZoneB.Data.ToString()))
                    {
                        jsonobjb = JsonConvert.DeserializeObject<JSONOBJ_PEID_B>(jsonobjSmartZoneB.Data.ToString());
                        IsJson = true;
                    }
                }
            }
            catch (Exception) { IsJson = false; }

            try
            {
                if (IsJson == false)
                {
                    // With save-on-failure on, a row with ImagePath, FaceImage when the photo
                    // exists, and ChkinDate is stored, and success is returned, so the images are
                    // kept on disk.
                    if (form.m_FormSetting.m_bSaveRecgFail == true)
                    {
                        // The three lists are parallel: entry i of colname, data and type
                        // describes one column, so every column is added to all three together.
                        ArrayList colname = new ArrayList();
                        ArrayList data = new ArrayList();
                        ArrayList type = new ArrayList();

                        colname.Add("ImagePath");
                        data.Add(imgfullpath);
                        type.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        if (File.Exists(pathPicFile))
                        {
                            colname.Add("FaceImage");
                            data.Add(pathPicFile);
                            type.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                        }

                        colname.Add("ChkinDate");
                        data.Add(DateTime.Now);
                        type.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                        // The target is chosen by szType of the entry in m_ListID at index
                        // m_nType, the currently selected type.
                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, colname, data, type);
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg) form.timer.Dispose();
                        // 저장된 결과로 재활용하기 위해 pass.
                        return (int)QUERY_PROCESS.QUERY_SUCCESS;
                    }
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg) form.timer.Dispose();
                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                    // Deletes every image named in filename, both sides for a two-sided card, and
                    // then the photo, before failure is reported.
                    if (fsplit.Count() > 0)
                    {
                        foreach (string fn in fsplit)
                        {
                            File.Delete(form.m_szSavePath + "\\" + fn + ".jpg");
                        }
                    }
                    if (File.Exists(pathPicFile)) File.Delete(pathPicFile);
                    return (int)QUERY_PROCESS.QUERY_FAIL;
                }

                // From here at least one side parsed. The row begins with ImagePath, which for a
                // two-sided card is the ';'-joined pair.
                ArrayList arrColName = new ArrayList();
                ArrayList arrData = new ArrayList();
                ArrayList arrType = new ArrayList();
                arrColName.Add("ImagePath");
                arrData.Add(imgfullpath);
                arrType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                // Each control on the right panel of the current type maps one JSON field
                // (JsonName) to a column (DBName) with its column type (nFieldType). Controls
                // without a JsonName add nothing.
                for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    // Both sides are looked up by the same JsonName. The front value is used
                    // whenever it is non-null, and the back value only when the front has none.
                    object valuef = jsonobjf[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    object valueb = jsonobjb[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    int type = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                    string dbname = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;
                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName))
                    {
                        if (valuef != null)
                        {
                            // For a typed field (nFieldType above zero), a value whose text
                            // contains "1912" is skipped, so that column is left out of the row
                            // instead of being stored.
                            if (type > 0)
                            {
                                if (valuef.ToString().Contains("1912"))
                                    continue;
                            }
                            arrColName.Add(dbname);
                            arrData.Add(valuef);
                            arrType.Add(type);
                        }
                        else if (valueb != null)
                        {
                            // The back value gets the same "1912" filter as the front.
                            if (type > 0)
                            {
                                if (valueb.ToString().Contains("1912"))
                                    continue;
                            }
                            arrColName.Add(dbname);
                            arrData.Add(valueb);
                            arrType.Add(type);
                        }
                    }
                }

                // ChkinDate is the last column of the row, stamped with the local time of the
                // insert.
                arrColName.Add("ChkinDate");
                arrData.Add(DateTime.Now);
                arrType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);
                form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, arrColName, arrData, arrType);

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg) form.timer.Dispose();
            }
            catch (Exception ex)
            {
                // Any error while building or storing the row lands here. It is logged, the UI is
                // reset, the shown image is cleared and the scanned files are deleted before
                // failure is returned.
                FormMain.WriteErrorLog(ex.ToString());

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg) form.timer.Dispose();

                // The first image box is emptied, so the failed scan is no longer displayed.
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);

                // For a two-sided card imgfullpath holds two ';'-joined paths, each deleted.
                if (imgfullpath != null)
                    foreach (string p in imgfullpath.Split(';')) File.Delete(p);

                if (File.Exists(pathPicFile))
                    File.Delete(pathPicFile);

                return (int)QUERY_PROCESS.QUERY_FAIL;
            }
            return (int)QUERY_PROCESS.QUERY_SUCCESS;
        }

        /// <summary>
        /// JP_DL UI 에 데이터 입력
        /// </summary>
        public int AddData_JP_DL(object filename, object jsonstr, object nul1, object nul2, FormMain form)
        {
            // Handles a single-sided result: filename is one base name and jsonstr the wrapped
            // result. The face photo is looked up beside the image by appending "_PHOTO" to the
            // name; for example, "123" gives "<save>\123_PHOTO.jpg".
            setCurrentUICulture();

            string jsonstring = Convert.ToString(jsonstr);
            string szFileName = Convert.ToString(filename);

            string photoname = szFileName + "_PHOTO";

            // 이미지를 저자할 Full Path 설정
            string imgfullpath = null;
            imgfullpath = form.m_szSavePath + "\\" + szFileName + ".jpg";

            // 저장될 사진 Full Path 설정
            string photopath = null;
            photopath = form.m_szSavePath + "\\" + photoname + ".jpg";
            // If the photo file is missing, photopath is blanked, so no FaceImage column is added
            // and the delete calls skip it.
            if (!File.Exists(photopath)) photopath = "";

            try
            {
                // Json String -> .Net Object 으로 Mapping
                JSONOBJ_SMARTZONE jsonobjSmartZone = null;
                JSONOBJ_JP_DL jsonobj = null;
                // Parse errors, including a wrapper without Data, are swallowed here. They reach
                // the recognition-failure branch rather than the outer handler that shows
                // "Exception!".
                try
                {
                    jsonobjSmartZone = JsonConvert.DeserializeObject<JSONOBJ_SMARTZONE>(jsonstring);
                    if (jsonobjSmartZone != null && !string.IsNullOrEmpty(jsonobjSmartZone.Data.ToString()))
                    {
                        jsonobj = JsonConvert.DeserializeObject<JSONOBJ_JP_DL>(jsonobjSmartZone.Data.ToString());
                    }
                }
                catch (Exception) { jsonobjSmartZone = null; }

                // DB 에 저장할 데이터 받을 공간 생성
                if (jsonobj == null || string.IsNullOrEmpty(jsonstring))
                {
                    // A missing parsed object or an empty result counts as a recognition failure.
                    // With save-on-failure on, the image path, the photo and the check-in time are
                    // stored and success is returned.
                    if (form.m_FormSetting.m_bSaveRecgFail == true)
                    {
                        ArrayList colname = new ArrayList();
                        ArrayList data = new ArrayList();
                        ArrayList type = new ArrayList();

                        colname.Add("ImagePath");
                        data.Add(imgfullpath);
                        type.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        if (File.Exists(photopath))
                        {
                            colname.Add("FaceImage");
                            data.Add(photopath);
                            type.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                        }

                        colname.Add("ChkinDate");
                        data.Add(DateTime.Now);
                        type.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, colname, data, type);
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg) form.timer.Dispose();
                        return (int)QUERY_PROCESS.QUERY_SUCCESS;
                    }
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg) form.timer.Dispose();
                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                    // Without save-on-failure, both the scan image and the photo are deleted and
                    // failure is returned.
                    if (imgfullpath != null)
                        File.Delete(imgfullpath);
                    if (File.Exists(photopath)) File.Delete(photopath);
                    return (int)QUERY_PROCESS.QUERY_FAIL;
                }
                ArrayList arrColName = new ArrayList();
                ArrayList arrData = new ArrayList();
                ArrayList arrType = new ArrayList();
                arrColName.Add("ImagePath");
                arrData.Add(imgfullpath);
                arrType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                // Unlike AddData_PEID, the success row here also records the photo when it exists.
                if (File.Exists(photopath))
                {
                    arrColName.Add("FaceImage");
                    arrData.Add(photopath);
                    arrType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                }

                // Fields map as in AddData_PEID but from one source object: entries with an empty
                // JsonName or no value are skipped, and typed values containing "1912" are
                // dropped.
                for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    object value = jsonobj[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    int type = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                    string dbname = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;
                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && value != null)
                    {
                        if (type > 0)
                        {
                            if (value.ToString().Contains("1912"))
                                continue;
                        }
                        arrColName.Add(dbname);
                        arrData.Add(value);
                        arrType.Add(type);
                    }
                }

                arrColName.Add("ChkinDate");
                arrData.Add(DateTime.Now);
                arrType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);
                form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, arrColName, arrData, arrType);

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg) form.timer.Dispose();
            }
            catch (Exception ex)
            {
                // Cleanup matches the other methods: the UI is reset, the first image box is
                // cleared, and the image and the photo are deleted before failure is returned.
                FormMain.WriteErrorLog(ex.ToString());

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg) form.timer.Dispose();

                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);

                if (imgfullpath != null)
                    File.Delete(imgfullpath);

                if (File.Exists(photopath)) File.Delete(photopath);
                return (int)QUERY_PROCESS.QUERY_FAIL;
            }

            return (int)QUERY_PROCESS.QUERY_SUCCESS;
        }

        /// <summary>
        /// HKID UI 에 데이터 입력
        /// </summary>
        public int AddData_HKID(object filename, object jsonstr, object nul1, object nul2, FormMain form)
        {
            // Handles a single image whose result is parsed straight into JSONOBJ_HKID, without
            // the Data wrapper that the other methods unwrap. No photo path is used, so the rows
            // and deletions cover only the scan image.
            setCurrentUICulture();

            string jsonstring = Convert.ToString(jsonstr);
            string szFileName = Convert.ToString(filename);

            // 이미지를 저자할 Full Path 설정
            string imgfullpath = null;
            imgfullpath = form.m_szSavePath + "\\" + szFileName + ".jpg";

            try
            {
                // Json String -> .Net Object 으로 Mapping
                JSONOBJ_HKID jsonobj = null;
                try
                {
                    // Any parse error leaves jsonobj null and sends the result to the failure
                    // branch below.
                    jsonobj = JsonConvert.DeserializeObject<JSONOBJ_HKID>(jsonstring);
                }
                catch (Exception) { jsonobj = null; }

                // DB 에 저장할 데이터 받을 공간 생성
                if (jsonobj == null || string.IsNullOrEmpty(jsonstring))
                {
                    // Failure rows hold only ImagePath and ChkinDate, since this method tracks no
                    // photo.
                    if (form.m_FormSetting.m_bSaveRecgFail == true)
                    {
                        ArrayList colname = new ArrayList();
                        ArrayList data = new ArrayList();
                        ArrayList type = new ArrayList();
                        colname.Add("ImagePath");
                        data.Add(imgfullpath);
                        type.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        colname.Add("ChkinDate");
                        data.Add(DateTime.Now);
                        type.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, colname, data, type);
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg) form.timer.Dispose();
                        return (int)QUERY_PROCESS.QUERY_SUCCESS;
                    }
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg) form.timer.Dispose();
                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                    if (imgfullpath != null)
                        File.Delete(imgfullpath);
                    return (int)QUERY_PROCESS.QUERY_FAIL;
                }

                ArrayList arrColName = new ArrayList();
                ArrayList arrData = new ArrayList();
                ArrayList arrType = new ArrayList();
                arrColName.Add("ImagePath");
                arrData.Add(imgfullpath);
                arrType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    object value = jsonobj[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    int type = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                    string dbname = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;
                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && value != null)
                    {
                        if (type > 0)
                        {
                            // BirthDate is passed through DateTimeConverter with the format
                            // "dd-MM-YYYY" before the "1912" check, so the check sees the
                            // converted value.
                            if(dbname == "BirthDate")
                            {
                                value = DateTimeConverter((string)value, "dd-MM-YYYY");
                            }

                            if (value.ToString().Contains("1912"))
                                continue;
                        }
                        arrColName.Add(dbname);
                        arrData.Add(value);
                        arrType.Add(type);
                    }
                }

                arrColName.Add("ChkinDate");
                arrData.Add(DateTime.Now);
                arrType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);
                form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, arrColName, arrData, arrType);

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg) form.timer.Dispose();
            }
            catch (Exception ex)
            {
                FormMain.WriteErrorLog(ex.ToString());

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg) form.timer.Dispose();

                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);

                if (imgfullpath != null)
                    File.Delete(imgfullpath);
                return (int)QUERY_PROCESS.QUERY_FAIL;
            }

            return (int)QUERY_PROCESS.QUERY_SUCCESS;
        }

        /// <summary>
        /// UNID UI 에 데이터 입력
        /// </summary>
        public int AddData_UNID(object filename, object jsonstr, object nul, object photopath, FormMain form)
        {
            // Handles one side of a card scanned in two passes. A front that is stored while
            // getSolution() returns "APMS" leaves its path in form.m_szCombineData. The next scan
            // that is not a front is merged with it into one image, the stored row is updated
            // instead of a new one being inserted, and the export worker is started.
            // m_szCombineData is cleared once the merged image has been saved.
            setCurrentUICulture();

            string jsonstring = jsonstr.ToString();
            string szFileName = filename.ToString();

            // 이미지를 저자할 Full Path 설정
            string imgfullpath = form.m_szSavePath + "\\" + szFileName + ".jpg";

            try
            {
                // Json String -> .Net Object 으로 Mapping
                JSONOBJ_SMARTZONE jsonobjSmartZone = null;
                JSONOBJ_UNID jsonobj = null;
                try
                {
                    jsonobjSmartZone = JsonConvert.DeserializeObject<JSONOBJ_SMARTZONE>(jsonstring);
                    if (jsonobjSmartZone != null && !string.IsNullOrEmpty(jsonobjSmartZone.Data.ToString()))
                    {
                        jsonobj = JsonConvert.DeserializeObject<JSONOBJ_UNID>(jsonobjSmartZone.Data.ToString());
                    }
                }
                catch (Exception) { jsonobjSmartZone = null; }
                
                // DB 에 저장할 데이터 받을 공간 생성
                if (jsonobj == null || string.IsNullOrEmpty(jsonstring))
                {
                    // With save-on-failure on, an unreadable scan is stored as its own row and
                    // success is returned before any pending front is looked at, so
                    // m_szCombineData stays set for the next scan.
                    if (form.m_FormSetting.m_bSaveRecgFail == true)
                    {
                        ArrayList colname = new ArrayList();
                        ArrayList data = new ArrayList();
                        ArrayList type = new ArrayList();
                        colname.Add("ImagePath");
                        data.Add(imgfullpath);
                        type.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        colname.Add("ChkinDate");
                        data.Add(DateTime.Now);
                        type.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, colname, data, type);
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg) form.timer.Dispose();
                        return (int)QUERY_PROCESS.QUERY_SUCCESS;
                    }

                    // Without save-on-failure, an unreadable scan that follows a pending front is
                    // still treated as that front's back: the images are merged, the front's row
                    // is updated, export is started and success is returned.
                    if(!string.IsNullOrEmpty(form.m_szCombineData))
                    {
                        ArrayList arrColName = new ArrayList();
                        ArrayList arrData = new ArrayList();
                        ArrayList arrType = new ArrayList();

                        string szFrontFile = form.m_szCombineData;
                        string szBackFile = form.m_szSavePath + "\\" + szFileName + ".jpg";
                        // The merged name is the front name with "0" appended before the
                        // extension, in the front's folder; for example, "C:\scan\A.jpg" gives
                        // "C:\scan\A0.jpg".
                        string szMergedFile = Path.GetDirectoryName(szFrontFile) + "\\" + Path.GetFileNameWithoutExtension(szFrontFile) + "0" +
                                Path.GetExtension(szFrontFile);

                        // GDI+ takes a path as it is; under Mono a backslash is no separator there, so
                        // the paths are made full ones of this system. The bitmaps lock their files
                        // until disposed, so they are released here, also on a throw.
                        Bitmap result = null;
                        using (Bitmap src = new Bitmap(Path.GetFullPath(szFrontFile)))
                        using (Bitmap src1 = new Bitmap(Path.GetFullPath(szBackFile)))
                        {
                            // result is passed by ref and afterwards saved and disposed, so the
                            // call has to set it.
                            IL.IL_MergeImage(src, src1, ref result, IL.IL_MERGE_TYPE.ENUM_IL_MERGE_HORRIZONTAL, Color.White);

                            // result 저장
                            using (result)
                                result.Save(Path.GetFullPath(szMergedFile), System.Drawing.Imaging.ImageFormat.Jpeg);
                        }
                        // This is cleared only after the merged file is written. An error before
                        // this point goes to the outer handler and leaves the pending front in
                        // place.
                        form.m_szCombineData = "";

                        arrColName.Add("ImagePath");
                        arrData.Add(szFrontFile + "," + szMergedFile);
                        arrType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        // ImagePath is rewritten to the front and merged paths joined by a comma,
                        // and UpdateDBData is told to key on ImagePath. No DocumentNo is set,
                        // since this back was not read.
                        form.m_DBConnecter.UpdateDBData(form.m_ListID[form.m_nType].szType, arrColName, arrData, arrType, "ImagePath");

                        // imgfullpath and szBackFile are the same path here, so the second delete acts
                        // on a file that is already gone; File.Delete does not throw for a missing
                        // file.
                        File.Delete(imgfullpath);
                        File.Delete(szBackFile);

                        // RunWorkerAsync is called on the UI thread through Invoke when this code
                        // runs on another thread. It is called only when the worker is idle, since
                        // starting a busy BackgroundWorker throws.
                        if(form.InvokeRequired)
                        {
                            form.Invoke(new MethodInvoker(delegate ()
                            {
                                if (!form.ExportBackgroundWorker.IsBusy)
                                    form.ExportBackgroundWorker.RunWorkerAsync();
                            }));
                        }
                        else
                        {
                            if (!form.ExportBackgroundWorker.IsBusy)
                                form.ExportBackgroundWorker.RunWorkerAsync();
                        }

                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg) form.timer.Dispose();
                        return (int)QUERY_PROCESS.QUERY_SUCCESS;
                    }
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg) form.timer.Dispose();
                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                    if (imgfullpath != null)
                        File.Delete(imgfullpath);
                    return (int)QUERY_PROCESS.QUERY_FAIL;
                }
                // The scan is inserted as a new row when no front is pending, or when one is
                // pending but this scan's Type contains "_F". In the latter case the new front
                // takes the pending place only if its insert qualifies below.
                if(string.IsNullOrEmpty(form.m_szCombineData) || (!string.IsNullOrEmpty(form.m_szCombineData) && jsonobjSmartZone["Type"].ToString().Contains("_F")))
                {
                    ArrayList arrColName = new ArrayList();
                    ArrayList arrData = new ArrayList();
                    ArrayList arrType = new ArrayList();
                    arrColName.Add("ImagePath");
                    arrData.Add(imgfullpath);
                    arrType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                    // The row also stores the fixed Type "UNID" and the raw JSON text, which the
                    // other methods do not store.
                    arrColName.Add("Type");
                    arrData.Add("UNID");
                    arrType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                    arrColName.Add("JSON");
                    arrData.Add(jsonstring);
                    arrType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                    // A back scanned with no front pending is stored on its own row, with its UNID
                    // as DocumentNo.
                    if (jsonobjSmartZone["Type"].ToString().Contains("_B"))
                    {
                        arrColName.Add("DocumentNo");
                        arrData.Add(jsonobj.UNID);
                        arrType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                    }

                    for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                    {
                        object value = jsonobj[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                        int type = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                        string dbname = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;
                        if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && value != null)
                        {
                            if (type > 0)
                            {
                                // ExpiryDate is passed through DateTimeConverter with "dd JAN
                                // yyyy" before the "1912" check.
                                if (dbname == "ExpiryDate")
                                {
                                    value = DateTimeConverter((string)value, "dd JAN yyyy");
                                }
                                if (value.ToString().Contains("1912"))
                                    continue;
                            }
                            arrColName.Add(dbname);
                            arrData.Add(value);
                            arrType.Add(type);
                        }
                    }

                    arrColName.Add("ChkinDate");
                    arrData.Add(DateTime.Now);
                    arrType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                    // Besides ChkinDate, the date alone and the time are stored in separate Date
                    // and Time columns, typed COLUMN_TYPE_DATE and COLUMN_TYPE_TIME.
                    arrColName.Add("Date");
                    arrData.Add(DateTime.Now.Date);
                    arrType.Add((int)AddColumnType.COLUMN_TYPE_DATE);

                    arrColName.Add("Time");
                    arrData.Add(DateTime.Now);
                    arrType.Add((int)AddColumnType.COLUMN_TYPE_TIME);
                    // A front is kept as pending only when AddDBData returns a value above zero
                    // and getSolution() returns "APMS". Otherwise m_szCombineData keeps its old
                    // value and no merge follows for this front.
                    if(form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, arrColName, arrData, arrType) > 0 && getSolution() == "APMS")
                    {
                        if (jsonobjSmartZone["Type"].ToString().Contains("_F"))
                        {
                            form.m_szCombineData = imgfullpath;
                        }
                    }
                }
                else
                {
                    // This branch is reached only when a front is pending and this scan's Type
                    // lacks "_F". The scan is then taken as that front's back and merged with it.
                    ArrayList arrColName = new ArrayList();
                    ArrayList arrData = new ArrayList();
                    ArrayList arrType = new ArrayList();

                    string szFrontFile = form.m_szCombineData;
                    string szBackFile = form.m_szSavePath + "\\" + szFileName + ".jpg";
                    string szMergedFile = Path.GetDirectoryName(szFrontFile) + "\\" + Path.GetFileNameWithoutExtension(szFrontFile) + "0" +
                            Path.GetExtension(szFrontFile);

                    // GDI+ takes a path as it is; under Mono a backslash is no separator there, so
                    // the paths are made full ones of this system. The bitmaps must be disposed
                    // before the files are deleted, since Bitmap keeps its source file locked while
                    // alive; the usings release them, also on a throw.
                    Bitmap result = null;
                    using (Bitmap src = new Bitmap(Path.GetFullPath(szFrontFile)))
                    using (Bitmap src1 = new Bitmap(Path.GetFullPath(szBackFile)))
                    {
                        IL.IL_MergeImage(src, src1, ref result, IL.IL_MERGE_TYPE.ENUM_IL_MERGE_HORRIZONTAL, Color.White);

                        // result 저장
                        using (result)
                            result.Save(Path.GetFullPath(szMergedFile), System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    // Clearing the pending path ends the pair, so the next scan starts a new row.
                    form.m_szCombineData = "";

                    arrColName.Add("ImagePath");
                    // ImagePath becomes "front,merged", comma separated, matched against the old
                    // value that equals szFrontFile alone.
                    arrData.Add(szFrontFile + "," + szMergedFile);
                    arrType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                    // A back whose UNID was not read is still joined, without a document number.
                    if (!string.IsNullOrEmpty(jsonobj.UNID))
                    {
                        // DocumentNo and UNID are both filled from the back's UNID.
                        arrColName.Add("DocumentNo");
                        arrData.Add(jsonobj.UNID);
                        arrType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        arrColName.Add("UNID");
                        arrData.Add(jsonobj.UNID);
                        arrType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                    }

                    // Updates the front's row, located through the ImagePath key, instead of
                    // inserting a row for the back.
                    form.m_DBConnecter.UpdateDBData(form.m_ListID[form.m_nType].szType, arrColName, arrData, arrType, "ImagePath");

                    // Only the back is deleted: the front stays, as ImagePath lists it first.
                    // imgfullpath and szBackFile are the same path here.
                    File.Delete(imgfullpath);
                    File.Delete(szBackFile);

                    // Export starts after the merged row is written, under the same thread and
                    // idle checks as in the failure-path merge.
                    if (form.InvokeRequired)
                    {
                        form.Invoke(new MethodInvoker(delegate ()
                        {
                            if (!form.ExportBackgroundWorker.IsBusy)
                                form.ExportBackgroundWorker.RunWorkerAsync();
                        }));
                    }
                    else
                    {
                        if (!form.ExportBackgroundWorker.IsBusy)
                            form.ExportBackgroundWorker.RunWorkerAsync();
                    }
                }
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg) form.timer.Dispose();
            }
            catch (Exception ex)
            {
                // An error raised before the merged image is saved leaves m_szCombineData
                // untouched, so the front stays pending. Only the current scan image is deleted
                // here.
                FormMain.WriteErrorLog(ex.ToString());

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg) form.timer.Dispose();

                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);

                if (imgfullpath != null)
                    File.Delete(imgfullpath);
                return (int)QUERY_PROCESS.QUERY_FAIL;
            }

            return (int)QUERY_PROCESS.QUERY_SUCCESS;
        }
    }
}
