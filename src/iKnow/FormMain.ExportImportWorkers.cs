/*
 * Runs the form's file work off the UI thread: export to CSV or XLSX with images, import of such a
 * CSV back into the current type, a cheque collection list, and merged ID pictures. Each export
 * gets its rows from CurrentRows, so the file holds what the grid pages through in search, filter
 * or plain mode. Button handlers check that the type has data, ask for a target, and start a
 * BackgroundWorker with that target as its argument. DoWork code reaches UI controls only through
 * Invoke. Import leaves IndexConflict, isDataConflict and nImportNum for the form to read once it
 * has ended.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace iKnow
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// The rows of szType the grid pages through: all of them, or the current search or filter.
        /// </summary>
        private DataTable CurrentRows(string szType)
        {
            // Search takes precedence when both flags are set; with neither, every row of the type
            // is returned.
            if (m_bSearchMode)
            {
                // This runs on a worker thread, so the search text is read through Invoke on the
                // UI thread that owns TXT_SEARCH.
                string szSearch = (string)Invoke(new Func<string>(() => TXT_SEARCH.Text));
                return m_DBConnecter.DBDataSearch(szType, szSearch, SearchColumns(), -1, 0);
            }
            if (m_bFilterMode)
            {
                // The two entries of the filter pair fill the same two DBDataSearch slots that the
                // search text and SearchColumns() fill above.
                string[] filter = FilterExpression();
                return m_DBConnecter.DBDataSearch(szType, filter[0], filter[1], -1, 0);
            }
            return m_DBConnecter.DBDataAll(szType);
        }

        /// <summary>
        /// Writes the current type's rows, with the columns checked for export, to a CSV or XLSX
        /// file, and copies their images into "Images-name" beside it. With a local path in the
        /// type's settings the file is "path\TYPE.csv" and no dialog is shown.
        /// </summary>
        private void ExportBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The flag is set before anything can fail. Every exception in this handler is caught
            // and logged, so the completed handler always runs and clears it.
            isExport = true;
            try
            {
                Setting.IDControl id = m_ListID[m_nType];
                string szFileName = null;
                // A configured path always produces a .csv name, so an XLSX export needs LocalPath
                // to be empty, which brings up the dialog.
                IS_FILLIN_LOCALPATH = !string.IsNullOrEmpty(id.arrLocalPath);
                if (IS_FILLIN_LOCALPATH)
                {
                    szFileName = id.arrLocalPath + "\\" + id.szType + ".csv";
                }
                else
                {
                    // The dialog belongs to the UI thread.
                    Invoke(new MethodInvoker(() =>
                    {
                        // szFileName is assigned inside the delegate, and Invoke waits for the
                        // delegate to finish, so the value is set before the check below.
                        using (SaveFileDialog dlg = new SaveFileDialog())
                        {
                            dlg.Filter = "csv file|*.csv|xlsx file|*.xlsx";
                            dlg.FileName = id.szType;
                            if (dlg.ShowDialog(this) == DialogResult.OK)
                            {
                                szFileName = dlg.FileName;
                            }
                        }
                    }));
                }
                // Cancelling the dialog leaves the name null, and the export ends with no file and
                // no image folder.
                if (string.IsNullOrEmpty(szFileName))
                {
                    return;
                }

                DataTable dt = CurrentRows(id.szType);
                // Trims dt to the columns checked for export, so the image loop below only sees
                // ImagePath or FaceImage when they were exported.
                SelectTableColumn(dt, id.arrOrder, id.arrCheck);
                dt.TableName = id.szType;
                // The extension test ignores case, so Data.XLSX also goes to the XLSX writer; any
                // other extension is written as CSV.
                if (Path.GetExtension(szFileName).ToLower() == ".xlsx")
                {
                    ExportDataTableToXlsx(dt, szFileName, false);
                }
                else
                {
                    ExportDataTableToCsv(dt, szFileName, true, false);
                }

                // For C:\out\Cards.csv the images go to C:\out\Images-Cards. CreateDirectory does
                // nothing if the folder already exists.
                string szImageFolder = Path.GetDirectoryName(szFileName) + "\\Images-" + Path.GetFileNameWithoutExtension(szFileName);
                Directory.CreateDirectory(szImageFolder);
                foreach (DataRow row in dt.Rows)
                {
                    foreach (string szColumn in new string[] { "ImagePath", "FaceImage" })
                    {
                        if (!dt.Columns.Contains(szColumn))
                        {
                            continue;
                        }
                        // A cell may list several images separated by ';' or ','. Empty pieces are
                        // dropped, so an empty cell copies nothing. Each image is saved under its
                        // bare file name, so two sources with the same name land on one target.
                        foreach (string szImage in row[szColumn].ToString().Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            // A failed copy is logged and skipped, so one missing image does not
                            // stop the remaining images or rows.
                            try
                            {
                                ExportImage(szImage, szImageFolder + "\\" + Path.GetFileName(szImage));
                            }
                            catch (Exception ex)
                            {
                                WriteErrorLog(ex.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }

        private void ExportBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            isExport = false;
        }

        /// <summary>
        /// Adds the rows of Input (a CSV the export wrote) to the current type, with their images
        /// copied from ImportSzFolderPath into the save folder. A row whose image is already in the
        /// save folder is a conflict and is left out (IndexConflict, counted from the first row after
        /// the header). e.Result is false, and nothing is added, for a file of another shape.
        /// </summary>
        private void ImportBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The flags and count are reset and e.Result starts false. Every early return below
            // therefore reports a format error to the completed handler without having added a
            // row.
            isImport = true;
            isDataConflict = false;
            nImportNum = 0;
            e.Result = false;
            if (Input == null || Input.Count == 0)
            {
                return;
            }

            Setting.IDControl id = m_ListID[m_nType];
            // A header is a field's DBName in quotes, "TYPE_ImagePath", or (local column names)
            // the field's name.
            string[] header = Input[0].Split('\t');
            ArrayList cols = new ArrayList();
            ArrayList types = new ArrayList();
            // Each header must match a field of the current type, by DBName first and then by
            // Name. An unknown or repeated field rejects the whole file.
            foreach (string szHeader in header)
            {
                string szName = szHeader.Trim('"');
                // For type Card, the export's Card_ImagePath maps back to the ImagePath field.
                if (szName == id.szType + "_ImagePath")
                {
                    szName = "ImagePath";
                }
                Setting.CITEM item = id.UIControl.panelRight.listItemCtrl.Find(c => c.DBName == szName)
                    ?? id.UIControl.panelRight.listItemCtrl.Find(c => c.Name == szName);
                if (item == null || cols.Contains(item.DBName))
                {
                    return;
                }
                cols.Add(item.DBName);
                types.Add(item.nFieldType);
            }
            // A file without an ImagePath column is refused, even if every other header matches.
            if (!cols.Contains("ImagePath"))
            {
                return;
            }

            List<string[]> records = new List<string[]>();
            // All lines are checked before anything is written. Blank lines are skipped, and a
            // line whose field count differs from the header's rejects the file, so a bad line
            // never leaves a partial import.
            for (int i = 1; i < Input.Count; i++)
            {
                if (Input[i] == "")
                {
                    continue;
                }
                string[] values = Input[i].Split('\t');
                if (values.Length != header.Length)
                {
                    return;
                }
                records.Add(values);
            }

            myUI(true, PANEL_PROCESSING);
            List<int> conflicts = new List<int>();
            for (int r = 0; r < records.Count; r++)
            {
                ArrayList vals = new ArrayList();
                List<string> images = new List<string>();
                for (int j = 0; j < cols.Count; j++)
                {
                    string szValue = records[r][j];
                    if ((string)cols[j] == "ImagePath" || (string)cols[j] == "FaceImage")
                    {
                        // images keeps the bare file names for the conflict test and the copy. The
                        // stored value keeps its separators but points each name into
                        // m_szSavePath: a\x.jpg;b\y.jpg becomes SAVE\x.jpg;SAVE\y.jpg.
                        images.AddRange(szValue.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => Path.GetFileName(s)));
                        szValue = Regex.Replace(szValue, "[^;,]+", m => m_szSavePath + "\\" + Path.GetFileName(m.Value));
                    }
                    int nFieldType = (int)types[j];
                    // An empty value is stored as null, except for field types 0 and 3, which keep
                    // the empty string.
                    vals.Add(szValue == "" && nFieldType != 0 && nFieldType != 3 ? null : szValue);
                }

                // A row conflicts if any of its images is already in the save folder, and the
                // whole row is skipped. r indexes the non-blank data lines, so blank lines are not
                // counted in IndexConflict.
                if (images.Any(s => File.Exists(m_szSavePath + "\\" + s)))
                {
                    conflicts.Add(r);
                    continue;
                }
                foreach (string szImage in images)
                {
                    // An image missing from the import folder is passed over, and the row is still
                    // added with its path. Because copies land in the save folder, a later row
                    // naming the same file is counted as a conflict.
                    if (File.Exists(ImportSzFolderPath + "\\" + szImage))
                    {
                        File.Copy(ImportSzFolderPath + "\\" + szImage, m_szSavePath + "\\" + szImage);
                    }
                }
                m_DBConnecter.AddDBData(id.szType, cols, vals, types);
                nImportNum++;
            }
            IndexConflict = conflicts.ToArray();
            isDataConflict = conflicts.Count > 0;
            e.Result = true;
        }

        /// <summary>
        /// e.Result is read only when e.Error is null, because reading Result after a DoWork
        /// exception throws.
        /// </summary>
        private void ImportBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            isImport = false;
            myUI(false, PANEL_PROCESSING);
            if (e.Error != null)
            {
                WriteErrorLog(e.Error.ToString());
            }
            if (e.Error != null || !(bool)e.Result)
            {
                MessageBox.Show(m_ResLang.GetString("MSG_ER_FILE_FORMAT"), "iKnow");
                return;
            }
            // Runs only after a successful import, so the grid shows the added rows.
            Refresh_End_DGV();
        }

        /// <summary>
        /// Cheque collection list: the cheques of the grid (all, search or filter) into an XLSX
        /// file the user names.
        /// </summary>
        private void BTN_BANKLIST_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is exported for a type with no rows.
                if (m_DBConnecter.GetDataNum(m_ListID[m_nType].szType) < 1)
                {
                    MessageBox.Show(m_ResLang.GetString("MESSAGE_LB_NO_EMPTY_FILE"), "iKnow");
                    return;
                }
                using (SaveFileDialog dlg = new SaveFileDialog())
                {
                    dlg.Filter = "xlsx file|*.xlsx";
                    // The worker starts only when it is idle, so a click during a run does
                    // nothing.
                    if (dlg.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(dlg.FileName) && !ExportBankListBackgroundWorker.IsBusy)
                    {
                        myUI(true, PANEL_PROCESSING);
                        ExportBankListBackgroundWorker.RunWorkerAsync(dlg.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }

        /// <summary>
        /// Runs on the worker thread and reads the rows through CurrentRows when it starts.
        /// </summary>
        private void ExportBankListBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The title's year is the Minguo year, as the due dates of the rows are.
            ExportDataTableToBankList(CurrentRows(m_ListID[m_nType].szType), (string)e.Argument, DateTime.Now.Year - 1911);
        }

        /// <summary>
        /// Merged ID pictures: each record's front above its back, one JPEG per record, into a
        /// folder the user picks.
        /// </summary>
        private void BTN_TWNIDIMGEXPORT_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_DBConnecter.GetDataNum(m_ListID[m_nType].szType) < 1)
                {
                    MessageBox.Show(m_ResLang.GetString("MESSAGE_LB_NO_EMPTY_FILE"), "iKnow");
                    return;
                }
                using (FolderBrowserDialog dlg = new FolderBrowserDialog())
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(dlg.SelectedPath) && !ExportTWNIDPICBackgroundWorker.IsBusy)
                    {
                        myUI(true, PANEL_PROCESSING);
                        ExportTWNIDPICBackgroundWorker.RunWorkerAsync(dlg.SelectedPath);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }

        private void ExportTWNIDPICBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The chosen folder arrives as e.Argument; the rows are the grid's current set, as for
            // the collection list.
            ExportTWNIDPic(CurrentRows(m_ListID[m_nType].szType), (string)e.Argument);
        }

        /// <summary>
        /// Ends the collection list and the merged pictures.
        /// </summary>
        private void ExportFileWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Undoes the myUI(true, PANEL_PROCESSING) made when either worker was started, and
            // logs any exception its DoWork threw.
            myUI(false, PANEL_PROCESSING);
            if (e.Error != null)
            {
                WriteErrorLog(e.Error.ToString());
            }
        }
    }
}
