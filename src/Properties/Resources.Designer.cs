namespace iKnow.Properties
{
    /// <summary>
    /// The program's images, read from the embedded iKnow.Properties.Resources.resources
    /// (compiled from Properties/Resources.resx; each entry is a PNG under Resources/).
    /// Written by hand in the form the resource designer generates.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("iKnow.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static global::System.Drawing.Bitmap btn_1_384x96_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("btn_1_384x96_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap custom
        {
            get
            {
                object obj = ResourceManager.GetObject("custom", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap GoToNext_96x96_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("GoToNext_96x96_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap GoToPrevious_96x96_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("GoToPrevious_96x96_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_AboutInfo_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_AboutInfo_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_BankCollection_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_BankCollection_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_Calibration_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_Calibration_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_close_48x48_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_close_48x48_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_close_48x48_pressed
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_close_48x48_pressed", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_Copy_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_Copy_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_delete_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_delete_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_DeleteAll_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_DeleteAll_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_ExportResult_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_ExportResult_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_Filter_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_Filter_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_GoToFirst_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_GoToFirst_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_GoToLast_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_GoToLast_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_GoToNext_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_GoToNext_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_GoToPrevious_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_GoToPrevious_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_ImportImage_64x64_hover
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_ImportImage_64x64_hover", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_ImportImage_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_ImportImage_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_LicenseRegister_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_LicenseRegister_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_Maximize_48x48_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_Maximize_48x48_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_Maximize_48x48_pressed
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_Maximize_48x48_pressed", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_MergeImage_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_MergeImage_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_Minimize_48x48_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_Minimize_48x48_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_Minimize_48x48_pressed
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_Minimize_48x48_pressed", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_PropertyManage_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_PropertyManage_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_ReadImage_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_ReadImage_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_Restore_48x48_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_Restore_48x48_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_Restore_48x48_pressed
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_Restore_48x48_pressed", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_save_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_save_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_Search_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_Search_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_setting_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_setting_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_Upload_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_Upload_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_UserManage_64x64_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_UserManage_64x64_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_ZoomIn_96x96_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_ZoomIn_96x96_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ic_ZoomOut_96x96_normal
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_ZoomOut_96x96_normal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap iknow_140x96
        {
            get
            {
                object obj = ResourceManager.GetObject("iknow_140x96", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap iKnowAppIcon_512x512
        {
            get
            {
                object obj = ResourceManager.GetObject("iKnowAppIcon_512x512", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap main_title_bar_4096x112
        {
            get
            {
                object obj = ResourceManager.GetObject("main_title_bar_4096x112", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap pelnovel_140x96
        {
            get
            {
                object obj = ResourceManager.GetObject("pelnovel_140x96", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap pelnoVelAppIcon_512x512
        {
            get
            {
                object obj = ResourceManager.GetObject("pelnoVelAppIcon_512x512", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ProfilePhoto_512x512
        {
            get
            {
                object obj = ResourceManager.GetObject("ProfilePhoto_512x512", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap user_7
        {
            get
            {
                object obj = ResourceManager.GetObject("user_7", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
