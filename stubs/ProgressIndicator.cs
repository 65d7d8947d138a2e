// Stand-in for ProgressControls.ProgressIndicator, a busy-indicator control from a separate
// control library that is not available here: a ring of dots, one of them highlighted, that turns
// on a timer between Start() and Stop(), with an optional text (or percentage) in the middle.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ProgressControls
{
    public class ProgressIndicator : Control
    {
        private const int DotCount = 8;

        private Timer m_timer;
        private int m_nStep;
        private float m_fPercentage;
        private bool m_bShowText;

        public ProgressIndicator()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer
                     | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            ForeColor = Color.DimGray;
            m_timer = new Timer();
            m_timer.Interval = 100;
            m_timer.Tick += new EventHandler(Timer_Tick);
        }

        /// <summary>
        /// Shown in the middle (as "n%") when ShowText is set and Text is empty.
        /// </summary>
        [DefaultValue(0F)]
        public float Percentage
        {
            get { return m_fPercentage; }
            set
            {
                m_fPercentage = value;
                Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool ShowText
        {
            get { return m_bShowText; }
            set
            {
                m_bShowText = value;
                Invalidate();
            }
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        public void Start()
        {
            m_timer.Start();
        }

        public void Stop()
        {
            m_timer.Stop();
            m_nStep = 0;
            Invalidate();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            m_nStep = (m_nStep + 1) % DotCount;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            float size = Math.Min(ClientSize.Width, ClientSize.Height);
            float dot = size / 8F;
            float radius = (size - dot) / 2F - 1F;
            PointF center = new PointF(ClientSize.Width / 2F, ClientSize.Height / 2F);

            for (int i = 0; i < DotCount; i++)
            {
                double angle = 2 * Math.PI * i / DotCount - Math.PI / 2;
                float x = center.X + (float)(radius * Math.Cos(angle)) - dot / 2F;
                float y = center.Y + (float)(radius * Math.Sin(angle)) - dot / 2F;
                // The highlighted dot is the current step; the ones behind it fade out.
                int age = (m_nStep - i + DotCount) % DotCount;
                int alpha = m_timer.Enabled ? 255 - age * (200 / DotCount) : 60;
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(alpha, ForeColor)))
                {
                    g.FillEllipse(brush, x, y, dot, dot);
                }
            }

            if (m_bShowText)
            {
                string text = string.IsNullOrEmpty(Text) ? string.Format("{0:0}%", m_fPercentage) : Text;
                using (StringFormat format = new StringFormat())
                using (SolidBrush brush = new SolidBrush(ForeColor))
                {
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    g.DrawString(text, Font, brush, ClientRectangle, format);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
