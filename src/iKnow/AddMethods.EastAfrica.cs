/*
 * Stores one recognition result for each of four card kinds in the database. Each method takes the
 * raw JSON text and parses it twice: first the outer object, then its Data member into a
 * kind-specific object. On success, a row is built from fixed columns, the right panel's
 * configured fields and the scan time, and the image path is kept in form.m_szCombineData. All
 * four methods share that field, so when a later scan fails to parse, the stored path is taken as
 * the front and the new image as the back: the two are merged into one JPEG and UpdateDBData gets
 * both paths. Before each return, the processing panel is hidden and, unless m_bReadImg is set,
 * the form's timer is disposed.
 */
using ProgressControls;
using System;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using System.IO;
using Newtonsoft.Json;
using System.Drawing.Imaging;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.Util;
using NPOI.HSSF.UserModel;
using NPOI.SS.Format;
using NPOI.SS.UserModel;

namespace iKnow
{
    public partial class AddMethods
    {
        /// <summary>
        /// Handles a KEDL result. filename is the image's base name under form.m_szSavePath and
        /// jsonstr is the recognizer output; nul and photopath are not read. ToString on filename
        /// or jsonstr runs before the try, so a null argument throws to the caller instead of
        /// giving -1. Returns 1 after the success path whatever AddDBData reports, after a kept
        /// failure or after a merge, and -1 when the scan is discarded or anything in the try
        /// throws.
        /// </summary>
        public int AddData_KEDL(object filename, object jsonstr, object nul, object photopath, FormMain form)
        {
            setCurrentUICulture();
            // The whole text is kept, not just Data, and on success it is stored unchanged in the
            // JSON column.
            string szjsonstr = jsonstr.ToString();
            string szfilename = filename.ToString();
            // Example: a save path of C:\scans and filename 0001 give C:\scans\0001.jpg. Every -1
            // return deletes this file.
            string szImagePath = form.m_szSavePath + "\\" + szfilename + ".jpg";
            try
            {

                JSONOBJ_SMARTZONE jsonsmartzone = null;
                JSONOBJ_KEDL jsonObj = null;
                // Any parse failure, including a null Data whose ToString throws, and an empty
                // Data leave jsonObj null, so the scan takes the failed-scan path below.
                try
                {
                    jsonsmartzone = JsonConvert.DeserializeObject<JSONOBJ_SMARTZONE>(szjsonstr);
                    if (jsonsmartzone != null && !string.IsNullOrEmpty(jsonsmartzone.Data.ToString()))
                    {
                        jsonObj = JsonConvert.DeserializeObject<JSONOBJ_KEDL>(jsonsmartzone.Data.ToString());
                    }
                }
                catch(Exception ex) { jsonsmartzone = null; }
                // Three outcomes follow, tried in order: keep the failed scan if the setting asks
                // for it, else pair it as the back of the last good scan, else discard it.
                if (jsonObj == null || string.IsNullOrEmpty(szjsonstr))
                {
                    // With failures saved, the row holds only ImagePath and ChkinDate. The image
                    // stays on disk and m_szCombineData is not touched, so a waiting front is not
                    // merged on this call.
                    if (form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList keyList = new ArrayList();
                        ArrayList varList = new ArrayList();
                        ArrayList typeList = new ArrayList();

                        keyList.Add("ImagePath");
                        varList.Add(szImagePath);
                        typeList.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        keyList.Add("ChkinDate");
                        varList.Add(DateTime.Now);
                        typeList.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                        // keyList, varList and typeList are parallel: entry n of each describes
                        // one column, so each Add must be made on all three in the same order.
                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, keyList, varList, typeList);

                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg) form.timer.Dispose();
                        return 1;
                    }
                    // m_szCombineData is only set after a successful insert further down, so this
                    // branch needs an earlier good scan; the unrecognized image is then taken as
                    // that card's back.
                    if (!string.IsNullOrEmpty(form.m_szCombineData))
                    {
                        ArrayList keyList = new ArrayList();
                        ArrayList varList = new ArrayList();
                        ArrayList typeList = new ArrayList();

                        string szPath1 = form.m_szCombineData;
                        string szPath2 = form.m_szSavePath + "\\" + szfilename + ".jpg";
                        // The merged file sits beside the front with 0 appended to its base name:
                        // C:\scans\0001.jpg gives C:\scans\00010.jpg.
                        string szPath3 = Path.GetDirectoryName(szPath1) + "\\" + Path.GetFileNameWithoutExtension(szPath1) + "0" + Path.GetExtension(szPath1);
                        // GDI+ opens files by their native path, so the paths' backslashes are turned
                        // into slashes for it; elsewhere the runtime maps them. Bitmap(path) keeps
                        // the file locked until disposal, so the usings release the bitmaps before
                        // the deletes below, also on a throw.
                        Bitmap combineBmp = null;
                        using (Bitmap orgBmp1 = new Bitmap(szPath1.Replace('\\', '/')))
                        using (Bitmap orgBmp2 = new Bitmap(szPath2.Replace('\\', '/')))
                        {
                            // The stored front is the first image and this scan the second in a
                            // horizontal merge, with Color.White passed as the colour. A throw
                            // here reaches the outer catch before m_szCombineData is cleared, so
                            // the front stays stored for the next scan.
                            IL.IL_MergeImage(orgBmp1, orgBmp2, ref combineBmp, IL.IL_MERGE_TYPE.ENUM_IL_MERGE_HORRIZONTAL, Color.White);
                            using (combineBmp)
                                combineBmp.Save(szPath3.Replace('\\', '/'), System.Drawing.Imaging.ImageFormat.Jpeg);
                        }

                        // Clearing the stored path lets a front pair with one back only; a further
                        // failed scan gets the keep or discard outcome instead.
                        form.m_szCombineData = "";

                        keyList.Add("ImagePath");
                        // The new ImagePath value joins front and merged paths with a comma, e.g.
                        // C:\scans\0001.jpg,C:\scans\00010.jpg.
                        varList.Add(szPath1 + "," + szPath3);
                        typeList.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        form.m_DBConnecter.UpdateDBData(form.m_ListID[form.m_nType].szType, keyList, varList, typeList, "ImagePath");

                        // szImagePath and szPath2 are built the same way, so both calls target the
                        // back image; File.Delete does not throw when the file is already gone.
                        File.Delete(szImagePath);
                        File.Delete(szPath2);

                        // RunWorkerAsync throws on a worker that is already running, hence the
                        // IsBusy test. Off the UI thread, both the test and the start are
                        // marshalled through Invoke so they run together on the form's thread.
                        if (form.InvokeRequired)
                        {
                            form.Invoke(new MethodInvoker(delegate
                            {
                                if (!form.ExportBackgroundWorker.IsBusy)
                                {
                                    form.ExportBackgroundWorker.RunWorkerAsync();
                                }
                            }));
                        }
                        else
                        {
                            if (!form.ExportBackgroundWorker.IsBusy)
                            {
                                form.ExportBackgroundWorker.RunWorkerAsync();
                            }
                        }

                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg) form.timer.Dispose();
                        return 1;
                    }

