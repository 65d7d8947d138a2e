/*
 * Simple message dialog: the caller sets the text with SetTXT, and the OK button or the title-bar
 * close button ends it as OK or Cancel. Both buttons hide the form instead of closing it, so one
 * instance can be reused.
 */
using System;
using System.Windows.Forms;

namespace iKnow
{
    public partial class FormMsgBox : Form
    {
        private FormMain form;

        public FormMsgBox(FormMain formmain)
        {
            InitializeComponent();
            form = formmain;
            // Takes the OK caption from FormMain's resource strings, using the same key the filter
            // dialog uses.
            BTN_OK.Text = FormMain.m_ResLang.GetString("FILTER_BTN_OK");
        }

        public void SetTXT(string szMsg)
        {
            // The label is AutoSize, so long text widens it rather than wrapping.
            label1.Text = szMsg;
        }

        private void BTN_OK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            this.Hide();
        }

        private void BTN_TITLEBAR_CLOSE_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Hide();
        }

        private void BTN_TITLEBAR_CLOSE_MouseLeave(object sender, EventArgs e)
        {
            BTN_TITLEBAR_CLOSE.BackgroundImage = global::iKnow.Properties.Resources.ic_close_48x48_normal;
        }

        private void BTN_TITLEBAR_CLOSE_MouseMove(object sender, MouseEventArgs e)
        {
            BTN_TITLEBAR_CLOSE.BackgroundImage = global::iKnow.Properties.Resources.ic_close_48x48_pressed;
        }
    }
}
