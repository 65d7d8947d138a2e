using System.Drawing;

namespace System.Windows.Forms
{
    /// <summary>
    /// A message box that closes itself after the given time. It is shown modally on the calling
    /// thread (the UI thread or a worker thread), so the call returns once the box is closed.
    /// </summary>
    public static class MessageBoxEx
    {
        public static void Show(string text, string caption, int milliseconds)
        {
            using (Form box = new Form())
            using (Label label = new Label())
            using (Button button = new Button())
            using (Timer timer = new Timer())
            {
                box.Text = caption;
                box.FormBorderStyle = FormBorderStyle.FixedDialog;
                box.MinimizeBox = false;
                box.MaximizeBox = false;
                box.ShowInTaskbar = false;
                box.TopMost = true;
                box.StartPosition = FormStartPosition.CenterScreen;
                box.ClientSize = new Size(320, 110);

                label.Text = text;
                label.TextAlign = ContentAlignment.MiddleCenter;
                label.SetBounds(10, 10, 300, 50);

                button.Text = "OK";
                button.DialogResult = DialogResult.OK;
                button.SetBounds(120, 70, 80, 28);

                box.Controls.Add(label);
                box.Controls.Add(button);
                box.AcceptButton = button;

                // The timer belongs to this thread's message loop, which ShowDialog runs.
                timer.Interval = milliseconds;
                timer.Tick += delegate
                {
                    timer.Stop();
                    box.Close();
                };
                timer.Start();
                box.ShowDialog();
            }
        }
    }
}
