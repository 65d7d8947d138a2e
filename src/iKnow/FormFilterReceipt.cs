/*
 * Asks for an invoice issue date range and stores it in m_filterExpression as "Name=from,to" text
 * for the main form's current list. OK checks the range order and looks up the column by DBName
 * among formMain's right-panel item controls. It then reports OK and hides the form; the title-bar
 * button and user closes report Cancel.
 */
using System;
using System.Windows.Forms;

namespace iKnow
{
    /// <summary>
    /// 發票日期過濾視窗。
    /// </summary>
    public partial class FormFilterReceipt : Form
    {
        /// <summary>
        /// 公用字串。
        /// </summary>
        public string m_filterExpression;

        /// <summary>
        /// formMain 宣告。
        /// </summary>
        FormMain formMain;

        ///<summary>
        ///建構子。
        ///</summary>
        public FormFilterReceipt(FormMain formmain)
        {
            this.formMain = formmain;

            this.InitializeComponent();

            SetLanguage();
        }

        private void SetLanguage()
        {
            // Lookup failures are only logged; texts not yet set keep their InitializeComponent
            // values, which are empty for the from and to labels.
            try
            {
                this.Text = FormMain.m_ResLang.GetString("FILTER_TITLE");
                BTN_OK.Text = FormMain.m_ResLang.GetString("FILTER_BTN_OK");
                LB_RECEIPT.Text = FormMain.m_ResLang.GetString("FILTER_LB_ISSUEDATE");
                LB_FROM_1_RECEIPT.Text = FormMain.m_ResLang.GetString("FILTER_LB_FROM");
                LB_TO_1_RECEIPT.Text = FormMain.m_ResLang.GetString("FILTER_LB_TO");
            }
            catch (Exception ex)
            {
                FormMain.WriteErrorLog(ex.ToString());
            }
        }

        /// <summary>
        /// From Closing 事件。
        /// 判斷使用者是用 Cancel 離開表單則隱藏表單。
        /// </summary>
        private void FormFilter_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close reported as UserClosing leaves DialogResult as Cancel and hides the form.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                DialogResult = DialogResult.Cancel;
                this.Hide();
            }
        }

        /// <summary>
        /// OK 鈕事件。
        /// 將使用者在表單設定的條件轉存成 SQL 語法並儲存到 m_filterExpression，關閉表單，。
        /// </summary>
        private void BTN_OK_Click(object sender, EventArgs e)
        {
            // Value includes the time of day, so on the same date a later time in From is also
            // refused. On refusal the message is shown, and the dialog stays open with no result
            // set.
            if (DTP_ISSUE_DATE_F.Value > DTP_ISSUE_DATE_T.Value)
            {
                MessageBox.Show(FormMain.m_ResLang.GetString("MSG_ER_TIME"), "iKnow");
            }
            else
            {
                // The last column whose DBName is "IssueDate" wins; with none, index 0 makes the
                // first column's name be used.
                int issueDateIndex = 0;

                for (int i = 0; i < formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    if (formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "IssueDate")
                    {
                        issueDateIndex = i;
                    }
                }

                // For 2020-01-01 to 2020-01-31 this gives "IssueDate=2020-01-01,2020-01-31", dates
                // only with no time part.
                m_filterExpression = formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl[issueDateIndex].DBName + "=" +
                        string.Format("{0:yyyy-MM-dd}", DTP_ISSUE_DATE_F.Value) + "," +
                        string.Format("{0:yyyy-MM-dd}", DTP_ISSUE_DATE_T.Value);

                DialogResult = DialogResult.OK;
                this.Hide();
            }
        }

        private void BTN_TITLEBAR_CLOSE_Click(object sender, EventArgs e)
        {
            // The dialog is reused and keeps the DialogResult of its last OK, so closing reports
            // Cancel itself.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void BTN_TITLEBAR_CLOSE_MouseLeave(object sender, EventArgs e)
        {
            BTN_TITLEBAR_CLOSE.BackgroundImage = Properties.Resources.ic_close_48x48_normal;
        }

        /// <summary>
        /// The pressed image shows while the pointer moves over the close button, and MouseLeave
        /// puts the normal one back.
        /// </summary>
        private void BTN_TITLEBAR_CLOSE_MouseMove(object sender, MouseEventArgs e)
        {
            BTN_TITLEBAR_CLOSE.BackgroundImage = Properties.Resources.ic_close_48x48_pressed;
        }
    }
}
