/*
 * Drives the main window's paging, search and filter toggles, image viewing, image import and
 * record copying for the list type selected by m_ListID[m_nType]. Search and filter are exclusive
 * modes tracked by m_bSearchMode and m_bFilterMode. Each toggle first asks DBDataSearch for a
 * match count, and only a nonzero count switches the mode on and reloads the grid from page 0
 * through Refresh_DGV. The page-down handler reads the same flags to recount, so its page limit
 * matches the rows the grid shows. Copying a record inserts a clone of its right-panel fields
 * under new "-copy-NNN" image names and reloads the grid.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Resources;
using System.Reflection;

namespace iKnow
{
    public partial class FormMain : Form
    {
        #region --- button, event

        /// <summary>
        /// Advances the grid one page after recounting the records under whichever mode is active.
        /// Refresh_DGV is marshalled onto the form's thread when this is called from another
        /// thread.
        /// </summary>
        public void BTN_DOWN_PAGE_Click(object sender, EventArgs e)
        {
            int intDatanum = 0;
            if (m_bSearchMode)
            {
                // The record count for paging must come from the same query that fills the grid,
                // so search mode counts matches over the right-panel columns the search uses (a
                // cheque's bank, branch and TWNCH names left out) and filter mode over the active
                // filter expression. The final 0 argument asks DBDataSearch for a count, read from
                // cell [0][0].
                string[] szOutputColumn = new string[m_ListID[m_nType].UIControl.panelRight.listItemCtrl.Count];
                for (int i = 0; i < szOutputColumn.Count(); i++)
                {
                    // Cheque name columns that are excluded leave their slot null, and the Where
                    // step below drops those nulls before the count query.
                    if (m_ListID[m_nType].szType != "CHK" || (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName != "BankName" && m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName != "BranchName" && m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName != "TWNCHName"))
                    {
                        szOutputColumn[i] = m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName;
                    }
                }
                szOutputColumn = szOutputColumn.Where(val => !string.IsNullOrEmpty(val)).ToArray();
                intDatanum = Convert.ToInt32(m_DBConnecter.DBDataSearch(m_ListID[m_nType].szType, TXT_SEARCH.Text, szOutputColumn, 0).Rows[0][0]);
            }
            else if (m_bFilterMode)
            {
                // The stored filter is a single "column=value" string: "Amount=100" splits into
                // column "Amount" and value "100". The general filter form is checked first, then
                // the cheque form, then the receipt form.
                string[] filterColumn = ((m_FormFilter.m_filterExpression == null) ? ((m_FormFilterCheck.m_filterExpression != null) ? m_FormFilterCheck.m_filterExpression.Split('=') : m_FormFilterReceipt.m_filterExpression.Split('=')) : m_FormFilter.m_filterExpression.Split('='));
                intDatanum = Convert.ToInt32(m_DBConnecter.DBDataSearch(m_ListID[m_nType].szType, filterColumn[0], filterColumn[1], 0).Rows[0][0]);
            }
            else
            {
                // With neither mode active, the count is the whole table's count for the type.
                intDatanum = m_DBConnecter.GetDataNum(m_ListID[m_nType].szType);
            }

            // Moves forward only while a next page exists: with 45 records and a page size of 20
            // there are 3 pages, so from page index 2 nothing happens.
            if ((m_nCurrentPageIdx + 1) < Convert.ToInt32(Math.Ceiling(Convert.ToDouble(intDatanum) / m_nDGVPageSize)))
            {
                // Invoke runs the reload on the thread that owns the form, because grid controls
                // may only be touched there.
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() =>
                    {
                        Refresh_DGV(m_nCurrentPageIdx + 1);
                    }));
                }
                else
                {
                    Refresh_DGV(m_nCurrentPageIdx + 1);
                }
            }
        }

        /// <summary>
        /// Checking the button opens the filter dialog for the list type and applies its
        /// expression. Unchecking it clears the stored expressions and reloads page 0 unfiltered.
        /// Exceptions are written to the error log, not shown.
        /// </summary>
        private void BTN_FILTER_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (BTN_FILTER.Checked)
                {
                    bool bResult;
                    // Cheque and receipt lists have their own filter forms. Every other type uses
                    // the general one.
                    if (m_ListID[m_nType].szType == "CHK")
                    {
                        bResult = (m_FormFilterCheck.ShowDialog() == DialogResult.OK);
                    }
                    else if (m_ListID[m_nType].szType == "RECEIPT")
                    {
                        bResult = (m_FormFilterReceipt.ShowDialog() == DialogResult.OK);
                    }
                    else
                    {
                        bResult = (m_FormFilter.ShowDialog() == DialogResult.OK);
                    }

                    if (bResult)
                    {
                        // Search is switched off first so only one mode applies. Changing Checked
                        // in code raises BTN_SEARCH_CheckedChanged again, which runs its unchecked
                        // branch.
                        if (BTN_SEARCH.Checked)
                        {
                            BTN_SEARCH.Checked = false;
                            m_bSearchMode = false;
                        }

                        string[] filterColumn = ((m_FormFilter.m_filterExpression == null) ? ((m_FormFilterCheck.m_filterExpression == null) ? m_FormFilterReceipt.m_filterExpression.Split('=') : m_FormFilterCheck.m_filterExpression.Split('=')) : m_FormFilter.m_filterExpression.Split('='));
                        // The trailing 0 requests a count, the same as in paging, read from cell
                        // [0][0].
                        int intDatanum = Convert.ToInt32(m_DBConnecter.DBDataSearch(m_ListID[m_nType].szType, filterColumn[0], filterColumn[1], 0).Rows[0][0]);
                        // On no match the button is reset and the general and cheque expressions
                        // are cleared, so paging falls back to the unfiltered count. Setting
                        // Checked to false re-enters this handler's unchecked branch, which
                        // reloads page 0. bShowBox controls whether any message appears.
                        if (intDatanum == 0)
                        {
                            if (bShowBox)
                                System.Windows.Forms.MessageBox.Show(m_ResLang.GetString("MSG_NOT_FOUND"), "iKnow");
                            BTN_FILTER.Checked = false;
                            m_bFilterMode = false;
                            m_FormFilter.m_filterExpression = null;
                            m_FormFilterCheck.m_filterExpression = null;
                        }
                        else
                        {
                            // The flag is set before Refresh_DGV(0) so the reload and later paging
                            // both use the filter. DATA_G_SelectionChanged is then called directly
                            // so the views that depend on the selection follow the new grid
                            // contents.
                            m_bFilterMode = true;
                            Refresh_DGV(0);
                            DATA_G_SelectionChanged(null, null);
                            if(bShowBox)
                                System.Windows.Forms.MessageBox.Show(m_ResLang.GetString("MSG_FOUND_1") + intDatanum.ToString() + m_ResLang.GetString("MSG_FOUND_2"), "iKnow");
                        }
                    }
                    else
                    {
                        // A cancelled dialog unchecks the button, and that re-enters this handler
                        // to clear the filter state.
                        BTN_FILTER.Checked = false;
                    }
                }
                else
                {
                    m_FormFilter.m_filterExpression = null;
                    m_FormFilterCheck.m_filterExpression = null;
                    m_bFilterMode = false;
                    Refresh_DGV(0);
                    DATA_G_SelectionChanged(null, null);
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }

        /// <summary>
        /// Searches the typed text across the right-panel columns. An empty box is refused with a
        /// message and the button is reset. Exceptions are logged.
        /// </summary>
        private void BTN_SEARCH_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (BTN_SEARCH.Checked)
                {
                    if (string.IsNullOrEmpty(this.TXT_SEARCH.Text))
                    {
                        System.Windows.Forms.MessageBox.Show(m_ResLang.GetString("MSG_SEARCH_NULL"), "iKnow");
                        BTN_SEARCH.Checked = false;
                        m_bSearchMode = false;
                    }
                    else
                    {
                        // An active filter is turned off first so that only search applies.
                        if (BTN_FILTER.Checked)
                        {
                            BTN_FILTER.Checked = false;
                            m_bSearchMode = false;
                        }

                        string[] szOutputColumn = new string[m_ListID[m_nType].UIControl.panelRight.listItemCtrl.Count];
                        for (int i = 0; i < szOutputColumn.Count(); i++)
                        {
                            if (m_ListID[m_nType].szType != "CHK" || (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName != "BankName" && m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName != "BranchName" && m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName != "TWNCHName"))
                            {
                                szOutputColumn[i] = m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName;
                            }
                        }
                        szOutputColumn = szOutputColumn.Where(val => !string.IsNullOrEmpty(val)).ToArray();

                        // The mode flag is raised before counting and reloading, and lowered again
                        // if nothing matches.
                        m_bSearchMode = true;
                        int intDatanum = Convert.ToInt32(m_DBConnecter.DBDataSearch(m_ListID[m_nType].szType, TXT_SEARCH.Text, szOutputColumn, 0).Rows[0][0]);
                        if (intDatanum == 0)
                        {
                            if (bShowBox)
                                System.Windows.Forms.MessageBox.Show(m_ResLang.GetString("MSG_NOT_FOUND"), "iKnow");
                            BTN_SEARCH.Checked = false;
                            m_bSearchMode = false;
                        }
                        else
                        {
                            Refresh_DGV(0);
                            if (bShowBox)
                                System.Windows.Forms.MessageBox.Show(m_ResLang.GetString("MSG_FOUND_1") + intDatanum.ToString() + m_ResLang.GetString("MSG_FOUND_2"), "iKnow");
                        }
                    }
                }
                else
                {
                    // Unchecking, whether by the user or by the code above, leaves search mode and
                    // reloads the full list from page 0.
                    m_bSearchMode = false;
                    Refresh_DGV(0);
                    DATA_G_SelectionChanged(null, null);
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }

        /// <summary>
        /// Pressing Enter checks the search button, which runs the search through
        /// BTN_SEARCH_CheckedChanged. If the button is already checked, no change event fires.
        /// </summary>
        private void TXT_SEARCH_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    BTN_SEARCH.Checked = true;
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }

        public void TXT_DATA_NUMBER_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Only digits and control keys such as Backspace reach the box, so typed input is
                // an unsigned integer string.
                e.Handled = !(Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar));
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }

        public void TXT_DATA_NUMBER_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    // Valid page numbers run from 1 to the total in LbDataAll, whose text is read
                    // from its third character on. An empty, zero or too-large entry shows an
                    // error and resets the box to 1. Digits too many for an int throw, and the
                    // exception is logged.
                    if (string.IsNullOrEmpty(m_ListID[m_nType].UIControl.panelLeft.panelPage.TxtDataNow.Text) ||
                        Convert.ToInt32(m_ListID[m_nType].UIControl.panelLeft.panelPage.TxtDataNow.Text) == 0 ||
                        Convert.ToInt32(m_ListID[m_nType].UIControl.panelLeft.panelPage.TxtDataNow.Text) > Convert.ToInt32(m_ListID[m_nType].UIControl.panelLeft.panelPage.LbDataAll.Text.Substring(2)))
                    {
                        System.Windows.Forms.MessageBox.Show(m_ResLang.GetString("MSG_ER_NUMBER"), "iKnow");
                        m_ListID[m_nType].UIControl.panelLeft.panelPage.TxtDataNow.Text = "1";
                    }

                    // Turns the 1-based number typed into the 0-based index Refresh_DGV takes:
                    // typing 3 loads index 2.
                    int PageIdx = Convert.ToInt32(m_ListID[m_nType].UIControl.panelLeft.panelPage.TxtDataNow.Text) - 1;
                    if (this.InvokeRequired)
                    {
                        this.Invoke((MethodInvoker)(() =>
                        {
                            Refresh_DGV(PageIdx);
                        }));
                    }
                    else
                    {
                        Refresh_DGV(PageIdx);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }

        /// <summary>
        /// Scrolls dgv by the system's wheel-lines setting. A positive Delta moves up, clamped at
        /// row 0, and a negative Delta moves down. The starting row is read from the current type's
        /// grid.
        /// </summary>
        public void DATA_G_MouseWheel(object sender, MouseEventArgs e, DataGridView dgv)
        {
            try
            {
                int firstVisibleRow = m_ListID[m_nType].UIControl.panelLeft.DataGV.FirstDisplayedScrollingRowIndex;
                int scrollLines = SystemInformation.MouseWheelScrollLines;

                if (e.Delta > 0)
                {
                    dgv.FirstDisplayedScrollingRowIndex = Math.Max(0, firstVisibleRow - scrollLines);
                }
                else if (e.Delta < 0)
                {
                    dgv.FirstDisplayedScrollingRowIndex = firstVisibleRow + scrollLines;
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the full-screen viewer with the image panel's pictures. With one picture box its
        /// image is shown. With two, both are shown, or only the first when the second is empty.
        /// </summary>
        public void DATA_G_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for the column header, so header double-clicks are ignored.
            if (e.RowIndex < 0)
                return;

            try
            {
                if (m_ListID[m_nType].UIControl.panelLeft.panelImage.Picbxs.Count() == 1)
                {
                    if (m_ListID[m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image != null)
                    {
                        m_FormFullScreen.SetImage(m_ListID[m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image);
                        m_FormFullScreen.Show();
                    }
                    else
                        System.Windows.Forms.MessageBox.Show(m_ResLang.GetString("MSG_ER_IMAGE"), "iKnow");
                }
                else if (m_ListID[m_nType].UIControl.panelLeft.panelImage.Picbxs.Count() == 2)
                {
                    if (m_ListID[m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image != null)
                    {
                        // A missing second image still opens the viewer, with the first image
                        // alone.
                        if (m_ListID[m_nType].UIControl.panelLeft.panelImage.Picbxs[1].Image != null)
                            m_FormFullScreen.SetImage(m_ListID[m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image,
                                m_ListID[m_nType].UIControl.panelLeft.panelImage.Picbxs[1].Image);
                        else
                        {
                            m_FormFullScreen.SetImage(m_ListID[m_nType].UIControl.panelLeft.panelImage.Picbxs[0].Image);
                        }
                        m_FormFullScreen.Show();
                    }
                    else
                        System.Windows.Forms.MessageBox.Show(m_ResLang.GetString("MSG_ER_IMAGE"), "iKnow");
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and also reported to the user as an image error.
                WriteErrorLog(ex.ToString());
                System.Windows.Forms.MessageBox.Show(m_ResLang.GetString("MSG_ER_IMAGE"), "iKnow");
            }
        }

        public void DATA_G_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        private void BTN_ABOUT_Click(object sender, EventArgs e)
        {
            // Reads the file version from the running assembly's file on disk and shows it in the
            // message form.
            string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            m_FormMsgBox.SetTXT("Version. " + version);
            m_FormMsgBox.ShowDialog();
        }

        /// <summary>
        /// Feeds a chosen image file through the scanner library instead of a scan. Auto-crop and
        /// deskew are turned off in property slot 2 and auto scan mode is set. The properties are
        /// copied to unmanaged memory and passed, with m_CBNotify and the window handle, to
        /// AviSP_SetScanProperty. AviSP_ReadImageAndIPProcess then reads the file.
        /// </summary>
        private void BTN_INSERTPICTURE_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileImageDialog = new OpenFileDialog();

                openFileImageDialog.Title = m_ResLang.GetString("MESSAGE_LB_CHOOSE_FOLDER");
                openFileImageDialog.DefaultExt = "jpg";
                // Cancelling the dialog ends the handler before any scanner state changes.
                if (openFileImageDialog.ShowDialog() != DialogResult.OK)
                    return;
                string openFileImagePath = openFileImageDialog.FileName;
                if (!string.IsNullOrEmpty(openFileImagePath))
                {
                    MessageBox.Show(openFileImagePath);
                }
                m_bReadImg = true;
                m_stScanProperty.stIPProperty[2].stAdvancedConfig.AutoCropAndDeskew.nEnableAutoCrop = 0;
                m_stScanProperty.stIPProperty[2].stAdvancedConfig.AutoCropAndDeskew.nEnableAutoDeskew = 0;
                m_stScanProperty.enScanMode = ENUM_AVISP_SCAN_MODE.AVISP_SCAN_MODE_AUTO;

                int nStructSize = Marshal.SizeOf(typeof(ST_SCAN_PROPERTY));
                m_pstScanPropertyIn = Marshal.AllocHGlobal(nStructSize);
                Marshal.StructureToPtr(m_stScanProperty, m_pstScanPropertyIn, true);

                // This block holds its own copy of the properties for AviSP_SetScanProperty and is
                // freed as soon as that call returns.
                IntPtr pstScanPropertyIn = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ST_SCAN_PROPERTY)));
                Marshal.StructureToPtr(m_stScanProperty, pstScanPropertyIn, false);
                ENUM_AVISP_STATUS nResult = DeviceWrapper.AviSP_SetScanProperty(m_hAviScanHnd, pstScanPropertyIn, m_CBNotify, this.Handle);
                Marshal.FreeHGlobal(pstScanPropertyIn);
                nResult = DeviceWrapper.AviSP_ReadImageAndIPProcess(m_hAviScanHnd, openFileImagePath);

                // A failed read shows the library's status as a number.
                if (nResult != ENUM_AVISP_STATUS.AVISP_STATUS_SUCCESS)
                {
                    MessageBox.Show("AviSP_ReadImageAndIPProcess [Fail] : " + (int)nResult);
                }

            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }

        /// <summary>
        /// Copies exactly one selected record. It checks that the original images exist and finds
        /// the highest copy number among records sharing the first image's stem. It then inserts a
        /// record with the same right-panel values, image names numbered one higher and ChkinDate
        /// set to now, and reloads the grid.
        /// </summary>
        private void BTN_COPY_Click(object sender, EventArgs e)
        {
            try
            {
                // More than one selected row is refused with a message, and no selection does
                // nothing.
                int intSelectCount = m_ListID[m_nType].UIControl.panelLeft.DataGV.Rows.GetRowCount(DataGridViewElementStates.Selected);
                if (intSelectCount > 1)
                {
                    System.Windows.Forms.MessageBox.Show(m_ResLang.GetString("MSG_ER_COPY_ONE"), "iKnow");
                    return;
                }

                if (intSelectCount == 0) return;

                string strSelectImagePath = ((DataRowView)
                    this.m_ListID[m_nType].UIControl.panelLeft.DataGV.SelectedRows[0].DataBoundItem).Row["ImagePath"].ToString();

                // Single quotes are doubled so the path is a valid string literal in the
                // DataTable.Select filter: a'b becomes a''b.
                DataRow[] datacopyInfo = m_DataTable.Select("ImagePath = '" + strSelectImagePath.Replace("'", "''") + "'");
                //檢查影像
                string[] splitImagePath = strSelectImagePath.Split(';');
                string[] strNewImgPath = new string[splitImagePath.Length];
                string[] simFileName = new string[splitImagePath.Length];
                string[] simFilePath = new string[splitImagePath.Length];
                // Each ';'-separated path is reduced to its stem. An original "X.jpg" loses its
                // last four characters, giving "X". A copy "X-copy-002.jpg" is cut one character
                // before "copy", also giving "X", and there the original "X.jpg" must still exist.
                for (int i = 0; i < splitImagePath.Length; i++)
                {
                    int index = splitImagePath[i].IndexOf("copy");
                    if (index == -1)
                    {
                        if (!System.IO.File.Exists(splitImagePath[i]))
                        {
                            System.Windows.Forms.MessageBox.Show(m_ResLang.GetString("MSG_ER_ORI_IMAGE_LOST"), "iKnow");
                            return;
                        }

                        simFileName[i] = splitImagePath[i].Substring(0, splitImagePath[i].Length - 4);
                    }
                    else
                    {
                        simFileName[i] = splitImagePath[i].Substring(0, index - 1);
                        if (!System.IO.File.Exists(simFileName[i] + ".jpg"))
                        {
                            System.Windows.Forms.MessageBox.Show(m_ResLang.GetString("MSG_ER_ORI_IMAGE_LOST"), "iKnow");
                            return;
                        }
                    }

                    simFilePath[i] = simFileName[i] + ".jpg";
                }

                // Fetches records whose ImagePath starts with the first stem through the pattern
                // "stem%", then narrows them with the same prefix in DataTable.Select. This scans
                // the original and every earlier copy of it.
                DataRow[] copyRow = m_DBConnecter.DBDataSearch(m_ListID[m_nType].szType,
                    simFileName[0] + "%", "DESC", null, null).Select("ImagePath like '" + simFileName[0].Replace("'", "''") + "%'");

                // countNum ends as the highest copy number found, or 0 if there are none, so the
                // first copy is numbered 001.
                int countNum = 0;
                for (int i = 0; i < copyRow.Count(); i++)
                {
                    string[] imgPath = copyRow[i]["ImagePath"].ToString().Split(';');
                    for (int j = 0; j < imgPath.Length; j++)
                    {
                        // Stripping the stem and ".jpg" leaves "" for the original and "-copy-NNN"
                        // for a copy; side j is matched against stem j, so records are expected to
                        // hold as many ';'-separated images as the selected one. Another image
                        // whose name only starts with the stem (e.g. "A1" and "A12.jpg") leaves
                        // other text and is not a copy.
                        string imgName = imgPath[j].Replace(simFileName[j], "").Replace(".jpg", "");
                        if (imgName.StartsWith("-copy-"))
                        {
                            // "-copy-007" becomes 7.
                            int imgNum = Convert.ToInt32(imgName.Replace("-copy-", ""));
                            if (imgNum > countNum) countNum = imgNum;
                        }
                    }
                }

                // All sides share one number: stems A and B with highest copy 2 give
                // "A-copy-003.jpg;B-copy-003.jpg" once the trailing ';' is cut. Format "000" pads
                // to three digits, and 1000 prints in full.
                string szNewImgPaths = "";
                for (int i = 0; i < simFileName.Length; i++)
                {
                    strNewImgPath[i] = simFileName[i] + "-copy-" + (countNum + 1).ToString("000") + ".jpg";
                    szNewImgPaths += strNewImgPath[i] + ";";
                }
                szNewImgPaths = szNewImgPaths.Substring(0, szNewImgPaths.Length - 1);

                // Column names, values and field types are kept in three parallel lists, matched
                // by index, for AddDBData.
                ArrayList listColumns = new ArrayList();
                ArrayList listValues = new ArrayList();
                ArrayList listFieldTypes = new ArrayList();

                //修正copy的字串
                for (int i = 0; i < m_ListID[m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    bool bFlag = false;
                    // A right-panel column is copied only if m_DataTable has a column of that
                    // name, with the cheque name columns excluded as in search. The matching index
                    // j picks the value from the selected row.
                    for (int j = 0; j < datacopyInfo[0].ItemArray.Count(); j++)
                    {
                        if (m_DataTable.Columns[j].ColumnName == m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName)
                        {
                            if (m_ListID[m_nType].szType != "CHK" ||
                                (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName != "BankName" &&
                                m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName != "BranchName" &&
                                m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName != "TWNCHName"))
                            {
                                listValues.Add(datacopyInfo[0].ItemArray[j]);
                                bFlag = true;
                                break;
                            }
                        }
                    }

                    // Name and type are added only when a value was, which keeps the three lists
                    // aligned.
                    if (bFlag)
                    {
                        listColumns.Add(this.m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName);
                        listFieldTypes.Add(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType);
                    }
                }

                // Overrides some copied values. ImagePath gets the new names and FaceImage gets
                // them with "_PHOTO.jpg", so "A-copy-003.jpg" becomes "A-copy-003_PHOTO.jpg".
                // ChkinDate gets the current time.
                for (int i = 0; i < listColumns.Count; i++)
                {
                    if (listColumns[i].ToString() == "ImagePath") listValues[i] = szNewImgPaths;
                    if (listColumns[i].ToString() == "FaceImage") listValues[i] = szNewImgPaths.Replace(".jpg", "_PHOTO.jpg");
                    if (listColumns[i].ToString() == "ChkinDate") listValues[i] = DateTime.Now;
                }

                m_DBConnecter.AddDBData(m_ListID[m_nType].szType, listColumns, listValues, listFieldTypes);

                // The grid is reloaded on the form's thread so the inserted record appears.
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() =>
                    {
                        Refresh_End_DGV();
                    }));
                }
                else
                {
                    Refresh_End_DGV();
                }

                int selectRow = this.m_ListID[m_nType].UIControl.panelLeft.DataGV.SelectedRows[0].Index;
                // Refreshes the views that depend on the selection after the reload.
                DATA_G_SelectionChanged(null, null);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }

        /// <summary>
        /// Shows the double-clicked picture box's image full screen, or an image error if the box
        /// is empty.
        /// </summary>
        public void PIC_PREVIEW_DoubleClick(object sender, EventArgs e)
        {
            System.Drawing.Image tempImage = ((PictureBox)sender).Image;
            if (tempImage != null)
            {
                m_FormFullScreen.SetImage(tempImage);
                m_FormFullScreen.Show();
            }
            else
                System.Windows.Forms.MessageBox.Show(m_ResLang.GetString("MSG_ER_IMAGE"), "iKnow");
        }

        /// <summary>
        /// Ignores moves that would pull the images inward past the panel. Moving right stops once
        /// the first box's left edge is past 0. Moving left stops once that edge plus twice the box
        /// width fits inside the panel. The same rules apply vertically, using one height.
        /// </summary>
        public void PIC_TWNID_0_MouseMove(object sender, MouseEventArgs e, PictureBox[] pics)
        {
            if (pics[0].Location.X > 0 && e.X - m_xPos > 0 || (pics[0].Location.X + 2 * pics[0].Width < m_ListID[m_nType].UIControl.panelLeft.panelImage.panel.Width && e.X - m_xPos < 0) ||
                pics[0].Location.Y > 0 && e.Y - m_yPos > 0 || pics[0].Location.Y + pics[0].Height < m_ListID[m_nType].UIControl.panelLeft.panelImage.panel.Height && e.Y - m_yPos < 0
                ) return;

            // While m_bDragging is set, both boxes move by the same offset, so they stay aligned.
            if (m_bDragging)
            {
                // The offset is the mouse position minus the stored one: with m_xPos 50 and e.X
                // 60, both boxes move 10 pixels right.
                pics[0].Top = e.Y + pics[0].Top - m_yPos;
                pics[0].Left = e.X + pics[0].Left - m_xPos;
                pics[1].Top = e.Y + pics[1].Top - m_yPos;
                pics[1].Left = e.X + pics[1].Left - m_xPos;
            }
        }
        #endregion
    }
}
