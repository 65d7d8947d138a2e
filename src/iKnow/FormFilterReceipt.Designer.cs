namespace iKnow
{
    partial class FormFilterReceipt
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
        /// 此為設計工具支援所需的方法 - 請勿修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.BTN_OK = new System.Windows.Forms.Button();
            this.LB_RECEIPT = new System.Windows.Forms.Label();
            this.DTP_ISSUE_DATE_T = new System.Windows.Forms.DateTimePicker();
            this.DTP_ISSUE_DATE_F = new System.Windows.Forms.DateTimePicker();
            this.LB_TO_1_RECEIPT = new System.Windows.Forms.Label();
            this.LB_FROM_1_RECEIPT = new System.Windows.Forms.Label();
            this.PANEL_TitleBar = new System.Windows.Forms.Panel();
            this.LB_Title = new System.Windows.Forms.Label();
            this.BTN_TITLEBAR_CLOSE = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.PANEL_TitleBar.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // BTN_OK
            // 
            this.BTN_OK.BackgroundImage = global::iKnow.Properties.Resources.btn_1_384x96_normal;
            this.BTN_OK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_OK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTN_OK.Font = new System.Drawing.Font("Microsoft JhengHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.BTN_OK.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.BTN_OK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BTN_OK.Location = new System.Drawing.Point(163, 174);
            this.BTN_OK.Margin = new System.Windows.Forms.Padding(4);
            this.BTN_OK.Name = "BTN_OK";
            this.BTN_OK.Size = new System.Drawing.Size(167, 48);
            this.BTN_OK.TabIndex = 17;
            this.BTN_OK.Text = "確定";
            this.BTN_OK.UseVisualStyleBackColor = true;
            this.BTN_OK.Click += new System.EventHandler(this.BTN_OK_Click);
            // 
            // LB_RECEIPT
            // 
            this.LB_RECEIPT.AutoSize = true;
            this.LB_RECEIPT.Font = new System.Drawing.Font("Microsoft JhengHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.LB_RECEIPT.Location = new System.Drawing.Point(15, 14);
            this.LB_RECEIPT.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LB_RECEIPT.Name = "LB_RECEIPT";
            this.LB_RECEIPT.Size = new System.Drawing.Size(157, 30);
            this.LB_RECEIPT.TabIndex = 18;
            this.LB_RECEIPT.Text = "發票開立日期";
            // 
            // DTP_ISSUE_DATE_T
            // 
            this.DTP_ISSUE_DATE_T.CalendarFont = new System.Drawing.Font("Microsoft JhengHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.DTP_ISSUE_DATE_T.CustomFormat = "yyyy / MM / dd ";
            this.DTP_ISSUE_DATE_T.Font = new System.Drawing.Font("Microsoft JhengHei", 12F);
            this.DTP_ISSUE_DATE_T.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DTP_ISSUE_DATE_T.Location = new System.Drawing.Point(68, 104);
            this.DTP_ISSUE_DATE_T.Margin = new System.Windows.Forms.Padding(4);
            this.DTP_ISSUE_DATE_T.Name = "DTP_ISSUE_DATE_T";
            this.DTP_ISSUE_DATE_T.Size = new System.Drawing.Size(262, 39);
            this.DTP_ISSUE_DATE_T.TabIndex = 25;
            // 
            // DTP_ISSUE_DATE_F
            // 
            this.DTP_ISSUE_DATE_F.CalendarFont = new System.Drawing.Font("Microsoft JhengHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.DTP_ISSUE_DATE_F.CustomFormat = "yyyy / MM / dd";
            this.DTP_ISSUE_DATE_F.Font = new System.Drawing.Font("Microsoft JhengHei", 12F);
            this.DTP_ISSUE_DATE_F.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DTP_ISSUE_DATE_F.Location = new System.Drawing.Point(68, 61);
            this.DTP_ISSUE_DATE_F.Margin = new System.Windows.Forms.Padding(4);
            this.DTP_ISSUE_DATE_F.Name = "DTP_ISSUE_DATE_F";
            this.DTP_ISSUE_DATE_F.Size = new System.Drawing.Size(262, 39);
            this.DTP_ISSUE_DATE_F.TabIndex = 23;
            // 
            // LB_TO_1_RECEIPT
            // 
            this.LB_TO_1_RECEIPT.Font = new System.Drawing.Font("Microsoft JhengHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.LB_TO_1_RECEIPT.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LB_TO_1_RECEIPT.Location = new System.Drawing.Point(15, 110);
            this.LB_TO_1_RECEIPT.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LB_TO_1_RECEIPT.Name = "LB_TO_1_RECEIPT";
            this.LB_TO_1_RECEIPT.Size = new System.Drawing.Size(150, 32);
            this.LB_TO_1_RECEIPT.TabIndex = 26;
            // 
            // LB_FROM_1_RECEIPT
            // 
            this.LB_FROM_1_RECEIPT.Font = new System.Drawing.Font("Microsoft JhengHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.LB_FROM_1_RECEIPT.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LB_FROM_1_RECEIPT.Location = new System.Drawing.Point(15, 67);
            this.LB_FROM_1_RECEIPT.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LB_FROM_1_RECEIPT.Name = "LB_FROM_1_RECEIPT";
            this.LB_FROM_1_RECEIPT.Size = new System.Drawing.Size(150, 32);
            this.LB_FROM_1_RECEIPT.TabIndex = 24;
            // 
            // PANEL_TitleBar
            // 
            this.PANEL_TitleBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PANEL_TitleBar.BackgroundImage = global::iKnow.Properties.Resources.main_title_bar_4096x112;
            this.PANEL_TitleBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.PANEL_TitleBar.Controls.Add(this.LB_Title);
            this.PANEL_TitleBar.Controls.Add(this.BTN_TITLEBAR_CLOSE);
            this.PANEL_TitleBar.Location = new System.Drawing.Point(0, 0);
            this.PANEL_TitleBar.Name = "PANEL_TitleBar";
            this.PANEL_TitleBar.Size = new System.Drawing.Size(384, 46);
            this.PANEL_TitleBar.TabIndex = 43;
            // 
            // LB_Title
            // 
            this.LB_Title.AutoSize = true;
            this.LB_Title.BackColor = System.Drawing.Color.Transparent;
            this.LB_Title.Font = new System.Drawing.Font("Microsoft JhengHei", 15F, System.Drawing.FontStyle.Bold);
            this.LB_Title.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.LB_Title.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LB_Title.Location = new System.Drawing.Point(12, 11);
            this.LB_Title.Name = "LB_Title";
            this.LB_Title.Size = new System.Drawing.Size(77, 38);
            this.LB_Title.TabIndex = 1;
            this.LB_Title.Text = "過濾";
            // 
            // BTN_TITLEBAR_CLOSE
            // 
            this.BTN_TITLEBAR_CLOSE.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.BTN_TITLEBAR_CLOSE.BackgroundImage = global::iKnow.Properties.Resources.ic_close_48x48_normal;
            this.BTN_TITLEBAR_CLOSE.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_TITLEBAR_CLOSE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTN_TITLEBAR_CLOSE.ForeColor = System.Drawing.SystemColors.Window;
            this.BTN_TITLEBAR_CLOSE.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BTN_TITLEBAR_CLOSE.Location = new System.Drawing.Point(339, 9);
            this.BTN_TITLEBAR_CLOSE.Name = "BTN_TITLEBAR_CLOSE";
            this.BTN_TITLEBAR_CLOSE.Size = new System.Drawing.Size(25, 25);
            this.BTN_TITLEBAR_CLOSE.TabIndex = 0;
            this.BTN_TITLEBAR_CLOSE.UseVisualStyleBackColor = true;
            this.BTN_TITLEBAR_CLOSE.Click += new System.EventHandler(this.BTN_TITLEBAR_CLOSE_Click);
            this.BTN_TITLEBAR_CLOSE.MouseLeave += new System.EventHandler(this.BTN_TITLEBAR_CLOSE_MouseLeave);
            this.BTN_TITLEBAR_CLOSE.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BTN_TITLEBAR_CLOSE_MouseMove);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.DTP_ISSUE_DATE_F);
            this.panel1.Controls.Add(this.LB_RECEIPT);
            this.panel1.Controls.Add(this.BTN_OK);
            this.panel1.Controls.Add(this.DTP_ISSUE_DATE_T);
            this.panel1.Controls.Add(this.LB_FROM_1_RECEIPT);
            this.panel1.Controls.Add(this.LB_TO_1_RECEIPT);
            this.panel1.Location = new System.Drawing.Point(19, 65);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(345, 236);
            this.panel1.TabIndex = 44;
            // 
            // FormFilterReceipt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(234)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(384, 324);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.PANEL_TitleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormFilterReceipt";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "過濾";
            this.PANEL_TitleBar.ResumeLayout(false);
            this.PANEL_TitleBar.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Button BTN_OK;
        private System.Windows.Forms.Label LB_RECEIPT;
        private System.Windows.Forms.DateTimePicker DTP_ISSUE_DATE_T;
        private System.Windows.Forms.DateTimePicker DTP_ISSUE_DATE_F;
        private System.Windows.Forms.Label LB_TO_1_RECEIPT;
        private System.Windows.Forms.Label LB_FROM_1_RECEIPT;
        private System.Windows.Forms.Panel PANEL_TitleBar;
        private System.Windows.Forms.Label LB_Title;
        private System.Windows.Forms.Button BTN_TITLEBAR_CLOSE;
        private System.Windows.Forms.Panel panel1;
    }
}
