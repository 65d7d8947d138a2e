/*
 * Saves the edited fields of the current record type, moves through the paged grid, and exports
 * records as a zip that an external FTP helper uploads. Saving reads each right-panel field
 * control into three parallel lists (column names, values and remark codes) and passes them to
 * UpdateDBData keyed by ImagePath, then reloads the grid, picture and text boxes for the saved
 * row. Uploading is a handshake: BTN_UPLOAD_Click starts Uploaders.exe with this window's handle,
 * and the helper answers with message 0xBC9, placing an ST_PROCESS_INFO in the shared
 * m_fileMapping. m_bConnected tells the first reply, which builds the zip and writes its path
 * back, apart from the later progress replies. The handlers share m_ListID[m_nType] for the active
 * record type, m_nCurrentPageIdx and m_nDGVPageSize for paging, and m_tmpPathZip for the zip to
 * delete once the upload ends.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Linq;
using Ionic.Zip;
using System.Data;
using Microsoft.Win32;
using System.Reflection;
using System.Management;
using System.Resources;
using Newtonsoft.Json.Linq;

namespace iKnow
{
    public partial class FormMain : Form
    {
        #region Listeners
        /// <summary>
        /// BTN_SAVE - 保存按钮事件响应函数
        /// </summary>
        public void BTN_SAVE_Click(object sender, EventArgs e)
        {
            // Any exception in the save is written to the error log rather than shown. Field
            // updates sent to the Assets table before the failure stay in place.
            try
            {
                // Saving does nothing at all for the UVCI record type.
                if (m_ListID[m_nType].szType == "UVCI")
                {
                    return;
                }

                // Outside APMS, a save needs a selected grid row, because nowRow is read from that
                // selection below.
                if (
                    (getSolution() != "APMS" &&
                    m_ListID[m_nType].UIControl.panelLeft.DataGV.CurrentCell == null &&
                    m_ListID[m_nType].UIControl.panelLeft.DataGV.SelectedRows.Count == 0)
                )
                {
                    return;
                }

                // ImagePath is the key that UpdateDBData matches on, so an empty ImagePath field
                // stops the save before anything is written.
                for (int i = 0; i < m_ListID[m_nType].UIControl.panelRight.listItemCtrl.Count; i++) {
                    if (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "ImagePath" &&
                        string.IsNullOrEmpty(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Text)) 
                    {
                        return;
                    }
                }

                for (int i = 0; i < m_ListID[m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    if ((m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker.Length == 1) && 
                        (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker.Length == 2)) 
                    {
                        if (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[0].Value.Year == 1912 &&
                            m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[0].Text != " " &&
                            m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[0].Visible) 
                        {
                            MessageBox.Show("The Date is too early.");
                            return;
                        }
                    }
        
                }

                int nowRow = 0;
                // In APMS the saved row is taken to be the last record. With 10 records of this
                // type, nowRow is 9.
                if (getSolution() == "APMS")
                {
                    nowRow = m_DBConnecter.GetDataNum(m_ListID[m_nType].szType) - 1;
                }
                else
                {
                    nowRow = m_ListID[m_nType].UIControl.panelLeft.DataGV.SelectedRows[0].Index;
                }
            
                // These three lists stay index-aligned: each field that is saved adds exactly one
                // entry to each list. A remark is 0 for a plain value, 1 for a date only and 2 for
                // a date with a time, matching the DTPicker count below.
                ArrayList arrDBName = new ArrayList();
                ArrayList arrExportContents = new ArrayList();
                ArrayList arrRemarks = new ArrayList();

                for (int i = 0; i < m_ListID[m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    // For IDID, ExpiryDate is typed into a text box instead of a date picker, so
                    // it is parsed by hand here.
                    if ((m_ListID[m_nType].szType == "IDID") &&
                        (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "ExpiryDate"))
                    {
                        if (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Visible)
                        {
                            string expiryDate = m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Text;

                            // An empty expiry text saves null with remark 1, which clears the
                            // stored date.
                            if (string.IsNullOrEmpty(expiryDate))
                            {
                                arrDBName.Add(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName);

                                arrExportContents.Add(null);
                                arrRemarks.Add(1);
                            }
                            else
                            {
                                // 1912-01-01 is the value the pickers display as blank (see
                                // DTP_ValueChanged), so 1912 serves as the "no date" marker
                                // throughout this method.
                                DateTime convertedData = new DateTime(1912, 1, 1);
                                string[] splitString = expiryDate.Split('/');
                                int temp;
                                // The text must be dd/MM/yyyy, with exactly two, two and four
                                // digits. The day comes first, so 05/03 means 5 March. On a bad
                                // format a message is shown and only this field is left out, while
                                // the other fields are still saved.
                                if (splitString.Count() != 3 ||
                                    splitString[0].Length != 2 ||
                                    splitString[1].Length != 2 ||
                                    splitString[2].Length != 4 ||
                                    !int.TryParse(splitString[0], out temp) ||
                                    !int.TryParse(splitString[1], out temp) ||
                                    !int.TryParse(splitString[2], out temp)) {
                                    MessageBox.Show("Please enter the correct format.");
                                } else if (Convert.ToInt32(splitString[0]) > 31 ||
                                    Convert.ToInt32(splitString[1]) > 12 ||
                                    Convert.ToInt32(splitString[2]) < 1912 ||
                                    Convert.ToInt32(splitString[2]) == 1913) {
                                    MessageBox.Show("Please enter the correct format.");
                                } else {
                                    // A day that does not exist in the given month, such as 31/02,
                                    // passes the range checks above. The DateTime constructor then
                                    // throws, and the outer catch logs the exception and ends the
                                    // save.
                                    convertedData = new DateTime(Convert.ToInt32(splitString[2]), 
                                                                 Convert.ToInt32(splitString[1]), 
                                                                 Convert.ToInt32(splitString[0]));
                                    // A year of exactly 1912 is the blank marker, so the field is
                                    // left out of the update.
                                    if (convertedData.Year != 1912)
                                    {
                                        arrDBName.Add(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName);

                                        arrExportContents.Add(convertedData);
                                        arrRemarks.Add(1);
                                    }
                                }
                            }
                        }
                    }
                    else if (
                        (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker.Length != 0) && 
                        (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker.Length != 4)
                    )
                    {
                        // Fields whose DTPicker array is neither empty nor four long end up here.
                        // Field type 3 is a combo box field, and its text is mapped to a stored
                        // ID.
                        if (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType == 3)
                        {
                            string borrowOrReturn = m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.Text;

                            arrDBName.Add(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName);
                            
                            // The RegisteredStaff combo text is turned into a people ID. Any other
                            // combo is turned into an asset number. An empty combo saves null.
                            if (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "RegisteredStaff") {
                                arrExportContents.Add(string.IsNullOrEmpty(borrowOrReturn) ? null :  
                                                            m_DBConnecterCustom.GetPeopleID(borrowOrReturn, false));
                            }
                            else {
                                arrExportContents.Add(string.IsNullOrEmpty(borrowOrReturn) ? null :
                                                            m_DBConnecterCustom.GetAssetsNo(borrowOrReturn, false));
                            }

                            arrRemarks.Add(0);

                            // Choosing an asset also updates that asset's own row in the Assets
                            // table, found by AssetsNo, to record who holds it.
                            if (!string.IsNullOrEmpty(borrowOrReturn) &&
                                m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName != "RegisteredStaff")
                            {
                                ArrayList cName = new ArrayList();
                                ArrayList cValue = new ArrayList();
                                ArrayList cRemarks = new ArrayList();

                                cName.Add("AssetsNo");
                                cValue.Add(m_DBConnecterCustom.GetAssetsNo(borrowOrReturn, false));
                                cRemarks.Add(0);

                                // ChkinDate gets remark 2 (date and time). ToReturn clears it to
                                // null, while ToBorrow and any other field stamp the current time.
                                cName.Add("ChkinDate");
                                switch (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName)
                                {
                                    case "ToBorrow":
                                        cValue.Add(System.DateTime.Now);
                                        break;
                                    case "ToReturn":
                                        cValue.Add(null);
                                        break;
                                    default:
                                        cValue.Add(System.DateTime.Now);
                                        break;
                                }
                                cRemarks.Add(2);

                                // The borrower is the Name column of the row being saved, taken
                                // from m_DataTable at nowRow. ToReturn clears it instead.
                                cName.Add("Borrower");
                                switch (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName)
                                {
                                    case "ToBorrow":
                                        cValue.Add(m_DataTable.Rows[nowRow]["Name"].ToString());
                                        break;
                                    case "ToReturn":
                                        cValue.Add(null);
                                        break;
                                    default:
                                        cValue.Add(m_DataTable.Rows[nowRow]["Name"].ToString());
                                        break;
                                }
                                cRemarks.Add(0);

                                // 更新Assets的账户 Borrower 和 ChkinDate
                                m_DBConnecterCustom.UpdateDBData("Assets", cName, cValue, cRemarks, "AssetsNo");
                            }
                        }
                        else if (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[0].Value.Year != 1912 && 
                            m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[0].Visible)
                        {
                            // Visible pickers that are not on the 1912 blank marker are saved.
                            // Blank or hidden pickers are left out, so the stored value for that
                            // column is not sent.
                            arrDBName.Add(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName);

                            // DTPicker
                            // 1 - 日期
                            // 2 - 日期 + 时间
                            if (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker.Count() == 1)
                            {
                                // With one picker, its full Value is saved. With two, the date
                                // comes from the first picker and the time of day from the second.
                                arrExportContents.Add(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[0].Value);
                            }
                            else if (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker.Count() == 2)
                            {
                                arrExportContents.Add(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[0].Value.Date +
                                                      m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[1].Value.TimeOfDay);
                            }

                            // The remark is the picker count, so 1 stands for date only and 2 for
                            // date with time.
                            arrRemarks.Add(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker.Count());
                        }
                    }
                    else if (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Visible)
                    {
                        // Visible text boxes are saved as remark 0. Fields that have neither
                        // pickers nor a visible text box add nothing to the lists.
                        arrDBName.Add(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName);

                        if (m_ListID[m_nType].szType == "CHK" &&
                            m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "Transit")
                        {
                            // For CHK, dashes are removed from Transit before it is stored, so
                            // "123-45" is saved as "12345".
                            arrExportContents.Add(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Text.Replace("-", ""));
                        }
                        else if (m_ListID[m_nType].szType == "PASSPORT" &&
                            m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "FullName")
                        {
                            // For PASSPORT, FullName is always stored as an empty string, whatever
                            // the text box holds.
                            arrExportContents.Add("");
                        }
                        else
                        {
                            arrExportContents.Add(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Text);
                        }

                        arrRemarks.Add(0);
                    }
                }

                // The update is matched on the ImagePath column, whose value was checked to be
                // non-empty at the top of this method.
                m_DBConnecter.UpdateDBData(m_ListID[m_nType].szType, arrDBName, arrExportContents, arrRemarks, "ImagePath");

                // APMS also marks the save and starts the export worker. If the worker is already
                // running, no second run is queued.
                if (getSolution() == "APMS")
                {
                    m_bClkSaveBtn = true;
                    if (!ExportBackgroundWorker.IsBusy)
                    {
                        ExportBackgroundWorker.RunWorkerAsync();
                    }
                }

                // This method can be called off the UI thread, so the grid refresh is marshalled
                // through Invoke. Both branches do the same work.
                if (this.InvokeRequired) {
                    this.Invoke((MethodInvoker)delegate {
                        Refresh_DGV(m_nCurrentPageIdx);                        

                        if (m_ListID[m_nType].UIControl.panelLeft.DataGV.RowCount != 0)
                        {
                            // After the reload, the saved row is selected again. Row 0's selection
                            // is cleared when the saved row is a different one, so that only the
                            // saved row stays selected.
                            m_ListID[m_nType].UIControl.panelLeft.DataGV.Rows[nowRow].Cells[0].Selected = true;
                            if (nowRow != 0) m_ListID[m_nType].UIControl.panelLeft.DataGV.Rows[0].Cells[0].Selected = false;
                            m_ListID[m_nType].UIControl.panelLeft.DataGV.Refresh();
                        }

                        // The text boxes, picture and field values are reloaded from the saved row
                        // so the right panel shows what was stored.
                        UpdateTXT_BOXES();
                        UpdatePictureBox(nowRow);
                        UpdateTextBox(nowRow);
                    });
                }
                else {
                    Refresh_DGV(m_nCurrentPageIdx);
                
                    if (m_ListID[m_nType].UIControl.panelLeft.DataGV.RowCount != 0)
                    {
                        m_ListID[m_nType].UIControl.panelLeft.DataGV.Rows[nowRow].Cells[0].Selected = true;
                        if (nowRow != 0) m_ListID[m_nType].UIControl.panelLeft.DataGV.Rows[0].Cells[0].Selected = false;
                        m_ListID[m_nType].UIControl.panelLeft.DataGV.Refresh();
                    }

                    UpdateTXT_BOXES();
                    UpdatePictureBox(nowRow);
                    UpdateTextBox(nowRow);
                }

            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }

        /// <summary>
        /// BTN_FIRST_DATA - 第一条数据按钮事件响应函数
        /// </summary>
        private void BTN_FIRST_DATA_Click(object sender, EventArgs e)
        {
            // Every navigation button needs a current selection, because its index is used as the
            // starting point.
            if (m_ListID[m_nType].UIControl.panelLeft.DataGV.SelectedRows.Count == 0)
            {
                return;
            }

            // Already on the first row of the first page, so there is nothing to do.
            if (m_ListID[m_nType].UIControl.panelLeft.DataGV.SelectedRows[0].Index == 0 &&
                m_nCurrentPageIdx == 0)
                return;

            // On page 0, the first row is selected directly. On later pages, page 0 is loaded with
            // Refresh_DGV instead.
            if (m_nCurrentPageIdx == 0)
            {
                m_ListID[m_nType].UIControl.panelLeft.DataGV.CurrentCell = m_ListID[m_nType].UIControl.panelLeft.DataGV.Rows[0].Cells[0];
                m_ListID[m_nType].UIControl.panelLeft.DataGV.Refresh();
            }
            else
            {
                Refresh_DGV(0);
            }
            // The selection handler is called by hand so that the detail panel follows the new
            // row.
            DATA_G_SelectionChanged(null, null);
        }

        /// <summary>
        /// BTN_PREV_DATA - 上条数据按钮事件响应函数
        /// </summary>
        private void BTN_PREV_DATA_Click(object sender, EventArgs e)
        {
            if (m_ListID[m_nType].UIControl.panelLeft.DataGV.SelectedRows.Count == 0)
            {
                return;
            }

            int nPos = m_ListID[m_nType].UIControl.panelLeft.DataGV.SelectedRows[0].Index;
            // Returns at the very first record, or when there is no valid selection index.
            if (nPos < 0 || (nPos == 0 && m_nCurrentPageIdx == 0))
                return;

            int nPreIdx = 0;
            // At the top of a later page, the previous page is loaded and its last slot is
            // selected. Earlier pages are full, so with a page size of 20 that is row 19.
            if (nPos == 0)
            {
                Refresh_DGV(m_nCurrentPageIdx - 1);
                nPreIdx = m_nDGVPageSize - 1;
            }
            else
                nPreIdx = nPos - 1;

            m_ListID[m_nType].UIControl.panelLeft.DataGV.CurrentCell = m_ListID[m_nType].UIControl.panelLeft.DataGV.Rows[nPreIdx].Cells[0];
            m_ListID[m_nType].UIControl.panelLeft.DataGV.Refresh();
            DATA_G_SelectionChanged(null, null);
        }

        /// <summary>
        /// BTN_NEXT_DATA - 下条数据按钮事件响应函数
        /// </summary>
        private void BTN_NEXT_DATA_Click(object sender, EventArgs e)
        {
            if (m_ListID[m_nType].UIControl.panelLeft.DataGV.SelectedRows.Count == 0)
            {
                return;
            }

            int nPos = m_ListID[m_nType].UIControl.panelLeft.DataGV.SelectedRows[0].Index;
            // Stops at the last loaded row unless that row fills the final slot of a page. With 20
            // rows per page and 45 records, the third page holds 5 rows, and at index 4 the check
            // 5 >= 5 && 5 != 20 returns.
            if (nPos + 1 >= m_ListID[m_nType].UIControl.panelLeft.DataGV.Rows.Count && nPos + 1 != m_nDGVPageSize)
                return;

            // Page count is the record count divided by the page size, rounded up. 45 records at
            // 20 per page gives 3 pages.
            int totalPageIdx = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(m_DBConnecter.GetDataNum(m_ListID[m_nType].szType)) /
                                                       m_nDGVPageSize));

            // On the last row of the last page there is no next record. With 3 pages this applies
            // at row 19 of page index 2.
            if (nPos == m_nDGVPageSize - 1 && totalPageIdx == m_nCurrentPageIdx + 1)
                return;

            // On the last row of a page that is not the final one, the next page is loaded.
            // Otherwise the cursor moves one row down on the current page.
            if (nPos == m_nDGVPageSize - 1 && totalPageIdx > m_nCurrentPageIdx + 1)
            {
                Refresh_DGV(m_nCurrentPageIdx + 1);
            }
            else
            {
                m_ListID[m_nType].UIControl.panelLeft.DataGV.CurrentCell = m_ListID[m_nType].UIControl.panelLeft.DataGV.Rows[nPos + 1].Cells[0];
                m_ListID[m_nType].UIControl.panelLeft.DataGV.Refresh();
            }
            DATA_G_SelectionChanged(null, null);
        }

        /// <summary>
        /// BTN_LAST_DATA - 最后一条数据按钮事件响应函数
        /// </summary>
        private void BTN_LAST_DATA_Click(object sender, EventArgs e)
        {
            if (m_ListID[m_nType].UIControl.panelLeft.DataGV.SelectedRows.Count == 0)
            {
                return;
            }

            // Refresh_End_DGV handles loading and selecting the final record. This handler only
            // checks for a selection and updates the panel.
            Refresh_End_DGV();
            DATA_G_SelectionChanged(null, null);
        }

        /// <summary>
        /// BTN_UPLOAD - 上传按钮事件响应函数
        /// </summary>
        private void BTN_UPLOAD_Click(object sender, EventArgs e)
        {
            try
            {
                // Address, user name and password are all required. If any is missing, the
                // settings dialog opens on its upload tab and the upload does not start.
                if (string.IsNullOrEmpty(m_FormSetting.ftp_info.szAddr) ||
                    string.IsNullOrEmpty(m_FormSetting.ftp_info.szUsername) ||
                    string.IsNullOrEmpty(m_FormSetting.ftp_info.szPassword))
                {
                    MessageBox.Show(m_ResLang.GetString("MSG_ER_NO_INFO"), "iKnow");
                    m_FormSetting.TAB_SETTING.SelectedTab = m_FormSetting.TABP_UPLOAD;
                    m_FormSetting.TAB_SETTING_SelectedIndexChanged(null, null);
                    BTN_SETTING_Click(null, null);
                    return;
                }

                // Port and folder are optional parts of the address. Host "host" with port "21"
                // and folder "up" gives host:21"/up/", and with no folder it gives host:21/.
                string new_addr = string.Format("{0}{1}{2}",
                                                m_FormSetting.ftp_info.szAddr,
                                                (string.IsNullOrEmpty(m_FormSetting.ftp_info.szPort)) ? "" :
                                                (":" +
                                                 m_FormSetting.ftp_info.szPort),
                                                (string.IsNullOrEmpty(m_FormSetting.ftp_info.szFolder)) ? "/" :
                                                ("\"/" +
                                                 m_FormSetting.ftp_info.szFolder + "/\"")
                                                );

                string encrypt = "";
                int encrypt_type = m_FormSetting.ftp_info.nEncrypt;
                // The encryption setting is passed as a word: 0 gives "none", 1 "explicit" and 2
                // "implicit". Any other value passes an empty string.
                switch (encrypt_type)
                {
                    case 0:
                        encrypt = "none";
                        break;
                    case 1:
                        encrypt = "explicit";
                        break;
                    case 2:
                        encrypt = "implicit";
                        break;
                    default:
                        break;
                }

                // This window's handle comes first so the helper can send its 0xBC9 replies back
                // to this form. The credentials go through QuoteArgument so each arrives as a
                // single argument.
                string arg = string.Format("{0} ftp {1} {2} {3} {4}",
                                            this.Handle,
                                            new_addr,
                                            QuoteArgument(m_FormSetting.ftp_info.szUsername),
                                            QuoteArgument(m_FormSetting.ftp_info.szPassword),
                                            encrypt);

                // Clearing m_bConnected makes WndProc treat the helper's first reply as the
                // connection result.
                m_bConnected = false;

                // The helper path is resolved against the current working directory.
                ProcessStartInfo psi = new ProcessStartInfo(Environment.CurrentDirectory + "\\Uploaders\\Uploaders.exe");
                psi.Arguments = arg;

                // Disposing the Process object only releases this side's handle, and the started
                // helper keeps running.
                using (Process process = new Process())
                {
                    process.StartInfo = psi;
                    process.Start();
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }

        /// <summary>
        /// QuoteArgument - 将参数加引号并转义，作为单个命令行参数传递
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Applies the Windows command-line quoting rules. Backslashes are counted instead of
            // copied straight away, because their meaning depends on the character that follows
            // them.
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value ?? "")
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                // Backslashes before a quote are doubled and one more is added to escape the quote
                // itself. Before any other character they are copied unchanged. So a"b becomes
                // "a\"b" and a\"b becomes "a\\\"b".
                if (c == '"')
                    sb.Append('\\', backslashes * 2 + 1);
                else
                    sb.Append('\\', backslashes);

                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled so that the closing quote is not escaped. C:\dir\
            // becomes "C:\dir\\".
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// MsgRecv_WndProc - 窗口过程函数
        /// </summary>
        private IntPtr MsgRecv_WndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            // 4025 (WM_IKNOW_CLOSE, sent by "iKnow.exe /q") from another process closes this
            // window, which leads to the process kill in FormMain_FormClosing.
            if (msg == Constants.WM_IKNOW_CLOSE) // 关闭iKnow窗口
            {
                this.Close();
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// WndProc - 窗口过程函数(Win32API)
        /// m:收到的消息
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            try
            {
                if (m.Msg == 0xBC9) // 3025:WM_INFOFROMCHILD 上传相关
                {
                    // The helper's status arrives as an ST_PROCESS_INFO in the shared memory
                    // mapping. The buffer is sized to the struct's marshalled size and read from
                    // offset 0.
                    byte[] buf = new byte[Marshal.SizeOf(typeof(ST_PROCESS_INFO))];
                    m_fileMapping.Read(ref buf, 0, buf.Length);

                    m_stProcessInfo = DeserializeMsg<ST_PROCESS_INFO>(buf);

                    // Before m_bConnected is set, a reply is the connection result. Error 0 means
                    // the export should be built and handed over. An error of -1 is ignored in
                    // both stages.
                    if (!m_bConnected)
                    {
                        if (m_stProcessInfo.nErrorMessage == 0)
                        {
                            // The timestamp names the temp folder, the image subfolder and the
                            // uploaded file, so each upload gets separate paths.
                            string strCurrentDate = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");
                            string strTmpPath = Path.GetTempPath() + "Belmeza\\iKnow\\" + strCurrentDate;
                            string strImagePath = "\\Images-" + strCurrentDate;

                            Directory.CreateDirectory(strTmpPath);
                            m_bConnected = true;

                            m_ftpFilename = "iKnow_" + strCurrentDate;

                            // The normal export writes a CSV of the current view plus its images.
                            // The CB_STAPLES export instead copies every record's image under a
                            // code-based name.
                            if (!CB_STAPLES.Checked)
                            {
                                Directory.CreateDirectory(strTmpPath + strImagePath);

                                DataTable dtExport;
                                if (m_bSearchMode)
                                {
                                    // The search covers every field column of the type. For CHK,
                                    // BankName, BranchName and TWNCHName are left out, which
                                    // leaves null slots that are removed below.
                                    string[] arrSearchColumns = new string[m_ListID[m_nType].UIControl.panelRight.listItemCtrl.Count];
                                    for (int i = 0; i < arrSearchColumns.Length; i++)
                                    {
                                        if (m_ListID[m_nType].szType == "CHK" &&
                                            (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "BankName" ||
                                             m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "BranchName" ||
                                             m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "TWNCHName"))
                                        {
                                            continue;
                                        }
                                        arrSearchColumns[i] = m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName;
                                    }
                                    // Drops the null slots left by the skipped CHK columns.
                                    arrSearchColumns = arrSearchColumns.Where(s => !string.IsNullOrEmpty(s)).ToArray();
                                    dtExport = m_DBConnecter.DBDataSearch(
                                        m_ListID[m_nType].szType,
                                        TXT_SEARCH.Text,
                                        arrSearchColumns,
                                        m_nDGVPageSize,
                                        m_nDGVPageSize * m_nCurrentPageIdx);
                                }
                                else if (m_bFilterMode)
                                {
                                    // The filter expression has the form column=value, for example
                                    // "Code=A1", which splits into ["Code", "A1"]. The first of
                                    // the three filter forms that holds an expression is used.
                                    string[] filterData;
                                    if (m_FormFilter.m_filterExpression != null)
                                    {
                                        filterData = m_FormFilter.m_filterExpression.Split('=');
                                    }
                                    else if (m_FormFilterCheck.m_filterExpression != null)
                                    {
                                        filterData = m_FormFilterCheck.m_filterExpression.Split('=');
                                    }
                                    else
                                    {
                                        filterData = m_FormFilterReceipt.m_filterExpression.Split('=');
                                    }
                                    // Search and filter exports cover only the current page: the
                                    // page size is the limit and page size times page index is the
                                    // offset.
                                    dtExport = m_DBConnecter.DBDataSearch(
                                        m_ListID[m_nType].szType,
                                        filterData[0],
                                        filterData[1],
                                        m_nDGVPageSize,
                                        m_nDGVPageSize * m_nCurrentPageIdx);
                                }
                                else
                                {
                                    // With no search or filter active, every record of the type is
                                    // exported.
                                    dtExport = m_DBConnecter.DBDataAll(m_ListID[m_nType].szType);
                                }

                                // 只取用户所需要的字段
                                SelectTableColumn(dtExport, m_ListID[m_nType].arrOrder, m_ListID[m_nType].arrCheck);

                                // 导出SQL搜索结果为CSV文件
                                ExportDataTableToCsv(dtExport, strTmpPath + "\\" + m_ftpFilename + ".csv", true, true);

                                // 导出图像(根据Code)
                                string imagePath = "";
                                for (int i = 0; i < dtExport.Rows.Count; i++)
                                {
                                    // ImagePath can hold several paths separated by semicolons.
                                    // Each is copied into the image folder under its file name,
                                    // and a failure on one image is logged without stopping the
                                    // rest.
                                    string[] arrImgPath = dtExport.Rows[i]["ImagePath"].ToString().Split(';');
                                    for (int j = 0; j < arrImgPath.Count(); j++)
                                    {
                                        try
                                        {
                                            imagePath = strTmpPath + strImagePath + "\\" + Path.GetFileName(arrImgPath[j]);
                                            ExportImage(arrImgPath[j], imagePath);
                                        }
                                        catch (Exception ex)
                                        {
                                            WriteErrorLog(ex.ToString());
                                        }
                                    }

                                    // 导出人脸图像
                                    foreach (string paramToExport in m_ListID[m_nType].arrOrder)
                                    {
                                        // The face image is exported only when FaceImage is one of
                                        // the chosen columns. The loop stops at the first match.
                                        if (paramToExport == "FaceImage")
                                        {
                                            string faceImgPath = dtExport.Rows[i]["FaceImage"].ToString();
                                            try
                                            {
                                                imagePath = strTmpPath + strImagePath + "\\" + Path.GetFileName(faceImgPath);
                                                ExportImage(faceImgPath, imagePath);
                                            }
                                            catch (Exception ex)
                                            {
                                                WriteErrorLog(ex.ToString());
                                            }

                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // StAPLES
                                DataTable newDataTable = m_DBConnecter.DBDataAll(m_ListID[m_nType].szType);
                                for (int i = 0; i < newDataTable.Rows.Count; i++)
                                {
                                    string imagePath = newDataTable.Rows[i]["ImagePath"].ToString();
                                    string no = newDataTable.Rows[i]["No"].ToString();
                                    string code = newDataTable.Rows[i]["Code"].ToString();

                                    try
                                    {
                                        // Images are named code_no plus the original extension,
                                        // with _001, _002 and so on added when that name is
                                        // already taken. For code A and no 5, a second copy of
                                        // A_5.jpg is saved as A_5_001.jpg.
                                        string imgPath = strTmpPath + "\\" + code + "_" + no + Path.GetExtension(imagePath);
                                        int suffix = 1;
                                        while (File.Exists(imgPath))
                                        {
                                            imgPath = strTmpPath + "\\" + code + "_" + no + "_" + suffix++.ToString("000") +
                                                Path.GetExtension(imagePath);
                                        }

                                        File.Copy(imagePath, imgPath);
                                    }
                                    catch (Exception ex)
                                    {
                                        WriteErrorLog(ex.ToString());
                                    }
                                }
                            }

                            // 创建zip文件并赋值
                            string zipPath = strTmpPath + ".zip";
                            // The zip is created beside the temp folder, and the folder is deleted
                            // once the zip is saved. m_tmpPathZip keeps the zip's path so it can
                            // be deleted when the upload ends.
                            ZipFile zip = new ZipFile(zipPath);
                            zip.AddDirectory(strTmpPath);
                            zip.Save();
                            Directory.Delete(strTmpPath, true);

                            // 将zip文件的路径存储到ST_PROCESS_INFO结构体
                            m_stProcessInfo.szFileName = Path.GetTempPath() +
                                                         "Belmeza\\iKnow\\" + ",zip," + strCurrentDate;
                            m_tmpPathZip = zipPath;
                            // 压缩ST_PROCESS_INFO结构体，并且向共享内存区写入，对子进程发送通知
                            byte[] arrData = SerializeMessage<ST_PROCESS_INFO>(m_stProcessInfo);
                            // The updated struct, which now names the export, is written back to
                            // the same shared memory, and the helper is then told by the same
                            // 0xBC9 message sent to its own handle.
                            m_fileMapping.Write(arrData, 0, arrData.Length);
                            SendMessage((IntPtr)(m_stProcessInfo.pHandle), 0xBC9, IntPtr.Zero, IntPtr.Zero);
                        }
                        else if (m_stProcessInfo.nErrorMessage != -1)
                        {
                            // WM_CLOSE closes the helper window. m_bConnected is
                            // reset so the next upload starts with a connection check again.
                            SendMessage((IntPtr)(m_stProcessInfo.pHandle), Constants.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                            m_bConnected = false;
                            MessageBox.Show(m_ResLang.GetString("MSG_UP_FAIL"), "iKnow");
                        }
                    }
                    else
                    {
                        if (m_stProcessInfo.nErrorMessage == 0)
                        {
                            // Page 1 at 100 percent counts as the finished upload. The helper is
                            // closed, success is shown and the zip is deleted.
                            if (m_stProcessInfo.nPage == 1 && m_stProcessInfo.nPercent == 100)
                            {
                                SendMessage((IntPtr)(m_stProcessInfo.pHandle), Constants.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                                m_bConnected = false;

                                MessageBox.Show(m_ResLang.GetString("MSG_UP_OK"), "iKnow");

                                File.Delete(m_tmpPathZip);
                                m_tmpPathZip = "";
                                // After a CB_STAPLES upload succeeds, the file-deletion worker is
                                // started if it is not already running.
                                if (CB_STAPLES.Checked && !DeleteAllFilesWorker.IsBusy) {
                                    DeleteAllFilesWorker.RunWorkerAsync();
                                }
                            }
                        }
                        else if (m_stProcessInfo.nErrorMessage != -1)
                        {
                            // A later non-zero error (other than -1) closes the helper, resets the
                            // connection flag, reports the failure and deletes the zip.
                            SendMessage((IntPtr)(m_stProcessInfo.pHandle), Constants.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                            m_bConnected = false;

                            MessageBox.Show(m_ResLang.GetString("MSG_UP_FAIL"), "iKnow");

                            File.Delete(m_tmpPathZip);
                            m_tmpPathZip = "";
                        }
                    }
                }

                // Device arrival and removal both start a device refresh. Events that arrive while
                // the worker is busy are dropped.
                if (m.Msg == Constants.WM_DEVICECHANGE) {
                    switch ((int)m.WParam)
                    {
                        case 32768: //0x8000: //DBT_DEVICEARRIVAL:  有外部硬件接入
                        case 32772: //0x8004: //DBT_DEVICEREMOVECOMPLETE:  有外部硬件拔出
                            if (!RefreshDevicesWorker.IsBusy) {
                                RefreshDevicesWorker.RunWorkerAsync();
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }

            // Default handling always runs, including after a handled upload message or a logged
            // exception.
            base.WndProc(ref m);
        }

        /// <summary>
        /// PANEL_PROCESSING - 进度条显示/关闭响应函数
        /// </summary>
        private void PANEL_PROCESSING_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // While the processing panel is visible, the indicator runs and the tabs are
                // disabled so the user cannot switch views mid-task.
                if (PANEL_PROCESSING.Visible)
                {
                    this.PROC_INDIC.Start();
                    this.TAB_CTRL.Enabled = false;
                }
                else
                {
                    this.PROC_INDIC.Stop();
                    this.TAB_CTRL.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }

        /// <summary>
        /// FormMain_FormClosing - 窗口关闭响应函数
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Both the normal path and the catch path end by killing the process, so closing
                // the form always ends the program even when CloseDevice throws.
                CloseDevice();
                Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex)
            {
                Process.GetCurrentProcess().Kill();
            }
        }

        private void FormMain_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+S saves, Ctrl+Delete deletes, Ctrl+Up goes to the first record and Ctrl+Down to
            // the last, each only while PANEL_UP is enabled. Ctrl+P opens the save folder in
            // Explorer with no such check.
            if (e.Control && e.KeyCode == Keys.S)
            {
                if (PANEL_UP.Enabled)
                    BTN_SAVE_Click(null, null);
            }
            else if (e.Control && e.KeyCode == Keys.Delete)
            {
                if (PANEL_UP.Enabled)
                    BTN_DELETE_Click(null, null);
            }
            else if (e.Control && e.KeyCode == Keys.P)
            {
                Process.Start(@"explorer.exe", m_szSavePath);
            }
            else if (e.Control && e.KeyCode == Keys.Up)
            {
                if (PANEL_UP.Enabled)
                    BTN_FIRST_DATA_Click(null, null);
            }
            else if (e.Control && e.KeyCode == Keys.Down)
            {
                if (PANEL_UP.Enabled)
                    BTN_LAST_DATA_Click(null, null);
            }
        }

        public void DTP_ValueChanged(object sender, EventArgs e, DateTimePicker[] dtps)
        {
            // dtps is the picker group of one field: a single date picker, or a date picker
            // followed by a time picker.
            DateTimePicker changed = (DateTimePicker)sender;                           
            // Changes to the time picker of a pair are ignored, because only the date picker
            // decides whether the field is blank.
            if (dtps.Length == 2 && changed == dtps[1]) {
                return;
            } 

            // 1912-01-01 00:00 is the blank marker: a format of a single space shows nothing, and
            // the paired time picker is disabled.
            if (changed.Value == new DateTime(1912, 1, 1, 0, 0, 0))
            {
                changed.CustomFormat = " ";
                if (dtps.Length == 2) {
                    dtps[1].Enabled = false;
                }
            }
            else
            {
                changed.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                if (dtps.Length == 2) {
                    dtps[1].Enabled = true;
                }
            }

            // Single-letter month and day codes are padded to two letters, so M/d/yyyy becomes
            // MM/dd/yyyy. The blank " " format has neither letter and is left unchanged.
            if (changed.CustomFormat.IndexOf("MM") == -1 &&
                changed.CustomFormat.IndexOf("M") != -1)
            {
                changed.CustomFormat = changed.CustomFormat.Replace("M", "MM");
            }

            if (changed.CustomFormat.IndexOf("dd") == -1 && 
                changed.CustomFormat.IndexOf("d") != -1)
            {
                changed.CustomFormat = changed.CustomFormat.Replace("d", "dd");
            }
        }

        public void BTN_UP_PAGE_Click(object sender, EventArgs e)
        {
            // On the first page there is no page above to load.
            if (m_nCurrentPageIdx == 0)
            {
                return;
            }

            if (this.InvokeRequired) {
                this.Invoke((MethodInvoker)delegate {
                    Refresh_DGV(m_nCurrentPageIdx - 1);
                    // The previous page is full, so its last slot, index page size minus one, is
                    // selected after it loads.
                    m_ListID[m_nType].UIControl.panelLeft.DataGV.CurrentCell = m_ListID[m_nType].UIControl.panelLeft.DataGV.Rows[m_nDGVPageSize - 1].Cells[0];
                    m_ListID[m_nType].UIControl.panelLeft.DataGV.Refresh();
                });
            }
            else {
                Refresh_DGV(m_nCurrentPageIdx - 1);
                m_ListID[m_nType].UIControl.panelLeft.DataGV.CurrentCell = m_ListID[m_nType].UIControl.panelLeft.DataGV.Rows[m_nDGVPageSize - 1].Cells[0];
                m_ListID[m_nType].UIControl.panelLeft.DataGV.Refresh();
            }
            DATA_G_SelectionChanged(null, null);
        }
        #endregion
    }
}
