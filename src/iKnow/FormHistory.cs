/*
 * A dialog lists the stored records of one ID. It reads the name, the ID and the table from three
 * main-form fields each time it becomes visible, so the main form must set them before it shows
 * the dialog. A label is docked at the top, the grid fills the middle and an OK button is at the
 * bottom. The grid is read-only, and OK or Enter closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace iKnow
{
    /// <summary>
    /// The earlier records of a scanned ID (m_szFormHistoryName, m_szFormHistoryID, m_DataTableHistory),
    /// shown when a card whose ID is already stored is scanned again.
    /// </summary>
    public class FormHistory : Form
    {
        private FormMain m_form;
        private Label LB_HISTORY;
        private DataGridView DATA_G_HISTORY;
        private Button BTN_OK;

        public FormHistory(FormMain form)
        {
            m_form = form;
            LB_HISTORY = new Label();
            DATA_G_HISTORY = new DataGridView();
            BTN_OK = new Button();

            LB_HISTORY.Dock = DockStyle.Top;
            LB_HISTORY.Height = 40;
            LB_HISTORY.TextAlign = ContentAlignment.MiddleLeft;
            LB_HISTORY.Padding = new Padding(8, 0, 0, 0);

            DATA_G_HISTORY.Dock = DockStyle.Fill;
            DATA_G_HISTORY.ReadOnly = true;
            DATA_G_HISTORY.AllowUserToAddRows = false;
            DATA_G_HISTORY.AllowUserToDeleteRows = false;
            DATA_G_HISTORY.RowHeadersVisible = false;
            DATA_G_HISTORY.BackgroundColor = Color.White;

            BTN_OK.Text = "OK";
            BTN_OK.Dock = DockStyle.Bottom;
            BTN_OK.Height = 32;
            BTN_OK.DialogResult = DialogResult.OK;

            // Docking is laid out in reverse order of adding. The Fill grid is added first, so it
            // takes only the space left by the top label and the bottom button.
            Controls.Add(DATA_G_HISTORY);
            Controls.Add(LB_HISTORY);
            Controls.Add(BTN_OK);
            // AcceptButton lets Enter close the dialog with OK.
            AcceptButton = BTN_OK;
            ClientSize = new Size(720, 300);
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            // TopMost keeps the dialog above the main window while it is open.
            TopMost = true;
        }

        /// <summary>
        /// Each time the dialog opens it shows the records that AddMethods.bIsDataExist found last.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // Work is done only on becoming visible; hiding leaves the last table bound.
            if (Visible)
            {
                Text = FormMain.m_ResLang.GetString("HISTORY_TITLE");
                LB_HISTORY.Text = m_form.m_szFormHistoryName + "  " + m_form.m_szFormHistoryID;
                DATA_G_HISTORY.DataSource = m_form.m_DataTableHistory;
            }
            base.OnVisibleChanged(e);
        }
    }
}
