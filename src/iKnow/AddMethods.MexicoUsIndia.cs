/*
 * Turns a recognizer's JSON result for a scanned image into a database row for the form's current
 * document type. Each public method parses the JSON and maps values to columns through the right
 * panel's item controls (JsonName to DBName, with nFieldType as the column type). It always writes
 * ImagePath and, for new rows, ChkinDate, then resets the processing panel. On unreadable results
 * it either stores an image-only row, when saving failed scans is enabled, or deletes the image
 * and returns -1. Two of the methods join two images of one card into one row through
 * form.m_szCombineData or the last stored ImagePath. One call leaves a path there and a later call
 * consumes it, so the order of scans matters.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;

using Newtonsoft.Json;

namespace iKnow
{
    public partial class AddMethods
    {
        //墨西哥選民證
        public int AddData_MXID(object filename, object jsonstr, object bCombineLast, object nul, FormMain form)
        {
            setCurrentUICulture();

            // Convert.ToString turns a null argument into an empty string, so a missing jsonstr
            // still reaches the failure branch below instead of throwing.
            string Jstr = Convert.ToString(jsonstr);
            string Filename = Convert.ToString(filename);
            string Filepath = null;
            // This exact path is what goes into ImagePath, what other images are joined to with
            // ';', and what is deleted on failure.
            Filepath = form.m_szSavePath + "\\" + Filename + ".jpg";

            // Only a boxed bool is honoured; null or any other type leaves combining off, though
            // the check on the last row below can still turn it on.
            bool bCombineData = false;
            if (bCombineLast is Boolean)
            {
                bCombineData = (bool)bCombineLast;
            }

            // ImagePath of the last stored row of this table. A value without ';' holds a single
            // image, so that row still has room for a second side.
            string szLastData = form.m_DBConnecter.DBDataLastOne("MXID", "ImagePath");
            string[] Datas = szLastData.Split(';');
            // In single-sided scanning, a last row whose ImagePath holds exactly one existing file
            // makes this scan a candidate second side. An empty value, a two-path value or a
            // missing file leaves bCombineData as passed in. The choice is narrowed by OCRCardID
            // once the JSON is read.
            if (!form.isTwoSide && !string.IsNullOrEmpty(szLastData) && Datas.Count() == 1)
            {
                if (File.Exists(szLastData))
                {
                    bCombineData = true;
                }
            }

            try
            {
                //策略：處理結果不是選民證，或JSON讀取失敗 => 單面卡或雙面卡都儲存ImagePath，但不顯示手動新增框
                JSONOBJ_MXID json = null;
                // Malformed JSON is treated like an empty result: the exception is swallowed and
                // json stays null, so the failure branch handles it.
                try
                {
                    json = JsonConvert.DeserializeObject<JSONOBJ_MXID>(Jstr);
                }
                catch (Exception)
                {
                    json = null;
                }

                // Failure branch. In two-sided mode the image is kept only when recognition is
                // flagged successful or failed scans are to be saved. Otherwise control falls
                // through to the error path at the end of this block, because the single-sided
                // test below is false.
                if (json == null || string.IsNullOrEmpty(Jstr))
                {
                    if (form.isTwoSide)
                    {
                        if (form.isRegSuccess || form.m_FormSetting.m_bSaveRecgFail)
                        {
                            // Second side of a two-sided pair: the first side's path held in
                            // m_szCombineData is joined with this one and written as the last
                            // row's ImagePath. It is then cleared, so the next scan starts a new
                            // row.
                            if (bCombineData)
                            {
                                ArrayList alColumn = new ArrayList();
                                ArrayList alValue = new ArrayList();
                                ArrayList alType = new ArrayList();
                                alColumn.Add("ImagePath");
                                alValue.Add(form.m_szCombineData + ";" + Filepath);
                                alType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                                form.m_szCombineData = "";

                                form.m_DBConnecter.UpdateDBData(form.m_ListID[form.m_nType].szType, alColumn, alValue, alType, "ImagePath");
                            }
                            else
                            {
                                // First side: a new image-only row is added and its path is kept
                                // in m_szCombineData for the next call to join.
                                ArrayList alColumn = new ArrayList();
                                ArrayList alValue = new ArrayList();
                                ArrayList alType = new ArrayList();
                                alColumn.Add("ImagePath");
                                alValue.Add(Filepath);
                                alType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                                form.m_szCombineData = Filepath;
                                alColumn.Add("ChkinDate");
                                alValue.Add(DateTime.Now);
                                alType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);
                                form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, alColumn, alValue, alType);
                            }

                            //Reset Recognition State
                            form.myUI(false, form.PANEL_PROCESSING);
                            // The timer is disposed only when images are not being read from files
                            // (m_bReadImg false). This reset pair ends every exit from the methods
                            // in this file.
                            if (!form.m_bReadImg)
                                form.timer.Dispose();
                            return 1;
                        }
                    }
                    
                    // Single-sided failure with saving of failed scans on. The image either starts
                    // a new row or, when bCombineData was set above, is joined onto the last row.
                    if (!form.isTwoSide && form.m_FormSetting.m_bSaveRecgFail)                 
                    {
                        if (!bCombineData)
                        {
                            ArrayList alColumn = new ArrayList();
                            ArrayList alValue = new ArrayList();
                            ArrayList alType = new ArrayList();
                            //reset ID, 讓OnChange事件中SearchDBData()不被觸發
                            alColumn.Add("ImagePath");
                            alValue.Add(Filepath);
                            alType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                            alColumn.Add("ChkinDate");
                            alValue.Add(DateTime.Now);
                            alType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);
                            form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, alColumn, alValue, alType);
                            form.m_szID = "";
                            form.m_szCode128 = "";
                        }
                        else
                        {
                            ArrayList alColumn = new ArrayList();
                            ArrayList alValue = new ArrayList();
                            ArrayList alType = new ArrayList();
                            alColumn.Add("ImagePath");
                            // The order depends on the last row. If it has an OCRCardID, this
                            // unreadable page goes first, otherwise last. For example, a last
                            // ImagePath a.jpg with an OCRCardID and this page b.jpg give
                            // b.jpg;a.jpg. This matches the merge further down, where the image of
                            // the page with an OCRCardID also ends up second.
                            alValue.Add((! string.IsNullOrEmpty(form.m_DBConnecter.DBDataLastOne("MXID", "OCRCardID"))) ? Filepath + ";" + szLastData : szLastData + ";" + Filepath);
                            alType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                            form.m_DBConnecter.UpdateDBData(form.m_ListID[form.m_nType].szType, alColumn, alValue, alType, "ImagePath");
                        }

                        //Reset Recognition State
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();

                        return 1;
                    }     
                    else
                    {
                        // Error path: the processing panel is reset, a message is shown, the image
                        // file is deleted and, in two-sided mode, the type's bDropData flag is set
                        // before returning -1.
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();
                        MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                        if (Filepath != null)
                            File.Delete(Filepath);

                        if(form.isTwoSide)
                            form.m_ListID[form.m_nType].bDropData = true;
                        return -1;
                    }
                }

                //選民證JSON
                JSONOBJ_MXIDMODI temp = new JSONOBJ_MXIDMODI();
                // Every field starts as an empty string, so an absent array gives "" rather than
                // null. The new-row loop skips only null values, so these empty strings are still
                // written there, while the merge loop skips them.
                temp.Name = "";
                temp.CURP = "";
                temp.Address = "";
                temp.OCRCardID = "";
                temp.MUNICIPIO = "";
                temp.ESTADO = "";
                temp.CLAVE = "";
                temp.EDAD = "";
                temp.VIGENCIA_HASTA = "";
                temp.VIGENCIA = "";
                //array to string

                if (json.Name != null)
                {
                    // Each field arrives as an array of text pieces that are joined with single
                    // spaces, with the trailing space trimmed. For example, ["JUAN", "PEREZ"]
                    // becomes "JUAN PEREZ". A null array leaves the field empty.
                    foreach (string str in json.Name)
                    {
                        temp.Name = temp.Name + str + " ";
                    }
                    temp.Name = temp.Name.TrimEnd(' ');
                }
                if (json.CURP != null)
                {
                    // Same joining for every other field. An empty element inside the array leaves
                    // a double space that TrimEnd does not remove: ["A", "", "B"] gives "A  B".
                    foreach (string str in json.CURP)
                    {
                        temp.CURP = temp.CURP + str + " ";
                    }
                    temp.CURP = temp.CURP.TrimEnd(' ');
                }
                if (json.Address != null)
                {
                    foreach (string str in json.Address)
                    {
                        temp.Address = temp.Address + str + " ";
                    }
                    temp.Address = temp.Address.TrimEnd(' ');
                }
                if (json.OCRCardID != null)
                {
                    foreach (string str in json.OCRCardID)
                    {
                        temp.OCRCardID = temp.OCRCardID + str + " ";
                    }
                    temp.OCRCardID = temp.OCRCardID.TrimEnd(' ');
                }
                if (json.MUNICIPIO != null)
                {
                    foreach (string str in json.MUNICIPIO)
                    {
                        temp.MUNICIPIO = temp.MUNICIPIO + str + " ";
                    }
                    temp.MUNICIPIO = temp.MUNICIPIO.TrimEnd(' ');
                }
                if (json.ESTADO != null)
                {
                    foreach (string str in json.ESTADO)
                    {
                        temp.ESTADO = temp.ESTADO + str + " ";
                    }
                    temp.ESTADO = temp.ESTADO.TrimEnd(' ');
                }
                if (json.CLAVE != null)
                {
                    foreach (string str in json.CLAVE)
                    {
                        temp.CLAVE = temp.CLAVE + str + " ";
                    }
                    temp.CLAVE = temp.CLAVE.TrimEnd(' ');
                }
                if (json.EDAD != null)
                {
                    foreach (string str in json.EDAD)
                    {
                        temp.EDAD = temp.EDAD + str + " ";
                    }
                    temp.EDAD = temp.EDAD.TrimEnd(' ');
                }
                if (json.VIGENCIA_HASTA != null)
                {
                    foreach (string str in json.VIGENCIA_HASTA)
                    {
                        temp.VIGENCIA_HASTA = temp.VIGENCIA_HASTA + str + " ";
                    }
                    temp.VIGENCIA_HASTA = temp.VIGENCIA_HASTA.TrimEnd(' ');
                }
                if (json.VIGENCIA != null)
                {
                    foreach (string str in json.VIGENCIA)
                    {
                        temp.VIGENCIA = temp.VIGENCIA + str + " ";
                    }
                    temp.VIGENCIA = temp.VIGENCIA.TrimEnd(' ');
                }

                // When only VIGENCIA was read, its text also fills VIGENCIA_HASTA; a non-empty
                // VIGENCIA_HASTA is kept as read.
                if (string.IsNullOrEmpty(temp.VIGENCIA_HASTA) && !string.IsNullOrEmpty(temp.VIGENCIA))
                    temp.VIGENCIA_HASTA = temp.VIGENCIA;

                //當未啟動雙面時  後面兩個跟前面兩個為兩組 因此重置判斷方式
                if (bCombineData && !form.isTwoSide)
                {
                    // OCRCardID of the last row, compared with this page's OCRCardID to decide
                    // whether the two images belong in one row.
                    string szLastPageOCR = form.m_DBConnecter.DBDataLastOne("MXID", "OCRCardID");
                    // Two single-sided scans are merged only when exactly one of them has an
                    // OCRCardID. If both have one, or both lack one, a new row starts. For
                    // example, a last row with an empty OCRCardID and this page with one keeps
                    // bCombineData true.
                    if ((string.IsNullOrEmpty(szLastPageOCR) && string.IsNullOrEmpty(temp.OCRCardID)) || (!string.IsNullOrEmpty(szLastPageOCR) && !string.IsNullOrEmpty(temp.OCRCardID)))
                    {
                        bCombineData = false;
                    }
                }

                // New row: ImagePath holds only this image, and m_szCombineData remembers it so a
                // following two-sided scan can be joined to it.
                if (bCombineData == false)
                {
                    ArrayList alColumn = new ArrayList();
                    ArrayList alValue = new ArrayList();
                    ArrayList alType = new ArrayList();
                    alColumn.Add("ImagePath");
                    alValue.Add(Filepath);
                    alType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                    form.m_szCombineData = Filepath;

                    // The item controls of the current type decide which columns are written:
                    // JsonName selects the value through temp's indexer, DBName names the column
                    // and nFieldType gives its type. Items without a JsonName, or with a null
                    // value, are skipped.
                    for (int j = 0; j < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; j++)
                    {
                        object tempValue = temp[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].JsonName];
                        int tempType = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].nFieldType;
                        string tempName = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].DBName;
                        if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].JsonName) && tempValue != null)
                        {
                            // For typed fields (nFieldType above zero), a value whose text
                            // contains "1912" is left out of the row. The same rule recurs in
                            // every method here.
                            if (tempType > 0)
                                if (tempValue.ToString().Contains("1912") == true)
                                    continue;

                            alColumn.Add(tempName);
                            alValue.Add(tempValue);
                            alType.Add(tempType);
                        }
                    }
                    // ChkinDate is appended last, with the current local time as a timestamp
                    // column.
                    alColumn.Add("ChkinDate");
                    alValue.Add(DateTime.Now);
                    alType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);
                    form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, alColumn, alValue, alType);

                }
                else
                {
                    ArrayList alColumn = new ArrayList();
                    ArrayList alValue = new ArrayList();
                    ArrayList alType = new ArrayList();
                    alColumn.Add("ImagePath");

                    // The image of the page with an OCRCardID is placed second: if this page has
                    // none, it goes first. The partner path comes from m_szCombineData in
                    // two-sided mode and from the last row's ImagePath otherwise. For example,
                    // m_szCombineData front.jpg and this page back.jpg with an OCRCardID give
                    // front.jpg;back.jpg.
                    if (form.isTwoSide)
                        alValue.Add((string.IsNullOrEmpty(temp.OCRCardID)) ? Filepath + ";" + form.m_szCombineData : 
                                                                             form.m_szCombineData + ";" + Filepath);
                    else
                        alValue.Add((string.IsNullOrEmpty(temp.OCRCardID)) ? Filepath + ";" + szLastData : 
                                                                             szLastData + ";" + Filepath);
                    alType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                    // The joined ImagePath is written in a call of its own before the recognized
                    // fields are added to the same lists.
                    form.m_DBConnecter.UpdateDBData(form.m_ListID[form.m_nType].szType, alColumn, alValue, alType, "ImagePath");

                    for (int j = 0; j < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; j++)
                    {
                        object tempValue = temp[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].JsonName];
                        int tempType = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].nFieldType;
                        string tempName = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].DBName;
                        // Unlike the new-row loop, empty values are skipped as well, so only
                        // fields this page actually read are included in the update. The cast
                        // needs each indexed value to be a string or null.
                        if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].JsonName) && !string.IsNullOrEmpty((string)tempValue))
                        {
                            if (tempType > 0)
                                if (tempValue.ToString().Contains("1912") == true)
                                    continue;

                            alColumn.Add(tempName);
                            alValue.Add(tempValue);
                            alType.Add(tempType);
                        }
                    }
                    // This second update carries the joined ImagePath again, together with the
                    // fields collected in the loop.
                    form.m_DBConnecter.UpdateDBData(form.m_ListID[form.m_nType].szType, alColumn, alValue, alType, "ImagePath");
                }

                //Reset Recognition State
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
            }
            catch (Exception ex)
            {
                // Any exception in field mapping, conversion or the database calls ends here. It
                // is logged, the panel is reset, the first preview image is cleared, the saved
                // image is deleted and -1 is returned.
                FormMain.WriteErrorLog(ex.ToString());
                //Reset Recognition State
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (Filepath != null)
                    File.Delete(Filepath);
                return -1;
            }
            return 1;
        }

        //代理人授權書
        public int AddData_GovDoc_NY(object filename, object jsonstr, object nul1, object nul2, FormMain form)
        {
            setCurrentUICulture();
            string Jstr = Convert.ToString(jsonstr);
            string Filename = Convert.ToString(filename);
            string Filepath = null;
            Filepath = form.m_szSavePath + "\\" + Filename + ".jpg";
            // One image per document: no pairing of sides is done here, so every accepted scan
            // becomes a new row.
            try
            {
                JSONOBJ_GOVDOC_NY json = null;
                // As above, a parse error leaves json null and is handled like an empty result.
                try
                {
                    json = JsonConvert.DeserializeObject<JSONOBJ_GOVDOC_NY>(Jstr);
                }
                catch (Exception)
                {
                    json = null;
                }

                // Unreadable or empty result: with saving of failed scans on, the image gets a row
                // with only ImagePath and ChkinDate. Otherwise the file is deleted and -1 is
                // returned.
                if (json == null || string.IsNullOrEmpty(Jstr))
                {
                    if (form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList alColumn = new ArrayList();
                        ArrayList alValue = new ArrayList();
                        ArrayList alType = new ArrayList();

                        alColumn.Add("ImagePath");
                        alValue.Add(Filepath);
                        alType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        alColumn.Add("ChkinDate");
                        alValue.Add(DateTime.Now);
                        alType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);
                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, alColumn, alValue, alType);

                        //Reset Recognition State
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
                        if (Filepath != null)
                            File.Delete(Filepath);

                        return -1;
                    }
                }

                // Successful parse: the row starts with this image's path, followed by the mapped
                // fields and ChkinDate.
                ArrayList alColumn2 = new ArrayList();
                ArrayList alValue2 = new ArrayList();
                ArrayList alType2 = new ArrayList();
                alColumn2.Add("ImagePath");
                alValue2.Add(Filepath);
                alType2.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                for (int j = 0; j < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; j++)
                {
                    // Values come straight from the parsed object's indexer by each item's
                    // JsonName. Null values and items without a JsonName are skipped.
                    object tempValue = json[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].JsonName];
                    int tempType = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].nFieldType;
                    string tempName = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].DBName;
                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].JsonName) && tempValue != null)
                    {
                        if (tempType > 0)
                        {
                            // The two date columns are converted, each with its own pattern
                            // string, before the "1912" check, so that check sees the converted
                            // value's text. Other typed fields are checked as read. The cast
                            // requires these values to be strings.
                            if (tempName == "PublishDate")
                                tempValue = DateTimeConverter((string)tempValue, "民國Y年MM月dd日");
                            else if(tempName == "DescDate")
                                tempValue = DateTimeConverter((string)tempValue, "Y年MM月dd日");

                            if (tempValue.ToString().Contains("1912") == true)
                                continue;
                        }
                        alColumn2.Add(tempName);
                        alValue2.Add(tempValue);
                        alType2.Add(tempType);
                    }
                }
                alColumn2.Add("ChkinDate");
                alValue2.Add(DateTime.Now);
                alType2.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);
                // Inserted as a new row of the current type's table.
                form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, alColumn2, alValue2, alType2);

                //Reset Recognition State
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
            }
            catch (Exception ex)
            {
                // Same cleanup as the other methods: log, reset the panel, clear the first
                // preview, delete the image and return -1.
                FormMain.WriteErrorLog(ex.ToString());
                //Reset Recognition State
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (Filepath != null)
                    File.Delete(Filepath);
                return -1;
            }
            return 1;
        }

        //美國加州駕照
        public int AddData_US_CA_DL(object filename, object jsonstr, object nul, object nul2, FormMain form)
        {
            setCurrentUICulture();
            // Set only when a barcode data block was decoded. It decides between storing the
            // card's fields and the failure handling below.
            bool bIsFullFront = false;
            // -1 means no birth date was read; the age alert at the end is skipped then.
            int nBirthYear = -1;
            string Filepath = null;
            string Jstr = Convert.ToString(jsonstr);

            // filename may list two names separated by commas. For example, "a,b" gives Filepath
            // <save>\a.jpg;<save>\b.jpg, which is stored as one ImagePath value and split again on
            // ';' in the catch block. Names after the second are not part of Filepath.
            string[] Filename = filename.ToString().Split(',');
            //單面
            if (Filename.Count() == 1)
            {
                Filepath = form.m_szSavePath + "\\" + Filename[0] + ".jpg";
            }
            else
            {
                Filepath = form.m_szSavePath + "\\" + Filename[0] + ".jpg" + ";" + form.m_szSavePath + "\\" + Filename[1] + ".jpg";               
            }

            try
            {
                // This call has no try of its own: malformed JSON throws into the outer catch
                // rather than taking the failure branch. A null result leaves PDF417 null and so
                // counts as no barcode.
                JSONOBJ_US_CA_DL_B json = JsonConvert.DeserializeObject<JSONOBJ_US_CA_DL_B>(Jstr);
                JSONOBJ_US_CA_DL_B_PDF417 PDF417 = null;
                JSONOBJ_US_CA_DL_DATA barcodeData = null;
                JSONOBJ_US_CA_DL_DATA cardData = new JSONOBJ_US_CA_DL_DATA();
                //AC代表規格沒有背面，JSON中會沒有包含PDF417的部分

                if (json != null && !string.IsNullOrEmpty(Convert.ToString(json.PDF417)))
                {
                    // The PDF417 part is held loosely typed and is parsed again from its text, and
                    // its Data is parsed once more below, so each nesting level is read from its
                    // own JSON text.
                    PDF417 = JsonConvert.DeserializeObject<JSONOBJ_US_CA_DL_B_PDF417>(json.PDF417.ToString());
                } 

                if (PDF417 != null && !string.IsNullOrEmpty(Convert.ToString(PDF417.Data)))
                {
                    barcodeData = JsonConvert.DeserializeObject<JSONOBJ_US_CA_DL_DATA>(PDF417.Data.ToString());
                    // When FirstName is missing, GivenNames is used. This happens before the copy
                    // into cardData, so the fallback is what gets stored.
                    if (string.IsNullOrEmpty(barcodeData.FirstName))
                    {
                        barcodeData.FirstName = barcodeData.GivenNames;
                    }
                }

                if (barcodeData != null)
                {
                    // cardData receives values only from this barcode block; nothing else fills
                    // it.
                    bIsFullFront = true;
                    cardData.MiddleNames = barcodeData.MiddleNames;
                    cardData.IssueDate = barcodeData.IssueDate;
                    cardData.Sex = barcodeData.Sex;
                    cardData.EyeColor = barcodeData.EyeColor;
                    cardData.Height = barcodeData.Height;
                    cardData.AddressCity = barcodeData.AddressCity;
                    cardData.AddressJurisdictionCode = barcodeData.AddressJurisdictionCode;
                    cardData.AddressPostalCode = barcodeData.AddressPostalCode;
                    cardData.DocumentDiscriminator = barcodeData.DocumentDiscriminator;
                    cardData.CountryIdentification = barcodeData.CountryIdentification;
                    cardData.FamilyNameTruncation = barcodeData.FamilyNameTruncation;
                    cardData.FirstNameTruncation = barcodeData.FirstNameTruncation;
                    cardData.MiddleNameTruncation = barcodeData.MiddleNameTruncation;
                    cardData.HairColor = barcodeData.HairColor;
                    // Raw is taken from the PDF417 part itself, not from its Data.
                    cardData.Raw = PDF417.Raw;

                    // Only non-empty barcode values are copied for these fields, so the defaults
                    // of cardData are kept when a field is blank.
                    if (!string.IsNullOrEmpty(barcodeData.IDNumber))
                    {
                        cardData.IDNumber = barcodeData.IDNumber;
                    }

                    if (!string.IsNullOrEmpty(barcodeData.ExpirationDate))
                    {
                        cardData.ExpirationDate = barcodeData.ExpirationDate;
                    }

                    if (!string.IsNullOrEmpty(barcodeData.FamilyName))
                    {
                        cardData.FamilyName = barcodeData.FamilyName;
                    }

                    if (!string.IsNullOrEmpty(barcodeData.FirstName))
                    {
                        cardData.FirstName = barcodeData.FirstName;
                    }

                    if (!string.IsNullOrEmpty(barcodeData.AddressStreet1))
                    {
                        cardData.AddressStreet1 = barcodeData.AddressStreet1;
                    }

                    if (!string.IsNullOrEmpty(barcodeData.DateOfBirth))
                    {
                        cardData.DateOfBirth = barcodeData.DateOfBirth;
                    }
                }

                if (!bIsFullFront)
                {
                    // No barcode: the prompt window is hidden first, whichever branch follows.
                    showMergeMsg(form, false);
                    // Saving of failed scans takes priority over merging. With it on, the image
                    // always becomes a new image-only row, even if a previous card's path is
                    // waiting in m_szCombineData.
                    if (form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList alColumn = new ArrayList();
                        ArrayList alValue = new ArrayList();
                        ArrayList alType = new ArrayList();

                        alColumn.Add("ImagePath");
                        alValue.Add(Filepath);
                        alType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        alColumn.Add("ChkinDate");
                        alValue.Add(DateTime.Now);
                        alType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);
                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, alColumn, alValue, alType);

                        //Reset Recognition State
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();

                        return 1;
                    }
                    else if (form.m_FormSetting.m_bDuplexMerge && form.m_ListDeviceOnline[form.m_nCurrentDevice].sdkenDuplex != (int)sdk_app.sdkenDuplex.TWN_Single
                             && !string.IsNullOrEmpty(form.m_szCombineData))
                    {                        
                        // Merge mode on a device not set to single-sided, with a path waiting:
                        // this image is placed in front of it in the last row's ImagePath
                        // (back.jpg;front.jpg, for example). The waiting path is then cleared, so
                        // it is joined at most once.
                        ArrayList alColumn = new ArrayList();
                        ArrayList alValue = new ArrayList();
                        ArrayList alType = new ArrayList();
                        alColumn.Add("ImagePath");
                        alValue.Add(Filepath + ";" + form.m_szCombineData);
                        alType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                        form.m_DBConnecter.UpdateDBData(form.m_ListID[form.m_nType].szType, alColumn, alValue, alType, "ImagePath");

                        form.m_szCombineData = "";

                        //Reset Recognition State
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();
                        return 1;
                    }
                    else
                    {
                        // Otherwise every image named in filename is deleted and -1 is returned.
                        // Here the message comes before the panel reset.
                        MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);
                        if (Filename.Count() > 0)
                        {
                            foreach (string filepath in Filename)
                            {
                                File.Delete(form.m_szSavePath + "\\" + filepath + ".jpg");
                            }
                        }
                        //Reset Recognition State
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();
                        return -1;
                    }
                }

                // Barcode decoded: a new row is built from this image's path, the Raw text, the
                // mapped fields and ChkinDate.
                ArrayList alColumn2 = new ArrayList();
                ArrayList alValue2 = new ArrayList();
                ArrayList alType2 = new ArrayList();
                alColumn2.Add("ImagePath");
                alValue2.Add(Filepath);
                alType2.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                // The path is kept so that an image without a barcode that follows can be joined
                // to this row by the merge branch above.
                if (form.m_FormSetting.m_bDuplexMerge && form.m_ListDeviceOnline[form.m_nCurrentDevice].sdkenDuplex != (int)sdk_app.sdkenDuplex.TWN_Single)
                {
                    //存圖時使用
                    form.m_szCombineData = Filepath;
                }                
                // The undecoded barcode text is stored in a Raw column ahead of the panel fields
                // when it is present.
                if (PDF417 != null && !string.IsNullOrEmpty(PDF417.Raw))
                {
                    alColumn2.Add("Raw");
                    alValue2.Add(PDF417.Raw);
                    alType2.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                }

                for (int j = 0; j < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; j++)
                {
                    // Values come from cardData, so only fields copied from the barcode can
                    // appear; items whose value is null are skipped.
                    object tempValue = cardData[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].JsonName];
                    int tempType = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].nFieldType;
                    string tempName = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].DBName;
                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].JsonName) && tempValue != null)
                    {
                        if(tempType > 0)
                        {
                            // The three date columns arrive as text and are converted with the
                            // pattern MMddyyyy: two-digit month, two-digit day, four-digit year.
                            // The casts that follow need DateTimeConverter to return a DateTime;
                            // any other type throws into the outer catch.
                            if (tempName == "ExpirationDate" || tempName == "IssueDate" || tempName == "DateOfBirth")
                            {
                                tempValue = DateTimeConverter((string)tempValue, "MMddyyyy");

                                // The expiry alert is shown when enabled, when the converted year
                                // is not 1912 and when the date lies before today. MessageBox.Show
                                // is modal, so the row is stored only after it is closed.
                                if (form.m_FormSetting.m_bExpiredAlert && tempName == "ExpirationDate" )
                                {
                                    if (((DateTime)tempValue).Year != 1912 && ((DateTime)tempValue) < DateTime.Today)
                                    {
                                        MessageBox.Show(FormMain.m_ResLang.GetString("MESSAGE_LB_EXPIRE"), "iKnow");
                                    }
                                }
                                // The birth year is kept for the age alert that runs after the row
                                // is stored.
                                if (tempName == "DateOfBirth")
                                    nBirthYear = ((DateTime)tempValue).Year;
                            }

                            if (tempValue.ToString().Contains("1912") == true)
                                continue;
                        }
                        alColumn2.Add(tempName);
                        alValue2.Add(tempValue);
                        alType2.Add(tempType);
                    }
                }
                alColumn2.Add("ChkinDate");
                alValue2.Add(DateTime.Now);
                alType2.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);
                form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, alColumn2, alValue2, alType2);

                //Reset Recognition State
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();

                // Age is estimated from years alone: the current year minus the birth year is
                // compared with the limit, and months and days are not compared. With a limit of
                // 21, a difference of 20 shows the alert and a difference of 21 does not.
                if (form.m_FormSetting.m_nYearUnderAlert > 0 && nBirthYear != -1)
                {
                    // Any exception in the check or the message is swallowed, so the row already
                    // stored and the return value are unaffected.
                    try
                    {
                        if (DateTime.Today.Year - nBirthYear < form.m_FormSetting.m_nYearUnderAlert)
                        {
                            MessageBox.Show(FormMain.m_ResLang.GetString("MESSAGE_LB_UNDER") + form.m_FormSetting.m_nYearUnderAlert.ToString() + FormMain.m_ResLang.GetString("MESSAGE_LB_YEARS"), "iKnow");
                        }
                    }
                    catch (Exception)
                    { }
                }
                // After a full card is stored, the prompt is shown only when merge mode is active
                // and stays shown if it already was; every other call hides it.
                showMergeMsg(form, true);
            }
            catch (Exception ex)
            {
                // Logged before cleanup, as in the other methods.
                FormMain.WriteErrorLog(ex.ToString());
                //Reset Recognition State
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                // Filepath may hold two paths, so each part after splitting on ';' is deleted.
                if (Filepath != null)
                    foreach (string p in Filepath.Split(';')) File.Delete(p);
                
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Keeps m_FormMsgBox3 and its isShow flag in step, so that repeated calls do not call Show
        /// on a window already flagged as shown.
        /// </summary>
        private void showMergeMsg(FormMain form, bool bShow)
        {
            // isShow is set alongside Show and Hide, so the prompt is not shown again while it is
            // already visible, and a show request then leaves it visible. The form may be updated
            // from a worker thread, so the call goes through Invoke when that is required.
            if (form.m_FormSetting.m_bDuplexMerge && form.m_ListDeviceOnline[form.m_nCurrentDevice].sdkenDuplex != (int)sdk_app.sdkenDuplex.TWN_Single
                && bShow && !form.m_FormMsgBox3.isShow)
            {
                //請先投入正面
                if (form.InvokeRequired)
                {
                    // Invoke runs the delegate on the form's thread and waits for it, so isShow is
                    // updated before this method returns.
                    form.Invoke(new MethodInvoker(() =>
                    {
                        form.m_FormMsgBox3.isShow = true;
                        form.m_FormMsgBox3.Show();
                    }));
                }
                else
                {
                    form.m_FormMsgBox3.isShow = true;
                    form.m_FormMsgBox3.Show();
                }
            }
            else if (!bShow || !form.m_FormMsgBox3.isShow)
            {
                if (form.InvokeRequired)
                {
                    form.Invoke(new MethodInvoker(() =>
                    {
                        form.m_FormMsgBox3.isShow = false;
                        form.m_FormMsgBox3.Hide();
                    }));
                }
                else
                {
                    form.m_FormMsgBox3.isShow = false;
                    form.m_FormMsgBox3.Hide();
                }
            }
        }
        //印度埔賽
        public int AddData_IN_PASS(object filename, object jsonstr, object nul1, object nul2, FormMain form)
        {
            setCurrentUICulture();
            string Jstr = Convert.ToString(jsonstr);
            string Filename = Convert.ToString(filename);
            string Filepath = null;
            // One image per document, as in the method for the signed document. Every accepted
            // scan becomes a new row, and nothing is joined.
            Filepath = form.m_szSavePath + "\\" + Filename + ".jpg";
            try
            {
                JSONOBJ_IN_PASS json = null;
                // A parse error leaves json null and is handled like an empty result.
                try
                {
                    json = JsonConvert.DeserializeObject<JSONOBJ_IN_PASS>(Jstr);
                }
                catch (Exception)
                {
                    json = null;
                }

                // Unreadable or empty result: with saving of failed scans on, an image-only row is
                // added and 1 is returned. Otherwise the image is deleted and -1 is returned.
                if (json == null || string.IsNullOrEmpty(Jstr))
                {
                    if (form.m_FormSetting.m_bSaveRecgFail)
                    {
                        ArrayList alColumn = new ArrayList();
                        ArrayList alValue = new ArrayList();
                        ArrayList alType = new ArrayList();

                        alColumn.Add("ImagePath");
                        alValue.Add(Filepath);
                        alType.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                        alColumn.Add("ChkinDate");
                        alValue.Add(DateTime.Now);
                        alType.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);
                        form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, alColumn, alValue, alType);

                        //Reset Recognition State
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
                        if (Filepath != null)
                            File.Delete(Filepath);

                        return -1;
                    }
                }

                ArrayList alColumn2 = new ArrayList();
                ArrayList alValue2 = new ArrayList();
                ArrayList alType2 = new ArrayList();
                alColumn2.Add("ImagePath");
                alValue2.Add(Filepath);
                alType2.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);

                for (int j = 0; j < form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl.Count; j++)
                {
                    // Values come straight from the parsed object's indexer by JsonName. Null
                    // values and items without a JsonName are skipped.
                    object tempValue = json[form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].JsonName];
                    int tempType = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].nFieldType;
                    string tempName = form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].DBName;
                    if (!string.IsNullOrEmpty(form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl[j].JsonName) && tempValue != null)
                    {
                        // Typed fields are not converted here, so the "1912" check applies to the
                        // value as read.
                        if (tempType > 0)
                            if (tempValue.ToString().Contains("1912") == true)
                                continue;

                        alColumn2.Add(tempName);
                        alValue2.Add(tempValue);
                        alType2.Add(tempType);
                    }
                }
                alColumn2.Add("ChkinDate");
                alValue2.Add(DateTime.Now);
                alType2.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);
                // Inserted as a new row of the current type's table, with ChkinDate as its last
                // column.
                form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, alColumn2, alValue2, alType2);

                //Reset Recognition State
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
            }
            catch (Exception ex)
            {
                // Same cleanup as the other methods: log, reset the panel, clear the first
                // preview, delete the image and return -1.
                FormMain.WriteErrorLog(ex.ToString());
                //Reset Recognition State
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                if (Filepath != null)
                    File.Delete(Filepath);
                return -1;
            }
            return 1;
        }
    }
}
