/*
 * Shows a borderless confirmation dialog that accepts only when the user has typed exactly
 * "delete" into its text box. The OK button and the Enter key both run the same check. A match
 * sets DialogResult to OK and hides the form. A miss shows the red error label and leaves the form
 * open. Cancel and the title-bar close button both set DialogResult to Cancel and hide the form.
 * Every path clears the text box, so a later showing starts empty.
 */
namespace iKnow
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FormMsgBox2 : Form
    {
        private Button BTN_Cancel;
        private Button BTN_OK;
        private Button BTN_TITLEBAR_CLOSE;
        private IContainer components;
        private Label label1;
        private Label label2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel PANEL_TitleBar;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        public TextBox textBox1;
        private FormMain form;

        /// <summary>
        /// Replaces the designer's fixed texts with strings from FormMain.m_ResLang, so this must
        /// run after InitializeComponent. The error label stays hidden until a failed attempt.
        /// </summary>
        public FormMsgBox2(FormMain formmain)
        {
            this.InitializeComponent();
            this.form = formmain;
            label2.Visible = false;
            label1.Text = FormMain.m_ResLang.GetString("MSG_DELETEALLCONFIRM");
            label2.Text = FormMain.m_ResLang.GetString("MSG_DELETEALLCONFIRM2");
            BTN_OK.Text = FormMain.m_ResLang.GetString("FILTER_BTN_OK");
            BTN_Cancel.Text = FormMain.m_ResLang.GetString("FILTER_BTN_CANCEL");
        }

        private void BTN_Cancel_Click(object sender, EventArgs e)
        {
            label2.Visible = false;
            textBox1.Clear();
            base.DialogResult = DialogResult.Cancel;
            Hide();
        }

        /// <summary>
        /// The comparison is exact and case-sensitive: "Delete" or "delete " shows the error. The
        /// text is cleared on both paths, so a wrong entry must be retyped in full.
        /// </summary>
        private void BTN_OK_Click(object sender, EventArgs e)
        {
            if (textBox1.Text == "delete")
            {
                base.DialogResult = DialogResult.OK;
                label2.Visible = false;
                Hide();
            }
            else
            {
                label2.Visible = true;
            }
            textBox1.Clear();
        }

        /// <summary>
        /// Behaves the same as Cancel, so closing from the title bar counts as a refusal.
        /// </summary>
        private void BTN_TITLEBAR_CLOSE_Click(object sender, EventArgs e)
        {
            label2.Visible = false;
            textBox1.Clear();
            base.DialogResult = DialogResult.Cancel;
            Hide();
        }

        /// <summary>
        /// MouseMove sets the pressed image on every move and this restores the normal image,
        /// giving a hover effect.
        /// </summary>
        private void BTN_TITLEBAR_CLOSE_MouseLeave(object sender, EventArgs e)
        {
            BTN_TITLEBAR_CLOSE.BackgroundImage = global::iKnow.Properties.Resources.ic_close_48x48_normal;
        }

        private void BTN_TITLEBAR_CLOSE_MouseMove(object sender, MouseEventArgs e)
        {
            BTN_TITLEBAR_CLOSE.BackgroundImage = global::iKnow.Properties.Resources.ic_close_48x48_pressed;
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
            PANEL_TitleBar = new System.Windows.Forms.Panel();
            pictureBox2 = new PictureBox();
            pictureBox1 = new PictureBox();
            BTN_TITLEBAR_CLOSE = new Button();
            BTN_OK = new Button();
            label1 = new Label();
            textBox1 = new TextBox();
            BTN_Cancel = new Button();
            label2 = new Label();
            panel1 = new System.Windows.Forms.Panel();
            PANEL_TitleBar.SuspendLayout();
            ((ISupportInitialize)pictureBox2).BeginInit();
            ((ISupportInitialize)pictureBox1).BeginInit();
            panel1.SuspendLayout();
            base.SuspendLayout();
            PANEL_TitleBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            PANEL_TitleBar.BackgroundImage = global::iKnow.Properties.Resources.main_title_bar_4096x112;
            PANEL_TitleBar.BackgroundImageLayout = ImageLayout.Stretch;
            PANEL_TitleBar.Controls.Add(pictureBox2);
            PANEL_TitleBar.Controls.Add(pictureBox1);
            PANEL_TitleBar.Controls.Add(BTN_TITLEBAR_CLOSE);
            PANEL_TitleBar.Location = new Point(0, 0);
            PANEL_TitleBar.Name = "PANEL_TitleBar";
            PANEL_TitleBar.Size = new Size(0x216, 0x2e);
            PANEL_TitleBar.TabIndex = 0x2a;
            pictureBox2.BackColor = Color.Transparent;
            pictureBox2.BackgroundImage = global::iKnow.Properties.Resources.pelnovel_140x96;
            pictureBox2.BackgroundImageLayout = ImageLayout.Zoom;
            pictureBox2.Location = new Point(50, 1);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(0x4d, 0x28);
            pictureBox2.TabIndex = 6;
            pictureBox2.TabStop = false;
            pictureBox1.BackColor = Color.Transparent;
            pictureBox1.BackgroundImage = global::iKnow.Properties.Resources.pelnoVelAppIcon_512x512;
            pictureBox1.BackgroundImageLayout = ImageLayout.Zoom;
            pictureBox1.Location = new Point(12, 5);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(0x24, 0x24);
            pictureBox1.TabIndex = 5;
            pictureBox1.TabStop = false;
            BTN_TITLEBAR_CLOSE.Anchor = AnchorStyles.Right;
            BTN_TITLEBAR_CLOSE.BackgroundImage = global::iKnow.Properties.Resources.ic_close_48x48_normal;
            BTN_TITLEBAR_CLOSE.BackgroundImageLayout = ImageLayout.Zoom;
            BTN_TITLEBAR_CLOSE.FlatStyle = FlatStyle.Flat;
            BTN_TITLEBAR_CLOSE.ForeColor = SystemColors.Window;
            BTN_TITLEBAR_CLOSE.ImeMode = ImeMode.NoControl;
            BTN_TITLEBAR_CLOSE.Location = new Point(490, 9);
            BTN_TITLEBAR_CLOSE.Name = "BTN_TITLEBAR_CLOSE";
            BTN_TITLEBAR_CLOSE.Size = new Size(0x19, 0x19);
            BTN_TITLEBAR_CLOSE.TabIndex = 0;
            BTN_TITLEBAR_CLOSE.UseVisualStyleBackColor = true;
            BTN_TITLEBAR_CLOSE.Click += new EventHandler(BTN_TITLEBAR_CLOSE_Click);
            BTN_TITLEBAR_CLOSE.MouseLeave += new EventHandler(BTN_TITLEBAR_CLOSE_MouseLeave);
            BTN_TITLEBAR_CLOSE.MouseMove += new MouseEventHandler(BTN_TITLEBAR_CLOSE_MouseMove);
            BTN_OK.BackgroundImage = global::iKnow.Properties.Resources.btn_1_384x96_normal;
            BTN_OK.BackgroundImageLayout = ImageLayout.Zoom;
            BTN_OK.FlatStyle = FlatStyle.Flat;
            BTN_OK.Font = new Font("Microsoft JhengHei", 12f);
            BTN_OK.ForeColor = SystemColors.ControlLightLight;
            BTN_OK.ImeMode = ImeMode.NoControl;
            BTN_OK.Location = new Point(30, 0x77);
            BTN_OK.Margin = new Padding(4);
            BTN_OK.Name = "BTN_OK";
            BTN_OK.Size = new Size(0xa7, 0x30);
            BTN_OK.TabIndex = 0x2b;
            BTN_OK.Text = "確定";
            BTN_OK.UseVisualStyleBackColor = true;
            BTN_OK.Click += new EventHandler(BTN_OK_Click);
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft JhengHei", 12f, FontStyle.Regular, GraphicsUnit.Point, 0x88);
            label1.Location = new Point(14, 13);
            label1.Name = "label1";
            label1.Size = new Size(0x171, 30);
            label1.TabIndex = 0x2c;
            label1.Text = "請輸入\"delete\"來刪除所有資料。";
            textBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textBox1.Font = new Font("Microsoft JhengHei", 12f, FontStyle.Regular, GraphicsUnit.Point, 0x88);
            textBox1.Location = new Point(0x13, 60);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(0x1be, 0x27);
            textBox1.TabIndex = 0x2d;
            textBox1.KeyDown += new KeyEventHandler(textBox1_KeyDown);
            textBox1.MouseDown += new MouseEventHandler(textBox1_MouseDown);
            BTN_Cancel.BackgroundImage = global::iKnow.Properties.Resources.btn_1_384x96_normal;
            BTN_Cancel.BackgroundImageLayout = ImageLayout.Zoom;
            BTN_Cancel.FlatStyle = FlatStyle.Flat;
            BTN_Cancel.Font = new Font("Microsoft JhengHei", 12f);
            BTN_Cancel.ForeColor = SystemColors.ControlLightLight;
            BTN_Cancel.ImeMode = ImeMode.NoControl;
            BTN_Cancel.Location = new Point(0x12a, 0x77);
            BTN_Cancel.Margin = new Padding(4);
            BTN_Cancel.Name = "BTN_Cancel";
            BTN_Cancel.Size = new Size(0xa7, 0x30);
            BTN_Cancel.TabIndex = 0x2e;
            BTN_Cancel.Text = "取消";
            BTN_Cancel.UseVisualStyleBackColor = true;
            BTN_Cancel.Click += new EventHandler(BTN_Cancel_Click);
            label2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label2.AutoSize = true;
            label2.Font = new Font("Microsoft JhengHei", 12f, FontStyle.Regular, GraphicsUnit.Point, 0x88);
            label2.ForeColor = Color.Red;
            label2.Location = new Point(0x165, 0x55);
            label2.Name = "label2";
            label2.Size = new Size(0x5d, 30);
            label2.TabIndex = 0x2f;
            label2.Text = "ErrMsg";
            label2.Visible = false;
            panel1.BackColor = Color.White;
            panel1.Controls.Add(label1);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(BTN_OK);
            panel1.Controls.Add(BTN_Cancel);
            panel1.Controls.Add(textBox1);
            panel1.Location = new Point(20, 0x3f);
            panel1.Name = "panel1";
            panel1.Size = new Size(0x1eb, 0xb9);
            panel1.TabIndex = 0x30;
            base.AutoScaleDimensions = new SizeF(9f, 18f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.BackColor = Color.FromArgb(0xdf, 0xea, 0xf6);
            base.ClientSize = new Size(0x216, 0x110);
            base.Controls.Add(panel1);
            base.Controls.Add(PANEL_TitleBar);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Margin = new Padding(4);
            base.Name = "FormMsgBox2";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "FormMsgBox";
            PANEL_TitleBar.ResumeLayout(false);
            ((ISupportInitialize)pictureBox2).EndInit();
            ((ISupportInitialize)pictureBox1).EndInit();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Enter runs the OK check directly; passing nulls works because BTN_OK_Click reads neither
        /// argument.
        /// </summary>
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                BTN_OK_Click(null, null);
            }
        }

        /// <summary>
        /// Clicking into the box hides the error left by a previous failed attempt.
        /// </summary>
        private void textBox1_MouseDown(object sender, MouseEventArgs e)
        {
            label2.Visible = false;
        }
    }
}
