/*
 * Saves recognition results for VAT invoices and for two kinds of documents that carry an ID field
 * into the local database, with one handler per document type. Each handler takes a captured
 * image's base file name and the recognizer's JSON text and deserializes the JSON. It then walks
 * the right-panel field controls of the current document type (form.m_ListID[form.m_nType]) to map
 * JSON property names to database columns and type codes. These are passed as three parallel
 * ArrayLists to AddDBData or UpdateDBData. When recognition fails, m_bSaveRecgFail decides whether
 * the image is saved as an image-only row or deleted. AddData_EDU_TwnID also keeps state on the
 * form (m_szCombineData, m_szID, m_szCode128) between calls, so two sides scanned one after the
 * other can end up in one row.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

using Newtonsoft.Json;
using sdk_app;

namespace iKnow
{
    public partial class AddMethods
    {
        /// <summary>
        /// Returns 1 when a row was written, including an image-only row for a failed recognition,
        /// and -1 when recognition failed without saving or an exception occurred; nul1 and nul2
        /// are not read.
        /// </summary>
        public int AddData_VATInvoice(object filename, object jsonstr, object nul1, object nul2, FormMain form)
        {
            setCurrentUICulture();
            string szJson = Convert.ToString(jsonstr);
            string szFilename = Convert.ToString(filename);
            string szPath = null;
            // The image is expected at <m_szSavePath>\<filename>.jpg; for example, filename "A01"
            // gives ...\A01.jpg.
            szPath = form.m_szSavePath + "\\" + szFilename + ".jpg";
            try
            {
                JSONOBJ_VATINVOICE oJson = null;
                // Malformed JSON is turned into a null object here rather than reaching the outer
                // catch, so it goes through the recognition-failure branch below.
                try
                {
                    oJson = JsonConvert.DeserializeObject<JSONOBJ_VATINVOICE>(szJson);
                }
                catch (Exception)
                {
                    oJson = null;
                }

                // Either a null object or empty input counts as a failed recognition.
                if (oJson == null || string.IsNullOrEmpty(szJson))
                {
                    // With m_bSaveRecgFail set, the image is kept, a row holding only ImagePath
                    // and ChkinDate is added, and the call still reports success.
                    if (form.m_FormSetting.m_bSaveRecgFail)
                    {
                        // The three lists are parallel: index k of lstCol, lstVal and lstType
                        // gives one column name, its value and its data-type code.
                        ArrayList lstCol = new ArrayList();
                        ArrayList lstVal = new ArrayList();
                        ArrayList lstType = new ArrayList();
                        lstCol.Add("ImagePath");
                        lstVal.Add(szPath);
                        lstType.Add((int)xdocLibrary.com_enum_DataType.SQLiteText);
                        lstCol.Add("ChkinDate");
                        lstVal.Add(DateTime.Now);
                        lstType.Add((int)xdocLibrary.com_enum_DataType.SQLiteDateTime);
                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, lstCol, lstVal, lstType);
                        form.myUI(false, form.PANEL_PROCESSING);
                        // The timer is disposed only when m_bReadImg is false; the same guard
                        // appears before every return in these handlers.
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
                        // szPath is assigned above, so the saved image is removed whenever
                        // recognition fails and failed images are not kept.
                        if (szPath != null)
                            File.Delete(szPath);
                        return -1;
                    }
                }

                // 檔名重複有 -001-002 字樣
                if (!string.IsNullOrEmpty(oJson.No) && form.m_FormSetting.m_bNamingRule_1)
                {
                    // With an invoice number present and naming rule 1 on, the image is renamed to
                    // that number, and suffixes -001, -002 and so on are tried while the name is
                    // taken. Example: No "AB123" with AB123.jpg and AB123-001.jpg present ends at
                    // AB123-002.jpg.
                    string szDestFile = Path.Combine(Path.GetDirectoryName(szPath), oJson.No.ToString() + Path.GetExtension(szPath));
                    int i = 1;
                    while (File.Exists(szDestFile))
                    {
                        szDestFile = Path.Combine(Path.GetDirectoryName(szPath), oJson.No.ToString() + "-" + (i++).ToString("000") + Path.GetExtension(szPath));
                    }
                    File.Move(szPath, szDestFile);
                    // ImagePath stored below must point at the renamed file, so szPath follows the
                    // move.
                    szPath = szDestFile;
                }

                // Column order is ImagePath, then one entry for each mapped field, then ChkinDate.
                ArrayList lstCol1 = new ArrayList();
                ArrayList lstVal1 = new ArrayList();
                ArrayList lstType1 = new ArrayList();
                lstCol1.Add("ImagePath");
                lstVal1.Add(szPath);
                lstType1.Add((int)xdocLibrary.com_enum_DataType.SQLiteText);

                // Each field control supplies the JSON property name, the database column name and
                // a field-type code for the current document type.
                for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    object szTxt = oJson[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    int nType = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                    string szDB = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;

                    // Controls without a JSON name, and fields whose value is null, are left out
                    // of the row.
                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && szTxt != null)
                    {
                        // For positive type codes, IssueDate is reformatted from the yyyymmdd
                        // pattern, and any value whose text then contains 1912 is dropped instead
                        // of stored.
                        if (nType > 0)
                        {
                            if (szDB == "IssueDate")
                            {
                                // The cast requires IssueDate to arrive as a string; any other
                                // type throws and ends in the outer catch.
                                szTxt = DateTimeConverter((string)szTxt, "yyyymmdd", null);
                            }
                            if (szTxt.ToString().Contains("1912"))
                                continue;
                        }
                        lstCol1.Add(szDB);
                        lstVal1.Add(szTxt);
                        lstType1.Add(nType);
                    }
                }

                lstCol1.Add("ChkinDate");
                lstVal1.Add(DateTime.Now);
                lstType1.Add((int)xdocLibrary.com_enum_DataType.SQLiteDateTime);

                form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, lstCol1, lstVal1, lstType1);
                form.myUI(false, form.PANEL_PROCESSING);

                if (!form.m_bReadImg)
                    form.timer.Dispose();
            }
            catch (Exception e)
            {
                // Any exception, including a failed File.Move or insert, is logged, the first
                // preview image is cleared and the saved image is deleted before returning -1.
                FormMain.WriteErrorLog(e.ToString());
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                System.Windows.Forms.MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (szPath != null)
                    File.Delete(szPath);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Follows the same flow as AddData_VATInvoice without the rename step, and adds two
        /// things: an optional face photo stored beside the image as &lt;filename&gt;_PHOTO.jpg,
        /// and a check that skips saving when the ID is already in the table.
        /// </summary>
        public int AddData_EDU_TwnHID(object filename, object jsonstr, object nul1, object nul2, FormMain form)
        {
            setCurrentUICulture();
            string szJson = Convert.ToString(jsonstr);
            string szFilename = Convert.ToString(filename);
            string szFilename_p = szFilename + "_PHOTO";
            string szPath = null;
            szPath = form.m_szSavePath + "\\" + szFilename + ".jpg";
            string szPath_p = null;
            szPath_p = form.m_szSavePath + "\\" + szFilename_p + ".jpg";
            // szPath_p becomes empty when no photo file exists, so the later File.Exists checks on
            // it return false and FaceImage is omitted.
            if (!File.Exists(szPath_p))
                szPath_p = "";

            try
            {
                JSONOBJ_TWNHID oJson = null;
                try
                {
                    oJson = JsonConvert.DeserializeObject<JSONOBJ_TWNHID>(szJson);
                }
                catch (Exception)
                {
                    oJson = null;
                }

                if (oJson == null || string.IsNullOrEmpty(szJson))
                {
                    if (form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList lstCol = new ArrayList();
                        ArrayList lstVal = new ArrayList();
                        ArrayList lstType = new ArrayList();
                        lstCol.Add("ImagePath");
                        lstVal.Add(szPath);
                        lstType.Add((int)xdocLibrary.com_enum_DataType.SQLiteText);
                        // FaceImage is added only when the photo file is present.
                        if (File.Exists(szPath_p))
                        {
                            lstCol.Add("FaceImage");
                            lstVal.Add(szPath_p);
                            lstType.Add((int)xdocLibrary.com_enum_DataType.SQLiteText);
                        }
                        lstCol.Add("ChkinDate");
                        lstVal.Add(DateTime.Now);
                        lstType.Add((int)xdocLibrary.com_enum_DataType.SQLiteDateTime);
                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, lstCol, lstVal, lstType);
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
                        if (szPath != null)
                            File.Delete(szPath);
                        // A rejected result removes the photo as well as the main image.
                        if (File.Exists(szPath_p))
                            File.Delete(szPath_p);
                        return -1;
                    }
                }

                // When bIsDataExist reports the ID as already stored, the history dialog opens
                // modally and the call returns 1 without inserting; the panel and timer are
                // handled only after the dialog closes.
                if (bIsDataExist(form, oJson["ID"].ToString(), "ID"))
                {
                    form.m_FormHistory.ShowDialog();
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                        form.timer.Dispose();
                    return 1;
                }

                ArrayList lstCol1 = new ArrayList();
                ArrayList lstVal1 = new ArrayList();
                ArrayList lstType1 = new ArrayList();
                lstCol1.Add("ImagePath");
                lstVal1.Add(szPath);
                lstType1.Add((int)xdocLibrary.com_enum_DataType.SQLiteText);
                // The photo column, when present, sits between ImagePath and the recognized
                // fields.
                if (File.Exists(szPath_p))
                {
                    lstCol1.Add("FaceImage");
                    lstVal1.Add(szPath_p);
                    lstType1.Add((int)xdocLibrary.com_enum_DataType.SQLiteText);
                }

                for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    object szTxt = oJson[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                    int nType = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                    string szDB = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;

                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && szTxt != null)
                    {
                        if (nType > 0)
                        {
                            // 民國Y年MM月dd日
                            if (szDB == "Birthday")
                            {
                                // Only Birthday is converted, using the 民國Y年MM月dd日 pattern; other
                                // positive-type fields keep their text but are still filtered on
                                // 1912.
                                szTxt = DateTimeConverter((string)szTxt, "民國Y年MM月dd日", null);
                            }

                            if (szTxt.ToString().Contains("1912"))
                                continue;
                        }

                        lstCol1.Add(szDB);
                        lstVal1.Add(szTxt);
                        lstType1.Add(nType);
                    }
                }

                lstCol1.Add("ChkinDate");
                lstVal1.Add(DateTime.Now);
                lstType1.Add((int)xdocLibrary.com_enum_DataType.SQLiteDateTime);

                // One insert per recognized document; this handler never updates an existing row.
                form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, lstCol1, lstVal1, lstType1);
                form.myUI(false, form.PANEL_PROCESSING);

                if (!form.m_bReadImg)
                    form.timer.Dispose();
            }
            catch (Exception e)
            {
                // Same cleanup as the VAT handler, plus deletion of the photo file.
                FormMain.WriteErrorLog(e.ToString());
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                System.Windows.Forms.MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (szPath != null)
                    File.Delete(szPath);
                if (File.Exists(szPath_p))
                    File.Delete(szPath_p);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Handles one side of a card per call. In two-sided mode, the first side inserts a new row
        /// and records its path and codes on the form, and the next side updates that row with the
        /// joined paths and its own fields. bCombineLast asks for a merge into the previous row;
        /// the last parameter is not read.
        /// </summary>
        public int AddData_EDU_TwnID(object filename, object jsonstr, object bCombineLast, object nul, FormMain form)
        {
            setCurrentUICulture();
            string szJson = Convert.ToString(jsonstr);
            string szFilename = Convert.ToString(filename);
            string szFilename_p = szFilename + "_PHOTO";
            bool bOldCombineLast = false;
            // Only a boxed bool is honoured; any other value, such as null, leaves the merge flag
            // false.
            if (bCombineLast is bool)
                bOldCombineLast = (bool)bCombineLast;

            string szPath = null;
            szPath = form.m_szSavePath + "\\" + szFilename + ".jpg";

            string szPath_p = null;
            szPath_p = form.m_szSavePath + "\\" + szFilename_p + ".jpg";
            if (!File.Exists(szPath_p))
                szPath_p = "";

            // Deserialization runs before the main try, so bad JSON gives a null object and is
            // handled below as a failed recognition.
            JSONOBJ_TWNID oJson = null;
            try
            {
                oJson = JsonConvert.DeserializeObject<JSONOBJ_TWNID>(szJson);
            }
            catch (Exception)
            {
                oJson = null;
            }

            try
            {
                // szID stays empty when recognition failed, and that empty value is still passed
                // to the duplicate check.
                string szID = "";

                if (oJson != null && !string.IsNullOrEmpty(szJson))
                {
                    szID = oJson["ID"].ToString();
                }

                // A side whose ID is already stored shows the history dialog and returns 1 without
                // any write.
                if( bIsDataExist(form, szID, "ID") )
                {
                    form.m_FormHistory.ShowDialog();
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                        form.timer.Dispose();
                    return 1;
                }

                // AE Not Recognize
                if (oJson == null || string.IsNullOrEmpty(szJson) )
                {
                    // In two-sided mode a failed side is still recorded when the previous side
                    // succeeded (isRegSuccess) or failures are kept: it is either merged into the
                    // previous row or saved as a new one.
                    if (form.isTwoSide)
                    {
                        if (form.isRegSuccess || form.m_FormSetting.m_bSaveRecgFail)
                        {
                            // A merge joins the stored previous path and this path with ';', for
                            // example "a.jpg;b.jpg", and passes "ImagePath" as the last argument
                            // to UpdateDBData; m_szCombineData is cleared because the pair is
                            // complete.
                            if (bOldCombineLast)
                            {
                                ArrayList lstCol2 = new ArrayList();
                                ArrayList lstVal2 = new ArrayList();
                                ArrayList lstType2 = new ArrayList();
                                lstCol2.Add("ImagePath");
                                lstVal2.Add(form.m_szCombineData + ";" + szPath);
                                lstType2.Add((int)xdocLibrary.com_enum_DataType.SQLiteText);
                                form.m_szCombineData = "";

                                if (File.Exists(szPath_p))
                                {
                                    lstCol2.Add("FaceImage");
                                    lstVal2.Add(szPath_p);
                                    lstType2.Add((int)xdocLibrary.com_enum_DataType.SQLiteText);
                                }

                                form.m_DBConnecter.UpdateDBData(form.m_ListID[form.m_nType].szType, lstCol2, lstVal2, lstType2, "ImagePath");
                            }
                            else
                            {
                                // Otherwise this side starts a new row, and m_szCombineData
                                // remembers its path so the next side can merge into it.
                                szID = "";
                                if (oJson != null && !string.IsNullOrEmpty(szJson) )
                                {
                                    szID = oJson["code128"].ToString();
                                }
                                if (!bIsDataExist(form, szID, "ID"))
                                {
                                    ArrayList lstCol2 = new ArrayList();
                                    ArrayList lstVal2 = new ArrayList();
                                    ArrayList lstType2 = new ArrayList();
                                    lstCol2.Add("ImagePath");
                                    lstVal2.Add(szPath);
                                    lstType2.Add((int)xdocLibrary.com_enum_DataType.SQLiteText);
                                    form.m_szCombineData = szPath;

                                    if (File.Exists(szPath_p))
                                    {
                                        lstCol2.Add("FaceImage");
                                        lstVal2.Add(szPath_p);
                                        lstType2.Add((int)xdocLibrary.com_enum_DataType.SQLiteText);
                                    }
                                    lstCol2.Add("ChkinDate");
                                    lstVal2.Add(DateTime.Now);
                                    lstType2.Add((int)xdocLibrary.com_enum_DataType.SQLiteDateTime);


                                    form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, lstCol2, lstVal2, lstType2);
                                }
                            }

                            form.myUI(false, form.PANEL_PROCESSING);
                            if (!form.m_bReadImg)
                                form.timer.Dispose();

                            // Clearing both codes means the next side cannot pass the
                            // code-matching test further down against this one.
                            form.m_szID = "";
                            form.m_szCode128 = "";
                            return 1;
                        }
                    }
                    else
                    {
                        // Single-sided mode handles failures as the other handlers do: keep an
                        // image-only row when failures are saved.
                        if (form.m_FormSetting.m_bSaveRecgFail)
                        {
                            ArrayList lstCol2 = new ArrayList();
                            ArrayList lstVal2 = new ArrayList();
                            ArrayList lstType2 = new ArrayList();
                            lstCol2.Add("ImagePath");
                            lstVal2.Add(szPath);
                            lstType2.Add((int)xdocLibrary.com_enum_DataType.SQLiteText);

                            if (File.Exists(szPath_p))
                            {
                                lstCol2.Add("FaceImage");
                                lstVal2.Add(szPath_p);
                                lstType2.Add((int)xdocLibrary.com_enum_DataType.SQLiteText);
                            }
                            lstCol2.Add("ChkinDate");
                            lstVal2.Add(DateTime.Now);
                            lstType2.Add((int)xdocLibrary.com_enum_DataType.SQLiteDateTime);

                            form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, lstCol2, lstVal2, lstType2);

                            form.myUI(false, form.PANEL_PROCESSING);
                            if (!form.m_bReadImg)
                                form.timer.Dispose();

                            form.m_szID = "";
                            form.m_szCode128 = "";
                            return 1;
                        }
                    }

                    // Reached when a failed side is neither merged nor kept: the message is shown
                    // and both image and photo are deleted.
                    form.myUI(false, form.PANEL_PROCESSING);
                    if (!form.m_bReadImg)
                        form.timer.Dispose();
                    MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);

                    if (szPath != null)
                        File.Delete(szPath);

                    if (File.Exists(szPath_p))
                        File.Delete(szPath_p);

                    // In two-sided mode bDropData is set, so a merge request on the next call is
                    // ignored by the bOldCombineLast check below.
                    if(form.isTwoSide)
                    {
                        form.m_ListID[form.m_nType].bDropData = true;
                    }

                    return -1;
                }

                // bAllowAdd is set when this side's codes link it to the side saved on the
                // previous call.
                bool bAllowAdd = false;

                //判斷正反面完整, 要寫入至DB

                if (form.m_ListDeviceOnline[form.m_nCurrentDevice].sdkenDuplex != (int)sdk_app.sdkenDuplex.TWN_Single)
                {
                    // Linking needs a device other than TWN_Single and a non-empty table. It also
                    // needs one of two matches: a front (Type contains -F) whose ID equals the
                    // saved m_szCode128 while m_szID is empty, or a back (-B) whose code128 equals
                    // the saved m_szID while m_szCode128 is empty. Example: a back left
                    // m_szCode128 "X1" and m_szID empty, so a front with ID "X1" sets bAllowAdd.
                    if (form.m_DBConnecter.GetDataNum(form.m_ListID[form.m_nType].szType) > 0)    // 如果沒有資料, 則全新寫入
                    {
                        if (
                            (oJson.Type.Contains("-F") && !string.IsNullOrEmpty(oJson.ID) && form.m_szCode128 == oJson.ID && string.IsNullOrEmpty(form.m_szID)) // 如果code128與ID相符, 要寫到完整的資料上
                            || (oJson.Type.Contains("-B") && !string.IsNullOrEmpty(oJson.code128) && form.m_szID == oJson.code128 && string.IsNullOrEmpty(form.m_szCode128) )
                            )
                        {
                            bAllowAdd = true;
                        }
                    }
                }

                // A drop flagged by an earlier failed side cancels the merge request, although a
                // code match can still set bAllowAdd.
                if( form.isTwoSide && bOldCombineLast && form.m_ListID[form.m_nType].bDropData )
                {
                    bOldCombineLast = false;
                }

                // The merge path updates the previous row instead of inserting a new one.
                if (bOldCombineLast || bAllowAdd)   // 寫到前面的資料上
                {
                    ArrayList lstCol2 = new ArrayList();
                    ArrayList lstVal2 = new ArrayList();
                    ArrayList lstType2 = new ArrayList();
                    lstCol2.Add("ImagePath");
                    // Path order follows the sides. A back is appended after the stored path
                    // (stored;this), and a front goes before it (this;stored); for example, stored
                    // a.jpg and a -F side b.jpg give b.jpg;a.jpg.
                    lstVal2.Add(oJson.Type.Contains("-B") ? form.m_szCombineData + ";" + szPath : szPath + ";" + form.m_szCombineData);
                    lstType2.Add((int)xdocLibrary.com_enum_DataType.SQLiteText);
                    // This first update writes only ImagePath; the same lists then grow with
                    // FaceImage and the fields and are written again below.
                    form.m_DBConnecter.UpdateDBData(form.m_ListID[form.m_nType].szType, lstCol2, lstVal2, lstType2, "ImagePath");

                    if (File.Exists(szPath_p))
                    {
                        lstCol2.Add("FaceImage");
                        lstVal2.Add(szPath_p);
                        lstType2.Add((int)xdocLibrary.com_enum_DataType.SQLiteText);
                    }

                    for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                    {
                        object szTxt = oJson[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                        int nType = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                        string szDB = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;

                        // Here a field is also skipped when its value is an empty string, and the
                        // (string) cast requires every value to be a string.
                        if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && !string.IsNullOrEmpty((string)szTxt))
                        {
                            // Unlike AddData_EDU_TwnHID, every positive-type field goes through
                            // the 民國Y年MM月dd日 conversion, not just one named column.
                            if (nType > 0)
                            {
                                // 民國Y年MM月dd日
                                szTxt = DateTimeConverter((string)szTxt, "民國Y年MM月dd日", null);

                                if (szTxt.ToString().Contains("1912"))
                                    continue;
                            }

                            lstCol2.Add(szDB);
                            lstVal2.Add(szTxt);
                            lstType2.Add(nType);
                        }
                    }

                    form.m_DBConnecter.UpdateDBData(form.m_ListID[form.m_nType].szType, lstCol2, lstVal2, lstType2, "ImagePath");
                    // The pair is complete, so the saved path and both codes are cleared for the
                    // next card.
                    form.m_szCombineData = "";
                    form.m_szCode128 = "";
                    form.m_szID = "";
                }
                else
                {
                    // A new row begins: the previous codes are reset and this path is saved for a
                    // later merge.
                    form.m_szCode128 = "";
                    form.m_szID = "";
                    form.m_szCombineData = szPath;

                    // Inserts only if this side's code128 is not already stored in the ID column.
                    szID = oJson["code128"].ToString();
                    if (!bIsDataExist(form, szID, "ID"))
                    {
                        ArrayList lstCol2 = new ArrayList();
                        ArrayList lstVal2 = new ArrayList();
                        ArrayList lstType2 = new ArrayList();
                        lstCol2.Add("ImagePath");
                        lstVal2.Add(szPath);
                        lstType2.Add((int)xdocLibrary.com_enum_DataType.SQLiteText);

                        if (File.Exists(szPath_p))
                        {
                            lstCol2.Add("FaceImage");
                            lstVal2.Add(szPath_p);
                            lstType2.Add((int)xdocLibrary.com_enum_DataType.SQLiteText);
                        }

                        for (int i = 0; i < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                        {
                            object szTxt = oJson[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName];
                            int nType = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType;
                            string szDB = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].DBName;

                            if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[i].JsonName) && !string.IsNullOrEmpty((string)szTxt))
                            {
                                if (nType > 0)
                                {
                                    // 民國Y年MM月dd日
                                    szTxt = DateTimeConverter((string)szTxt, "民國Y年MM月dd日", null);

                                    if (szTxt.ToString().Contains("1912"))
                                        continue;
                                }

                                lstCol2.Add(szDB);
                                lstVal2.Add(szTxt);
                                lstType2.Add(nType);
                                // The ID and code128 written for this side are kept on the form;
                                // the next side's match test compares against them.
                                if (szDB == "ID")
                                    form.m_szID = (string)szTxt;
                                if (szDB == "code128")
                                    form.m_szCode128 = (string)szTxt;
                            }
                        }

                        // ChkinDate is set only on insert; merge updates leave the first side's
                        // value unchanged.
                        lstCol2.Add("ChkinDate");
                        lstVal2.Add(DateTime.Now);
                        lstType2.Add((int)xdocLibrary.com_enum_DataType.SQLiteDateTime);
                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, lstCol2, lstVal2, lstType2);
                    }
                }
            }
            catch (Exception e)
            {
                // On any exception both preview images are cleared, the files are deleted and the
                // saved codes are reset; m_szCombineData is not touched here.
                FormMain.WriteErrorLog(e.ToString());
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[1].Image = null;
                System.Windows.Forms.MessageBoxEx.Show("Exception!", "iKnow", 2000);

                if (szPath != null)
                    File.Delete(szPath);
                if (File.Exists(szPath_p))
                    File.Delete(szPath_p);

                form.m_szID = "";
                form.m_szCode128 = "";
                return -1;
            }
            // Paths that finish inside the try without returning reach here to close the
            // processing panel and the timer.
            form.myUI(false, form.PANEL_PROCESSING);
            if (!form.m_bReadImg)
                form.timer.Dispose();
            return 1;
        }
    }
}
