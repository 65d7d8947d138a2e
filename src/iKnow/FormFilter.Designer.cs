namespace iKnow
{
    partial class FormFilter
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFilter));
            this.DTP_EXPIRE_DATE_T = new System.Windows.Forms.DateTimePicker();
            this.DTP_EXPIRE_DATE_F = new System.Windows.Forms.DateTimePicker();
            this.CHECK_EXPIRE_DATE = new System.Windows.Forms.CheckBox();
            this.BTN_OK = new System.Windows.Forms.Button();
            this.DTP_CHECKIN_DATE_T = new System.Windows.Forms.DateTimePicker();
            this.DTP_CHECKIN_DATE_F = new System.Windows.Forms.DateTimePicker();
            this.CHECK_CHECKIN_DATE = new System.Windows.Forms.CheckBox();
            this.LB_TO_2 = new System.Windows.Forms.Label();
            this.LB_FROM_2 = new System.Windows.Forms.Label();
            this.LB_TO_1 = new System.Windows.Forms.Label();
            this.LB_FROM_1 = new System.Windows.Forms.Label();
            this.BTN_TITLEBAR_CLOSE = new System.Windows.Forms.Button();
            this.PANEL_TitleBar = new System.Windows.Forms.Panel();
            this.LB_Title = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.PANEL_TitleBar.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // DTP_EXPIRE_DATE_T
            // 
            resources.ApplyResources(this.DTP_EXPIRE_DATE_T, "DTP_EXPIRE_DATE_T");
            this.DTP_EXPIRE_DATE_T.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DTP_EXPIRE_DATE_T.Name = "DTP_EXPIRE_DATE_T";
            // 
            // DTP_EXPIRE_DATE_F
            // 
            resources.ApplyResources(this.DTP_EXPIRE_DATE_F, "DTP_EXPIRE_DATE_F");
            this.DTP_EXPIRE_DATE_F.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DTP_EXPIRE_DATE_F.Name = "DTP_EXPIRE_DATE_F";
            // 
            // CHECK_EXPIRE_DATE
            // 
            resources.ApplyResources(this.CHECK_EXPIRE_DATE, "CHECK_EXPIRE_DATE");
            this.CHECK_EXPIRE_DATE.Name = "CHECK_EXPIRE_DATE";
            this.CHECK_EXPIRE_DATE.UseVisualStyleBackColor = true;
            this.CHECK_EXPIRE_DATE.CheckedChanged += new System.EventHandler(this.CHECK_EXPIRE_DATE_CheckedChanged);
            // 
            // BTN_OK
            // 
            this.BTN_OK.BackgroundImage = global::iKnow.Properties.Resources.btn_1_384x96_normal;
            resources.ApplyResources(this.BTN_OK, "BTN_OK");
            this.BTN_OK.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.BTN_OK.Name = "BTN_OK";
            this.BTN_OK.UseVisualStyleBackColor = true;
            this.BTN_OK.Click += new System.EventHandler(this.BTN_OK_Click);
            // 
            // DTP_CHECKIN_DATE_T
            // 
            resources.ApplyResources(this.DTP_CHECKIN_DATE_T, "DTP_CHECKIN_DATE_T");
            this.DTP_CHECKIN_DATE_T.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DTP_CHECKIN_DATE_T.Name = "DTP_CHECKIN_DATE_T";
            // 
            // DTP_CHECKIN_DATE_F
            // 
            resources.ApplyResources(this.DTP_CHECKIN_DATE_F, "DTP_CHECKIN_DATE_F");
            this.DTP_CHECKIN_DATE_F.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DTP_CHECKIN_DATE_F.Name = "DTP_CHECKIN_DATE_F";
            // 
            // CHECK_CHECKIN_DATE
            // 
            resources.ApplyResources(this.CHECK_CHECKIN_DATE, "CHECK_CHECKIN_DATE");
            this.CHECK_CHECKIN_DATE.Name = "CHECK_CHECKIN_DATE";
            this.CHECK_CHECKIN_DATE.UseVisualStyleBackColor = true;
            this.CHECK_CHECKIN_DATE.CheckedChanged += new System.EventHandler(this.CHECK_CHECKIN_DATE_CheckedChanged);
            // 
            // LB_TO_2
            // 
            resources.ApplyResources(this.LB_TO_2, "LB_TO_2");
            this.LB_TO_2.Name = "LB_TO_2";
            // 
            // LB_FROM_2
            // 
            resources.ApplyResources(this.LB_FROM_2, "LB_FROM_2");
            this.LB_FROM_2.Name = "LB_FROM_2";
            // 
            // LB_TO_1
            // 
            resources.ApplyResources(this.LB_TO_1, "LB_TO_1");
            this.LB_TO_1.Name = "LB_TO_1";
            // 
            // LB_FROM_1
            // 
            resources.ApplyResources(this.LB_FROM_1, "LB_FROM_1");
            this.LB_FROM_1.Name = "LB_FROM_1";
            // 
            // BTN_TITLEBAR_CLOSE
            // 
            resources.ApplyResources(this.BTN_TITLEBAR_CLOSE, "BTN_TITLEBAR_CLOSE");
            this.BTN_TITLEBAR_CLOSE.BackgroundImage = global::iKnow.Properties.Resources.ic_close_48x48_normal;
            this.BTN_TITLEBAR_CLOSE.ForeColor = System.Drawing.SystemColors.Window;
            this.BTN_TITLEBAR_CLOSE.Name = "BTN_TITLEBAR_CLOSE";
            this.BTN_TITLEBAR_CLOSE.UseVisualStyleBackColor = true;
            this.BTN_TITLEBAR_CLOSE.Click += new System.EventHandler(this.BTN_TITLEBAR_CLOSE_Click);
            this.BTN_TITLEBAR_CLOSE.MouseLeave += new System.EventHandler(this.BTN_TITLEBAR_CLOSE_MouseLeave);
            this.BTN_TITLEBAR_CLOSE.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BTN_TITLEBAR_CLOSE_MouseMove);
            // 
            // PANEL_TitleBar
            // 
            resources.ApplyResources(this.PANEL_TitleBar, "PANEL_TitleBar");
            this.PANEL_TitleBar.BackgroundImage = global::iKnow.Properties.Resources.main_title_bar_4096x112;
            this.PANEL_TitleBar.Controls.Add(this.LB_Title);
            this.PANEL_TitleBar.Controls.Add(this.BTN_TITLEBAR_CLOSE);
            this.PANEL_TitleBar.Name = "PANEL_TitleBar";
            // 
            // LB_Title
            // 
            resources.ApplyResources(this.LB_Title, "LB_Title");
            this.LB_Title.BackColor = System.Drawing.Color.Transparent;
            this.LB_Title.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.LB_Title.Name = "LB_Title";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.CHECK_EXPIRE_DATE);
            this.panel1.Controls.Add(this.CHECK_CHECKIN_DATE);
            this.panel1.Controls.Add(this.DTP_EXPIRE_DATE_T);
            this.panel1.Controls.Add(this.BTN_OK);
            this.panel1.Controls.Add(this.DTP_EXPIRE_DATE_F);
            this.panel1.Controls.Add(this.DTP_CHECKIN_DATE_F);
            this.panel1.Controls.Add(this.DTP_CHECKIN_DATE_T);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // FormFilter
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(234)))), ((int)(((byte)(246)))));
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.PANEL_TitleBar);
            this.Controls.Add(this.LB_TO_2);
            this.Controls.Add(this.LB_FROM_2);
            this.Controls.Add(this.LB_TO_1);
            this.Controls.Add(this.LB_FROM_1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormFilter";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormFilter_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.FormFilter_Load);
            this.PANEL_TitleBar.ResumeLayout(false);
            this.PANEL_TitleBar.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DateTimePicker DTP_EXPIRE_DATE_T;
        private System.Windows.Forms.DateTimePicker DTP_EXPIRE_DATE_F;
        private System.Windows.Forms.CheckBox CHECK_EXPIRE_DATE;
        private System.Windows.Forms.Button BTN_OK;
        private System.Windows.Forms.DateTimePicker DTP_CHECKIN_DATE_T;
        private System.Windows.Forms.DateTimePicker DTP_CHECKIN_DATE_F;
        private System.Windows.Forms.CheckBox CHECK_CHECKIN_DATE;
        private System.Windows.Forms.Label LB_TO_2;
        private System.Windows.Forms.Label LB_FROM_2;
        private System.Windows.Forms.Label LB_TO_1;
        private System.Windows.Forms.Label LB_FROM_1;
        private System.Windows.Forms.Button BTN_TITLEBAR_CLOSE;
        private System.Windows.Forms.Panel PANEL_TitleBar;
        private System.Windows.Forms.Label LB_Title;
        private System.Windows.Forms.Panel panel1;




    }
}
