/*
 * Shows a borderless status popup whose panel colour and message switch between a pass state
 * (green) and a dose state (yellow). isPass and notPass update the popup in place. The close
 * button and loss of focus both hide the form and clear isShow without disposing it, so one
 * instance can be reused.
 */
namespace iKnow
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FormMsgBox5 : Form
    {
        private Button BTN_TITLEBAR_CLOSE;
        private IContainer components;
        private Label label1;
        public bool isShow = false;
        private System.Windows.Forms.Panel panel1;
        private FormMain form;
        /// <summary>
        /// cGreen is the pass colour and cYellow the dose colour. The designer gives the panel the
        /// same values as cYellow, so the form starts in the yellow look.
        /// </summary>
        private Color cGreen = Color.FromArgb(45, 79, 39);
        private Color cRed = Color.FromArgb(211, 63, 63);
        private Color cYellow = Color.FromArgb(242, 204, 17);

        public FormMsgBox5(FormMain formmain)
        {
            this.InitializeComponent();
            this.form = formmain;
            base.CenterToParent();
            base.LostFocus += new EventHandler(this.MsgBox_LostFocus);
        }

        private void BTN_TITLEBAR_CLOSE_Click(object sender, EventArgs e)
        {
            this.isShow = false;
            base.Hide();
        }

        /// <summary>
        /// Takes focus whenever the form is activated, so a later switch away raises LostFocus and
        /// hides it.
        /// </summary>
        private void FormMsgBox5_Activated(object sender, EventArgs e)
        {
            Focus();
        }

        /// <summary>
        /// Always brings the form to the front, but changes the text and colour only when the label
        /// does not already show the pass string. A second isPass in a row therefore changes
        /// nothing except the z-order. A notPass followed by isPass switches the popup from yellow
        /// to green.
        /// </summary>
        public void isPass()
        {
            BringToFront();
            if (label1.Text != FormMain.m_ResLang.GetString("MESSAGE_LB_UVCI_PASS"))
            {
                label1.Text = FormMain.m_ResLang.GetString("MESSAGE_LB_UVCI_PASS");
                panel1.BackColor = cGreen;
            }
        }

        /// <summary>
        /// Mirrors isPass with the dose string and cYellow. Because the check compares label text,
        /// alternating calls swap the state every time.
        /// </summary>
        public void notPass()
        {
            BringToFront();
            if (label1.Text != FormMain.m_ResLang.GetString("MESSAGE_LB_UVCI_DOSE"))
            {
                label1.Text = FormMain.m_ResLang.GetString("MESSAGE_LB_UVCI_DOSE");
                panel1.BackColor = cYellow;
            }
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
            panel1 = new System.Windows.Forms.Panel();
            BTN_TITLEBAR_CLOSE = new Button();
            label1 = new Label();
            panel1.SuspendLayout();
            base.SuspendLayout();
            panel1.BackColor = Color.FromArgb(242, 204, 17);
            panel1.Controls.Add(BTN_TITLEBAR_CLOSE);
            panel1.Controls.Add(label1);
            panel1.Location = new Point(5, 5);
            panel1.Name = "panel1";
            panel1.Size = new Size(666, 219);
            panel1.TabIndex = 48;
            BTN_TITLEBAR_CLOSE.Anchor = AnchorStyles.Right;
            BTN_TITLEBAR_CLOSE.BackgroundImage = global::iKnow.Properties.Resources.ic_close_48x48_normal;
            BTN_TITLEBAR_CLOSE.BackgroundImageLayout = ImageLayout.Zoom;
            BTN_TITLEBAR_CLOSE.FlatStyle = FlatStyle.Flat;
            BTN_TITLEBAR_CLOSE.ForeColor = SystemColors.Window;
            BTN_TITLEBAR_CLOSE.ImeMode = ImeMode.NoControl;
            BTN_TITLEBAR_CLOSE.Location = new Point(629, 0x11);
            BTN_TITLEBAR_CLOSE.Name = "BTN_TITLEBAR_CLOSE";
            BTN_TITLEBAR_CLOSE.Size = new Size(0x19, 0x19);
            BTN_TITLEBAR_CLOSE.TabIndex = 0x31;
            BTN_TITLEBAR_CLOSE.UseVisualStyleBackColor = true;
            BTN_TITLEBAR_CLOSE.Click += new EventHandler(BTN_TITLEBAR_CLOSE_Click);
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft JhengHei", 20f, FontStyle.Bold, GraphicsUnit.Point, 0x88);
            label1.ForeColor = Color.White;
            label1.Location = new Point(0x17, 0x4f);
            label1.Name = "label1";
            label1.Size = new Size(0x270, 0x32);
            label1.TabIndex = 0x2c;
            label1.Text = "Have not been fully vaccinated.";
            label1.TextAlign = ContentAlignment.MiddleCenter;
            base.AutoScaleDimensions = new SizeF(9f, 18f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.BackColor = Color.FromArgb(0xdf, 0xea, 0xf6);
            base.ClientSize = new Size(0x2a4, 0xe5);
            base.Controls.Add(panel1);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Margin = new Padding(4);
            base.Name = "FormMsgBox5";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "FormMsgBox";
            base.Activated += new EventHandler(FormMsgBox5_Activated);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            base.ResumeLayout(false);
        }

        private void MsgBox_LostFocus(object sender, EventArgs e)
        {
            this.isShow = false;
            base.Hide();
        }
    }
}