                    // Discard branch: reached when failures are not saved and no front is waiting.
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg) form.timer.Dispose();
                    // The message text is looked up under MSG_ERR_RECOGNIZE; the image is deleted
                    // afterwards, so nothing of this scan remains.
                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                    if (szImagePath != null)
                    {
                        File.Delete(szImagePath);
                    }
                    return -1;
                }

                // Success path. keys, vars and types stay index-aligned as above, and the first
                // columns are added whatever the right panel lists.
                ArrayList keys = new ArrayList();
                ArrayList vars = new ArrayList();
                ArrayList types = new ArrayList();

                keys.Add("ImagePath");
                vars.Add(szImagePath);
                types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                keys.Add("Type");
                // The literal KEDL is stored, not the parsed outer Type, so every row from this
                // method carries the same value.
                vars.Add("KEDL");
                types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                keys.Add("JSON");
                vars.Add(szjsonstr);
                types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                keys.Add("DocumentNo");
                vars.Add(jsonObj.LicenseNo);
                types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                // Blank-filling changes jsonObj itself, which the field loop reads next; with both
                // parts missing, Names is a single space.
                if (jsonObj.Surname == null) jsonObj.Surname = "";
                if (jsonObj.OtherNames == null) jsonObj.OtherNames = "";
                keys.Add("Names");
                vars.Add(jsonObj.Surname + " " + jsonObj.OtherNames);
                types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                // Adds one column per right-panel control of the current type: the control's
                // JsonName is looked up through the jsonObj indexer and stored under its DBName
                // with its field type. Controls with an empty JsonName or a null value add
                // nothing.
                for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    object varObj = jsonObj[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    int nType = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                    string szDBName = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;
                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName))
                    {
                        if (varObj != null)
                        {
                            // Only positive field types are converted and filtered; a type of 0 or
                            // below stores the value as read.
                            if (nType > 0)
                            {
                                if ((szDBName == "BOD") || (szDBName == "DOI") || (szDBName == "DOE") || (szDBName == "ExpiryDate"))
                                {
                                    // BOD, DOI, DOE and ExpiryDate are parsed with the dotted
                                    // pattern. The cast needs the indexer to return a string; any
                                    // other type throws into the outer catch and the scan returns
                                    // -1.
                                    varObj = DateTimeConverter((string)varObj, "dd.MM.YYYY", null);
                                }
                                // The test is on text, so any value whose string form holds 1912
                                // anywhere, date or not, is skipped and adds no column.
                                if (varObj.ToString().Contains("1912")) continue;
                            }
                            keys.Add(szDBName);
                            vars.Add(varObj);
                            types.Add(nType);
                        }
                    }
                }


                // Each DateTime.Now call reads the clock anew, so ChkinDate, Date and Time can
                // differ slightly and, close to midnight, fall on different days.
                keys.Add("ChkinDate");
                vars.Add(DateTime.Now);
                types.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                keys.Add("Date");
                vars.Add(DateTime.Now.Date);
                types.Add((int)AddColumnType.COLUMN_TYPE_DATE);

                keys.Add("Time");
                vars.Add(DateTime.Now);
                types.Add((int)AddColumnType.COLUMN_TYPE_TIME);

                // Only a positive AddDBData result records this image as the front for a later
                // back-side merge; otherwise m_szCombineData keeps whatever it held before.
                if (form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, keys, vars, types) > 0)
                {
                    form.m_szCombineData = szImagePath;
                }

                // Same marshalled, busy-checked start of the export worker as in the merge branch.
                if (form.InvokeRequired)
                {
                    form.Invoke(new MethodInvoker(delegate
                    {
                        if (!form.ExportBackgroundWorker.IsBusy)
                        {
                            form.ExportBackgroundWorker.RunWorkerAsync();
                        }
                    }));
                }
                else
                {
                    if (!form.ExportBackgroundWorker.IsBusy)
                    {
                        form.ExportBackgroundWorker.RunWorkerAsync();
                    }
                }

                // Hides the panel and disposes the timer, as every other exit does; control then
                // reaches the final return 1.
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg) form.timer.Dispose();

            }
            catch (Exception ex)
            {
                // Reached by any throw in the try, such as a bad cast, a failed merge or an error
                // from the database calls. The first picture box of the left panel is cleared and
                // the image deleted; a throw inside this block, for instance from File.Delete, is
                // not caught here.
                FormMain.WriteErrorLog(ex.ToString());
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg) form.timer.Dispose();
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (szImagePath != null)
                {
                    File.Delete(szImagePath);
                }
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Handles an RWID result in the same way as AddData_KEDL, with different columns: there is
        /// no Names column, and DocumentNo and ExpiryDate depend on the outer jsonsmartzone.Type.
        /// </summary>
        public int AddData_RWID(object filename, object jsonstr, object nul, object photopath, FormMain form)
        {
            setCurrentUICulture();
            string szjsonstr = jsonstr.ToString();
            string szfilename = filename.ToString();
            string szImagePath = form.m_szSavePath + "\\" + szfilename + ".jpg";
            try
            {

                JSONOBJ_SMARTZONE jsonsmartzone = null;
                JSONOBJ_RWID jsonObj = null;
                // A parse exception, a null or an empty Data all leave jsonObj null and so lead to
                // the failed-scan path.
                try
                {
                    jsonsmartzone = JsonConvert.DeserializeObject<JSONOBJ_SMARTZONE>(szjsonstr);
                    if (jsonsmartzone != null && !string.IsNullOrEmpty(jsonsmartzone.Data.ToString()))
                    {
                        jsonObj = JsonConvert.DeserializeObject<JSONOBJ_RWID>(jsonsmartzone.Data.ToString());
                    }
                }
                catch (Exception ex) { jsonsmartzone = null; }
                // Same three outcomes as in AddData_KEDL, in the same order: keep, merge as back,
                // or discard.
                if (jsonObj == null || string.IsNullOrEmpty(szjsonstr))
                {
                    // The kept-failure row again has only ImagePath and ChkinDate, and the image
                    // file stays.
                    if (form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList keyList = new ArrayList();
                        ArrayList varList = new ArrayList();
                        ArrayList typeList = new ArrayList();

                        keyList.Add("ImagePath");
                        varList.Add(szImagePath);
                        typeList.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        keyList.Add("ChkinDate");
                        varList.Add(DateTime.Now);
                        typeList.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, keyList, varList, typeList);

                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg) form.timer.Dispose();
                        return 1;
                    }
                    // Needs a front stored by a successful scan of any of the four kinds here,
                    // since all of them write and clear the same m_szCombineData.
                    if (!string.IsNullOrEmpty(form.m_szCombineData))
                    {
                        ArrayList keyList = new ArrayList();
                        ArrayList varList = new ArrayList();
                        ArrayList typeList = new ArrayList();

                        string szPath1 = form.m_szCombineData;
                        string szPath2 = form.m_szSavePath + "\\" + szfilename + ".jpg";
                        // With C:\scans\0002.jpg as the front, the merged image is written to
                        // C:\scans\00020.jpg.
                        string szPath3 = Path.GetDirectoryName(szPath1) + "\\" + Path.GetFileNameWithoutExtension(szPath1) + "0" + Path.GetExtension(szPath1);
                        // GDI+ opens files by their native path, so the paths' backslashes are turned
                        // into slashes for it; elsewhere the runtime maps them. Bitmap(path) keeps
                        // the file locked until disposal, so the usings release the bitmaps before
                        // the deletes below, also on a throw.
                        Bitmap combineBmp = null;
                        using (Bitmap orgBmp1 = new Bitmap(szPath1.Replace('\\', '/')))
                        using (Bitmap orgBmp2 = new Bitmap(szPath2.Replace('\\', '/')))
                        {
                            IL.IL_MergeImage(orgBmp1, orgBmp2, ref combineBmp, IL.IL_MERGE_TYPE.ENUM_IL_MERGE_HORRIZONTAL, Color.White);
                            using (combineBmp)
                                combineBmp.Save(szPath3.Replace('\\', '/'), System.Drawing.Imaging.ImageFormat.Jpeg);
                        }

                        // Cleared only after the merge and save succeed, so a failure above leaves
                        // the front stored.
                        form.m_szCombineData = "";

                        keyList.Add("ImagePath");
                        varList.Add(szPath1 + "," + szPath3);
                        typeList.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        form.m_DBConnecter.UpdateDBData(form.m_ListID[form.m_nType].szType, keyList, varList, typeList, "ImagePath");

                        // Only the back is deleted: the front stays, as the "front,merged" pair
                        // lists it first.
                        File.Delete(szImagePath);
                        File.Delete(szPath2);

                        // Starting the export on the form's thread keeps the IsBusy check next to
                        // RunWorkerAsync, which throws on a busy worker.
                        if (form.InvokeRequired)
                        {
                            form.Invoke(new MethodInvoker(delegate
                            {
                                if (!form.ExportBackgroundWorker.IsBusy)
                                {
                                    form.ExportBackgroundWorker.RunWorkerAsync();
                                }
                            }));
                        }
                        else
                        {
                            if (!form.ExportBackgroundWorker.IsBusy)
                            {
                                form.ExportBackgroundWorker.RunWorkerAsync();
                            }
                        }

                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg) form.timer.Dispose();
                        return 1;
                    }

                    // Discard branch: the image is removed and the caller gets -1.
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg) form.timer.Dispose();
                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                    if (szImagePath != null)
                    {
                        File.Delete(szImagePath);
                    }
                    return -1;
                }

                ArrayList keys = new ArrayList();
                ArrayList vars = new ArrayList();
                ArrayList types = new ArrayList();

                keys.Add("ImagePath");
                vars.Add(szImagePath);
                types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                keys.Add("Type");
                // Stays RWID even when the DocumentNo branch below takes DLNO.
                vars.Add("RWID");
                types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                keys.Add("JSON");
                vars.Add(szjsonstr);
                types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                keys.Add("DocumentNo");
                // jsonsmartzone cannot be null here, since jsonObj is only set after it parsed. A
                // Type containing RWID takes IDNO and any other Type takes DLNO; a null Type
                // throws into the catch.
                if (jsonsmartzone.Type.Contains("RWID"))
                {
                    vars.Add(jsonObj.IDNO);
                }
                else
                {
                    vars.Add(jsonObj.DLNO);
                }
                types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                // Exact matches only: RWDL0_F takes ExpiryDate from DOE and RWID1_F from Expiry,
                // both with the slashed pattern, and any other Type adds no ExpiryDate here.
                if (jsonsmartzone.Type == "RWDL0_F")
                {
                    keys.Add("ExpiryDate");
                    vars.Add(DateTimeConverter(jsonObj.DOE, "dd/MM/YYYY", null));
                    types.Add((int)AddColumnType.COLUMN_TYPE_DATE);
                }
                else if (jsonsmartzone.Type == "RWID1_F")
                {
                    keys.Add("ExpiryDate");
                    vars.Add(DateTimeConverter(jsonObj.Expiry, "dd/MM/YYYY", null));
                    types.Add((int)AddColumnType.COLUMN_TYPE_DATE);
                }

                // Same field loop as in AddData_KEDL; here the converted DB names are DOB, DOE and
                // Expiry, with the slashed pattern.
                for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    object varObj = jsonObj[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    int nType = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                    string szDBName = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;

                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName))
                    {
                        if (varObj != null)
                        {
                            if (nType > 0)
                            {
                                if ((szDBName == "DOB") || (szDBName == "DOE") || (szDBName == "Expiry"))
                                {
                                    varObj = DateTimeConverter((string)varObj, "dd/MM/YYYY", null);
                                }
                                // A substring test again: a converted value whose text holds 1912
                                // is dropped along with its key and type.
                                if (varObj.ToString().Contains("1912")) continue;
                            }
                            keys.Add(szDBName);
                            vars.Add(varObj);
                            types.Add(nType);
                        }
                    }
                }

                keys.Add("ChkinDate");
                vars.Add(DateTime.Now);
                types.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                keys.Add("Date");
                vars.Add(DateTime.Now.Date);
                types.Add((int)AddColumnType.COLUMN_TYPE_DATE);

                keys.Add("Time");
                vars.Add(DateTime.Now);
                types.Add((int)AddColumnType.COLUMN_TYPE_TIME);

                // A positive insert result stores this image as the front awaiting a back.
                if (form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, keys, vars, types) > 0)
                {
                    form.m_szCombineData = szImagePath;
                }

                if (form.InvokeRequired)
                {
                    form.Invoke(new MethodInvoker(delegate
                    {
                        if (!form.ExportBackgroundWorker.IsBusy)
                        {
                            form.ExportBackgroundWorker.RunWorkerAsync();
                        }
                    }));
                }
                else
                {
                    if (!form.ExportBackgroundWorker.IsBusy)
                    {
                        form.ExportBackgroundWorker.RunWorkerAsync();
                    }
                }

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg) form.timer.Dispose();

            }
            catch (Exception ex)
            {
                // Any throw, including one from a null Type above, ends here; the image is deleted
                // and -1 is returned.
                FormMain.WriteErrorLog(ex.ToString());
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg) form.timer.Dispose();
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (szImagePath != null)
                {
                    File.Delete(szImagePath);
                }
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Handles an SSDL result like AddData_KEDL, but Names puts Name before Surname and
        /// DocumentNo comes from LicenceNO.
        /// </summary>
        public int AddData_SSDL(object filename, object jsonstr, object nul, object photopath, FormMain form)
        {
            setCurrentUICulture();
            string szjsonstr = jsonstr.ToString();
            string szfilename = filename.ToString();
            string szImagePath = form.m_szSavePath + "\\" + szfilename + ".jpg";
            try
            {

                JSONOBJ_SMARTZONE jsonsmartzone = null;
                JSONOBJ_SSDL jsonObj = null;
                // A failed parse, a null or an empty Data leave jsonObj null, which sends the scan
                // to the failed path.
                try
                {
                    jsonsmartzone = JsonConvert.DeserializeObject<JSONOBJ_SMARTZONE>(szjsonstr);
                    if (jsonsmartzone != null && !string.IsNullOrEmpty(jsonsmartzone.Data.ToString()))
                    {
                        jsonObj = JsonConvert.DeserializeObject<JSONOBJ_SSDL>(jsonsmartzone.Data.ToString());
                    }
                }
                catch (Exception ex) { jsonsmartzone = null; }
                // Same ordered outcomes for an unparsed scan: keep, merge as back, or discard.
                if (jsonObj == null || string.IsNullOrEmpty(szjsonstr))
                {
                    if (form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList keyList = new ArrayList();
                        ArrayList varList = new ArrayList();
                        ArrayList typeList = new ArrayList();

                        keyList.Add("ImagePath");
                        varList.Add(szImagePath);
                        typeList.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        keyList.Add("ChkinDate");
                        varList.Add(DateTime.Now);
                        typeList.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, keyList, varList, typeList);

                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg) form.timer.Dispose();
                        return 1;
                    }
                    // Any earlier successful scan of the four kinds can supply the front taken
                    // here.
                    if (!string.IsNullOrEmpty(form.m_szCombineData))
                    {
                        ArrayList keyList = new ArrayList();
                        ArrayList varList = new ArrayList();
                        ArrayList typeList = new ArrayList();

                        string szPath1 = form.m_szCombineData;
                        string szPath2 = form.m_szSavePath + "\\" + szfilename + ".jpg";
                        // The merged name adds 0 before the extension, e.g. D:\out\a.jpg gives
                        // D:\out\a0.jpg.
                        string szPath3 = Path.GetDirectoryName(szPath1) + "\\" + Path.GetFileNameWithoutExtension(szPath1) + "0" + Path.GetExtension(szPath1);
                        // GDI+ opens files by their native path, so the paths' backslashes are turned
                        // into slashes for it; elsewhere the runtime maps them. Bitmap(path) keeps
                        // the file locked until disposal, so the usings release the bitmaps before
                        // the deletes below, also on a throw.
                        Bitmap combineBmp = null;
                        using (Bitmap orgBmp1 = new Bitmap(szPath1.Replace('\\', '/')))
                        using (Bitmap orgBmp2 = new Bitmap(szPath2.Replace('\\', '/')))
                        {
                            IL.IL_MergeImage(orgBmp1, orgBmp2, ref combineBmp, IL.IL_MERGE_TYPE.ENUM_IL_MERGE_HORRIZONTAL, Color.White);
                            using (combineBmp)
                                combineBmp.Save(szPath3.Replace('\\', '/'), System.Drawing.Imaging.ImageFormat.Jpeg);
                        }

                        // Reset after a successful merge, so the next failure cannot reuse this
                        // front.
                        form.m_szCombineData = "";

                        keyList.Add("ImagePath");
                        varList.Add(szPath1 + "," + szPath3);
                        typeList.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        form.m_DBConnecter.UpdateDBData(form.m_ListID[form.m_nType].szType, keyList, varList, typeList, "ImagePath");

                        // Only the back is deleted; the front stays, as ImagePath lists it first.
                        File.Delete(szImagePath);
                        File.Delete(szPath2);

                        if (form.InvokeRequired)
                        {
                            form.Invoke(new MethodInvoker(delegate
                            {
                                if (!form.ExportBackgroundWorker.IsBusy)
                                {
                                    form.ExportBackgroundWorker.RunWorkerAsync();
                                }
                            }));
                        }
                        else
                        {
                            if (!form.ExportBackgroundWorker.IsBusy)
                            {
                                form.ExportBackgroundWorker.RunWorkerAsync();
                            }
                        }

                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg) form.timer.Dispose();
                        return 1;
                    }

                    // Neither keeping nor merging applied, so the scan is dropped with a message.
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg) form.timer.Dispose();
                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                    if (szImagePath != null)
                    {
                        File.Delete(szImagePath);
                    }
                    return -1;
                }

                ArrayList keys = new ArrayList();
                ArrayList vars = new ArrayList();
                ArrayList types = new ArrayList();

                keys.Add("ImagePath");
                vars.Add(szImagePath);
                types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                keys.Add("Type");
                vars.Add("SSDL");
                types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                keys.Add("JSON");
                vars.Add(szjsonstr);
                types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                keys.Add("Names");
                // No blank-filling is done here; a null part contributes an empty string, so with
                // Name missing the value starts with a space.
                vars.Add(jsonObj.Name + " " + jsonObj.Surname);
                types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                keys.Add("DocumentNo");
                vars.Add(jsonObj.LicenceNO);
                types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                // Here DOB, DOE, DOI and ExpiryDate are converted with the dotted pattern before
                // the 1912 substring test.
                for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    object varObj = jsonObj[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    int nType = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                    string szDBName = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;

                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName))
                    {
                        if (varObj != null)
                        {
                            if (nType > 0)
                            {
                                if ((szDBName == "DOB") || (szDBName == "DOE") || (szDBName == "DOI") || (szDBName == "ExpiryDate"))
                                {
                                    varObj = DateTimeConverter((string)varObj, "dd.MM.YYYY", null);
                                }
                                if (varObj.ToString().Contains("1912")) continue;
                            }
                            keys.Add(szDBName);
                            vars.Add(varObj);
                            types.Add(nType);
                        }
                    }
                }

                keys.Add("ChkinDate");
                vars.Add(DateTime.Now);
                types.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                keys.Add("Date");
                vars.Add(DateTime.Now.Date);
                types.Add((int)AddColumnType.COLUMN_TYPE_DATE);

                keys.Add("Time");
                vars.Add(DateTime.Now);
                types.Add((int)AddColumnType.COLUMN_TYPE_TIME);

                // Records this image for a later back-side merge only when the insert reports a
                // positive result.
                if (form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, keys, vars, types) > 0)
                {
                    form.m_szCombineData = szImagePath;
                }

                if (form.InvokeRequired)
                {
                    form.Invoke(new MethodInvoker(delegate
                    {
                        if (!form.ExportBackgroundWorker.IsBusy)
                        {
                            form.ExportBackgroundWorker.RunWorkerAsync();
                        }
                    }));
                }
                else
                {
                    if (!form.ExportBackgroundWorker.IsBusy)
                    {
                        form.ExportBackgroundWorker.RunWorkerAsync();
                    }
                }

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg) form.timer.Dispose();

            }
            catch (Exception ex)
            {
                // Same recovery as in the other methods: log, reset the UI, clear the first
                // picture box, delete the image and return -1.
                FormMain.WriteErrorLog(ex.ToString());
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg) form.timer.Dispose();
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (szImagePath != null)
                {
                    File.Delete(szImagePath);
                }
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Handles a UGDL result like AddData_KEDL; DocumentNo comes from PermitNO and ExpiryDate
        /// is cut out of the Validity text.
        /// </summary>
        public int AddData_UGDL(object filename, object jsonstr, object nul, object photopath, FormMain form)
        {
            setCurrentUICulture();
            string szjsonstr = jsonstr.ToString();
            string szfilename = filename.ToString();
            string szImagePath = form.m_szSavePath + "\\" + szfilename + ".jpg";
            try
            {

                JSONOBJ_SMARTZONE jsonsmartzone = null;
                JSONOBJ_UGDL jsonObj = null;
                // Parse errors, a null or an empty Data leave jsonObj null, which sends the scan to
                // the failed path.
                try
                {
                    jsonsmartzone = JsonConvert.DeserializeObject<JSONOBJ_SMARTZONE>(szjsonstr);
                    if (jsonsmartzone != null && !string.IsNullOrEmpty(jsonsmartzone.Data.ToString()))
                    {
                        jsonObj = JsonConvert.DeserializeObject<JSONOBJ_UGDL>(jsonsmartzone.Data.ToString());
                    }
                }
                catch (Exception ex) { jsonsmartzone = null; }
                // Unparsed scans take the same keep, merge or discard route as in the other
                // methods.
                if (jsonObj == null || string.IsNullOrEmpty(szjsonstr))
                {
                    if (form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList keyList = new ArrayList();
                        ArrayList varList = new ArrayList();
                        ArrayList typeList = new ArrayList();

                        keyList.Add("ImagePath");
                        varList.Add(szImagePath);
                        typeList.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        keyList.Add("ChkinDate");
                        varList.Add(DateTime.Now);
                        typeList.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, keyList, varList, typeList);

                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg) form.timer.Dispose();
                        return 1;
                    }
                    if (!string.IsNullOrEmpty(form.m_szCombineData))
                    {
                        ArrayList keyList = new ArrayList();
                        ArrayList varList = new ArrayList();
                        ArrayList typeList = new ArrayList();

                        string szPath1 = form.m_szCombineData;
                        string szPath2 = form.m_szSavePath + "\\" + szfilename + ".jpg";
                        // Example: a front at E:\img\x.jpg gives E:\img\x0.jpg for the merged
                        // file.
                        string szPath3 = Path.GetDirectoryName(szPath1) + "\\" + Path.GetFileNameWithoutExtension(szPath1) + "0" + Path.GetExtension(szPath1);
                        // GDI+ opens files by their native path, so the paths' backslashes are turned
                        // into slashes for it; elsewhere the runtime maps them. Bitmap(path) keeps
                        // the file locked until disposal, so the usings release the bitmaps before
                        // the deletes below, also on a throw.
                        Bitmap combineBmp = null;
                        using (Bitmap orgBmp1 = new Bitmap(szPath1.Replace('\\', '/')))
                        using (Bitmap orgBmp2 = new Bitmap(szPath2.Replace('\\', '/')))
                        {
                            IL.IL_MergeImage(orgBmp1, orgBmp2, ref combineBmp, IL.IL_MERGE_TYPE.ENUM_IL_MERGE_HORRIZONTAL, Color.White);
                            using (combineBmp)
                                combineBmp.Save(szPath3.Replace('\\', '/'), System.Drawing.Imaging.ImageFormat.Jpeg);
                        }

                        // Cleared after the merged file is saved, so a front pairs with at most
                        // one back.
                        form.m_szCombineData = "";

                        keyList.Add("ImagePath");
                        varList.Add(szPath1 + "," + szPath3);
                        typeList.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        form.m_DBConnecter.UpdateDBData(form.m_ListID[form.m_nType].szType, keyList, varList, typeList, "ImagePath");

                        // Only the back is deleted; the front stays, as ImagePath lists it first.
                        File.Delete(szImagePath);
                        File.Delete(szPath2);

                        if (form.InvokeRequired)
                        {
                            form.Invoke(new MethodInvoker(delegate
                            {
                                if (!form.ExportBackgroundWorker.IsBusy)
                                {
                                    form.ExportBackgroundWorker.RunWorkerAsync();
                                }
                            }));
                        }
                        else
                        {
                            if (!form.ExportBackgroundWorker.IsBusy)
                            {
                                form.ExportBackgroundWorker.RunWorkerAsync();
                            }
                        }

                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg) form.timer.Dispose();
                        return 1;
                    }

                    // Discard branch, returning -1 after the image is deleted.
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg) form.timer.Dispose();
                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                    if (szImagePath != null)
                    {
                        File.Delete(szImagePath);
                    }
                    return -1;
                }

                ArrayList keys = new ArrayList();
                ArrayList vars = new ArrayList();
                ArrayList types = new ArrayList();

                keys.Add("ImagePath");
                vars.Add(szImagePath);
                types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                keys.Add("Type");
                vars.Add("UGDL");
                types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                keys.Add("JSON");
                vars.Add(szjsonstr);
                types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                keys.Add("DocumentNo");
                vars.Add(jsonObj.PermitNO);
                types.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                // Validity is compacted by removing spaces and hyphens, and everything from index
                // 10 on is taken as the expiry. Example: 01/02/2020 - 01/02/2025 becomes
                // 01/02/202001/02/2025 and then 01/02/2025. Compacted text shorter than 10
                // characters throws ArgumentOutOfRangeException into the catch, so the scan
                // returns -1.
                if (!string.IsNullOrEmpty(jsonObj.Validity))
                {
                    string szExpiry = jsonObj.Validity.Replace(" ", "").Replace("-", "").Substring(10);
                    DateTime dtTemp = DateTimeConverter(szExpiry, "dd/MM/YYYY", null);
                    // Here the year itself is compared, unlike the substring tests elsewhere; a
                    // converted year of 1912 or earlier adds no ExpiryDate.
                    if (dtTemp.Year > 1912)
                    {
                        keys.Add("ExpiryDate");
                        vars.Add(dtTemp);
                        types.Add((int)AddColumnType.COLUMN_TYPE_DATE);
                    }
                }

                for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    object varObj = jsonObj[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    int nType = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                    string szDBName = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;

                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName))
                    {
                        if (varObj != null)
                        {
                            if (nType > 0)
                            {
                                // Only BOD is converted in this method; other positive-type fields
                                // go straight to the 1912 substring test.
                                if (szDBName == "BOD")
                                {
                                    varObj = DateTimeConverter((string)varObj, "dd.MM.YYYY", null);
                                }
                                if (varObj.ToString().Contains("1912")) continue;
                            }
                            keys.Add(szDBName);
                            vars.Add(varObj);
                            types.Add(nType);
                        }
                    }
                }

                keys.Add("ChkinDate");
                vars.Add(DateTime.Now);
                types.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);

                keys.Add("Date");
                vars.Add(DateTime.Now.Date);
                types.Add((int)AddColumnType.COLUMN_TYPE_DATE);

                keys.Add("Time");
                vars.Add(DateTime.Now);
                types.Add((int)AddColumnType.COLUMN_TYPE_TIME);

                // A positive result keeps this image as the pending front for the next failed
                // scan.
                if (form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, keys, vars, types) > 0)
                {
                    form.m_szCombineData = szImagePath;
                }

                if (form.InvokeRequired)
                {
                    form.Invoke(new MethodInvoker(delegate
                    {
                        if (!form.ExportBackgroundWorker.IsBusy)
                        {
                            form.ExportBackgroundWorker.RunWorkerAsync();
                        }
                    }));
                }
                else
                {
                    if (!form.ExportBackgroundWorker.IsBusy)
                    {
                        form.ExportBackgroundWorker.RunWorkerAsync();
                    }
                }

                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg) form.timer.Dispose();

            }
            catch (Exception ex)
            {
                // Catches any throw from the try, including the Substring range error above, and
                // returns -1 after deleting the image.
                FormMain.WriteErrorLog(ex.ToString());
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg) form.timer.Dispose();
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (szImagePath != null)
                {
                    File.Delete(szImagePath);
                }
                return -1;
            }
            return 1;
        }
    }
}
