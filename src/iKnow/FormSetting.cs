using System;
using System.Windows.Forms;

namespace iKnow
{
    /// <summary>
    /// The options dialog: scan alerts and merging, export names, and the upload target.
    /// </summary>
    public class FormSetting : Form
    {
        public class FTP_INFO
        {
            public string szAddr;
            public string szPort;
            public string szUsername;
            public string szPassword;
            public string szFolder;
            public int nEncrypt;
        }

        private FormMain m_form;
        public FTP_INFO ftp_info = new FTP_INFO();
        public bool m_bSaveRecgFail;
        public int m_nYearUnderAlert;
        public bool m_bExpiredAlert;
        public bool m_bDoseAlert;
        public bool m_bDuplexMerge;
        public bool m_bNamingRule_1;
        public bool m_bLocalColumnName;

        public TabControl TAB_SETTING;
        public TabPage TABP_UPLOAD;

        public FormSetting(FormMain form)
        {
            m_form = form;
            TAB_SETTING = new TabControl();
            TABP_UPLOAD = new TabPage();
            TAB_SETTING.TabPages.Add(TABP_UPLOAD);
            TAB_SETTING.Dock = DockStyle.Fill;
            TAB_SETTING.SelectedIndexChanged += TAB_SETTING_SelectedIndexChanged;
            Controls.Add(TAB_SETTING);
        }

        public void TAB_SETTING_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
    }
}
