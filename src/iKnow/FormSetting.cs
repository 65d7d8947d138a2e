/*
 * Options dialog that loads its kept values from the first type's FtpInfo and Advance arrays at
 * construction and copies them into the controls each time it becomes visible. On OK it writes
 * them back into every type's IDControl and into the Settings blocks of the user's JSON file. The
 * Fields tab edits m_arrPosition, a working copy of the current type's field order, which
 * MoveField swaps in step with the list. OK turns that copy into the type's reordered name and DB
 * lists. The kept fields are overwritten only in BTN_OK_Click, so Cancel leaves them as they were.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace iKnow
{
    /// <summary>
    /// The options dialog: scan alerts and merging, export names, the current type's field order,
    /// export checks and export folder, and the upload target. The values live in the Settings
    /// block of each type in the user's copy of UIandDevice_N.json: Order, CheckStatus and
    /// LocalPath belong to the current type; FtpInfo and Advance hold the same values in every
    /// type, and are read back from the first type at start.
    /// </summary>
    public class FormSetting : Form
    {
        /// <summary>
        /// Connection entries, in the order of the FtpInfo array: address, port, user, password,
        /// folder and encryption index.
        /// </summary>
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
        /// <summary>
        /// Kept values: filled from the first type at construction, shown on each opening, and
        /// replaced only by OK.
        /// </summary>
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
        private TabPage TABP_GENERAL;
        private TabPage TABP_FIELDS;

        private CheckBox CB_SAVE_RECG_FAIL;
        private NumericUpDown NUD_YEAR_UNDER;
        private CheckBox CB_EXPIRED_ALERT;
        private CheckBox CB_DOSE_ALERT;
        private CheckBox CB_DUPLEX_MERGE;
        private CheckBox CB_NAMING_RULE;
        private CheckBox CB_LOCAL_COLUMN;

        private Label LB_TYPE;
        private CheckedListBox LIST_FIELDS;
        private Button BTN_UP;
        private Button BTN_DOWN;
        private TextBox TXT_LOCAL_PATH;
        private Button BTN_BROWSE;

        private TextBox TXT_FTP_ADDR;
        private TextBox TXT_FTP_PORT;
        private TextBox TXT_FTP_USER;
        private TextBox TXT_FTP_PASSWORD;
        private TextBox TXT_FTP_FOLDER;
        private ComboBox COMBO_ENCRYPT;

        private Button BTN_OK;
        private Button BTN_CANCEL;

        // The fields of the current type as LIST_FIELDS shows them: each entry is the field's
        // index in the type's RCNames/DBNames, so the list's order is the new Order.
        private int[] m_arrPosition;

        // Advance holds, as strings: keep failed recognitions, under-age years, expiry alert,
        // dose alert, duplex merge, naming rule, local column names.
        private const int ADVANCE_COUNT = 7;

        public FormSetting(FormMain form)
        {
            m_form = form;
            InitializeComponent();
            // With no types loaded, the kept values stay at their C# defaults.
            if (m_form.m_ListID.Count > 0)
            {
                string[] ftp = m_form.m_ListID[0].arrFtpInfo;
                ftp_info.szAddr = Item(ftp, 0);
                ftp_info.szPort = Item(ftp, 1);
                ftp_info.szUsername = Item(ftp, 2);
                ftp_info.szPassword = Item(ftp, 3);
                ftp_info.szFolder = Item(ftp, 4);
                // TryParse sets the value to 0 on missing or non-numeric text, and 0 selects the
                // first COMBO_ENCRYPT entry.
                int.TryParse(Item(ftp, 5), out ftp_info.nEncrypt);

                object[] adv = m_form.m_ListID[0].arrAdvance;
                // Flags are stored as bool.ToString() text, so only the exact string "True" turns
                // one on. Anything else, a missing entry included, reads as false.
                m_bSaveRecgFail = Item(adv, 0) == bool.TrueString;
                int.TryParse(Item(adv, 1), out m_nYearUnderAlert);
                m_bExpiredAlert = Item(adv, 2) == bool.TrueString;
                m_bDoseAlert = Item(adv, 3) == bool.TrueString;
                m_bDuplexMerge = Item(adv, 4) == bool.TrueString;
                m_bNamingRule_1 = Item(adv, 5) == bool.TrueString;
                m_bLocalColumnName = Item(adv, 6) == bool.TrueString;
            }
        }

        /// <summary>
        /// Reads entry i as text. Past the array's end, or for a null entry, it gives an empty
        /// string, so a short array reads as empty entries instead of throwing.
        /// </summary>
        private static string Item(object[] arr, int i)
        {
            return i < arr.Length && arr[i] != null ? arr[i].ToString() : "";
        }

        /// <summary>
        /// Builds the three tabs and the bottom button row in code, with every caption taken from
        /// the resource language. Rows stack at y steps of 35 pixels. COMBO_ENCRYPT's item order
        /// fixes which index means which encryption. Enter clicks OK, and Esc or Cancel closes with
        /// DialogResult.Cancel and no save.
        /// </summary>
        private void InitializeComponent()
        {
            TAB_SETTING = new TabControl();
            TABP_GENERAL = new TabPage(FormMain.m_ResLang.GetString("SETTING_TAB_GENERAL"));
            TABP_FIELDS = new TabPage(FormMain.m_ResLang.GetString("SETTING_TAB_FIELDS"));
            TABP_UPLOAD = new TabPage(FormMain.m_ResLang.GetString("SETTING_TAB_UPLOAD"));
            TAB_SETTING.TabPages.AddRange(new TabPage[] { TABP_GENERAL, TABP_FIELDS, TABP_UPLOAD });
            TAB_SETTING.Dock = DockStyle.Fill;
            TAB_SETTING.SelectedIndexChanged += TAB_SETTING_SelectedIndexChanged;

            CB_SAVE_RECG_FAIL = AddCheckBox(TABP_GENERAL, "SETTING_CB_SAVE_RECG_FAIL", 15);
            AddLabel(TABP_GENERAL, "SETTING_LB_YEAR_UNDER", 50);
            NUD_YEAR_UNDER = new NumericUpDown();
            NUD_YEAR_UNDER.Maximum = 150;
            NUD_YEAR_UNDER.SetBounds(300, 47, 70, 24);
            TABP_GENERAL.Controls.Add(NUD_YEAR_UNDER);
            CB_EXPIRED_ALERT = AddCheckBox(TABP_GENERAL, "SETTING_CB_EXPIRED_ALERT", 85);
            CB_DOSE_ALERT = AddCheckBox(TABP_GENERAL, "SETTING_CB_DOSE_ALERT", 120);
            CB_DUPLEX_MERGE = AddCheckBox(TABP_GENERAL, "SETTING_CB_DUPLEX_MERGE", 155);
            CB_NAMING_RULE = AddCheckBox(TABP_GENERAL, "SETTING_CB_NAMING_RULE", 190);
            CB_LOCAL_COLUMN = AddCheckBox(TABP_GENERAL, "SETTING_CB_LOCAL_COLUMN", 225);

            LB_TYPE = AddLabel(TABP_FIELDS, "SETTING_LB_FIELDS", 10);
            LB_TYPE.Width = 460;
            LIST_FIELDS = new CheckedListBox();
            LIST_FIELDS.CheckOnClick = true;
            LIST_FIELDS.SetBounds(15, 35, 330, 200);
            TABP_FIELDS.Controls.Add(LIST_FIELDS);
            BTN_UP = AddButton(TABP_FIELDS, "SETTING_BTN_UP", 360, 35);
            BTN_UP.Click += BTN_UP_Click;
            BTN_DOWN = AddButton(TABP_FIELDS, "SETTING_BTN_DOWN", 360, 75);
            BTN_DOWN.Click += BTN_DOWN_Click;
            AddLabel(TABP_FIELDS, "SETTING_LB_LOCAL_PATH", 250);
            TXT_LOCAL_PATH = new TextBox();
            TXT_LOCAL_PATH.SetBounds(15, 275, 330, 24);
            TABP_FIELDS.Controls.Add(TXT_LOCAL_PATH);
            BTN_BROWSE = AddButton(TABP_FIELDS, "SETTING_BTN_BROWSE", 360, 273);
            BTN_BROWSE.Click += BTN_BROWSE_Click;

            TXT_FTP_ADDR = AddTextBox(TABP_UPLOAD, "SETTING_LB_FTP_ADDR", 15);
            TXT_FTP_PORT = AddTextBox(TABP_UPLOAD, "SETTING_LB_FTP_PORT", 50);
            TXT_FTP_USER = AddTextBox(TABP_UPLOAD, "SETTING_LB_FTP_USER", 85);
            TXT_FTP_PASSWORD = AddTextBox(TABP_UPLOAD, "SETTING_LB_FTP_PASSWORD", 120);
            TXT_FTP_PASSWORD.UseSystemPasswordChar = true;
            TXT_FTP_FOLDER = AddTextBox(TABP_UPLOAD, "SETTING_LB_FTP_FOLDER", 155);
            AddLabel(TABP_UPLOAD, "SETTING_LB_FTP_ENCRYPT", 190);
            COMBO_ENCRYPT = new ComboBox();
            COMBO_ENCRYPT.DropDownStyle = ComboBoxStyle.DropDownList;
            // The index is ftp_info.nEncrypt, the order BTN_UPLOAD_Click names them in.
            COMBO_ENCRYPT.Items.AddRange(new object[] { "none", "explicit", "implicit" });
            COMBO_ENCRYPT.SetBounds(170, 187, 200, 24);
            TABP_UPLOAD.Controls.Add(COMBO_ENCRYPT);

            Panel panelButtons = new Panel();
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Height = 45;
            BTN_OK = AddButton(panelButtons, "SETTING_BTN_OK", 290, 10);
            BTN_OK.Click += BTN_OK_Click;
            BTN_CANCEL = AddButton(panelButtons, "SETTING_BTN_CANCEL", 385, 10);
            BTN_CANCEL.DialogResult = DialogResult.Cancel;

            Controls.Add(TAB_SETTING);
            Controls.Add(panelButtons);
            AcceptButton = BTN_OK;
            CancelButton = BTN_CANCEL;
            Text = FormMain.m_ResLang.GetString("SETTING_TITLE");
            ClientSize = new Size(490, 390);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            VisibleChanged += FormSetting_VisibleChanged;
        }

        /// <summary>
        /// Labels sit 3 pixels below y so their text lines up with a 24-pixel control placed at the
        /// same y.
        /// </summary>
        private static Label AddLabel(Control parent, string szKey, int y)
        {
            Label label = new Label();
            label.Text = FormMain.m_ResLang.GetString(szKey);
            label.SetBounds(15, y + 3, 280, 20);
            parent.Controls.Add(label);
            return label;
        }

        private static CheckBox AddCheckBox(Control parent, string szKey, int y)
        {
            CheckBox box = new CheckBox();
            box.Text = FormMain.m_ResLang.GetString(szKey);
            box.SetBounds(15, y, 450, 24);
            parent.Controls.Add(box);
            return box;
        }

        /// <summary>
        /// The label is narrowed to 150 pixels so it ends before the box, which starts at x=170.
        /// </summary>
        private static TextBox AddTextBox(Control parent, string szKey, int y)
        {
            AddLabel(parent, szKey, y).Width = 150;
            TextBox box = new TextBox();
            box.SetBounds(170, y, 290, 24);
            parent.Controls.Add(box);
            return box;
        }

        private static Button AddButton(Control parent, string szKey, int x, int y)
        {
            Button button = new Button();
            button.Text = FormMain.m_ResLang.GetString(szKey);
            button.SetBounds(x, y, 90, 28);
            parent.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Each time the dialog opens, its controls show the kept values and the current type.
        /// </summary>
        private void FormSetting_VisibleChanged(object sender, EventArgs e)
        {
            // The handler also fires on hide, but only a show refreshes the controls. Values typed
            // and then cancelled are therefore replaced by the kept ones at the next opening.
            if (!Visible)
                return;

            // Mono keeps the page shown last visible when the tab was changed while the dialog was
            // hidden (the upload button does so); selecting the tab again shows only its page.
            int nTab = TAB_SETTING.SelectedIndex;
            // With 3 tabs and tab 2 selected, this selects 0 and then 2. Both changes also fire
            // TAB_SETTING_SelectedIndexChanged, which sets the focus.
            TAB_SETTING.SelectedIndex = (nTab + 1) % TAB_SETTING.TabCount;
            TAB_SETTING.SelectedIndex = nTab;

            CB_SAVE_RECG_FAIL.Checked = m_bSaveRecgFail;
            NUD_YEAR_UNDER.Value = m_nYearUnderAlert;
            CB_EXPIRED_ALERT.Checked = m_bExpiredAlert;
            CB_DOSE_ALERT.Checked = m_bDoseAlert;
            CB_DUPLEX_MERGE.Checked = m_bDuplexMerge;
            CB_NAMING_RULE.Checked = m_bNamingRule_1;
            CB_LOCAL_COLUMN.Checked = m_bLocalColumnName;

            Setting.IDControl id = m_form.m_ListID[m_form.m_nType];
            LB_TYPE.Text = FormMain.m_ResLang.GetString("SETTING_LB_FIELDS") + " " + id.UIControl.tabPage.Text;
            // A copy, so reordering in the list changes the type only when OK assigns it back.
            m_arrPosition = (int[])id.arrOrderPosition.Clone();
            LIST_FIELDS.Items.Clear();
            // arrOrderShow and arrCheck are parallel and in display order, so list entry i gets
            // the check of entry i.
            for (int i = 0; i < id.arrOrderShow.Length; i++)
            {
                LIST_FIELDS.Items.Add(id.arrOrderShow[i], id.arrCheck[i]);
            }
            TXT_LOCAL_PATH.Text = id.arrLocalPath;

            TXT_FTP_ADDR.Text = ftp_info.szAddr;
            TXT_FTP_PORT.Text = ftp_info.szPort;
            TXT_FTP_USER.Text = ftp_info.szUsername;
            TXT_FTP_PASSWORD.Text = ftp_info.szPassword;
            TXT_FTP_FOLDER.Text = ftp_info.szFolder;
            COMBO_ENCRYPT.SelectedIndex = ftp_info.nEncrypt;
        }

        /// <summary>
        /// Puts the cursor on the first entry of the tab shown, e.g. the server address when the
        /// upload button opens the dialog on the upload tab.
        /// </summary>
        public void TAB_SETTING_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabPage page = TAB_SETTING.SelectedTab;
            // Any page other than upload or fields falls back to the general tab's first checkbox.
            ActiveControl = page == TABP_UPLOAD ? TXT_FTP_ADDR : page == TABP_FIELDS ? (Control)LIST_FIELDS : CB_SAVE_RECG_FAIL;
        }

        private void BTN_UP_Click(object sender, EventArgs e)
        {
            MoveField(-1);
        }

        private void BTN_DOWN_Click(object sender, EventArgs e)
        {
            MoveField(1);
        }

        /// <summary>
        /// Swaps the selected field with its neighbour, keeping its check.
        /// </summary>
        private void MoveField(int nStep)
        {
            // List A,B,C with B selected and nStep -1 becomes B,A,C, and m_arrPosition swaps its
            // entries 0 and 1 the same way so it keeps matching the list. With no selection (-1),
            // or a move past either end, nothing happens.
            int i = LIST_FIELDS.SelectedIndex;
            int j = i + nStep;
            if (i < 0 || j < 0 || j >= LIST_FIELDS.Items.Count)
                return;

            object item = LIST_FIELDS.Items[i];
            bool bChecked = LIST_FIELDS.GetItemChecked(i);
            // Removing and inserting the item loses its check, so the check is saved first and set
            // again afterwards.
            LIST_FIELDS.Items.RemoveAt(i);
            LIST_FIELDS.Items.Insert(j, item);
            LIST_FIELDS.SetItemChecked(j, bChecked);
            LIST_FIELDS.SelectedIndex = j;

            int nPos = m_arrPosition[i];
            m_arrPosition[i] = m_arrPosition[j];
            m_arrPosition[j] = nPos;
        }

        private void BTN_BROWSE_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                // The browser opens at the current text; cancelling leaves the text unchanged.
                dlg.SelectedPath = TXT_LOCAL_PATH.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    TXT_LOCAL_PATH.Text = dlg.SelectedPath;
            }
        }

        /// <summary>
        /// Keeps the entries, gives the current type its new field order, checks and folder, and
        /// writes them all to the user's UIandDevice file.
        /// </summary>
        private void BTN_OK_Click(object sender, EventArgs e)
        {
            try
            {
                m_bSaveRecgFail = CB_SAVE_RECG_FAIL.Checked;
                m_nYearUnderAlert = (int)NUD_YEAR_UNDER.Value;
                m_bExpiredAlert = CB_EXPIRED_ALERT.Checked;
                m_bDoseAlert = CB_DOSE_ALERT.Checked;
                m_bDuplexMerge = CB_DUPLEX_MERGE.Checked;
                m_bNamingRule_1 = CB_NAMING_RULE.Checked;
                m_bLocalColumnName = CB_LOCAL_COLUMN.Checked;

                // Address, port and folder are trimmed; the user name and password are kept
                // exactly as typed.
                ftp_info.szAddr = TXT_FTP_ADDR.Text.Trim();
                ftp_info.szPort = TXT_FTP_PORT.Text.Trim();
                ftp_info.szUsername = TXT_FTP_USER.Text;
                ftp_info.szPassword = TXT_FTP_PASSWORD.Text;
                ftp_info.szFolder = TXT_FTP_FOLDER.Text.Trim();
                ftp_info.nEncrypt = COMBO_ENCRYPT.SelectedIndex;

                Setting.IDControl id = m_form.m_ListID[m_form.m_nType];
                // The name and DB lists are rebuilt from the unreordered nameArrOrder and
                // dbArrOrder with m_arrPosition. The position array therefore always applies to
                // the base order, not to the previous reorder.
                id.arrOrderPosition = m_arrPosition;
                id.reNameArrOrder = id.ReOrderList(id.nameArrOrder, m_arrPosition);
                id.arrOrderShow = (string[])id.reNameArrOrder.Clone();
                id.reArrOrder = id.ReOrderList(id.dbArrOrder, m_arrPosition);
                id.arrOrder = (string[])id.reArrOrder.Clone();
                // Checks are read in list order, so they match the reordered arrOrder by index.
                id.arrCheck = Enumerable.Range(0, LIST_FIELDS.Items.Count).Select(i => LIST_FIELDS.GetItemChecked(i)).ToArray();
                id.arrLocalPath = TXT_LOCAL_PATH.Text.Trim();

                string[] arrFtpInfo = { ftp_info.szAddr, ftp_info.szPort, ftp_info.szUsername, ftp_info.szPassword,
                                        ftp_info.szFolder, ftp_info.nEncrypt.ToString() };
                object[] arrAdvance = { m_bSaveRecgFail.ToString(), m_nYearUnderAlert.ToString(), m_bExpiredAlert.ToString(),
                                        m_bDoseAlert.ToString(), m_bDuplexMerge.ToString(), m_bNamingRule_1.ToString(),
                                        m_bLocalColumnName.ToString() };
                // Every type gets the same two arrays, so FtpInfo and Advance stay equal across
                // types. That is what lets the constructor read them from the first type.
                foreach (Setting.IDControl type in m_form.m_ListID)
                {
                    type.arrFtpInfo = arrFtpInfo;
                    type.arrAdvance = arrAdvance;
                }

                // The file is the copy in m_tmpPath that has NewJsonFileName's name. Each
                // top-level property is a type whose Settings block is updated.
                string szJsonPath = m_form.m_tmpPath + "\\" + Path.GetFileName(m_form.NewJsonFileName);
                JObject json = JObject.Parse(File.ReadAllText(szJsonPath));
                foreach (JProperty type in json.Properties())
                {
                    JObject settings = (JObject)type.Value["Settings"];
                    settings["FtpInfo"] = new JArray(arrFtpInfo);
                    settings["Advance"] = new JArray(arrAdvance);
                    if (type.Name == id.szType)
                    {
                        // Order is written as position indices, e.g. [2,0,1], not as field names.
                        settings["Order"] = new JArray(id.arrOrderPosition);
                        settings["CheckStatus"] = new JArray(id.arrCheck);
                        settings["LocalPath"] = id.arrLocalPath;
                    }
                }
                File.WriteAllText(szJsonPath, json.ToString());
            }
            catch (Exception ex)
            {
                // A failure is logged and the dialog still closes with OK, and the in-memory
                // values assigned above stay changed.
                FormMain.WriteErrorLog(ex.ToString());
            }
            DialogResult = DialogResult.OK;
        }
    }
}
