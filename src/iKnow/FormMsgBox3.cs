/*
 * Shows a borderless alert with a message supplied by the caller, centred on its parent. It leaves
 * in two ways: the close button calls Close, and losing focus only hides it. Both clear the public
 * isShow flag. When nType is 0 the close button is hidden, so losing focus is the only way to
 * dismiss it.
 */
namespace iKnow
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FormMsgBox3 : Form
    {
        private Button BTN_TITLEBAR_CLOSE;
        private IContainer components;
        public bool isShow = false;
        private Label label1;
        private System.Windows.Forms.Panel panel1;
        private FormMain form;

        /// <summary>
        /// szAlert replaces the designer text of label1. Any nType other than 0 keeps the close
        /// button visible.
        /// </summary>
        public FormMsgBox3(FormMain formmain, string szAlert, int nType)
        {
            this.InitializeComponent();
            this.form = formmain;
            if (nType == 0)
            {
                BTN_TITLEBAR_CLOSE.Visible = false;
            }
            label1.Text = szAlert;
            base.CenterToParent();
            base.LostFocus += new EventHandler(this.MsgBox_LostFocus);
        }

        private void BTN_TITLEBAR_CLOSE_Click(object sender, EventArgs e)
        {
            this.isShow = false;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            label1 = new Label();
            panel1 = new System.Windows.Forms.Panel();
            BTN_TITLEBAR_CLOSE = new Button();
            panel1.SuspendLayout();
            base.SuspendLayout();
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft JhengHei", 12f, FontStyle.Regular, GraphicsUnit.Point, 0x88);
            label1.Location = new Point(0x29, 0x1f);
            label1.Name = "label1";
            label1.Size = new Size(0x259, 120);
            label1.TabIndex = 0x2c;
            label1.Text = "請將證件翻面再掃\n\n\n若不想進行雙面合併，請到[設定]->[進階]中關閉設定。";
            panel1.BackColor = Color.White;
            panel1.Controls.Add(BTN_TITLEBAR_CLOSE);
            panel1.Controls.Add(label1);
            panel1.Location = new Point(12, 12);
            panel1.Name = "panel1";
            panel1.Size = new Size(0x36f, 205);
            panel1.TabIndex = 0x30;
            BTN_TITLEBAR_CLOSE.Anchor = AnchorStyles.Right;
            BTN_TITLEBAR_CLOSE.BackgroundImage = global::iKnow.Properties.Resources.ic_close_48x48_normal;
            BTN_TITLEBAR_CLOSE.BackgroundImageLayout = ImageLayout.Zoom;
            BTN_TITLEBAR_CLOSE.FlatStyle = FlatStyle.Flat;
            BTN_TITLEBAR_CLOSE.ForeColor = SystemColors.Window;
            BTN_TITLEBAR_CLOSE.ImeMode = ImeMode.NoControl;
            BTN_TITLEBAR_CLOSE.Location = new Point(0x34a, 10);
            BTN_TITLEBAR_CLOSE.Name = "BTN_TITLEBAR_CLOSE";
            BTN_TITLEBAR_CLOSE.Size = new Size(0x19, 0x19);
            BTN_TITLEBAR_CLOSE.TabIndex = 0x31;
            BTN_TITLEBAR_CLOSE.UseVisualStyleBackColor = true;
            BTN_TITLEBAR_CLOSE.Click += new EventHandler(BTN_TITLEBAR_CLOSE_Click);
            base.AutoScaleDimensions = new SizeF(9f, 18f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.BackColor = Color.FromArgb(0xdf, 0xea, 0xf6);
            base.ClientSize = new Size(0x387, 0xe5);
            base.Controls.Add(panel1);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Margin = new Padding(4);
            base.Name = "FormMsgBox3";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "FormMsgBox";
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Hides rather than closes, so the same instance can be shown again later.
        /// </summary>
        private void MsgBox_LostFocus(object sender, EventArgs e)
        {
            this.isShow = false;
            base.Hide();
        }
    }
}
