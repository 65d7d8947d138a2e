/*
 * Date-range filter dialog for the current list in FormMain. The user ticks the expire-date row,
 * the check-in-date row or both and picks From and To dates. BTN_OK_Click checks the ranges and
 * builds m_filterExpression from the matching column names and the dates. It then sets
 * DialogResult and hides the form, so the caller reads the result and the same instance can be
 * shown again. Each time the form becomes visible, FormFilter_Load re-checks which columns the
 * current list has and enables or disables the checkboxes to match.
 */
using System;
using System.Windows.Forms;

namespace iKnow
{
    public partial class FormFilter : Form
    {
        /// <summary>
        /// Output for the caller, valid after an OK result, in the form "Name=from,to" or
        /// "Name1,Name2=from1,to1,from2,to2". Cancel paths leave it unchanged, so it can still hold
        /// the text of an earlier OK.
        /// </summary>
        public string m_filterExpression;

        /// <summary>
        /// Gives access to the current tab's column list (m_ListID indexed by m_nType), which both
        /// FormFilter_Load and BTN_OK_Click scan.
        /// </summary>
        private FormMain formMain;

        public FormFilter(FormMain formmain)
        {
            formMain = formmain;
            // SetLanguage must run after InitializeComponent, because the controls it relabels do
            // not exist before then.
            InitializeComponent();
            SetLanguage();
        }

        private void SetLanguage()
        {
            try
            {
                this.Text = FormMain.m_ResLang.GetString("FILTER_TITLE");
                LB_Title.Text = FormMain.m_ResLang.GetString("FILTER_TITLE");
                BTN_OK.Text = FormMain.m_ResLang.GetString("FILTER_BTN_OK");
                LB_FROM_1.Text = FormMain.m_ResLang.GetString("FILTER_LB_FROM");
                LB_FROM_2.Text = FormMain.m_ResLang.GetString("FILTER_LB_FROM");
                LB_TO_1.Text = FormMain.m_ResLang.GetString("FILTER_LB_TO");
                LB_TO_2.Text = FormMain.m_ResLang.GetString("FILTER_LB_TO");
                CHECK_EXPIRE_DATE.Text = FormMain.m_ResLang.GetString("FILTER_CHECK_EXPIRE");
                CHECK_CHECKIN_DATE.Text = FormMain.m_ResLang.GetString("FILTER_CHECK_CHECKIN");
            }
            catch (Exception ex)
            {
                // An exception here skips the remaining labels, which keep their designer text.
                FormMain.WriteErrorLog(ex.ToString());
            }
        }

        /// <summary>
        /// Any other close than OK reports Cancel. Mono raises UserClosing also when OK sets
        /// DialogResult, so an OK is kept.
        /// </summary>
        private void FormFilter_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 按右上角的 x
            if (e.CloseReason == CloseReason.UserClosing && DialogResult != DialogResult.OK)
            {
                DialogResult = DialogResult.Cancel;
                this.Hide();
            }
        }

        private void BTN_OK_Click(object sender, EventArgs e)
        {
            // A row counts only when its box is checked. If a checked row has From later than To,
            // the message is shown and the method returns without setting DialogResult, so the
            // dialog stays open for correction.
            if ((CHECK_CHECKIN_DATE.Checked && (DTP_CHECKIN_DATE_F.Value > DTP_CHECKIN_DATE_T.Value)) || (CHECK_EXPIRE_DATE.Checked && (DTP_EXPIRE_DATE_F.Value > DTP_EXPIRE_DATE_T.Value)))
            {
                MessageBox.Show(FormMain.m_ResLang.GetString("MSG_ER_TIME"), "iKnow");
                return;
            }
            else if (!CHECK_CHECKIN_DATE.Checked && !CHECK_EXPIRE_DATE.Checked)
            {
                // With nothing ticked there is no filter to apply, so the dialog ends as Cancel
                // and m_filterExpression is not touched.
                DialogResult = DialogResult.Cancel;
                this.Hide();
                return;
            }

            string szExpire = null;
            if (CHECK_EXPIRE_DATE.Checked)
            {
                int index = 0;
                // Finds the position of the ExpireDate column; if several match, the last one
                // wins. FormFilter_Load disables this checkbox when no such column exists, so the
                // default index of 0 is not reached through the UI.
                for (int i = 0; i < formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    if (formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "ExpireDate")
                    {
                        index = i;
                    }
                }

                // Yields "ExpireDate=from,to" with both dates formatted yyyy-MM-dd.
                szExpire = formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl[index].DBName + "="
                        + string.Format("{0:yyyy-MM-dd}", DTP_EXPIRE_DATE_F.Value) + "," + string.Format("{0:yyyy-MM-dd}", DTP_EXPIRE_DATE_T.Value);
            }
            string szCheckIn = null;
            if (CHECK_CHECKIN_DATE.Checked)
            {
                int index = 0;

                for (int i = 0; i < formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    // Same lookup as the expire row, this time for the ChkinDate column.
                    if (formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "ChkinDate")
                    {
                        index = i;
                    }
                }

                szCheckIn = formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl[index].DBName + "="
                            + string.Format("{0:yyyy-MM-dd}", DTP_CHECKIN_DATE_F.Value) + "," + string.Format("{0:yyyy-MM-dd}", DTP_CHECKIN_DATE_T.Value);
            }

            if (szExpire != null)
            {
                m_filterExpression = szExpire;
                if (szCheckIn != null)
                {
                    // Splitting on '=' relies on column names and yyyy-MM-dd dates containing no
                    // '='. For example, "ExpireDate=a,b" and "ChkinDate=c,d" become
                    // "ExpireDate,ChkinDate=a,b,c,d": names first, then the date pairs in the same
                    // order.
                    string[] szExpireArray = m_filterExpression.Split(new char[] { '=' });
                    string[] szCheckInArray = szCheckIn.Split(new char[] { '=' });
                    m_filterExpression = szExpireArray[0] + "," + szCheckInArray[0] + "=" + szExpireArray[1] + "," + szCheckInArray[1];
                }
            }
            else if (szCheckIn != null)
            {
                m_filterExpression = szCheckIn;
            }

            // The caller tells OK from Cancel through DialogResult. Hiding instead of closing
            // keeps the instance and its picker values for the next showing.
            DialogResult = DialogResult.OK;
            this.Hide();
        }

