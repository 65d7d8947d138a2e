namespace iKnow
{
    partial class FormMsgBox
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
            this.PANEL_TitleBar = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.BTN_TITLEBAR_CLOSE = new System.Windows.Forms.Button();
            this.BTN_OK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.PANEL_TitleBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // PANEL_TitleBar
            // 
            this.PANEL_TitleBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.PANEL_TitleBar.BackgroundImage = global::iKnow.Properties.Resources.main_title_bar_4096x112;
            this.PANEL_TitleBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.PANEL_TitleBar.Controls.Add(this.pictureBox2);
            this.PANEL_TitleBar.Controls.Add(this.pictureBox1);
            this.PANEL_TitleBar.Controls.Add(this.BTN_TITLEBAR_CLOSE);
            this.PANEL_TitleBar.Location = new System.Drawing.Point(0, 0);
            this.PANEL_TitleBar.Name = "PANEL_TitleBar";
            this.PANEL_TitleBar.Size = new System.Drawing.Size(372, 46);
            this.PANEL_TitleBar.TabIndex = 42;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.BackgroundImage = global::iKnow.Properties.Resources.iknow_140x96;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox2.Location = new System.Drawing.Point(50, 1);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(77, 40);
            this.pictureBox2.TabIndex = 6;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.BackgroundImage = global::iKnow.Properties.Resources.iKnowAppIcon_512x512;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox1.Location = new System.Drawing.Point(12, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(36, 36);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // BTN_TITLEBAR_CLOSE
            // 
            this.BTN_TITLEBAR_CLOSE.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.BTN_TITLEBAR_CLOSE.BackgroundImage = global::iKnow.Properties.Resources.ic_close_48x48_normal;
            this.BTN_TITLEBAR_CLOSE.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_TITLEBAR_CLOSE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTN_TITLEBAR_CLOSE.ForeColor = System.Drawing.SystemColors.Window;
            this.BTN_TITLEBAR_CLOSE.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BTN_TITLEBAR_CLOSE.Location = new System.Drawing.Point(328, 9);
            this.BTN_TITLEBAR_CLOSE.Name = "BTN_TITLEBAR_CLOSE";
            this.BTN_TITLEBAR_CLOSE.Size = new System.Drawing.Size(25, 25);
            this.BTN_TITLEBAR_CLOSE.TabIndex = 0;
            this.BTN_TITLEBAR_CLOSE.UseVisualStyleBackColor = true;
            this.BTN_TITLEBAR_CLOSE.Click += new System.EventHandler(this.BTN_TITLEBAR_CLOSE_Click);
            this.BTN_TITLEBAR_CLOSE.MouseLeave += new System.EventHandler(this.BTN_TITLEBAR_CLOSE_MouseLeave);
            this.BTN_TITLEBAR_CLOSE.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BTN_TITLEBAR_CLOSE_MouseMove);
            // 
            // BTN_OK
            // 
            this.BTN_OK.BackgroundImage = global::iKnow.Properties.Resources.btn_1_384x96_normal;
            this.BTN_OK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTN_OK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTN_OK.Font = new System.Drawing.Font("Microsoft JhengHei", 12F);
            this.BTN_OK.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.BTN_OK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BTN_OK.Location = new System.Drawing.Point(75, 166);
            this.BTN_OK.Margin = new System.Windows.Forms.Padding(4);
            this.BTN_OK.Name = "BTN_OK";
            this.BTN_OK.Size = new System.Drawing.Size(167, 48);
            this.BTN_OK.TabIndex = 43;
            this.BTN_OK.Text = "確定";
            this.BTN_OK.UseVisualStyleBackColor = true;
            this.BTN_OK.Click += new System.EventHandler(this.BTN_OK_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft JhengHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label1.Location = new System.Drawing.Point(45, 72);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 30);
            this.label1.TabIndex = 44;
            this.label1.Text = "Msg";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.BTN_OK);
            this.panel1.Location = new System.Drawing.Point(20, 68);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(327, 243);
            this.panel1.TabIndex = 48;
            // 
            // FormMsgBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(234)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(372, 332);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.PANEL_TitleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormMsgBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FormMsgBox";
            this.PANEL_TitleBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel PANEL_TitleBar;
        private System.Windows.Forms.Button BTN_TITLEBAR_CLOSE;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button BTN_OK;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel1;
    }
}
