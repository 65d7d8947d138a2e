using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace iKnow
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// The refresh button, shown while no scanner is found, lists the scanners again.
        /// </summary>
        private void BTN_DEVICE_REFRESH_Click(object sender, EventArgs e)
        {
            if (!RefreshDeviceWorker.IsBusy)
            {
                RefreshDeviceWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// DoWork of RefreshDeviceWorker (refresh button) and RefreshDevicesWorker (plug and unplug
        /// notice). The database upgrade stops scanning and starts it again when it ends, so the
        /// scanners are listed again only after the upgrade.
        /// </summary>
        private void RefreshDeviceWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (UpdateDatabaseWorker.IsBusy)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Runs on the UI thread that started the worker: closes the scanner, lists the scanners
        /// and opens the current one with the current type's scan settings.
        /// </summary>
        private void RefreshDeviceWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            InitDevices();
        }

        /// <summary>
        /// Started by the scan status callback when the scanner has no calibration data. The
        /// calibration runs as from the toolbar button, on the UI thread, and starts scanning
        /// again unless the user cancels it; while it runs the status is not reported again.
        /// </summary>
        private void CalibrationBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            m_bCalibration = true;
            Invoke(new MethodInvoker(delegate ()
            {
                BTN_CALIBRATION_Click(this, null);
            }));
            m_bCalibration = false;
        }
    }
}