        private void CHECK_EXPIRE_DATE_CheckedChanged(object sender, EventArgs e)
        {
            // A row's two pickers are editable only while its checkbox is ticked.
            if (CHECK_EXPIRE_DATE.Checked)
            {
                DTP_EXPIRE_DATE_F.Enabled = true;
                DTP_EXPIRE_DATE_T.Enabled = true;
            }
            else
            {
                DTP_EXPIRE_DATE_F.Enabled = false;
                DTP_EXPIRE_DATE_T.Enabled = false;
            }
        }

        private void CHECK_CHECKIN_DATE_CheckedChanged(object sender, EventArgs e)
        {
            if (CHECK_CHECKIN_DATE.Checked)
            {
                DTP_CHECKIN_DATE_F.Enabled = true;
                DTP_CHECKIN_DATE_T.Enabled = true;
            }
            else
            {
                DTP_CHECKIN_DATE_F.Enabled = false;
                DTP_CHECKIN_DATE_T.Enabled = false;
            }
        }

        /// <summary>
        /// Each checkbox is enabled only if the current list has a column with that DBName.
        /// Unchecking fires CheckedChanged, which also disables that row's pickers. The one dialog
        /// serves every tab, so this runs each time it is shown (VisibleChanged), not only on Load.
        /// </summary>
        private void FormFilter_Load(object sender, EventArgs e)
        {
            bool bExpire = false;
            for (int i = 0; i < formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
            {
                if (formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "ExpireDate")
                {
                    bExpire = true;
                }
            }

            bool bCheck = false;
            for (int i = 0; i < formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
            {
                if (formMain.m_ListID[formMain.m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "ChkinDate")
                {
                    bCheck = true;
                }
            }

            // Unchecking a missing column's box also disables its pickers, through
            // CHECK_EXPIRE_DATE_CheckedChanged.
            if (bExpire == false)
            {
                CHECK_EXPIRE_DATE.Enabled = false;
                CHECK_EXPIRE_DATE.Checked = false;
            }
            else
            {
                // Re-enabling leaves the Checked state from the previous showing as it was.
                CHECK_EXPIRE_DATE.Enabled = true;
            }

            if (bCheck == false)
            {
                CHECK_CHECKIN_DATE.Enabled = false;
                CHECK_CHECKIN_DATE.Checked = false;
            }
            else
            {
                CHECK_CHECKIN_DATE.Enabled = true;
            }
        }

        private void BTN_TITLEBAR_CLOSE_Click(object sender, EventArgs e)
        {
            // The dialog is reused and keeps the DialogResult of its last OK, so closing reports
            // Cancel itself.
            DialogResult = DialogResult.Cancel;
            // Close raises FormClosing with UserClosing. Because DialogResult is already Cancel,
            // that handler adds nothing.
            Close();
        }

        private void BTN_TITLEBAR_CLOSE_MouseLeave(object sender, EventArgs e)
        {
            BTN_TITLEBAR_CLOSE.BackgroundImage = global::iKnow.Properties.Resources.ic_close_48x48_normal;
        }

        private void BTN_TITLEBAR_CLOSE_MouseMove(object sender, MouseEventArgs e)
        {
            // MouseMove fires repeatedly while the pointer is over the button, so the pressed
            // image stays until MouseLeave restores the normal one.
            BTN_TITLEBAR_CLOSE.BackgroundImage = global::iKnow.Properties.Resources.ic_close_48x48_pressed;
        }
    }
}
