namespace iKnow
{
    partial class FormMain
    {
        /// <summary>
        /// Windows Form 設計工具產生的程式碼
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (FormMain));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.BTN_IMPORT = new System.Windows.Forms.ToolStripButton();
            this.BTN_EXPORT = new System.Windows.Forms.ToolStripButton();
            this.BTN_SAVE = new System.Windows.Forms.ToolStripButton();
            this.BTN_DELETE = new System.Windows.Forms.ToolStripButton();
            this.BTN_SETTING = new System.Windows.Forms.ToolStripButton();
            this.BTN_FIRST_DATA = new System.Windows.Forms.ToolStripButton();
            this.BTN_PREV_DATA = new System.Windows.Forms.ToolStripButton();
            this.BTN_NEXT_DATA = new System.Windows.Forms.ToolStripButton();
            this.BTN_LAST_DATA = new System.Windows.Forms.ToolStripButton();
            this.BTN_UPLOAD = new System.Windows.Forms.ToolStripButton();
            this.BTN_COPY = new System.Windows.Forms.ToolStripButton();
            this.BTN_FILTER = new System.Windows.Forms.ToolStripButton();
            this.TXT_SEARCH = new System.Windows.Forms.ToolStripTextBox();
            this.BTN_SEARCH = new System.Windows.Forms.ToolStripButton();
            this.TXT_SPACE = new System.Windows.Forms.ToolStripTextBox();
            this.BTN_INSERTPICTURE = new System.Windows.Forms.ToolStripButton();
            this.BTN_CUSTOM = new System.Windows.Forms.ToolStripButton();
            this.BTN_BANKLIST = new System.Windows.Forms.ToolStripButton();
            this.BTN_STAFF = new System.Windows.Forms.ToolStripButton();
            this.BTN_TWNIDIMGEXPORT = new System.Windows.Forms.ToolStripButton();
            this.BTN_CALIBRATION = new System.Windows.Forms.ToolStripButton();
            this.BTN_LICENSETOOL = new System.Windows.Forms.ToolStripButton();
            this.BTN_DELETEALL = new System.Windows.Forms.ToolStripButton();
            this.BTN_ABOUT = new System.Windows.Forms.ToolStripButton();
            this.PANEL_UP = new System.Windows.Forms.Panel();
            this.LsB_Notification = new System.Windows.Forms.ListBox();
            this.COMBO_DEVICE_LIST = new System.Windows.Forms.ComboBox();
            this.BTN_DEVICE_REFRESH = new System.Windows.Forms.Button();
            this.CB_ABBYY = new System.Windows.Forms.CheckBox();
            this.PANEL_PROCESSING = new System.Windows.Forms.Panel();
            this.PROC_INDIC = new ProgressControls.ProgressIndicator();
            this.TAB_CTRL = new System.Windows.Forms.TabControl();
            this.sample_TAB = new System.Windows.Forms.TabPage();
            this.sample_CRIGHT = new System.Windows.Forms.Panel();
            this.sample_DTPT = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.CB_STAPLES = new System.Windows.Forms.CheckBox();
            this.sample_ComboBox1_BTN = new System.Windows.Forms.Button();
            this.sample_ComboBox1 = new System.Windows.Forms.ComboBox();
            this.sample_LB4 = new System.Windows.Forms.Label();
            this.sample_PB1 = new System.Windows.Forms.PictureBox();
            this.sample_DTP = new System.Windows.Forms.DateTimePicker();
            this.sample_DTP_TIME = new System.Windows.Forms.DateTimePicker();
            this.sample_DTP_DATE = new System.Windows.Forms.DateTimePicker();
            this.sample_LB3 = new System.Windows.Forms.Label();
            this.sample_BTN_SAVE = new System.Windows.Forms.Button();
            this.sample_TXT2 = new System.Windows.Forms.TextBox();
            this.sample_TXT1 = new System.Windows.Forms.TextBox();
            this.sample_LB2 = new System.Windows.Forms.Label();
            this.sample_LB1 = new System.Windows.Forms.Label();
            this.sample_CLEFT = new System.Windows.Forms.Panel();
            this.sample_CIMG = new System.Windows.Forms.Panel();
            this.sample_PIC = new System.Windows.Forms.PictureBox();
            this.sample_CZOOM = new System.Windows.Forms.Panel();
            this.sample_BTN_ZOOM_IN = new System.Windows.Forms.Button();
            this.sample_BTN_ZOOM_OUT = new System.Windows.Forms.Button();
            this.sample_CPAGE = new System.Windows.Forms.Panel();
            this.sample_LB_DATA_ALL = new System.Windows.Forms.Label();
            this.sample_BTN_PAGE_DOWN = new System.Windows.Forms.Button();
            this.sample_TXT_NOW_DATA = new System.Windows.Forms.TextBox();
            this.sample_BTN_PAGE_UP = new System.Windows.Forms.Button();
            this.sample_DATAGV = new System.Windows.Forms.DataGridView();
            this.PANEL_TitleBar = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.BTN_TITLEBAR_MIN = new System.Windows.Forms.Button();
            this.BTN_TITLEBAR_MAX = new System.Windows.Forms.Button();
            this.BTN_TITLEBAR_CLOSE = new System.Windows.Forms.Button();
            var TOOLBAR = new System.Windows.Forms.ToolStrip();
            TOOLBAR.SuspendLayout();
            this.PANEL_UP.SuspendLayout();
            this.PANEL_PROCESSING.SuspendLayout();
            this.TAB_CTRL.SuspendLayout();
            this.sample_TAB.SuspendLayout();
            this.sample_CRIGHT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.sample_PB1)).BeginInit();
            this.sample_CLEFT.SuspendLayout();
            this.sample_CIMG.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.sample_PIC)).BeginInit();
            this.sample_CZOOM.SuspendLayout();
            this.sample_CPAGE.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.sample_DATAGV)).BeginInit();
            this.PANEL_TitleBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // TOOLBAR
            // 
            TOOLBAR.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                             | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            TOOLBAR.AutoSize = false;
            TOOLBAR.BackColor = System.Drawing.Color.FromArgb(( (int) (((byte) (76)))), ( (int) (((byte) (76)))),
                                                              ( (int) (((byte) (76)))));
            TOOLBAR.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            TOOLBAR.Dock = System.Windows.Forms.DockStyle.None;
            TOOLBAR.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            TOOLBAR.ImageScalingSize = new System.Drawing.Size(24, 24);
            TOOLBAR.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
                                   {
                                   this.BTN_IMPORT, this.BTN_EXPORT, this.BTN_SAVE, this.BTN_DELETE, this.BTN_SETTING,
                                   this.BTN_FIRST_DATA, this.BTN_PREV_DATA, this.BTN_NEXT_DATA, this.BTN_LAST_DATA, this.BTN_UPLOAD, this.BTN_COPY, this.BTN_FILTER, this.TXT_SEARCH, this.BTN_SEARCH,
                                   this.TXT_SPACE, this.BTN_INSERTPICTURE, this.BTN_CUSTOM, this.BTN_BANKLIST,
                                   this.BTN_STAFF, this.BTN_TWNIDIMGEXPORT, this.BTN_CALIBRATION,
                                   this.BTN_LICENSETOOL, this.BTN_DELETEALL, this.BTN_ABOUT
                                   });
            TOOLBAR.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            TOOLBAR.Location = new System.Drawing.Point(0, 0);
            TOOLBAR.Name = "TOOLBAR";
            TOOLBAR.Padding = new System.Windows.Forms.Padding(0);
            TOOLBAR.Size = new System.Drawing.Size(1285, 48);
            TOOLBAR.TabIndex = 0;
            // 
            // BTN_IMPORT
            // 
            this.BTN_IMPORT.AutoSize = false;
            this.BTN_IMPORT.BackgroundImage = iKnow.Properties.Resources.ic_ImportImage_64x64_normal;
            this.BTN_IMPORT.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_IMPORT.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_IMPORT.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_IMPORT.Name = "BTN_IMPORT";
            this.BTN_IMPORT.Size = new System.Drawing.Size(48, 48);
            this.BTN_IMPORT.Text = "匯入";
            this.BTN_IMPORT.Click += new System.EventHandler(this.BTN_IMPORT_Click);
            this.BTN_IMPORT.MouseLeave += new System.EventHandler(this.BTN_IMPORT_MouseLeave);
            this.BTN_IMPORT.MouseHover += new System.EventHandler(this.BTN_IMPORT_MouseHover);
            // 
            // BTN_EXPORT
            // 
            this.BTN_EXPORT.AutoSize = false;
            this.BTN_EXPORT.BackgroundImage = iKnow.Properties.Resources.ic_ExportResult_64x64_normal;
            this.BTN_EXPORT.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_EXPORT.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_EXPORT.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_EXPORT.Name = "BTN_EXPORT";
            this.BTN_EXPORT.Size = new System.Drawing.Size(48, 48);
            this.BTN_EXPORT.Text = "匯出";
            this.BTN_EXPORT.Click += new System.EventHandler(this.BTN_EXPORT_Click);
            // 
            // BTN_SAVE
            // 
            this.BTN_SAVE.AutoSize = false;
            this.BTN_SAVE.BackgroundImage = iKnow.Properties.Resources.ic_save_64x64_normal;
            this.BTN_SAVE.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_SAVE.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_SAVE.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_SAVE.Name = "BTN_SAVE";
            this.BTN_SAVE.Size = new System.Drawing.Size(48, 48);
            this.BTN_SAVE.Text = "儲存";
            this.BTN_SAVE.Click += new System.EventHandler(this.BTN_SAVE_Click);
            // 
            // BTN_DELETE
            // 
            this.BTN_DELETE.AutoSize = false;
            this.BTN_DELETE.BackgroundImage = iKnow.Properties.Resources.ic_delete_64x64_normal;
            this.BTN_DELETE.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_DELETE.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_DELETE.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_DELETE.Name = "BTN_DELETE";
            this.BTN_DELETE.Size = new System.Drawing.Size(48, 48);
            this.BTN_DELETE.Text = "刪除";
            this.BTN_DELETE.Click += new System.EventHandler(this.BTN_DELETE_Click);
            // 
            // BTN_SETTING
            // 
            this.BTN_SETTING.AutoSize = false;
            this.BTN_SETTING.BackgroundImage = iKnow.Properties.Resources.ic_setting_64x64_normal;
            this.BTN_SETTING.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_SETTING.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_SETTING.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_SETTING.Name = "BTN_SETTING";
            this.BTN_SETTING.Size = new System.Drawing.Size(48, 48);
            this.BTN_SETTING.Text = "Setting";
            this.BTN_SETTING.ToolTipText = "設定";
            this.BTN_SETTING.Click += new System.EventHandler(this.BTN_SETTING_Click);
            // 
            // BTN_FIRST_DATA
            // 
            this.BTN_FIRST_DATA.AutoSize = false;
            this.BTN_FIRST_DATA.BackgroundImage = iKnow.Properties.Resources.ic_GoToFirst_64x64_normal;
            this.BTN_FIRST_DATA.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_FIRST_DATA.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_FIRST_DATA.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_FIRST_DATA.Name = "BTN_FIRST_DATA";
            this.BTN_FIRST_DATA.Size = new System.Drawing.Size(48, 48);
            this.BTN_FIRST_DATA.Text = "第一筆";
            this.BTN_FIRST_DATA.Click += new System.EventHandler(this.BTN_FIRST_DATA_Click);
            // 
            // BTN_PREV_DATA
            // 
            this.BTN_PREV_DATA.AutoSize = false;
            this.BTN_PREV_DATA.BackgroundImage = iKnow.Properties.Resources.ic_GoToPrevious_64x64_normal;
            this.BTN_PREV_DATA.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_PREV_DATA.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_PREV_DATA.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_PREV_DATA.Name = "BTN_PREV_DATA";
            this.BTN_PREV_DATA.Size = new System.Drawing.Size(48, 48);
            this.BTN_PREV_DATA.Text = "上一筆";
            this.BTN_PREV_DATA.Click += new System.EventHandler(this.BTN_PREV_DATA_Click);
            // 
            // BTN_NEXT_DATA
            // 
            this.BTN_NEXT_DATA.AutoSize = false;
            this.BTN_NEXT_DATA.BackgroundImage = iKnow.Properties.Resources.ic_GoToNext_64x64_normal;
            this.BTN_NEXT_DATA.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_NEXT_DATA.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_NEXT_DATA.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_NEXT_DATA.Name = "BTN_NEXT_DATA";
            this.BTN_NEXT_DATA.Size = new System.Drawing.Size(48, 48);
            this.BTN_NEXT_DATA.Text = "下一筆";
            this.BTN_NEXT_DATA.Click += new System.EventHandler(this.BTN_NEXT_DATA_Click);
            // 
            // BTN_LAST_DATA
            // 
            this.BTN_LAST_DATA.AutoSize = false;
            this.BTN_LAST_DATA.BackgroundImage = iKnow.Properties.Resources.ic_GoToLast_64x64_normal;
            this.BTN_LAST_DATA.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_LAST_DATA.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_LAST_DATA.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_LAST_DATA.Name = "BTN_LAST_DATA";
            this.BTN_LAST_DATA.Size = new System.Drawing.Size(48, 48);
            this.BTN_LAST_DATA.Text = "最後一筆";
            this.BTN_LAST_DATA.Click += new System.EventHandler(this.BTN_LAST_DATA_Click);
            // 
            // BTN_UPLOAD
            // 
            this.BTN_UPLOAD.AutoSize = false;
            this.BTN_UPLOAD.BackgroundImage = iKnow.Properties.Resources.ic_Upload_64x64_normal;
            this.BTN_UPLOAD.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_UPLOAD.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_UPLOAD.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_UPLOAD.Name = "BTN_UPLOAD";
            this.BTN_UPLOAD.Size = new System.Drawing.Size(48, 48);
            this.BTN_UPLOAD.Text = "Upload";
            this.BTN_UPLOAD.ToolTipText = "上傳";
            this.BTN_UPLOAD.Click += new System.EventHandler(this.BTN_UPLOAD_Click);
            // 
            // BTN_COPY
            // 
            this.BTN_COPY.AutoSize = false;
            this.BTN_COPY.BackgroundImage = iKnow.Properties.Resources.ic_Copy_64x64_normal;
            this.BTN_COPY.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_COPY.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_COPY.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_COPY.Name = "BTN_COPY";
            this.BTN_COPY.Size = new System.Drawing.Size(48, 48);
            this.BTN_COPY.Text = "toolStripButton1";
            this.BTN_COPY.ToolTipText = "複製";
            this.BTN_COPY.Click += new System.EventHandler(this.BTN_COPY_Click);
            // 
            // BTN_FILTER
            // 
            this.BTN_FILTER.AutoSize = false;
            this.BTN_FILTER.BackgroundImage = iKnow.Properties.Resources.ic_Filter_64x64_normal;
            this.BTN_FILTER.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_FILTER.CheckOnClick = true;
            this.BTN_FILTER.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_FILTER.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_FILTER.Name = "BTN_FILTER";
            this.BTN_FILTER.Size = new System.Drawing.Size(48, 48);
            this.BTN_FILTER.Text = "toolStripButton2";
            this.BTN_FILTER.ToolTipText = "過濾";
            this.BTN_FILTER.CheckedChanged += new System.EventHandler(this.BTN_FILTER_CheckedChanged);
            // 
            // TXT_SEARCH
            // 
            this.TXT_SEARCH.AutoSize = false;
            this.TXT_SEARCH.BackColor = System.Drawing.SystemColors.Window;
            this.TXT_SEARCH.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TXT_SEARCH.Margin = new System.Windows.Forms.Padding(10, 0, 2, 0);
            this.TXT_SEARCH.Name = "TXT_SEARCH";
            this.TXT_SEARCH.Size = new System.Drawing.Size(120, 30);
            this.TXT_SEARCH.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TXT_SEARCH_KeyDown);
            // 
            // BTN_SEARCH
            // 
            this.BTN_SEARCH.AutoSize = false;
            this.BTN_SEARCH.BackgroundImage = iKnow.Properties.Resources.ic_Search_64x64_normal;
            this.BTN_SEARCH.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_SEARCH.CheckOnClick = true;
            this.BTN_SEARCH.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_SEARCH.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_SEARCH.Name = "BTN_SEARCH";
            this.BTN_SEARCH.Size = new System.Drawing.Size(48, 48);
            this.BTN_SEARCH.Text = "搜尋";
            this.BTN_SEARCH.ToolTipText = "搜尋";
            this.BTN_SEARCH.CheckedChanged += new System.EventHandler(this.BTN_SEARCH_CheckedChanged);
            // 
            // TXT_SPACE
            // 
            this.TXT_SPACE.AutoSize = false;
            this.TXT_SPACE.BackColor = System.Drawing.Color.FromArgb(( (int) (((byte) (76)))), ( (int) (((byte) (76)))),
                                                                     ( (int) (((byte) (76)))));
            this.TXT_SPACE.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TXT_SPACE.Enabled = false;
            this.TXT_SPACE.Name = "TXT_SPACE";
            this.TXT_SPACE.Size = new System.Drawing.Size(10, 23);
            this.TXT_SPACE.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TXT_SEARCH_KeyDown);
            // 
            // BTN_INSERTPICTURE
            // 
            this.BTN_INSERTPICTURE.AutoSize = false;
            this.BTN_INSERTPICTURE.BackgroundImage = iKnow.Properties.Resources.ic_ReadImage_64x64_normal;
            this.BTN_INSERTPICTURE.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_INSERTPICTURE.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_INSERTPICTURE.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_INSERTPICTURE.Name = "BTN_INSERTPICTURE";
            this.BTN_INSERTPICTURE.Size = new System.Drawing.Size(48, 48);
            this.BTN_INSERTPICTURE.Text = "讀圖";
            this.BTN_INSERTPICTURE.Visible = false;
            this.BTN_INSERTPICTURE.Click += new System.EventHandler(this.BTN_INSERTPICTURE_Click);
            // 
            // BTN_CUSTOM
            // 
            this.BTN_CUSTOM.AutoSize = false;
            this.BTN_CUSTOM.BackgroundImage = iKnow.Properties.Resources.ic_PropertyManage_64x64_normal;
            this.BTN_CUSTOM.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_CUSTOM.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_CUSTOM.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_CUSTOM.Name = "BTN_CUSTOM";
            this.BTN_CUSTOM.Size = new System.Drawing.Size(48, 48);
            this.BTN_CUSTOM.Text = "財產管理";
            this.BTN_CUSTOM.Click += new System.EventHandler(this.BTN_CUSTOM_Click);
            // 
            // BTN_BANKLIST
            // 
            this.BTN_BANKLIST.AutoSize = false;
            this.BTN_BANKLIST.BackgroundImage = iKnow.Properties.Resources.ic_BankCollection_64x64_normal;
            this.BTN_BANKLIST.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_BANKLIST.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_BANKLIST.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_BANKLIST.Name = "BTN_BANKLIST";
            this.BTN_BANKLIST.Size = new System.Drawing.Size(48, 48);
            this.BTN_BANKLIST.Text = "銀行託收明細表";
            this.BTN_BANKLIST.ToolTipText = "銀行託收明細表";
            this.BTN_BANKLIST.Visible = false;
            this.BTN_BANKLIST.Click += new System.EventHandler(this.BTN_BANKLIST_Click);
            // 
            // BTN_STAFF
            // 
            this.BTN_STAFF.AutoSize = false;
            this.BTN_STAFF.BackgroundImage = iKnow.Properties.Resources.ic_UserManage_64x64_normal;
            this.BTN_STAFF.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_STAFF.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_STAFF.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_STAFF.Name = "BTN_STAFF";
            this.BTN_STAFF.Size = new System.Drawing.Size(48, 48);
            this.BTN_STAFF.Text = "人員管理";
            this.BTN_STAFF.ToolTipText = "人員管理";
            this.BTN_STAFF.Click += new System.EventHandler(this.BTN_STAFF_Click);
            // 
            // BTN_TWNIDIMGEXPORT
            // 
            this.BTN_TWNIDIMGEXPORT.AutoSize = false;
            this.BTN_TWNIDIMGEXPORT.BackgroundImage = iKnow.Properties.Resources.ic_MergeImage_64x64_normal;
            this.BTN_TWNIDIMGEXPORT.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_TWNIDIMGEXPORT.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_TWNIDIMGEXPORT.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_TWNIDIMGEXPORT.Name = "BTN_TWNIDIMGEXPORT";
            this.BTN_TWNIDIMGEXPORT.Size = new System.Drawing.Size(48, 48);
            this.BTN_TWNIDIMGEXPORT.Text = "輸出合併圖片";
            this.BTN_TWNIDIMGEXPORT.Visible = false;
            this.BTN_TWNIDIMGEXPORT.Click += new System.EventHandler(this.BTN_TWNIDIMGEXPORT_Click);
            // 
            // BTN_CALIBRATION
            // 
            this.BTN_CALIBRATION.AutoSize = false;
            this.BTN_CALIBRATION.BackgroundImage = iKnow.Properties.Resources.ic_Calibration_64x64_normal;
            this.BTN_CALIBRATION.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_CALIBRATION.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_CALIBRATION.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_CALIBRATION.Name = "BTN_CALIBRATION";
            this.BTN_CALIBRATION.Size = new System.Drawing.Size(48, 48);
            this.BTN_CALIBRATION.Text = "掃描器校正";
            this.BTN_CALIBRATION.Click += new System.EventHandler(this.BTN_CALIBRATION_Click);
            // 
            // BTN_LICENSETOOL
            // 
            this.BTN_LICENSETOOL.AutoSize = false;
            this.BTN_LICENSETOOL.BackgroundImage = iKnow.Properties.Resources.ic_LicenseRegister_64x64_normal;
            this.BTN_LICENSETOOL.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_LICENSETOOL.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_LICENSETOOL.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_LICENSETOOL.Name = "BTN_LICENSETOOL";
            this.BTN_LICENSETOOL.Size = new System.Drawing.Size(48, 48);
            this.BTN_LICENSETOOL.Text = "線上註冊";
            this.BTN_LICENSETOOL.ToolTipText = "線上註冊";
            this.BTN_LICENSETOOL.Click += new System.EventHandler(this.BTN_LICENSETOOL_Click);
            // 
            // BTN_DELETEALL
            // 
            this.BTN_DELETEALL.AutoSize = false;
            this.BTN_DELETEALL.BackgroundImage = iKnow.Properties.Resources.ic_DeleteAll_64x64_normal;
            this.BTN_DELETEALL.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_DELETEALL.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_DELETEALL.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_DELETEALL.Name = "BTN_DELETEALL";
            this.BTN_DELETEALL.Size = new System.Drawing.Size(48, 48);
            this.BTN_DELETEALL.Text = "刪除所有資料";
            this.BTN_DELETEALL.ToolTipText = "刪除所有資料";
            this.BTN_DELETEALL.Click += new System.EventHandler(this.BTN_DELETEALL_Click);
            // 
            // BTN_ABOUT
            // 
            this.BTN_ABOUT.AutoSize = false;
            this.BTN_ABOUT.BackgroundImage = iKnow.Properties.Resources.ic_AboutInfo_64x64_normal;
            this.BTN_ABOUT.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_ABOUT.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BTN_ABOUT.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BTN_ABOUT.Name = "BTN_ABOUT";
            this.BTN_ABOUT.Size = new System.Drawing.Size(48, 48);
            this.BTN_ABOUT.Text = "關於";
            this.BTN_ABOUT.Click += new System.EventHandler(this.BTN_ABOUT_Click);
            // 
            // PANEL_UP
            // 
            this.PANEL_UP.Anchor = (System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                                                          | System.Windows.Forms.AnchorStyles.Right));
            this.PANEL_UP.AutoScroll = true;
            this.PANEL_UP.BackColor = System.Drawing.SystemColors.Window;
            this.PANEL_UP.Controls.Add(this.LsB_Notification);
            this.PANEL_UP.Controls.Add(this.COMBO_DEVICE_LIST);
            this.PANEL_UP.Controls.Add(this.BTN_DEVICE_REFRESH);
            this.PANEL_UP.Controls.Add(TOOLBAR);
            this.PANEL_UP.Location = new System.Drawing.Point(-1, 46);
            this.PANEL_UP.Name = "PANEL_UP";
            this.PANEL_UP.Size = new System.Drawing.Size(1282, 48);
            this.PANEL_UP.TabIndex = 0;
            // 
            // LsB_Notification
            // 
            this.LsB_Notification.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.LsB_Notification.BackColor = System.Drawing.SystemColors.Info;
            this.LsB_Notification.FormattingEnabled = true;
            this.LsB_Notification.ItemHeight = 23;
            this.LsB_Notification.Location = new System.Drawing.Point(956, 5);
            this.LsB_Notification.Name = "LsB_Notification";
            this.LsB_Notification.Size = new System.Drawing.Size(319, 50);
            this.LsB_Notification.TabIndex = 41;
            this.LsB_Notification.Visible = false;
            this.LsB_Notification.Click += new System.EventHandler(this.LsB_Notification_Click);
            // 
            // COMBO_DEVICE_LIST
            // 
            this.COMBO_DEVICE_LIST.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.COMBO_DEVICE_LIST.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.COMBO_DEVICE_LIST.Font = new System.Drawing.Font("Consolas", 10F, System.Drawing.FontStyle.Regular,
                                                                  System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.COMBO_DEVICE_LIST.FormattingEnabled = true;
            this.COMBO_DEVICE_LIST.Location = new System.Drawing.Point(1022, 11);
            this.COMBO_DEVICE_LIST.Name = "COMBO_DEVICE_LIST";
            this.COMBO_DEVICE_LIST.Size = new System.Drawing.Size(247, 31);
            this.COMBO_DEVICE_LIST.TabIndex = 39;
            this.COMBO_DEVICE_LIST.SelectedIndexChanged += new System.EventHandler(this.COMBO_DEVICE_LIST_SelectedIndexChanged);
            this.COMBO_DEVICE_LIST.Click += new System.EventHandler(this.COMBO_DEVICE_LIST_Click);
            // 
            // BTN_DEVICE_REFRESH
            // 
            this.BTN_DEVICE_REFRESH.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.BTN_DEVICE_REFRESH.BackColor = System.Drawing.SystemColors.MenuHighlight;
            this.BTN_DEVICE_REFRESH.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTN_DEVICE_REFRESH.Font = new System.Drawing.Font("Consolas", 9F);
            this.BTN_DEVICE_REFRESH.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.BTN_DEVICE_REFRESH.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BTN_DEVICE_REFRESH.Location = new System.Drawing.Point(1022, 11);
            this.BTN_DEVICE_REFRESH.Name = "BTN_DEVICE_REFRESH";
            this.BTN_DEVICE_REFRESH.Size = new System.Drawing.Size(247, 31);
            this.BTN_DEVICE_REFRESH.TabIndex = 40;
            this.BTN_DEVICE_REFRESH.Text = "Refresh";
            this.BTN_DEVICE_REFRESH.UseVisualStyleBackColor = false;
            this.BTN_DEVICE_REFRESH.Visible = false;
            this.BTN_DEVICE_REFRESH.Click += new System.EventHandler(this.BTN_DEVICE_REFRESH_Click);
            // 
            // CB_ABBYY
            // 
            this.CB_ABBYY.AutoSize = true;
            this.CB_ABBYY.Location = new System.Drawing.Point(456, 472);
            this.CB_ABBYY.Name = "CB_ABBYY";
            this.CB_ABBYY.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.CB_ABBYY.Size = new System.Drawing.Size(159, 34);
            this.CB_ABBYY.TabIndex = 44;
            this.CB_ABBYY.Text = "NO ABBYY";
            this.CB_ABBYY.UseVisualStyleBackColor = true;
            this.CB_ABBYY.Visible = false;
            // 
            // PANEL_PROCESSING
            // 
            this.PANEL_PROCESSING.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PANEL_PROCESSING.Controls.Add(this.PROC_INDIC);
            this.PANEL_PROCESSING.Location = new System.Drawing.Point(521, 306);
            this.PANEL_PROCESSING.Name = "PANEL_PROCESSING";
            this.PANEL_PROCESSING.Size = new System.Drawing.Size(100, 100);
            this.PANEL_PROCESSING.TabIndex = 38;
            this.PANEL_PROCESSING.Visible = false;
            this.PANEL_PROCESSING.VisibleChanged += new System.EventHandler(this.PANEL_PROCESSING_VisibleChanged);
            // 
            // PROC_INDIC
            // 
            this.PROC_INDIC.Location = new System.Drawing.Point(-1, -1);
            this.PROC_INDIC.Name = "PROC_INDIC";
            this.PROC_INDIC.Percentage = 0F;
            this.PROC_INDIC.Size = new System.Drawing.Size(100, 100);
            this.PROC_INDIC.TabIndex = 0;
            // 
            // TAB_CTRL
            // 
            this.TAB_CTRL.Anchor = ( (System.Windows.Forms.AnchorStyles) (
                                                                          ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                                                            | System.Windows.Forms.AnchorStyles.Left)
                                                                          | System.Windows.Forms.AnchorStyles.Right) );
            this.TAB_CTRL.Controls.Add(this.sample_TAB);
            this.TAB_CTRL.Font = new System.Drawing.Font("Microsoft JhengHei", 12F, System.Drawing.FontStyle.Regular,
                                                         System.Drawing.GraphicsUnit.Point, ((byte) (136)));
            this.TAB_CTRL.ItemSize = new System.Drawing.Size(67, 20);
            this.TAB_CTRL.Location = new System.Drawing.Point(20, 107);
            this.TAB_CTRL.Name = "TAB_CTRL";
            this.TAB_CTRL.SelectedIndex = 0;
            this.TAB_CTRL.Size = new System.Drawing.Size(1240, 600);
            this.TAB_CTRL.TabIndex = 2;
            this.TAB_CTRL.SelectedIndexChanged += new System.EventHandler(this.TAB_CTRL_SelectedIndexChanged);
            // 
            // sample_TAB
            // 
            this.sample_TAB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sample_TAB.Controls.Add(this.sample_CRIGHT);
            this.sample_TAB.Controls.Add(this.sample_CLEFT);
            this.sample_TAB.Location = new System.Drawing.Point(4, 24);
            this.sample_TAB.Name = "sample_TAB";
            this.sample_TAB.Padding = new System.Windows.Forms.Padding(3);
            this.sample_TAB.Size = new System.Drawing.Size(1232, 572);
            this.sample_TAB.TabIndex = 1;
            this.sample_TAB.Text = "Sample";
            this.sample_TAB.UseVisualStyleBackColor = true;
            // 
            // sample_CRIGHT
            // 
            this.sample_CRIGHT.Anchor = ( (System.Windows.Forms.AnchorStyles) (
                                                                                 ( (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                                                                   | System.Windows.Forms.AnchorStyles.Right)) );
            this.sample_CRIGHT.AutoScroll = true;
            this.sample_CRIGHT.AutoScrollMinSize = new System.Drawing.Size(0, 500);
            this.sample_CRIGHT.BackColor = System.Drawing.SystemColors.Window;
            this.sample_CRIGHT.Controls.Add(this.sample_DTPT);
            this.sample_CRIGHT.Controls.Add(this.label1);
            this.sample_CRIGHT.Controls.Add(this.CB_ABBYY);
            this.sample_CRIGHT.Controls.Add(this.CB_STAPLES);
            this.sample_CRIGHT.Controls.Add(this.sample_ComboBox1_BTN);
            this.sample_CRIGHT.Controls.Add(this.sample_ComboBox1);
            this.sample_CRIGHT.Controls.Add(this.sample_LB4);
            this.sample_CRIGHT.Controls.Add(this.sample_PB1);
            this.sample_CRIGHT.Controls.Add(this.sample_DTP);
            this.sample_CRIGHT.Controls.Add(this.sample_DTP_TIME);
            this.sample_CRIGHT.Controls.Add(this.sample_DTP_DATE);
            this.sample_CRIGHT.Controls.Add(this.sample_LB3);
            this.sample_CRIGHT.Controls.Add(this.sample_BTN_SAVE);
            this.sample_CRIGHT.Controls.Add(this.sample_TXT2);
            this.sample_CRIGHT.Controls.Add(this.sample_TXT1);
            this.sample_CRIGHT.Controls.Add(this.sample_LB2);
            this.sample_CRIGHT.Controls.Add(this.sample_LB1);
            this.sample_CRIGHT.Location = new System.Drawing.Point(540, 0);
            this.sample_CRIGHT.Name = "sample_CRIGHT";
            this.sample_CRIGHT.Size = new System.Drawing.Size(688, 572);
            this.sample_CRIGHT.TabIndex = 2;
            // 
            // sample_DTPT
            // 
            this.sample_DTPT.CustomFormat = "HH : mm : ss tt";
            this.sample_DTPT.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.sample_DTPT.Location = new System.Drawing.Point(235, 350);
            this.sample_DTPT.Name = "sample_DTPT";
            this.sample_DTPT.ShowUpDown = true;
            this.sample_DTPT.Size = new System.Drawing.Size(430, 39);
            this.sample_DTPT.TabIndex = 98;
            this.sample_DTPT.Value = new System.DateTime(1912, 1, 1, 0, 0, 0, 0);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(24, 353);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 30);
            this.label1.TabIndex = 96;
            this.label1.Text = "Sample";
            // 
            // CB_STAPLES
            // 
            this.CB_STAPLES.AutoSize = true;
            this.CB_STAPLES.Location = new System.Drawing.Point(456, 505);
            this.CB_STAPLES.Name = "CB_STAPLES";
            this.CB_STAPLES.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.CB_STAPLES.Size = new System.Drawing.Size(136, 34);
            this.CB_STAPLES.TabIndex = 45;
            this.CB_STAPLES.Text = "STAPLES";
            this.CB_STAPLES.UseVisualStyleBackColor = true;
            this.CB_STAPLES.Visible = false;
            // 
            // sample_ComboBox1_BTN
            // 
            this.sample_ComboBox1_BTN.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.sample_ComboBox1_BTN.BackgroundImage = iKnow.Properties.Resources.custom;
            this.sample_ComboBox1_BTN.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.sample_ComboBox1_BTN.Location = new System.Drawing.Point(627, 305);
            this.sample_ComboBox1_BTN.Name = "sample_ComboBox1_BTN";
            this.sample_ComboBox1_BTN.Size = new System.Drawing.Size(38, 38);
            this.sample_ComboBox1_BTN.TabIndex = 95;
            this.sample_ComboBox1_BTN.UseVisualStyleBackColor = false;
            // 
            // sample_ComboBox1
            // 
            this.sample_ComboBox1.FormattingEnabled = true;
            this.sample_ComboBox1.Location = new System.Drawing.Point(235, 306);
            this.sample_ComboBox1.Name = "sample_ComboBox1";
            this.sample_ComboBox1.Size = new System.Drawing.Size(386, 38);
            this.sample_ComboBox1.TabIndex = 94;
            // 
            // sample_LB4
            // 
            this.sample_LB4.AutoSize = true;
            this.sample_LB4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.sample_LB4.Location = new System.Drawing.Point(24, 310);
            this.sample_LB4.Name = "sample_LB4";
            this.sample_LB4.Size = new System.Drawing.Size(97, 30);
            this.sample_LB4.TabIndex = 93;
            this.sample_LB4.Text = "Sample";
            // 
            // sample_PB1
            // 
            this.sample_PB1.BackColor = System.Drawing.SystemColors.Window;
            this.sample_PB1.BackgroundImage = iKnow.Properties.Resources.ProfilePhoto_512x512;
            this.sample_PB1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.sample_PB1.InitialImage = null;
            this.sample_PB1.Location = new System.Drawing.Point(235, 13);
            this.sample_PB1.Name = "sample_PB1";
            this.sample_PB1.Size = new System.Drawing.Size(152, 152);
            this.sample_PB1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.sample_PB1.TabIndex = 91;
            this.sample_PB1.TabStop = false;
            // 
            // sample_DTP
            // 
            this.sample_DTP.CustomFormat = " ";
            this.sample_DTP.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.sample_DTP.Location = new System.Drawing.Point(235, 206);
            this.sample_DTP.Name = "sample_DTP";
            this.sample_DTP.Size = new System.Drawing.Size(430, 39);
            this.sample_DTP.TabIndex = 90;
            this.sample_DTP.Value = new System.DateTime(1912, 1, 1, 0, 0, 0, 0);
            // 
            // sample_DTP_TIME
            // 
            this.sample_DTP_TIME.CustomFormat = "HH : mm : ss tt";
            this.sample_DTP_TIME.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.sample_DTP_TIME.Location = new System.Drawing.Point(442, 261);
            this.sample_DTP_TIME.Name = "sample_DTP_TIME";
            this.sample_DTP_TIME.ShowUpDown = true;
            this.sample_DTP_TIME.Size = new System.Drawing.Size(223, 39);
            this.sample_DTP_TIME.TabIndex = 82;
            this.sample_DTP_TIME.Value = new System.DateTime(1912, 1, 1, 0, 0, 0, 0);
            // 
            // sample_DTP_DATE
            // 
            this.sample_DTP_DATE.CustomFormat = " ";
            this.sample_DTP_DATE.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.sample_DTP_DATE.Location = new System.Drawing.Point(235, 261);
            this.sample_DTP_DATE.Name = "sample_DTP_DATE";
            this.sample_DTP_DATE.Size = new System.Drawing.Size(201, 39);
            this.sample_DTP_DATE.TabIndex = 81;
            this.sample_DTP_DATE.Value = new System.DateTime(1912, 1, 1, 0, 0, 0, 0);
            // 
            // sample_LB3
            // 
            this.sample_LB3.AutoSize = true;
            this.sample_LB3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.sample_LB3.Location = new System.Drawing.Point(24, 267);
            this.sample_LB3.Name = "sample_LB3";
            this.sample_LB3.Size = new System.Drawing.Size(97, 30);
            this.sample_LB3.TabIndex = 80;
            this.sample_LB3.Text = "Sample";
            // 
            // sample_BTN_SAVE
            // 
            this.sample_BTN_SAVE.BackColor = System.Drawing.Color.White;
            this.sample_BTN_SAVE.BackgroundImage = iKnow.Properties.Resources.btn_1_384x96_normal;
            this.sample_BTN_SAVE.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.sample_BTN_SAVE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sample_BTN_SAVE.ForeColor = System.Drawing.SystemColors.Window;
            this.sample_BTN_SAVE.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.sample_BTN_SAVE.Location = new System.Drawing.Point(515, 427);
            this.sample_BTN_SAVE.Name = "sample_BTN_SAVE";
            this.sample_BTN_SAVE.Size = new System.Drawing.Size(150, 39);
            this.sample_BTN_SAVE.TabIndex = 43;
            this.sample_BTN_SAVE.Text = "Sample";
            this.sample_BTN_SAVE.UseVisualStyleBackColor = false;
            // 
            // sample_TXT2
            // 
            this.sample_TXT2.Location = new System.Drawing.Point(235, 206);
            this.sample_TXT2.Name = "sample_TXT2";
            this.sample_TXT2.Size = new System.Drawing.Size(430, 39);
            this.sample_TXT2.TabIndex = 16;
            // 
            // sample_TXT1
            // 
            this.sample_TXT1.Location = new System.Drawing.Point(235, 171);
            this.sample_TXT1.Name = "sample_TXT1";
            this.sample_TXT1.Size = new System.Drawing.Size(430, 39);
            this.sample_TXT1.TabIndex = 15;
            // 
            // sample_LB2
            // 
            this.sample_LB2.AutoSize = true;
            this.sample_LB2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.sample_LB2.Location = new System.Drawing.Point(24, 209);
            this.sample_LB2.Name = "sample_LB2";
            this.sample_LB2.Size = new System.Drawing.Size(97, 30);
            this.sample_LB2.TabIndex = 1;
            this.sample_LB2.Text = "Sample";
            // 
            // sample_LB1
            // 
            this.sample_LB1.AutoSize = true;
            this.sample_LB1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.sample_LB1.Location = new System.Drawing.Point(24, 174);
            this.sample_LB1.Name = "sample_LB1";
            this.sample_LB1.Size = new System.Drawing.Size(97, 30);
            this.sample_LB1.TabIndex = 0;
            this.sample_LB1.Text = "Sample";
            // 
            // sample_CLEFT
            // 
            this.sample_CLEFT.Anchor = ( (System.Windows.Forms.AnchorStyles) (
                                                                                ( (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                                                                  | System.Windows.Forms.AnchorStyles.Left)) );
            this.sample_CLEFT.BackColor = System.Drawing.Color.FromArgb(( (int) (((byte) (223)))), ( (int) (((byte) (234)))),
                                                                        ( (int) (((byte) (246)))));
            this.sample_CLEFT.Controls.Add(this.sample_CIMG);
            this.sample_CLEFT.Controls.Add(this.sample_CZOOM);
            this.sample_CLEFT.Controls.Add(this.sample_CPAGE);
            this.sample_CLEFT.Controls.Add(this.sample_DATAGV);
            this.sample_CLEFT.Location = new System.Drawing.Point(0, 0);
            this.sample_CLEFT.Name = "sample_CLEFT";
            this.sample_CLEFT.Size = new System.Drawing.Size(539, 572);
            this.sample_CLEFT.TabIndex = 1;
            // 
            // sample_CIMG
            // 
            this.sample_CIMG.BackColor = System.Drawing.SystemColors.Window;
            this.sample_CIMG.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sample_CIMG.Controls.Add(this.sample_PIC);
            this.sample_CIMG.Location = new System.Drawing.Point(0, 0);
            this.sample_CIMG.Name = "sample_CIMG";
            this.sample_CIMG.Size = new System.Drawing.Size(523, 256);
            this.sample_CIMG.TabIndex = 5;
            // 
            // sample_PIC
            // 
            this.sample_PIC.BackColor = System.Drawing.SystemColors.Window;
            this.sample_PIC.ErrorImage = ((System.Drawing.Image) (resources.GetObject("sample_PIC.ErrorImage")));
            this.sample_PIC.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.sample_PIC.InitialImage = null;
            this.sample_PIC.Location = new System.Drawing.Point(0, 0);
            this.sample_PIC.Margin = new System.Windows.Forms.Padding(0);
            this.sample_PIC.Name = "sample_PIC";
            this.sample_PIC.Size = new System.Drawing.Size(523, 256);
            this.sample_PIC.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.sample_PIC.TabIndex = 0;
            this.sample_PIC.TabStop = false;
            // 
            // sample_CZOOM
            // 
            this.sample_CZOOM.Controls.Add(this.sample_BTN_ZOOM_IN);
            this.sample_CZOOM.Controls.Add(this.sample_BTN_ZOOM_OUT);
            this.sample_CZOOM.Location = new System.Drawing.Point(0, 256);
            this.sample_CZOOM.Name = "sample_CZOOM";
            this.sample_CZOOM.Size = new System.Drawing.Size(523, 36);
            this.sample_CZOOM.TabIndex = 10;
            // 
            // sample_BTN_ZOOM_IN
            // 
            this.sample_BTN_ZOOM_IN.BackgroundImage = iKnow.Properties.Resources.ic_ZoomIn_96x96_normal;
            this.sample_BTN_ZOOM_IN.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.sample_BTN_ZOOM_IN.FlatAppearance.BorderSize = 0;
            this.sample_BTN_ZOOM_IN.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sample_BTN_ZOOM_IN.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.sample_BTN_ZOOM_IN.Location = new System.Drawing.Point(194, 0);
            this.sample_BTN_ZOOM_IN.Name = "sample_BTN_ZOOM_IN";
            this.sample_BTN_ZOOM_IN.Size = new System.Drawing.Size(36, 36);
            this.sample_BTN_ZOOM_IN.TabIndex = 2;
            this.sample_BTN_ZOOM_IN.UseVisualStyleBackColor = true;
            // 
            // sample_BTN_ZOOM_OUT
            // 
            this.sample_BTN_ZOOM_OUT.BackgroundImage = iKnow.Properties.Resources.ic_ZoomOut_96x96_normal;
            this.sample_BTN_ZOOM_OUT.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.sample_BTN_ZOOM_OUT.FlatAppearance.BorderSize = 0;
            this.sample_BTN_ZOOM_OUT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sample_BTN_ZOOM_OUT.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.sample_BTN_ZOOM_OUT.Location = new System.Drawing.Point(277, 0);
            this.sample_BTN_ZOOM_OUT.Name = "sample_BTN_ZOOM_OUT";
            this.sample_BTN_ZOOM_OUT.Size = new System.Drawing.Size(36, 36);
            this.sample_BTN_ZOOM_OUT.TabIndex = 3;
            this.sample_BTN_ZOOM_OUT.UseVisualStyleBackColor = true;
            // 
            // sample_CPAGE
            // 
            this.sample_CPAGE.Controls.Add(this.sample_LB_DATA_ALL);
            this.sample_CPAGE.Controls.Add(this.sample_BTN_PAGE_DOWN);
            this.sample_CPAGE.Controls.Add(this.sample_TXT_NOW_DATA);
            this.sample_CPAGE.Controls.Add(this.sample_BTN_PAGE_UP);
            this.sample_CPAGE.Location = new System.Drawing.Point(0, 523);
            this.sample_CPAGE.Name = "sample_CPAGE";
            this.sample_CPAGE.Size = new System.Drawing.Size(523, 44);
            this.sample_CPAGE.TabIndex = 9;
            // 
            // sample_LB_DATA_ALL
            // 
            this.sample_LB_DATA_ALL.Font = new System.Drawing.Font("Microsoft JhengHei", 10F, System.Drawing.FontStyle.Regular,
                                                                   System.Drawing.GraphicsUnit.Point, ((byte) (136)));
            this.sample_LB_DATA_ALL.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.sample_LB_DATA_ALL.Location = new System.Drawing.Point(269, 9);
            this.sample_LB_DATA_ALL.Margin = new System.Windows.Forms.Padding(3);
            this.sample_LB_DATA_ALL.Name = "sample_LB_DATA_ALL";
            this.sample_LB_DATA_ALL.Size = new System.Drawing.Size(64, 29);
            this.sample_LB_DATA_ALL.TabIndex = 9;
            this.sample_LB_DATA_ALL.Text = "/  1 ";
            // 
            // sample_BTN_PAGE_DOWN
            // 
            this.sample_BTN_PAGE_DOWN.BackgroundImage = iKnow.Properties.Resources.GoToNext_96x96_normal;
            this.sample_BTN_PAGE_DOWN.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.sample_BTN_PAGE_DOWN.FlatAppearance.BorderSize = 0;
            this.sample_BTN_PAGE_DOWN.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sample_BTN_PAGE_DOWN.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.sample_BTN_PAGE_DOWN.Location = new System.Drawing.Point(333, 5);
            this.sample_BTN_PAGE_DOWN.Name = "sample_BTN_PAGE_DOWN";
            this.sample_BTN_PAGE_DOWN.Size = new System.Drawing.Size(36, 36);
            this.sample_BTN_PAGE_DOWN.TabIndex = 7;
            this.sample_BTN_PAGE_DOWN.UseVisualStyleBackColor = true;
            // 
            // sample_TXT_NOW_DATA
            // 
            this.sample_TXT_NOW_DATA.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sample_TXT_NOW_DATA.Font = new System.Drawing.Font("Microsoft JhengHei", 10F, System.Drawing.FontStyle.Regular,
                                                                   System.Drawing.GraphicsUnit.Point, ((byte) (136)));
            this.sample_TXT_NOW_DATA.Location = new System.Drawing.Point(199, 6);
            this.sample_TXT_NOW_DATA.Name = "sample_TXT_NOW_DATA";
            this.sample_TXT_NOW_DATA.Size = new System.Drawing.Size(64, 34);
            this.sample_TXT_NOW_DATA.TabIndex = 8;
            this.sample_TXT_NOW_DATA.Text = "1";
            this.sample_TXT_NOW_DATA.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // sample_BTN_PAGE_UP
            // 
            this.sample_BTN_PAGE_UP.BackgroundImage = iKnow.Properties.Resources.GoToPrevious_96x96_normal;
            this.sample_BTN_PAGE_UP.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.sample_BTN_PAGE_UP.FlatAppearance.BorderSize = 0;
            this.sample_BTN_PAGE_UP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sample_BTN_PAGE_UP.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.sample_BTN_PAGE_UP.Location = new System.Drawing.Point(139, 5);
            this.sample_BTN_PAGE_UP.Name = "sample_BTN_PAGE_UP";
            this.sample_BTN_PAGE_UP.Size = new System.Drawing.Size(36, 36);
            this.sample_BTN_PAGE_UP.TabIndex = 6;
            this.sample_BTN_PAGE_UP.UseVisualStyleBackColor = true;
            // 
            // sample_DATAGV
            // 
            this.sample_DATAGV.AllowUserToAddRows = false;
            this.sample_DATAGV.AllowUserToDeleteRows = false;
            this.sample_DATAGV.AllowUserToResizeRows = false;
            this.sample_DATAGV.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle.Font = new System.Drawing.Font("Microsoft JhengHei", 12F, System.Drawing.FontStyle.Regular,
                                                                 System.Drawing.GraphicsUnit.Point, ((byte) (136)));
            dataGridViewCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.sample_DATAGV.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle;
            this.sample_DATAGV.ColumnHeadersHeight = 35;
            this.sample_DATAGV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.sample_DATAGV.GridColor = System.Drawing.SystemColors.ActiveCaption;
            this.sample_DATAGV.Location = new System.Drawing.Point(0, 292);
            this.sample_DATAGV.Name = "sample_DATAGV";
            this.sample_DATAGV.ReadOnly = true;
            this.sample_DATAGV.RowHeadersVisible = false;
            this.sample_DATAGV.RowHeadersWidth = 24;
            this.sample_DATAGV.RowTemplate.Height = 24;
            this.sample_DATAGV.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.sample_DATAGV.Size = new System.Drawing.Size(523, 231);
            this.sample_DATAGV.TabIndex = 1;
            // 
            // PANEL_TitleBar
            // 
            this.PANEL_TitleBar.Anchor = (System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                                                               | System.Windows.Forms.AnchorStyles.Right));
            this.PANEL_TitleBar.BackgroundImage = iKnow.Properties.Resources.main_title_bar_4096x112;
            this.PANEL_TitleBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.PANEL_TitleBar.Controls.Add(this.pictureBox2);
            this.PANEL_TitleBar.Controls.Add(this.pictureBox1);
            this.PANEL_TitleBar.Controls.Add(this.BTN_TITLEBAR_MIN);
            this.PANEL_TitleBar.Controls.Add(this.BTN_TITLEBAR_MAX);
            this.PANEL_TitleBar.Controls.Add(this.BTN_TITLEBAR_CLOSE);
            this.PANEL_TitleBar.Location = new System.Drawing.Point(0, 0);
            this.PANEL_TitleBar.Name = "PANEL_TitleBar";
            this.PANEL_TitleBar.Size = new System.Drawing.Size(1280, 46);
            this.PANEL_TitleBar.TabIndex = 39;
            this.PANEL_TitleBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PANEL_TitleBar_MouseDown);
            this.PANEL_TitleBar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PANEL_TitleBar_MouseMove);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.BackgroundImage = iKnow.Properties.Resources.iknow_140x96;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox2.Location = new System.Drawing.Point(50, 1);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(77, 40);
            this.pictureBox2.TabIndex = 4;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.BackgroundImage = iKnow.Properties.Resources.iKnowAppIcon_512x512;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox1.Location = new System.Drawing.Point(12, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(36, 36);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // BTN_TITLEBAR_MIN
            // 
            this.BTN_TITLEBAR_MIN.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.BTN_TITLEBAR_MIN.BackColor = System.Drawing.Color.White;
            this.BTN_TITLEBAR_MIN.BackgroundImage = iKnow.Properties.Resources.ic_Minimize_48x48_normal;
            this.BTN_TITLEBAR_MIN.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_TITLEBAR_MIN.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTN_TITLEBAR_MIN.ForeColor = System.Drawing.SystemColors.Window;
            this.BTN_TITLEBAR_MIN.Location = new System.Drawing.Point(1172, 9);
            this.BTN_TITLEBAR_MIN.Name = "BTN_TITLEBAR_MIN";
            this.BTN_TITLEBAR_MIN.Size = new System.Drawing.Size(25, 25);
            this.BTN_TITLEBAR_MIN.TabIndex = 2;
            this.BTN_TITLEBAR_MIN.UseVisualStyleBackColor = false;
            this.BTN_TITLEBAR_MIN.Click += new System.EventHandler(this.BTN_TITLEBAR_MIN_Click);
            this.BTN_TITLEBAR_MIN.MouseLeave += new System.EventHandler(this.BTN_TITLEBAR_MIN_MouseLeave);
            this.BTN_TITLEBAR_MIN.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BTN_TITLEBAR_MIN_MouseMove);
            // 
            // BTN_TITLEBAR_MAX
            // 
            this.BTN_TITLEBAR_MAX.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.BTN_TITLEBAR_MAX.BackColor = System.Drawing.Color.White;
            this.BTN_TITLEBAR_MAX.BackgroundImage = iKnow.Properties.Resources.ic_Maximize_48x48_normal;
            this.BTN_TITLEBAR_MAX.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_TITLEBAR_MAX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTN_TITLEBAR_MAX.ForeColor = System.Drawing.SystemColors.Window;
            this.BTN_TITLEBAR_MAX.Location = new System.Drawing.Point(1203, 9);
            this.BTN_TITLEBAR_MAX.Name = "BTN_TITLEBAR_MAX";
            this.BTN_TITLEBAR_MAX.Size = new System.Drawing.Size(25, 25);
            this.BTN_TITLEBAR_MAX.TabIndex = 1;
            this.BTN_TITLEBAR_MAX.UseVisualStyleBackColor = false;
            this.BTN_TITLEBAR_MAX.Click += new System.EventHandler(this.BTN_TITLEBAR_MAX_Click);
            this.BTN_TITLEBAR_MAX.MouseLeave += new System.EventHandler(this.BTN_TITLEBAR_MAX_MouseLeave);
            this.BTN_TITLEBAR_MAX.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BTN_TITLEBAR_MAX_MouseMove);
            // 
            // BTN_TITLEBAR_CLOSE
            // 
            this.BTN_TITLEBAR_CLOSE.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.BTN_TITLEBAR_CLOSE.BackgroundImage = iKnow.Properties.Resources.ic_close_48x48_normal;
            this.BTN_TITLEBAR_CLOSE.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_TITLEBAR_CLOSE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTN_TITLEBAR_CLOSE.ForeColor = System.Drawing.SystemColors.Window;
            this.BTN_TITLEBAR_CLOSE.Location = new System.Drawing.Point(1235, 9);
            this.BTN_TITLEBAR_CLOSE.Name = "BTN_TITLEBAR_CLOSE";
            this.BTN_TITLEBAR_CLOSE.Size = new System.Drawing.Size(25, 25);
            this.BTN_TITLEBAR_CLOSE.TabIndex = 0;
            this.BTN_TITLEBAR_CLOSE.UseVisualStyleBackColor = true;
            this.BTN_TITLEBAR_CLOSE.Click += new System.EventHandler(this.BTN_TITLEBAR_CLOSE_Click);
            this.BTN_TITLEBAR_CLOSE.MouseLeave += new System.EventHandler(this.BTN_TITLEBAR_CLOSE_MouseLeave);
            this.BTN_TITLEBAR_CLOSE.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BTN_TITLEBAR_CLOSE_MouseMove);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 23F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(( (int) (((byte) (223)))), ( (int) (((byte) (234)))),
                                                           ( (int) (((byte) (246)))));
            this.ClientSize = new System.Drawing.Size(1280, 720);
            this.Controls.Add(this.PANEL_TitleBar);
            this.Controls.Add(this.PANEL_PROCESSING);
            this.Controls.Add(this.PANEL_UP);
            this.Controls.Add(this.TAB_CTRL);
            this.Font = new System.Drawing.Font("Microsoft JhengHei", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "iKnow - 護照管理系統";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMain_KeyDown);
            this.Resize += new System.EventHandler(this.FormMain_Resize);
            TOOLBAR.ResumeLayout(false);
            TOOLBAR.PerformLayout();
            this.PANEL_UP.ResumeLayout(false);
            this.PANEL_PROCESSING.ResumeLayout(false);
            this.TAB_CTRL.ResumeLayout(false);
            this.sample_TAB.ResumeLayout(false);
            this.sample_CRIGHT.ResumeLayout(false);
            this.sample_CRIGHT.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.sample_PB1)).EndInit();
            this.sample_CLEFT.ResumeLayout(false);
            this.sample_CIMG.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (this.sample_PIC)).EndInit();
            this.sample_CZOOM.ResumeLayout(false);
            this.sample_CPAGE.ResumeLayout(false);
            this.sample_CPAGE.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.sample_DATAGV)).EndInit();
            this.PANEL_TitleBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
