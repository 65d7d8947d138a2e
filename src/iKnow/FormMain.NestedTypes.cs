/*
 * Helper types nested in FormMain handle scan results and uploader messaging. ThreadAddData's
 * constructor copies the native MRZ and VIZ strings, and the first tag photo name, out of one or
 * two image attribute structs, and puts first the file whose MRZ result contains "{". ThreadAdd
 * later cleans those managed copies and hands them to FormMain.AddData. The remaining members are
 * window message numbers, error codes, a marshalled progress structure, and two static fields
 * shared by all FormMain instances.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProgressControls;
using System.Threading;
using System.Security.Principal;
using System.Data.SQLite;
using System.Collections.Concurrent;

namespace iKnow
{
    public partial class FormMain : Form
    {
        #region CLOUD_UPLOADER
        private class Constants
        {
            public const int CLOUD_UPLOADER_MAP_FILE_SIZE = 276;
            public const string CLOUD_UPLOADER_MAP_FILE_NAME = "UploadsMF";

            #region Referenced for send pages number
            public const int WM_CLOSE = 0x0010;
            public const int WM_USER = 0x0400;

            /// <summary>
            /// WM_USER is 0x0400 (1024), so WM_UPLOADERS is 3024 and its response message is 3025.
            /// </summary>
            public const int WM_UPLOADERS = (WM_USER + 2000);
            public const int WM_UPLOADERS_RESPONSE = (WM_UPLOADERS + 1);
            public const int WM_DEVICECHANGE = 0x0219;

            /// <summary>
            /// These work out to 4024 and 4025; Program sends the literal 4025 to close a running
            /// instance, so WM_IKNOW_CLOSE must keep that value.
            /// </summary>
            public const int WM_IKNOW_MSG = (WM_USER + 3000);
            public const int WM_IKNOW_CLOSE = (WM_USER + 3001);
            #endregion
        }

        public class ThreadAddData
        {
            FormMain form;
            string fileName1 = "";
            ST_IMAGE_ATTRIBUTE stImageAttr1;
            string fileName2 = "";
            ST_IMAGE_ATTRIBUTE? stImageAttr2;
            string szMRZResult;
            string szVIZ1Result;
            string szVIZ2Result;
            string szPhotoPath = "";

            /// <summary>
            /// When stImgAttr2 is null, file2 is ignored and fileName2 stays empty; every native
            /// string is converted here, so ThreadAdd works only on managed copies.
            /// </summary>
            public ThreadAddData(FormMain frm, ST_IMAGE_ATTRIBUTE stImgAttr1, string file1, ST_IMAGE_ATTRIBUTE? stImgAttr2, string file2)
            {
                this.form = frm;
                this.stImageAttr1 = stImgAttr1;
                if (stImgAttr2 != null)
                {
                    this.stImageAttr2 = stImgAttr2;
                    this.fileName2 = file2;
                }

                this.fileName1 = file1;
                this.szMRZResult = Marshal.PtrToStringUni(stImageAttr1.stImgConfig.szMRZResult);

                if (!string.IsNullOrEmpty(this.szMRZResult))
                {
                    // An MRZ result without "{" counts as no result, and the second image's result
                    // is tried instead; e.g. image1 gives "ABC" and image2 gives "{...}", so
                    // szMRZResult comes from image2 and the file names are swapped.
                    if (!this.szMRZResult.Contains("{"))
                    {
                        this.szMRZResult = "";
                        if (this.stImageAttr2 != null)
                        {
                            this.szMRZResult = Marshal.PtrToStringUni(this.stImageAttr2.Value.stImgConfig.szMRZResult) ?? "";
                            if (!this.szMRZResult.Contains("{"))
                            {
                                this.szMRZResult = "";
                            }
                            else
                            {
                                // Only the file names change places; szVIZ1Result and szPhotoPath
                                // are still read from the first image below.
                                string tmpFile = this.fileName1;
                                this.fileName1 = this.fileName2;
                                this.fileName2 = tmpFile;
                            }

                        }
                    }
                }
                else
                {
                    // If the first MRZ is null or empty and there is no second image, szMRZResult
                    // keeps the value read, which may be null.
                    if (this.stImageAttr2 != null)
                    {
                        this.szMRZResult = Marshal.PtrToStringUni(this.stImageAttr2.Value.stImgConfig.szMRZResult) ?? "";
                        if (this.szMRZResult.Contains("{"))
                        {
                            string tmpFile = this.fileName1;
                            this.fileName1 = this.fileName2;
                            this.fileName2 = tmpFile;
                        }
                    }

                }
                this.szVIZ1Result = Marshal.PtrToStringUni(stImageAttr1.stImgConfig.szVIZResult);
                if (this.stImageAttr2 != null)
                {
                    this.szVIZ2Result = Marshal.PtrToStringUni(this.stImageAttr2.Value.stImgConfig.szVIZResult);
                }

                // Only the first ST_PHOTO_INFO at pTagImagesInfo is read, even when more tag
                // images are counted.
                if ((int)stImageAttr1.stImgConfig.unTagImageNum > 0)
                {
                    ST_PHOTO_INFO stPhotoInfo = (ST_PHOTO_INFO)Marshal.PtrToStructure(stImageAttr1.stImgConfig.pTagImagesInfo, typeof(ST_PHOTO_INFO));
                    this.szPhotoPath = stPhotoInfo.szPhotoName;
                }
            }

            public void ThreadAdd()
            {
                // szVIZ2Result is null whenever there is no second image, and a null result passes
                // through to AddData unchanged.
                if (this.szVIZ1Result != null)
                {
                    if (!this.szVIZ1Result.Contains("{"))
                    {
                        this.szVIZ1Result = "";
                    }

                    // Newlines become spaces, e.g. "{...}\nX" becomes "{...} X".
                    this.szVIZ1Result = this.szVIZ1Result.Replace("\n", " ");
                }

                if (this.szVIZ2Result != null)
                {
                    if (!this.szVIZ2Result.Contains("{"))
                    {
                        this.szVIZ2Result = "";
                    }

                    this.szVIZ2Result = this.szVIZ2Result.Replace("\n", " ");
                }

                // Null file names become "" so AddData never receives null for them.
                if (string.IsNullOrEmpty(this.fileName1))
                {
                    this.fileName1 = "";
                }

                if (string.IsNullOrEmpty(this.fileName2))
                {
                    this.fileName2 = "";
                }

                this.form.AddData(this.szMRZResult, this.szVIZ1Result, this.fileName1, this.szVIZ2Result, this.fileName2, this.szPhotoPath);
            }
        }

        /// <summary>
        /// Being static, this counter is shared by every FormMain instance and thread.
        /// </summary>
        private static int writerTimeouts = 0;

        /// <summary>
        /// One static lock is shared by every FormMain instance and thread.
        /// </summary>
        private static ReaderWriterLock mRwLock = new ReaderWriterLock();

        /// <summary>
        /// Codes are grouped by hundreds per destination, with FTP detail codes -501 to -505
        /// beneath the general -500; zero means success.
        /// </summary>
        private enum ErrorCode : int
        {
            ERR_SUCCESS = 0,
            ERR_CLOSE_APP = -1,
            ERR_CLOSE_SELF = -2,
            ERR_FILE_NOT_FOUND = -3,
            ERR_UNKNOWN = -4,
            ERR_DROPBOX = -100,
            ERR_GOOGLEDRIVE = -200,
            ERR_EVERNOTE = -300,
            ERR_PRINTER = -400,
            ERR_FTP = -500,
            ERR_FTP_HOST = -501,
            ERR_FTP_LOGIN = -502,
            ERR_FTP_DIRECTORY = -503,
            ERR_FTP_TIMEOUT = -504,
            ERR_FTP_ENCRYPTION = -505,
            ERR_MAIL = -600
        }

        #region struct
        /// <summary>
        /// Four ints are followed by a 260-character string stored inline, so the struct has a
        /// fixed size when marshalled.
        /// </summary>
        private struct ST_PROCESS_INFO
        {
            public int nPage;
            public int nPercent;
            public int nErrorMessage;
            public int pHandle;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szFileName;
        }
        #endregion
        #endregion CLOUD_UPLOADER
    }
}
