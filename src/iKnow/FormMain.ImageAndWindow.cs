/*
 * Holds the image helpers and window handlers of the main form. ConvertToBW and ConvertToGray both
 * read pixels through IL_GetBuffer, rewrite each pixel's three bytes in place, wrap the buffer in
 * a bitmap over unmanaged memory, and round-trip it through the same JPEG file in the temp folder
 * to get an independent result. IL_MergeImage stacks two bitmaps vertically into a new 24-bit
 * bitmap. The calibration handler turns recognition, saving and auto scan off on the scanner, runs
 * calibration, then turns them back on and restarts scanning. The rest handles title bar dragging,
 * button images, digit-only key input, license registration and shutdown.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace iKnow
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Turns each pixel pure white or pure black by comparing the plain average of its three
        /// bytes with a threshold set at 80 percent of the image's average brightness, and returns
        /// a new bitmap that has passed through JPEG compression.
        /// </summary>
        public static Bitmap ConvertToBW(Bitmap newImage)
        {
            byte[] buffer = null;
            // The returned stride is the byte length of one row, which can be larger than 3 *
            // Width because of row padding, so row starts are computed from it and never from the
            // width.
            int stride = FormMain.IL_GetBuffer(newImage, ref buffer);
            // Worked example: an average brightness of 150 gives 150 * 0.8 = 120, and the cast
            // truncates any fraction.
            int threshold = (int)(FormMain.IL_AvgBrightness(newImage) * 0.8);
            for (int i = 0; i < newImage.Height; i++)
            {
                int rowOffset = i * stride;
                for (int j = 0; j < newImage.Width; j++)
                {
                    int pixelOffset = 3 * j;
                    // Worked example with threshold 120: bytes 130, 110 and 100 average 113.33,
                    // which truncates to 113, so the pixel becomes black; a pixel that averages
                    // exactly 120 also becomes black, because only values strictly above the
                    // threshold turn white.
                    if ((int)((buffer[rowOffset + pixelOffset + 2] + buffer[rowOffset + pixelOffset + 1] + buffer[rowOffset + pixelOffset]) / 3.0) > threshold)
                    {
                        buffer[rowOffset + pixelOffset + 2] = byte.MaxValue;
                        buffer[rowOffset + pixelOffset + 1] = byte.MaxValue;
                        buffer[rowOffset + pixelOffset] = byte.MaxValue;
                    }
                    else
                    {
                        buffer[rowOffset + pixelOffset + 2] = 0;
                        buffer[rowOffset + pixelOffset + 1] = 0;
                        buffer[rowOffset + pixelOffset] = 0;
                    }
                }
            }
            // The full buffer, padding included, is copied, so the unmanaged block has the stride
            // and height that the Bitmap constructor below expects.
            int bufferSize = stride * newImage.Height;
            IntPtr bufferPtr = Marshal.AllocHGlobal(bufferSize);
            Marshal.Copy(buffer, 0, bufferPtr, bufferSize);
            // The Bitmap uses bufferPtr as its pixel memory without copying it, so the memory has
            // to stay allocated while that Bitmap is used. Saving to a JPEG and reloading it
            // gives a bitmap that no longer depends on bufferPtr, which is why the free comes only
            // after the reload.
            Bitmap bitmap = new Bitmap(newImage.Width, newImage.Height, stride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, bufferPtr);
            // Both converters write to the same file name in this folder, so a second call
            // overwrites the first call's file.
            if (!Directory.Exists(Path.GetTempPath() + "Belmeza\\\\iKnow"))
            {
                Directory.CreateDirectory(Path.GetTempPath() + "Belmeza\\\\iKnow");
            }
            FormMain.SaveJpeg(Path.GetTempPath() + "Belmeza\\\\iKnow\\\\TmpExport.jpg", bitmap);
            // A Bitmap loaded from a file keeps that file open until it is disposed, and
            // ConvertToGray writes to the same temp path, so the result is read from the file's
            // bytes in memory. JPEG is lossy, so pixels of the reloaded result can land between 0
            // and 255.
            Bitmap result = new Bitmap(new MemoryStream(File.ReadAllBytes(Path.GetTempPath() + "Belmeza\\\\iKnow\\\\TmpExport.jpg")));
            bitmap.Dispose();
            Marshal.FreeHGlobal(bufferPtr);
            return result;
        }

        /// <summary>
        /// Replaces each pixel's three bytes with their truncated plain average, so the result is
        /// gray. It then goes through the same unmanaged copy, JPEG save and reload steps as
        /// ConvertToBW, with the same rules about when memory is freed.
        /// </summary>
        public static Bitmap ConvertToGray(Bitmap newImage)
        {
            byte[] buffer = null;
            int stride = FormMain.IL_GetBuffer(newImage, ref buffer);
            FormMain.IL_AvgBrightness(newImage);
            for (int i = 0; i < newImage.Height; i++)
            {
                int rowOffset = i * stride;
                for (int j = 0; j < newImage.Width; j++)
                {
                    int pixelOffset = 3 * j;
                    // Worked example: bytes 200, 100 and 50 give 350 / 3.0 = 116.67, which becomes
                    // 116. The average of three bytes is never above 255, so the byte cast cannot
                    // overflow.
                    int gray = (int)((buffer[rowOffset + pixelOffset + 2] + buffer[rowOffset + pixelOffset + 1] + buffer[rowOffset + pixelOffset]) / 3.0);
                    buffer[rowOffset + pixelOffset + 2] = (byte)gray;
                    buffer[rowOffset + pixelOffset + 1] = (byte)gray;
                    buffer[rowOffset + pixelOffset] = (byte)gray;
                }
            }
            int bufferSize = stride * newImage.Height;
            IntPtr bufferPtr = Marshal.AllocHGlobal(bufferSize);
            Marshal.Copy(buffer, 0, bufferPtr, bufferSize);
            Bitmap bitmap = new Bitmap(newImage.Width, newImage.Height, stride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, bufferPtr);
            if (!Directory.Exists(Path.GetTempPath() + "Belmeza\\\\iKnow"))
            {
                Directory.CreateDirectory(Path.GetTempPath() + "Belmeza\\\\iKnow");
            }
            FormMain.SaveJpeg(Path.GetTempPath() + "Belmeza\\\\iKnow\\\\TmpExport.jpg", bitmap);
            Bitmap result = new Bitmap(new MemoryStream(File.ReadAllBytes(Path.GetTempPath() + "Belmeza\\\\iKnow\\\\TmpExport.jpg")));
            bitmap.Dispose();
            Marshal.FreeHGlobal(bufferPtr);
            return result;
        }

        /// <summary>
        /// Stacks ImageFront above ImageRear in a new 24-bit bitmap as wide as the wider input and
        /// as tall as both heights added. Returns 0 and sets TarImage on success, or returns -1 and
        /// leaves TarImage unchanged when an input is null or has a zero width or height.
        /// </summary>
        internal static int IL_MergeImage(Bitmap ImageFront, Bitmap ImageRear, int MergeType, ref Bitmap TarImage)
        {
            byte[] frontBuffer = null;
            int frontStride = FormMain.IL_GetBuffer(ImageFront, ref frontBuffer);
            byte[] rearBuffer = null;
            int rearStride = FormMain.IL_GetBuffer(ImageRear, ref rearBuffer);
            int width = 0;
            int height = 0;
            if (ImageFront == null || ImageRear == null)
            {
                return -1;
            }
            // Width is the larger of the two widths. The narrower image's rows are padded on the
            // right with black in the loops below.
            if (ImageFront.Width > ImageRear.Width)
            {
                width = ImageFront.Width;
            }
            else if (ImageFront.Width < ImageRear.Width)
            {
                width = ImageRear.Width;
            }
            else
            {
                // This branch runs only when the widths are equal, so in practice the check
                // rejects the case where both widths are zero or negative.
                if (ImageFront.Width != ImageRear.Width || ImageFront.Width <= 0 || ImageRear.Width <= 0)
                {
                    return -1;
                }
                width = ImageFront.Width;
            }
            if (ImageFront.Height > 0 && ImageRear.Height > 0)
            {
                // Worked example: a 100x50 front and an 80x30 rear give a 100x80 result; rows 0 to
                // 49 come from the front, rows 50 to 79 come from the rear, and columns 80 to 99
                // of those rear rows are black.
                height = ImageFront.Height + ImageRear.Height;
            }
            else
            {
                return -1;
            }
            Bitmap bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Rectangle rect = new Rectangle(0, 0, width, height);
            // The result takes the front image's DPI, and any different DPI on the rear image is
            // dropped.
            bitmap.SetResolution(ImageFront.HorizontalResolution, ImageFront.VerticalResolution);
            System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            int mergedSize = Math.Abs(bitmapData.Stride) * bitmap.Height;
            byte[] mergedBuffer = new byte[mergedSize];
            IntPtr scan = bitmapData.Scan0;
            // The locked bits are copied out first so the stride padding bytes, which the loops
            // never write, go back unchanged when the buffer is copied back.
            Marshal.Copy(scan, mergedBuffer, 0, mergedSize);
            // Target rows use the locked stride and source rows use the front image's own stride,
            // because the two can differ when the widths differ.
            for (int i = 0; i < ImageFront.Height; i++)
            {
                int targetRow = i * bitmapData.Stride;
                int sourceRow = i * frontStride;
                for (int j = 0; j < bitmapData.Width; j++)
                {
                    int pixelOffset = 3 * j;
                    // Columns past the front image's width get zero bytes, which is black.
                    if (j < ImageFront.Width)
                    {
                        mergedBuffer[targetRow + pixelOffset + 2] = frontBuffer[sourceRow + pixelOffset + 2];
                        mergedBuffer[targetRow + pixelOffset + 1] = frontBuffer[sourceRow + pixelOffset + 1];
                        mergedBuffer[targetRow + pixelOffset] = frontBuffer[sourceRow + pixelOffset];
                    }
                    else
                    {
                        mergedBuffer[targetRow + pixelOffset + 2] = 0;
                        mergedBuffer[targetRow + pixelOffset + 1] = 0;
                        mergedBuffer[targetRow + pixelOffset] = 0;
                    }
                }
            }
            // Rear rows start at row ImageFront.Height of the target, so the rear image's row
            // index is k minus the front height.
            for (int k = ImageFront.Height; k < bitmapData.Height; k++)
            {
                int targetRow = k * bitmapData.Stride;
                int sourceRow = (k - ImageFront.Height) * rearStride;
                for (int l = 0; l < bitmapData.Width; l++)
                {
                    int pixelOffset = 3 * l;
                    if (l < ImageRear.Width)
                    {
                        mergedBuffer[targetRow + pixelOffset + 2] = rearBuffer[sourceRow + pixelOffset + 2];
                        mergedBuffer[targetRow + pixelOffset + 1] = rearBuffer[sourceRow + pixelOffset + 1];
                        mergedBuffer[targetRow + pixelOffset] = rearBuffer[sourceRow + pixelOffset];
                    }
                    else
                    {
                        mergedBuffer[targetRow + pixelOffset + 2] = 0;
                        mergedBuffer[targetRow + pixelOffset + 1] = 0;
                        mergedBuffer[targetRow + pixelOffset] = 0;
                    }
                }
            }
            // Writing the buffer back before UnlockBits is what puts the pixels into the bitmap;
            // changes to the managed array alone would be lost.
            Marshal.Copy(mergedBuffer, 0, scan, mergedSize);
            bitmap.UnlockBits(bitmapData);
            TarImage = bitmap;
            return 0;
        }

        /// <summary>
        /// Calibrates the open scanner after the user confirms that calibration paper is in place,
        /// and reports the outcome in message boxes whose text comes from the resource strings.
        /// </summary>
        private void BTN_CALIBRATION_Click(object sender, EventArgs e)
        {
            ENUM_AVISP_STATUS status = ENUM_AVISP_STATUS.AVISP_STATUS_FAILED;
            // Recognition and saving for property slot 2 and auto scan are cleared before
            // calibrating and set back after it. They stay cleared if the property cannot be sent or
            // the user cancels the prompt.
            this.m_stScanProperty.stIPProperty[2].stGeneralConfig.Save.Recognition.nEnable = 0;
            this.m_stScanProperty.stIPProperty[2].stGeneralConfig.Save.nEnable = 0;
            this.m_stScanProperty.bAutoScan = 0;
            // The property struct is marshaled into unmanaged memory because the device call takes
            // a pointer. The memory is freed right after the call returns.
            IntPtr propertyPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ST_SCAN_PROPERTY)));
            Marshal.StructureToPtr(this.m_stScanProperty, propertyPtr, false);
            // The notify callback and the form handle are passed along with the property.
            status = DeviceWrapper.AviSP_SetScanProperty(this.m_hAviScanHnd, propertyPtr, FormMain.m_CBNotify, this.Handle);
            Marshal.FreeHGlobal(propertyPtr);
            if (status != ENUM_AVISP_STATUS.AVISP_STATUS_OK)
            {
                Console.WriteLine("AviSP_SetScanProperty [Fail] : " + (int)status);
                return;
            }
            Console.WriteLine("AviSP_SetScanProperty [Success]");
            // Cancelling here returns without restoring the cleared settings or restarting
            // scanning.
            if (MessageBox.Show(FormMain.m_ResLang.GetString("MSG_NOTIFICATION_PUT_CALIBRATION_PAPER"), "", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                status = ENUM_AVISP_STATUS.AVISP_STATUS_FAILED;
                // Two friendly names select camera calibration, which also takes the window
                // handle; every other device gets the plain calibrate call.
                if (this.m_listActiveDeviceInfo[this.m_nCurrentDevice].szFriendlyName == "Belmeza SecureScan X-Mini" || this.m_listActiveDeviceInfo[this.m_nCurrentDevice].szFriendlyName == "Belmeza SecureScan X-Cube")
                {
                    status = DeviceWrapper.AviSP_CameraCalibrate(this.m_hAviScanHnd, this.Handle);
                }
                else
                {
                    status = DeviceWrapper.AviSP_Calibrate(this.m_hAviScanHnd);
                }
                if (status == ENUM_AVISP_STATUS.AVISP_STATUS_OK)
                {
                    MessageBox.Show(FormMain.m_ResLang.GetString("MSG_NOTIFICATION_CALIBRATION_SECCESS"));
                    Console.WriteLine("AviSP_Calibrate [Success]");
                }
                else if (status == ENUM_AVISP_STATUS.AVISP_STATUS_NOT_YET_OPEN_DEVICE)
                {
                    Console.WriteLine("AviSP_Calibrate [Fail] : " + (int)status);
                    MessageBox.Show(FormMain.m_ResLang.GetString("MSG_NOTIFICATION_CALIBRATION_FAIL") + "(NOT YET OPEN DEVICE)");
                }
                else if (status == ENUM_AVISP_STATUS.AVISP_STATUS_PAPER_NOT_READY)
                {
                    // Paper not ready reruns the whole handler: settings are cleared and sent
                    // again and the user is prompted again. When that nested call returns, this
                    // call still runs the removal prompt, restore and restart steps below.
                    Console.WriteLine("AviSP_Calibrate [Fail] : " + (int)status);
                    this.BTN_CALIBRATION_Click(this, null);
                }
                else
                {
                    Console.WriteLine("AviSP_Calibrate [Fail] : " + (int)status);
                    MessageBox.Show(FormMain.m_ResLang.GetString("MSG_NOTIFICATION_CALIBRATION_FAIL"));
                }
                // The same two friendly names get an extra prompt after calibration, whether it
                // succeeded or failed.
                if (this.m_listActiveDeviceInfo[this.m_nCurrentDevice].szFriendlyName == "Belmeza SecureScan X-Mini" || this.m_listActiveDeviceInfo[this.m_nCurrentDevice].szFriendlyName == "Belmeza SecureScan X-Cube")
                {
                    MessageBox.Show(FormMain.m_ResLang.GetString("MSG_NOTIFICATION_CALIBRATION_REMOVE"));
                }
                // The fixed values 1, 2 and 1 are written here, not the values the fields held
                // before they were cleared.
                this.m_stScanProperty.stIPProperty[2].stGeneralConfig.Save.Recognition.nEnable = 1;
                this.m_stScanProperty.stIPProperty[2].stGeneralConfig.Save.nEnable = 2;
                this.m_stScanProperty.bAutoScan = 1;
                status = ENUM_AVISP_STATUS.AVISP_STATUS_FAILED;
                propertyPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ST_SCAN_PROPERTY)));
                Marshal.StructureToPtr(this.m_stScanProperty, propertyPtr, false);
                status = DeviceWrapper.AviSP_SetScanProperty(this.m_hAviScanHnd, propertyPtr, FormMain.m_CBNotify, this.Handle);
                Marshal.FreeHGlobal(propertyPtr);
                if (status != ENUM_AVISP_STATUS.AVISP_STATUS_OK)
                {
                    Console.WriteLine("AviSP_SetScanProperty [Fail] : " + (int)status);
                }
                else
                {
                    Console.WriteLine("AviSP_SetScanProperty [Success]");
                }
                // A scanner without calibration data stopped scanning when it said so; scanning
                // starts again with the current type's settings.
                StartScanning();
            }
        }

        /// <summary>
        /// Lets only the digits 0 to 9, Enter and Backspace reach the control. Setting Handled to
        /// true makes the control drop any other character.
        /// </summary>
        public void sample_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '0' || e.KeyChar == '1' || e.KeyChar == '2' || e.KeyChar == '3' || e.KeyChar == '4' || e.KeyChar == '5' || e.KeyChar == '6' || e.KeyChar == '7' || e.KeyChar == '8' || e.KeyChar == '9' || e.KeyChar == '\r' || e.KeyChar == '\b')
            {
                e.Handled = false;
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Environment.Exit ends the whole process, including background workers and other threads,
        /// once the main form is closed.
        /// </summary>
        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            base.Close();
            Environment.Exit(Environment.ExitCode);
        }

        /// <summary>
        /// Runs the license register tool from the current working directory with the argument
        /// "iKnow" and blocks the UI thread until it exits. Then it shows a notice and ends the
        /// process, so the new license takes effect only on the next start.
        /// </summary>
        private void BTN_LICENSETOOL_Click(object sender, EventArgs e)
        {
            ProcessStartInfo processStartInfo = new ProcessStartInfo(Environment.CurrentDirectory + "\\LicenseRegister.exe");
            processStartInfo.Arguments = "iKnow";
            using (Process process = new Process())
            {
                process.StartInfo = processStartInfo;
                process.Start();
                if (process != null)
                {
                    process.WaitForExit();
                }
            }
            MessageBox.Show(FormMain.m_ResLang.GetString("MSG_NOTIFICATION_AFTER_LICENSE"));
            base.Close();
            Environment.Exit(Environment.ExitCode);
        }

        /// <summary>
        /// Stores the window's position and the click point within the title bar panel. The move
        /// handler uses both to drag the borderless window.
        /// </summary>
        private void PANEL_TitleBar_MouseDown(object sender, MouseEventArgs e)
        {
            this.nOldWndLeft = base.Left;
            this.nOldWndTop = base.Top;
            this.nClickX = e.X;
            this.nClickY = e.Y;
        }

        private void PANEL_TitleBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.PANEL_TitleBar.Capture)
            {
                // Worked example: a click at Y = 10 with the window top at 200, then a mouse Y of
                // 15, moves the top to 205. The panel moves with the window, so the pointer is
                // back at Y = 10 in panel terms and each event adds only the new movement.
                base.Top = e.Y + this.nOldWndTop - this.nClickY;
                base.Left = e.X + this.nOldWndLeft - this.nClickX;
                // Storing the new position makes the next move event start from where the window
                // is now, not from where the drag began.
                this.nOldWndLeft = base.Left;
                this.nOldWndTop = base.Top;
            }
        }

        /// <summary>
        /// Closing the form raises FormClosed, which ends the process.
        /// </summary>
        private void BTN_TITLEBAR_CLOSE_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void BTN_TITLEBAR_MIN_Click(object sender, EventArgs e)
        {
            base.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Switches between maximized and normal and sets the icon for the next action: restore
        /// while maximized, maximize otherwise.
        /// </summary>
        private void BTN_TITLEBAR_MAX_Click(object sender, EventArgs e)
        {
            if (base.WindowState == FormWindowState.Maximized)
            {
                base.WindowState = FormWindowState.Normal;
                this.BTN_TITLEBAR_MAX.BackgroundImage = global::iKnow.Properties.Resources.ic_Maximize_48x48_normal;
                return;
            }
            base.WindowState = FormWindowState.Maximized;
            this.BTN_TITLEBAR_MAX.BackgroundImage = global::iKnow.Properties.Resources.ic_Restore_48x48_normal;
        }

        /// <summary>
        /// The close, minimize and maximize buttons show their pressed image while the pointer
        /// moves over them and their normal image once it leaves.
        /// </summary>
        private void BTN_TITLEBAR_CLOSE_MouseMove(object sender, MouseEventArgs e)
        {
            this.BTN_TITLEBAR_CLOSE.BackgroundImage = global::iKnow.Properties.Resources.ic_close_48x48_pressed;
        }

        private void BTN_TITLEBAR_CLOSE_MouseLeave(object sender, EventArgs e)
        {
            this.BTN_TITLEBAR_CLOSE.BackgroundImage = global::iKnow.Properties.Resources.ic_close_48x48_normal;
        }

        /// <summary>
        /// Asks for confirmation in a modal dialog whose text box gets focus first. The delete runs
        /// on a background worker so the form stays responsive.
        /// </summary>
        private void BTN_DELETEALL_Click(object sender, EventArgs e)
        {
            this.m_FormMsgBox2.textBox1.Focus();
            DialogResult dialogResult = this.m_FormMsgBox2.ShowDialog();
            // The IsBusy check stops a second request from starting the worker while a delete is
            // still running, since RunWorkerAsync throws on a busy worker.
            if (dialogResult == DialogResult.OK && !this.DeleteAllFilesWorker.IsBusy)
            {
                this.DeleteAllFilesWorker.RunWorkerAsync();
            }
        }

        private void BTN_IMPORT_MouseHover(object sender, EventArgs e)
        {
            this.BTN_IMPORT.BackgroundImage = global::iKnow.Properties.Resources.ic_ImportImage_64x64_hover;
        }

        private void BTN_IMPORT_MouseLeave(object sender, EventArgs e)
        {
            this.BTN_IMPORT.BackgroundImage = global::iKnow.Properties.Resources.ic_ImportImage_64x64_normal;
        }

        /// <summary>
        /// The maximize button's pressed image follows the window state, so it shows the restore
        /// icon while maximized.
        /// </summary>
        private void BTN_TITLEBAR_MAX_MouseMove(object sender, MouseEventArgs e)
        {
            if (base.WindowState == FormWindowState.Maximized)
            {
                this.BTN_TITLEBAR_MAX.BackgroundImage = global::iKnow.Properties.Resources.ic_Restore_48x48_pressed;
                return;
            }
            this.BTN_TITLEBAR_MAX.BackgroundImage = global::iKnow.Properties.Resources.ic_Maximize_48x48_pressed;
        }

        private void BTN_TITLEBAR_MAX_MouseLeave(object sender, EventArgs e)
        {
            if (base.WindowState == FormWindowState.Maximized)
            {
                this.BTN_TITLEBAR_MAX.BackgroundImage = global::iKnow.Properties.Resources.ic_Restore_48x48_normal;
                return;
            }
            this.BTN_TITLEBAR_MAX.BackgroundImage = global::iKnow.Properties.Resources.ic_Maximize_48x48_normal;
        }

        private void BTN_TITLEBAR_MIN_MouseMove(object sender, MouseEventArgs e)
        {
            this.BTN_TITLEBAR_MIN.BackgroundImage = global::iKnow.Properties.Resources.ic_Minimize_48x48_pressed;
        }

        private void BTN_TITLEBAR_MIN_MouseLeave(object sender, EventArgs e)
        {
            this.BTN_TITLEBAR_MIN.BackgroundImage = global::iKnow.Properties.Resources.ic_Minimize_48x48_normal;
        }

        /// <summary>
        /// Disposes the designer's component container only when called from Dispose() and not from
        /// the finalizer, then lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
