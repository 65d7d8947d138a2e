/*
 * Lets the user pick one filter for the main form's current list and stores it as text in
 * m_filterExpression: due today or later, due up to today, or a check-in date range. The three
 * check boxes are kept mutually exclusive by their CheckedChanged handlers, and the check-in box
 * also turns the two date pickers on or off. On OK, the column name is looked up by DBName among
 * formMain's right-panel item controls for the list at m_nType, and the expression is built from
 * it. The form then reports OK and hides itself, so the same instance can be shown again.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace iKnow
{
    public partial class FormFilterCheck : Form
    {
        /// <summary>
        /// 公用字串。
        /// </summary>
        public string m_filterExpression;

        /// <summary>
        /// formMain 宣告。
        /// </summary>
        FormMain formMain;

         //<summary>
         //建構子。
         //</summary>
        public FormFilterCheck(FormMain formmain)
        {
            // formMain must be set because BTN_OK_Click reads its list state; nothing here uses it
            // during construction.
            this.formMain = formmain;

            this.InitializeComponent();

            // Runs after InitializeComponent because it writes to controls that method creates.
            SetLanguage();
        }

        private void SetLanguage()
        {
            // A failed lookup is only logged: texts set before the failure stay, and the rest keep
            // what InitializeComponent gave them.
            try
            {
                this.Text = FormMain.m_ResLang.GetString("FILTER_TITLE");
                BTN_OK_CHECK.Text = FormMain.m_ResLang.GetString("FILTER_BTN_OK");
                CB_ExpiredCheck.Text = FormMain.m_ResLang.GetString("FILTER_RB_ExpiredCheck");
                CB_UnexpiredCheck.Text = FormMain.m_ResLang.GetString("FILTER_RB_UnexpiredCheck");
                CB_CHECKIN_DATE.Text = FormMain.m_ResLang.GetString("MAIN_LB_CHECK_CHECKIN_DATE");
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
            // Any other close than OK reports Cancel. Mono raises UserClosing also when OK sets
            // DialogResult, so an OK is kept.
            if (e.CloseReason == CloseReason.UserClosing && DialogResult != DialogResult.OK)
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
            // With nothing checked, the dialog ends as Cancel and m_filterExpression keeps
            // whatever it held before, possibly from an earlier OK.
            if (CB_ExpiredCheck.Checked == false && CB_UnexpiredCheck.Checked == false && CB_CHECKIN_DATE.Checked == false)
            {
                DialogResult = DialogResult.Cancel;
                this.Hide();
            }
            else
            {
                string Unexpired = null;
                if (CB_UnexpiredCheck.Checked == true)
                {
                    int index = 0;

                    // The last column whose DBName is "DueDate" wins. If there is none, index stays 0
                    // and the first column's name is used.
                    for (int i = 0; i < formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                    {
                        if (formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "DueDate")
                        {
                            index = i;
                        }
                    }
                    // Today and later, for example "DueDate=2020-01-10": a single value is a
                    // lower bound.
                    Unexpired = formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl[index].DBName + "=" +
                                string.Format("{0:yyyy-MM-dd}", DateTime.Now);
                }
                // Up to today: the part before the comma is left blank, for example "DueDate=
                // ,2020-01-10", and the same last-match column lookup is used.
                string Expired = null;
                if (CB_ExpiredCheck.Checked == true)
                {
                    int index = 0;

                    for (int i = 0; i < formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                    {
                        if (formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "DueDate")
                        {
                            index = i;
                        }
                    }
                    Expired = formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl[index].DBName + "= ," +
                                string.Format("{0:yyyy-MM-dd}", DateTime.Now);
                }
                string Checkin = null;
                if (CB_CHECKIN_DATE.Checked == true)
                {
                    // Same last-match rule with "ChkinDate"; if no column has that DBName, the
                    // first column's name is used.
                    int index = 0;
                    for (int i = 0; i < formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                    {
                        if (formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "ChkinDate")
                        {
                            index = i;
                        }
                    }
                    // A From of 2020-01-01 and a To of 2020-01-10 give "ChkinDate=2020-01-01
                    // 00:00:00,2020-01-10 24:00:00". The hour parts are written as 00 and 24
                    // whatever time the pickers hold, so the range covers the whole To day.
                    Checkin = formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl[index].DBName + "=" +
                           string.Format("{0:yyyy-MM-dd 00:00:00}", DTP_CHECKIN_DATE_F.Value) + "," +
                           string.Format("{0:yyyy-MM-dd 24:00:00}", DTP_CHECKIN_DATE_T.Value);
                }
                // The boxes are exclusive, so at most one string is non-null; if more were set,
                // this order decides: unexpired, then expired, then check-in.
                if (Unexpired != null)
                {
                    m_filterExpression = Unexpired;
                }
                else if(Expired != null)
                {
                    m_filterExpression = Expired;
                }
                else if (Checkin != null)
                {
                    m_filterExpression = Checkin;
                }

                // Hides instead of closing, so the instance and m_filterExpression stay available
                // for reuse.
                DialogResult = DialogResult.OK;
                this.Hide();
            }
        }

        private void CB_ExpiredCheck_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking the other boxes raises their CheckedChanged too, but those handlers act
            // only on a check, so nothing loops back. Unchecking this box leaves the others as
            // they are.
            if (CB_ExpiredCheck.Checked)
            {
                CB_UnexpiredCheck.CheckState = CheckState.Unchecked;
                CB_CHECKIN_DATE.CheckState = CheckState.Unchecked;
            }
        }

        private void CB_UnexpiredCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (CB_UnexpiredCheck.Checked)
            {
                CB_ExpiredCheck.CheckState = CheckState.Unchecked;
                CB_CHECKIN_DATE.CheckState = CheckState.Unchecked;
            }
        }

        private void CB_CHECKIN_DATE_CheckedChanged(object sender, EventArgs e)
        {
            // The pickers are usable only while this filter is selected; checking another filter
            // unchecks this box and so disables them through the else branch.
            if (CB_CHECKIN_DATE.Checked)
            {
                CB_ExpiredCheck.CheckState = CheckState.Unchecked;
                CB_UnexpiredCheck.CheckState = CheckState.Unchecked;
                DTP_CHECKIN_DATE_F.Enabled = true;
                DTP_CHECKIN_DATE_T.Enabled = true;
            }
            else
            {
                DTP_CHECKIN_DATE_F.Enabled = false;
                DTP_CHECKIN_DATE_T.Enabled = false;
            }
              
        }

        private void FormFilterCheck_Load(object sender, EventArgs e)
        {

        }

        private void BTN_TITLEBAR_CLOSE_Click(object sender, EventArgs e)
        {
            // The dialog is reused and keeps the DialogResult of its last OK, so closing reports
            // Cancel itself.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Restores the normal image once the pointer leaves; MouseMove below swaps in the pressed
        /// image on every move over the button.
        /// </summary>
        private void BTN_TITLEBAR_CLOSE_MouseLeave(object sender, EventArgs e)
        {
            BTN_TITLEBAR_CLOSE.BackgroundImage = Properties.Resources.ic_close_48x48_normal;
        }

        private void BTN_TITLEBAR_CLOSE_MouseMove(object sender, MouseEventArgs e)
        {
            BTN_TITLEBAR_CLOSE.BackgroundImage = Properties.Resources.ic_close_48x48_pressed;
        }

    }
}
