/*
 * A borderless, maximized black window shows one image, or two side by side, each zoomed to fit
 * its box. SetImage fills the boxes and hides the second box when it has no image, and
 * LayoutImages then splits the width, again on every resize. A click on an image, Esc, or a close
 * by the user only hides the form, so the same instance can be shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace iKnow
{
    /// <summary>
    /// Shows one image, or a card's two sides side by side, over the whole screen. A click or Esc
    /// hides it again; the main window keeps the one instance.
    /// </summary>
    public class FormFullScreen : Form
    {
        private PictureBox PIC_1;
        private PictureBox PIC_2;

        public FormFullScreen()
        {
            PIC_1 = new PictureBox();
            PIC_2 = new PictureBox();
            foreach (PictureBox pic in new PictureBox[] { PIC_1, PIC_2 })
            {
                pic.SizeMode = PictureBoxSizeMode.Zoom;
                pic.BackColor = Color.Black;
                pic.Click += (s, e) => Hide();
                Controls.Add(pic);
            }
            BackColor = Color.Black;
            FormBorderStyle = FormBorderStyle.None;
            WindowState = FormWindowState.Maximized;
            ShowInTaskbar = false;
            // KeyPreview lets the form see Esc even while a picture box has focus.
            KeyPreview = true;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Hide(); };
            Resize += (s, e) => LayoutImages();
            // Only a user close is turned into Hide; other close reasons go ahead.
            FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } };
        }

        public void SetImage(Image image)
        {
            SetImage(image, null);
        }

        public void SetImage(Image image1, Image image2)
        {
            PIC_1.Image = image1;
            PIC_2.Image = image2;
            PIC_2.Visible = (image2 != null);
            LayoutImages();
        }

        private void LayoutImages()
        {
            // With a 1921-pixel width and two images, PIC_1 gets 960 and PIC_2 gets 961. With one
            // image, PIC_1 gets the full width and the hidden PIC_2 gets 0.
            int nWidth = PIC_2.Visible ? ClientSize.Width / 2 : ClientSize.Width;
            PIC_1.SetBounds(0, 0, nWidth, ClientSize.Height);
            PIC_2.SetBounds(nWidth, 0, ClientSize.Width - nWidth, ClientSize.Height);
        }
    }
}
