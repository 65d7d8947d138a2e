/*
 * The background worker deletes every record of the current type. It first deletes each record's
 * image files, then removes all rows with one DELETE under the lock on m_SqlConn. The completion
 * handler runs afterwards and shows the emptied table. myUI shows the processing panel when the
 * work starts, and the completion handler hides it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace iKnow
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Deletes every record of the current type with its image files, as DeleteFilesWorker
        /// does for the selected rows. Started after FormMsgBox2 was confirmed, or after an upload
        /// in Staples mode.
        /// </summary>
        private void DeleteAllFilesWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            myUI(true, this.PANEL_PROCESSING);
            try
            {
                // The type is the tab that is current when the worker starts.
                string szType = m_ListID[m_nType].szType;
                // Only types with a FaceImage field have a face photo to delete.
                bool bFaceImage = m_ListID[m_nType].arrOrder.Contains("FaceImage");
                DataTable dtAll = m_DBConnecter.DBDataAll(szType);
                foreach (DataRow row in dtAll.Rows)
                {
                    string szFiles = row["ImagePath"].ToString();
                    if (bFaceImage)
                    {
                        // ImagePath "a.jpg;b.jpg" with FaceImage "f.jpg" gives
                        // "a.jpg;b.jpg;f.jpg", which is three deletes.
                        szFiles += ";" + row["FaceImage"].ToString();
                    }
                    foreach (string szFile in szFiles.Split(new char[] { ';' }))
                    {
                        try
                        {
                            // A file that fails, such as an empty entry that File.Delete rejects,
                            // is logged, and the remaining files are still tried.
                            File.Delete(szFile);
                        }
                        catch (Exception Ep)
                        {
                            WriteErrorLog(Ep.ToString());
                        }
                    }
                }

                // m_SqlConn is shared with the UI thread, whose queries (Refresh_DGV) take the
                // same lock.
                lock (m_SqlConn)
                {
                    // Rows are removed only after the file loop. If this statement throws, the
                    // error is logged and the rows stay.
                    using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM [" + szType + "]", m_SqlConn))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception Ep)
            {
                WriteErrorLog(Ep.ToString());
            }
        }

        /// <summary>
        /// Shows the emptied table: no images, the default face photo, empty fields.
        /// </summary>
        private void DeleteAllFilesWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // This shows page 0 of the now empty table.
                Refresh_DGV(0);
                // With no rows, UpdatePictureBox and UpdateTextBox clear their controls;
                // UpdatePictureBox then returns before it sets the face photo.
                UpdatePictureBox(0);
                UpdateTextBox(0);
                if (m_ListID[m_nType].arrOrder.Contains("FaceImage"))
                {
                    // The default photo is put back here because UpdatePictureBox returned early.
                    m_ListID[m_nType].UIControl.panelRight.Picbox.Image = iKnow.Properties.Resources.ProfilePhoto_512x512;
                }
                // This replaces the "1" that Refresh_DGV(0) wrote, so the page box reads 0 for the
                // empty table.
                m_ListID[m_nType].UIControl.panelLeft.panelPage.TxtDataNow.Text = "0";
            }
            catch (Exception Ep)
            {
                WriteErrorLog(Ep.ToString());
            }
            // This runs outside the try, so the processing panel is hidden even after an error.
            myUI(false, this.PANEL_PROCESSING);
        }
    }
}
