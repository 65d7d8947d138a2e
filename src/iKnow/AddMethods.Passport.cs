using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace iKnow
{
    public partial class AddMethods
    {
        /// <summary>
        /// Files one passport. filename is one name, or "n2,n1" when both images belong to the
        /// record (stored as "path2;path1"). jsonmrz is the MRZ result; jsonviz is the VIZ result
        /// (native names, issue date) for a single image and false otherwise. A field is taken from
        /// the MRZ and, when the MRZ lacks it, from the VIZ. Dates are yyMMdd. FullName is never
        /// stored: the panel builds it from GivenName and FamilyName. photopath is the face photo
        /// cut by the SDK, stored in FaceImage when the file exists. Returns 1 when a row was
        /// written and -1 when the scan was rejected or an exception occurred.
        /// </summary>
        public int AddData_Passport(object filename, object jsonmrz, object jsonviz, object photopath, FormMain form)
        {
            setCurrentUICulture();
            String JsonStr = Convert.ToString(jsonmrz);
            String VizStr = jsonviz as string;
            String[] FileNames = Convert.ToString(filename).Split(',');
            String[] Imgpaths = new String[FileNames.Length];
            for (int i = 0; i < FileNames.Length; i++)
                Imgpaths[i] = form.m_szSavePath + "\\" + FileNames[i] + ".jpg";
            String Imgpath = String.Join(";", Imgpaths);
            String Imgpath1 = Convert.ToString(photopath);
            if (!File.Exists(Imgpath1))
                Imgpath1 = "";
            try
            {
                JSONOBJ_PASSPORT jsonMrz = null;
                JSONOBJ_PASSPORT jsonViz = null;
                // Bad MRZ text leaves jsonMrz null (a failed scan); bad VIZ text only loses the VIZ.
                try
                {
                    jsonMrz = JsonConvert.DeserializeObject<JSONOBJ_PASSPORT>(JsonStr);
                    if (!string.IsNullOrEmpty(VizStr))
                        jsonViz = JsonConvert.DeserializeObject<JSONOBJ_PASSPORT>(VizStr);
                }
                catch
                {
                }
                ArrayList DBname = new ArrayList();  //DB名陣列
                ArrayList DBvalue = new ArrayList();
                ArrayList arrDBtype = new ArrayList();
                DBname.Add("ImagePath");
                DBvalue.Add(Imgpath);
                arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);
                if (File.Exists(Imgpath1))
                {
                    DBname.Add("FaceImage");
                    DBvalue.Add(Imgpath1);
                    arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_NORMAL);  //document
                }
                if (jsonMrz == null || string.IsNullOrEmpty(JsonStr))
                {
                    if (!form.m_FormSetting.m_bSaveRecgFail)
                    {
                        form.myUI(false, form.PANEL_PROCESSING);
                        if (!form.m_bReadImg)
                            form.timer.Dispose();
                        MessageBoxEx.Show(FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE"), "iKnow", 2000);//流程圖第一個判斷--辨識失敗
                        DeleteImages(Imgpaths, Imgpath1);
                        return -1;
                    }
                }
                else
                {
                    foreach (Setting.CITEM item in form.m_ListID[form.m_nType].UIControl.panelRight.listItemCtrl)
                    {
                        object strValue = jsonMrz[item.JsonName] ?? jsonViz?[item.JsonName];
                        if (string.IsNullOrEmpty(item.JsonName) || strValue == null)
                            continue;
                        if (item.nFieldType > 0)    //document
                        {
                            // Birth and issue dates lie in the past; an expiry year below 75 is 20xx.
                            strValue = DateTimeConverter((string)strValue, "yyMMdd", item.DBName == "ExpiryDate" ? 1 : 0);
                            if (strValue.ToString().Contains("1912"))
                                continue;
                        }
                        DBname.Add(item.DBName);
                        DBvalue.Add(strValue);
                        arrDBtype.Add(item.nFieldType);
                    }
                }
                DBname.Add("ChkinDate");
                DBvalue.Add(DateTime.Now);
                arrDBtype.Add((int)AddColumnType.COLUMN_TYPE_TIMESTAMP);  //DateTime

                // A failed recognition kept by m_bSaveRecgFail gets the image-only row.
                form.m_DBConnecter.AddDBData(form.m_ListID[form.m_nType].szType, DBname, DBvalue, arrDBtype);
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
                return 1;
            }
            catch (Exception ex)
            {
                FormMain.WriteErrorLog(ex.ToString());
                form.myUI(false, form.PANEL_PROCESSING);
                if (!form.m_bReadImg)
                    form.timer.Dispose();
                form.m_ListID[form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image = null;
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
                DeleteImages(Imgpaths, Imgpath1);
                return -1;
            }
        }

        private static void DeleteImages(String[] Imgpaths, String Imgpath1)
        {
            foreach (String path in Imgpaths)
                File.Delete(path);
            if (File.Exists(Imgpath1))
                File.Delete(Imgpath1);
        }
    }
}
