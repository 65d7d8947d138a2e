/*
 * Builds the card-recognition screens and settings from two JSON files and a certificate
 * permission string. InitUIandSetting first picks the card types to show. It takes them from the
 * permission data, or from the Show list when that data is empty, then filters them by the
 * configured Solution. It then reads the scanner entries and builds an IDControl for each
 * remaining type. Each IDControl creates a CUI, which adds a tab to the form and fills it with a
 * left half (CLEFT with CIMG, CZOOM, CPAGE and a grid) and a right half (CRIGHT with one CITEM per
 * field). Most controls copy their place and look from matching sample controls on FormMain and
 * send their events to FormMain handlers, and the static m_szSolution is set before any tab is
 * built because CLEFT and CPAGE read it while constructing.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;

namespace iKnow
{
    /// <summary>
    /// Container for the nested setting and UI types and the static loader; it has no instance
    /// fields of its own.
    /// </summary>
    public class Setting
    {
        /// <summary>
        /// One scanner entry from the Devices array of the setting file: a vendor and product ID
        /// pair plus the integers read from SDK_ScanSource and SDK_Duplex.
        /// </summary>
        public class DeviceControl
        {
            public UInt16 VID;
            public UInt16 PID;

            public int sdkenScanSource;
            public int sdkenDuplex;

            /// <summary>
            /// Stores the four values as given; no range or validity checks are made.
            /// </summary>
            public DeviceControl(UInt16 vid, UInt16 pid, int sdkscansource, int sdkenduplex)
            {
                this.VID = vid;
                this.PID = pid;

                this.sdkenScanSource = sdkscansource;
                this.sdkenDuplex = sdkenduplex;
            }
        }

        /// <summary>
        /// Per-card-type state: SDK parameters from the UI file, field names in configured order,
        /// per-field check flags, push, advanced and local-save settings, the add-method delegate
        /// and the tab built for this type.
        /// </summary>
        public class IDControl
        {
            public string szType;// 卡別
            public int sdkenType;
            public int sdkenNation;
            public int sdkenReceiptType;
            public string sdkeszGeneralProfile;
            public int sdkenSBIR;

            /// <summary>
            /// Not assigned by the constructor, so it stays null until other code sets it.
            /// </summary>
            public System.Data.DataView DataView;//卡片辨識結果

            /// <summary>
            /// Built as the first step of the constructor, so this type's tab is already on the
            /// form even if a later step throws.
            /// </summary>
            public CUI UIControl;//卡片辨識UI

            public bool bFilterView;//卡片辨識UI, datagridview filter狀態

            public bool bAscending;//卡片辨識UI, datagridview filter狀態

            /// <summary>
            /// Display names after ReOrderList; same length and order as arrOrder, so index i names
            /// the same field in both.
            /// </summary>
            public string[] arrOrderShow;//卡片欄位顯示順序

            public string[] arrOrder;//卡片欄位辨識順序

            /// <summary>
            /// One flag per field, in the reordered display order; starts all true and is then
            /// overwritten from the CheckStatus setting.
            /// </summary>
            public bool[] arrCheck;//卡片欄位強制確認(打勾)

            /// <summary>
            /// Not assigned in the constructor, so it starts false.
            /// </summary>
            public bool bDropData;//skip or save low accuracy data 

            /// <summary>
            /// Display names whose check flag was forced off for a PASSPORT type when the ABBYY
            /// flag on the form is false.
            /// </summary>
            public List<string> vizCheck;//卡片欄位強制不確認(反白)

            //delegated method settings
            public delegate int AddMethod(object para1, object para2, object para3, object para4, FormMain form);

            /// <summary>
            /// Bound in the constructor to the AddMethods instance method named by the AddMethod
            /// setting.
            /// </summary>
            public AddMethod fnAddMethod;

            //FormMain form
            public FormMain instance;

            //reOrder
            public int[] arrOrderPosition;
            /// <summary>
            /// reArrOrder is the reordered copy of dbArrOrder and reNameArrOrder the reordered copy
            /// of nameArrOrder; arrOrder and arrOrderShow are separate arrays copied from these, so
            /// writing to one does not change the others.
            /// </summary>
            public string[] reArrOrder;
            public string[] dbArrOrder;
            public string[] nameArrOrder;
            public string[] reNameArrOrder;

            //Push
            public string[] arrFtpInfo;

            //ADVANCE settings
            public object[] arrAdvance;

            //Save local 
            public string arrLocalPath;

            /// <summary>
            /// OrderPos needs at least as many entries as name and dbname, each a valid index into
            /// them. checkStatus may not be longer than dbname, and for a PASSPORT type without
            /// ABBYY it needs at least name.Length entries; otherwise the array steps throw.
            /// </summary>
            public IDControl(string sztype, string szName, int sdkentype, int sdkennation, int sdkenreceipttype,
                string sdkeszgeneralprofile, int sdkensbir, int nPicbx, string[] name, string[] dbname, string[] jsonname, int[] nfieldtype,
                int nItem, /*Received contents*/string strAddMethod, /*DB insert or merge*/ int[] OrderPos, /*OrderPos 0~n */
                bool[] checkStatus, /*Forced verification*/ string[] FtpInfo, object[] Advance, string strLocalPath, FormMain inst)
            {
                // Set before CUI is built because the UI classes reach the form through this
                // reference chain.
                instance = inst;
                // CUI adds its tab to the form's tab control at once, before any of the checks
                // below can fail.
                UIControl = new CUI(szName, nPicbx, name, dbname, jsonname, nfieldtype, nItem, instance);
                szType = sztype;
                sdkenType = sdkentype;
                sdkenNation = sdkennation;
                sdkenReceiptType = sdkenreceipttype;
                sdkeszGeneralProfile = sdkeszgeneralprofile;
                sdkenSBIR = sdkensbir;

                // Private copy, so later changes to the caller's order array do not affect this
                // type.
                arrOrderPosition = new int[OrderPos.Length];
                Array.Copy(OrderPos, arrOrderPosition, OrderPos.Length);

                // Display names are copied, reordered by OrderPos and then copied again into
                // arrOrderShow.
                arrOrderShow = new string[name.Length];
                nameArrOrder = new string[name.Length];
                Array.Copy(name, nameArrOrder, name.Length);
                reNameArrOrder = ReOrderList(nameArrOrder, arrOrderPosition);
                Array.Copy(reNameArrOrder, arrOrderShow, reNameArrOrder.Length);

                // Database names go through the same reorder with the same positions, keeping
                // arrOrder aligned with arrOrderShow.
                arrOrder = new string[dbname.Length];
                dbArrOrder = new string[dbname.Length];
                Array.Copy(dbname, dbArrOrder, dbname.Length);
                reArrOrder = ReOrderList(dbArrOrder, arrOrderPosition);
                Array.Copy(reArrOrder, arrOrder, reArrOrder.Length);

                vizCheck = new List<string>();
                // Every field defaults to checked; fields past checkStatus.Length keep this
                // default after the copy below.
                arrCheck = Enumerable.Repeat(true, dbname.Length).ToArray();

                //If ABBYY SDK is not detected, initialize passport native name and issue date results to uncheck.
                for (int i = 0; i < reNameArrOrder.Length; i++)
                {
                    // Only a PASSPORT type without ABBYY is affected. The three fields are matched
                    // by localized display name, so these resource strings must equal the
                    // localized RCNames entries.
                    if (inst.m_bIsInstallABBYY == false && szType == "PASSPORT")
                    {
                        if (reNameArrOrder[i] == FormMain.m_ResLang.GetString("MAIN_LB_FAMILY_NAME_NATIVE") ||
                            reNameArrOrder[i] == FormMain.m_ResLang.GetString("MAIN_LB_GIVEN_NAME_NATIVE") ||
                            reNameArrOrder[i] == FormMain.m_ResLang.GetString("MAIN_LB_ISSUE_DATE"))
                        {
                            // Writes into the caller's checkStatus at reordered index i, so
                            // CheckStatus is taken in display order and the caller's array is
                            // changed as well.
                            checkStatus[i] = false;
                            vizCheck.Add(reNameArrOrder[i]);
                        }
                    }
                }
                // Copies checkStatus.Length flags over the all-true defaults; a longer checkStatus
                // makes Array.Copy throw.
                Array.Copy(checkStatus, arrCheck, checkStatus.Length);

                //push
                arrFtpInfo = new string[FtpInfo.Length];
                // FTP and advanced settings are copied element by element into new arrays owned by
                // this type.
                Array.Copy(FtpInfo, arrFtpInfo, FtpInfo.Length);

                arrAdvance = new object[Advance.Length];
                Array.Copy(Advance, arrAdvance, Advance.Length);

                arrLocalPath = strLocalPath;

                bFilterView = false;

                bAscending = true;

                AddMethods obj = new AddMethods();
                // CreateDelegate throws when AddMethods has no instance method of this name
                // matching the AddMethod signature; the tab added above then stays on the form.
                this.fnAddMethod = (AddMethod)Delegate.CreateDelegate(typeof(AddMethod), obj, strAddMethod);
            }

            // 排列控制項目
            public string[] ReOrderList(string[] OrderList, int[] OrderPosition)
            {
                // Slot i of the result holds OrderList[OrderPosition[i]]; e.g. OrderList [Name,
                // Birth, ID] with OrderPosition [2, 0, 1] gives [ID, Name, Birth]. Length follows
                // OrderList, so OrderPosition needs that many entries, each in
                // 0..OrderList.Length-1, or an IndexOutOfRangeException is thrown; a repeated
                // position duplicates one name and drops another.
                int nItem = OrderList.Length;
                string[] arrReOrder = new string[nItem];
                for (int i = 0; i < nItem; i++)
                {
                    arrReOrder[i] = OrderList[OrderPosition[i]];
                }
                return arrReOrder;
            }
        }

        /// <summary>
        /// Root of one card type's tab: owns the TabPage and the left and right halves placed on
        /// it.
        /// </summary>
        public class CUI
        {
            public TabPage tabPage;
            public CLEFT panelLeft;
            public CRIGHT panelRight;
            public FormMain instance;

            public CUI(string szName, int nPicbx, string[] name, string[] dbname, string[] jsonname, int[] nfieldtype, int nItem, FormMain inst)
            {
                instance = inst;

                // The tab is created and assigned before the halves are built because CLEFT and
                // CRIGHT add their panels to tabPage through this object.
                tabPage = new TabPage(szName);
                instance.TAB_CTRL.TabPages.Add(tabPage);
                tabPage.BorderStyle = inst.sample_TAB.BorderStyle;
                tabPage.BackColor = SystemColors.Window;

                // this is passed while panelLeft and panelRight are still null, so the child
                // constructors can rely only on instance and tabPage.
                panelLeft = new CLEFT(nPicbx, this);
                panelRight = new CRIGHT(name, dbname, jsonname, nfieldtype, nItem, this);
            }
        }

        /// <summary>
        /// Left half of a tab: a panel holding the image area, zoom buttons, paging bar and result
        /// grid.
        /// </summary>
        public class CLEFT
        {
            public Panel panel;
            public CIMG panelImage;
            public CZOOM panelZoom;
            public DataGridView DataGV;
            public CPAGE panelPage;

            public CUI instance;

            public CLEFT(int nPicbx, CUI inst)
            {
                instance = inst;
                // Reaches the form through CUI, which got it from IDControl.
                FormMain m_form = instance.instance;

                {
                    // The panel goes onto the tab before the parts are made because CIMG, CZOOM
                    // and CPAGE attach their own panels to this.panel.
                    panel = new Panel();
                    instance.tabPage.Controls.Add(panel);
                    panel.Location = m_form.sample_CLEFT.Location;
                    panel.Size = m_form.sample_CLEFT.Size;
                    panel.BackColor = m_form.sample_CLEFT.BackColor;

                    panelImage = new CIMG(nPicbx, this);
                    panelZoom = new CZOOM(this);
                    panelPage = new CPAGE(this);

                    // The grid copies its settings one by one from the form's sample grid, so
                    // style changes are made on that sample.
                    DataGV = new DataGridView();
                    panel.Controls.Add(DataGV);
                    DataGV.Location = m_form.sample_DATAGV.Location;
                    DataGV.Size = m_form.sample_DATAGV.Size;
                    DataGV.AllowUserToAddRows = m_form.sample_DATAGV.AllowUserToAddRows;
                    DataGV.AllowUserToDeleteRows = m_form.sample_DATAGV.AllowUserToDeleteRows;
                    DataGV.AllowUserToResizeRows = m_form.sample_DATAGV.AllowUserToResizeRows;
                    DataGV.BackgroundColor = m_form.sample_DATAGV.BackgroundColor;
                    DataGV.ColumnHeadersHeightSizeMode = m_form.sample_DATAGV.ColumnHeadersHeightSizeMode;
                    DataGV.ColumnHeadersDefaultCellStyle = m_form.sample_DATAGV.ColumnHeadersDefaultCellStyle;
                    DataGV.ColumnHeadersDefaultCellStyle.Font = m_form.sample_DATAGV.ColumnHeadersDefaultCellStyle.Font;
                    DataGV.GridColor = m_form.sample_DATAGV.GridColor;
                    DataGV.ReadOnly = m_form.sample_DATAGV.ReadOnly;
                    DataGV.RowHeadersVisible = m_form.sample_DATAGV.RowHeadersVisible;
                    DataGV.RowHeadersWidth = m_form.sample_DATAGV.RowHeadersWidth;
                    DataGV.RowHeadersDefaultCellStyle.Font = m_form.sample_DATAGV.RowHeadersDefaultCellStyle.Font;
                    DataGV.RowTemplate.Height = m_form.sample_DATAGV.RowTemplate.Height;
                    DataGV.ScrollBars = m_form.sample_DATAGV.ScrollBars;
                    DataGV.SelectionMode = m_form.sample_DATAGV.SelectionMode;

                    // The same three form handlers serve the grids of every card type.
                    DataGV.CellDoubleClick += new DataGridViewCellEventHandler(m_form.DATA_G_CellDoubleClick);
                    DataGV.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(m_form.DATA_G_ColumnHeaderMouseClick);
                    DataGV.SelectionChanged += new EventHandler(m_form.DATA_G_SelectionChanged);

                    // A lambda is used so the wheel handler also receives this tab's grid.
                    DataGV.MouseWheel += (sender, e) =>
                    {
                        m_form.DATA_G_MouseWheel(sender, e, this.DataGV);
                    };
                }

                // Reads m_szSolution, which InitUIandSetting sets before any tab exists; under
                // APMS the grid is still built and wired but hidden.
                if (Setting.m_szSolution == "APMS")
                {
                    DataGV.Visible = false;
                }
            }
        }

        /// <summary>
        /// Right half: optional face photo, one CITEM row per field and a save button, stacked down
        /// a scrolling panel.
        /// </summary>
        public class CRIGHT
        {
            public Panel panel;
            public Button BtnSave;
            public List<CITEM> listItemCtrl;//right item
            public CUI instance;
            public PictureBox Picbox;

            /// <summary>
            /// Builds nItem rows from name, dbname, jsonname and nfieldtype, so all four need at
            /// least nItem entries; these are the arrays in file order, not the reordered ones held
            /// by IDControl.
            /// </summary>
            public CRIGHT(string[] name, string[] dbname, string[] jsonname, int[] nfieldtype, int nItem, CUI inst)
            {
                instance = inst;
                FormMain m_form = instance.instance;

                {
                    panel = new Panel();
                    instance.tabPage.Controls.Add(panel);
                    panel.Location = m_form.sample_CRIGHT.Location;
                    panel.Size = m_form.sample_CRIGHT.Size;
                }

                //有相片
                bool with_photo = false;
                // The PictureBox always exists, so Picbox is never null, but it joins the panel
                // only when FaceImage is among the database names (exact, case-sensitive match).
                Picbox = new PictureBox();
                foreach (string t in dbname)
                {
                    if (t == "FaceImage")
                    {
                        with_photo = true;
                        break;
                    }
                }

                if (with_photo)
                {
                    panel.Controls.Add(Picbox);
                    Picbox.Location = new Point(m_form.sample_PB1.Location.X, m_form.sample_PB1.Location.Y);
                    Picbox.Size = m_form.sample_PB1.Size;
                    Picbox.SizeMode = m_form.sample_PB1.SizeMode;
                    Picbox.BorderStyle = m_form.sample_PB1.BorderStyle;
                    Picbox.Image = m_form.sample_PB1.Image;
                }

                listItemCtrl = new List<CITEM>();

                // 右側資料填寫
                int nGap = m_form.sample_TXT2.Location.Y - m_form.sample_TXT1.Location.Y;

                // Rows are spaced by the gap between the two sample text boxes. With a photo they
                // start at sample_TXT1's Y below it, without one at the photo's Y, taking its
                // place; e.g. TXT1.Y 200 and TXT2.Y 230 give a gap of 30, so row 2 sits at 260.
                for (int i = 0; i < nItem; i++)
                {
                    int yPos;
                    if (with_photo)
                    {
                        yPos = m_form.sample_TXT1.Location.Y + i * nGap;
                    }
                    else
                    {
                        yPos = m_form.sample_PB1.Location.Y + i * nGap;
                    }

                    // Each CITEM adds its own controls to this panel at yPos.
                    listItemCtrl.Add(new CITEM(name[i], dbname[i], jsonname[i], nfieldtype[i], yPos, this));
                    // end for
                }

                BtnSave = new Button();
                panel.Controls.Add(BtnSave);
                if (with_photo)
                {
                    // The save button takes the slot after the last row: with the example above
                    // and 5 rows it sits at 200 + 5 × 30 = 350.
                    BtnSave.Location = new Point(m_form.sample_BTN_SAVE.Location.X, m_form.sample_TXT1.Location.Y + nItem * nGap);
                }
                else
                {
                    BtnSave.Location = new Point(m_form.sample_BTN_SAVE.Location.X, m_form.sample_PB1.Location.Y + nItem * nGap);
                }
                BtnSave.Size = m_form.sample_BTN_SAVE.Size;
                BtnSave.BackColor = m_form.sample_BTN_SAVE.BackColor;
                BtnSave.FlatStyle = m_form.sample_BTN_SAVE.FlatStyle;
                BtnSave.Text = FormMain.m_ResLang.GetString("MAIN_BTN_SAVE");
                // Every tab's save button uses the same form click handler.
                BtnSave.Click += new EventHandler(m_form.BTN_SAVE_Click);

                BtnSave.BackgroundImage = m_form.sample_BTN_SAVE.BackgroundImage;
                BtnSave.BackgroundImageLayout = m_form.sample_BTN_SAVE.BackgroundImageLayout;
                BtnSave.ForeColor = m_form.sample_BTN_SAVE.ForeColor;

                panel.AutoScroll = m_form.sample_CRIGHT.AutoScroll;
                // The scroll area ends 10 pixels past the save button's bottom so the whole button
                // can be scrolled into view when AutoScroll is on.
                panel.AutoScrollMinSize = new Size(0, BtnSave.Location.Y + BtnSave.Size.Height + 10);
            }
        }

        /// <summary>
        /// Image area of the left half, with one picture box per scanned side.
        /// </summary>
        public class CIMG
        {
            public Panel panel;
            public PictureBox[] Picbxs;
            public CLEFT instance;

            public CIMG(int nPicbx, CLEFT inst)
            {
                instance = inst;
                FormMain m_form = instance.instance.instance;

                {
                    panel = new Panel();
                    instance.panel.Controls.Add(panel);
                    panel.Location = m_form.sample_CIMG.Location;
                    panel.Size = m_form.sample_CIMG.Size;
                    panel.BorderStyle = m_form.sample_CIMG.BorderStyle;
                    panel.BackColor = m_form.sample_CIMG.BackColor;

                    // Every box gets the same double-click and mouse-down/up handlers; position,
                    // size and mouse-move are set only for counts 1 and 2, which are the only
                    // values the loader passes.
                    Picbxs = new PictureBox[nPicbx];
                    for (int i = 0; i < nPicbx; i++)
                    {
                        Picbxs[i] = new PictureBox();
                        panel.Controls.Add(Picbxs[i]);
                        Picbxs[i].SizeMode = m_form.sample_PIC.SizeMode;
                        Picbxs[i].DoubleClick += new EventHandler(m_form.PIC_PREVIEW_DoubleClick);
                        Picbxs[i].MouseDown += new MouseEventHandler(m_form.PIC_PREVIEW_MouseDown);
                        Picbxs[i].MouseUp += new MouseEventHandler(m_form.PIC_PREVIEW_MouseUp);
                    }

                    //single
                    if (nPicbx == 1)
                    {
                        // A single side fills the sample area and uses the plain preview
                        // mouse-move handler.
                        Picbxs[0].Location = m_form.sample_PIC.Location;
                        Picbxs[0].Size = m_form.sample_PIC.Size;
                        Picbxs[0].MouseMove += new MouseEventHandler(m_form.PIC_PREVIEW_MouseMove);
                    }

                    //double
                    if (nPicbx == 2)
                    {
                        Picbxs[0].Location = m_form.sample_PIC.Location;
                        // Two sides split the sample width with integer division, e.g. width 601
                        // gives two 300-pixel boxes, each at full sample height.
                        int nPicxScale = m_form.sample_PIC.Size.Width / 2;
                        int nPicyScale = m_form.sample_PIC.Size.Height;
                        Picbxs[0].Size = new Size(nPicxScale, nPicyScale);

                        // The second box is placed at X equal to half the width and Y 0 inside the
                        // image panel, not offset by the sample's own location as the first box
                        // is.
                        Picbxs[1].Location = new Point(nPicxScale, 0);
                        Picbxs[1].Size = new Size(nPicxScale, nPicyScale);

                        // Both boxes share one mouse-move handler and pass the whole array, not
                        // just the sender.
                        Picbxs[0].MouseMove += (sender, e) =>
                        {
                            m_form.PIC_TWNID_0_MouseMove(sender, e, this.Picbxs);
                        };
                        Picbxs[1].MouseMove += (sender, e) =>
                        {
                            m_form.PIC_TWNID_0_MouseMove(sender, e, this.Picbxs);
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Zoom-in and zoom-out buttons for the image area.
        /// </summary>
        public class CZOOM
        {
            public Panel panel;
            public Button BtnZoomIn;
            public Button BtnZoomOut;
            public CLEFT instance;

            public CZOOM(CLEFT inst)
            {
                instance = inst;
                FormMain m_form = instance.instance.instance;

                {
                    panel = new Panel();
                    instance.panel.Controls.Add(panel);
                    panel.Location = m_form.sample_CZOOM.Location;
                    panel.Size = m_form.sample_CZOOM.Size;

                    BtnZoomIn = new Button();
                    panel.Controls.Add(BtnZoomIn);
                    BtnZoomIn.Location = m_form.sample_BTN_ZOOM_IN.Location;
                    BtnZoomIn.Size = m_form.sample_BTN_ZOOM_IN.Size;
                    BtnZoomIn.BackgroundImage = m_form.sample_BTN_ZOOM_IN.BackgroundImage;
                    BtnZoomIn.BackgroundImageLayout = m_form.sample_BTN_ZOOM_IN.BackgroundImageLayout;
                    BtnZoomIn.FlatAppearance.BorderSize = m_form.sample_BTN_ZOOM_IN.FlatAppearance.BorderSize;
                    BtnZoomIn.FlatStyle = m_form.sample_BTN_ZOOM_IN.FlatStyle;
                    // The lambda reads instance.panelImage.Picbxs at click time, so it passes
                    // whatever array the image area holds then.
                    BtnZoomIn.Click += (sender, e) =>
                    {
                        m_form.BTN_ZOOM_IN_Click(sender, e, instance.panelImage.Picbxs);
                    };

                    BtnZoomOut = new Button();
                    panel.Controls.Add(BtnZoomOut);
                    BtnZoomOut.Location = m_form.sample_BTN_ZOOM_OUT.Location;
                    BtnZoomOut.Size = m_form.sample_BTN_ZOOM_OUT.Size;
                    BtnZoomOut.BackgroundImage = m_form.sample_BTN_ZOOM_OUT.BackgroundImage;
                    BtnZoomOut.BackgroundImageLayout = m_form.sample_BTN_ZOOM_OUT.BackgroundImageLayout;
                    BtnZoomOut.FlatAppearance.BorderSize = m_form.sample_BTN_ZOOM_OUT.FlatAppearance.BorderSize;
                    BtnZoomOut.FlatStyle = m_form.sample_BTN_ZOOM_OUT.FlatStyle;
                    BtnZoomOut.Click += (sender, e) =>
                    {
                        m_form.BTN_ZOOM_OUT_Click(sender, e, instance.panelImage.Picbxs);
                    };
                }
            }
        }

        /// <summary>
        /// Paging bar: previous and next buttons, a text box for the current record number and a
        /// label for the total, with starting texts copied from the samples.
        /// </summary>
        public class CPAGE
        {
            public Panel panel;
            public Button BtnPageUp;
            public Button BtnPageDown;
            public TextBox TxtDataNow;
            public Label LbDataAll;
            public CLEFT instance;

            public CPAGE(CLEFT inst)
            {
                instance = inst;
                FormMain m_form = instance.instance.instance;

                {
                    panel = new Panel();
                    instance.panel.Controls.Add(panel);
                    panel.Location = m_form.sample_CPAGE.Location;
                    panel.Size = m_form.sample_CPAGE.Size;

                    BtnPageUp = new Button();
                    panel.Controls.Add(BtnPageUp);
                    BtnPageUp.Location = m_form.sample_BTN_PAGE_UP.Location;
                    BtnPageUp.Size = m_form.sample_BTN_PAGE_UP.Size;
                    BtnPageUp.BackgroundImage = m_form.sample_BTN_PAGE_UP.BackgroundImage;
                    BtnPageUp.BackgroundImageLayout = m_form.sample_BTN_PAGE_UP.BackgroundImageLayout;
                    BtnPageUp.FlatAppearance.BorderSize = m_form.sample_BTN_PAGE_UP.FlatAppearance.BorderSize;
                    BtnPageUp.FlatStyle = m_form.sample_BTN_PAGE_UP.FlatStyle;
                    BtnPageUp.Click += new EventHandler(m_form.BTN_UP_PAGE_Click);

                    BtnPageDown = new Button();
                    panel.Controls.Add(BtnPageDown);
                    BtnPageDown.Location = m_form.sample_BTN_PAGE_DOWN.Location;
                    BtnPageDown.Size = m_form.sample_BTN_PAGE_DOWN.Size;
                    BtnPageDown.BackgroundImage = m_form.sample_BTN_PAGE_DOWN.BackgroundImage;
                    BtnPageDown.BackgroundImageLayout = m_form.sample_BTN_PAGE_DOWN.BackgroundImageLayout;
                    BtnPageDown.FlatAppearance.BorderSize = m_form.sample_BTN_PAGE_DOWN.FlatAppearance.BorderSize;
                    BtnPageDown.FlatStyle = m_form.sample_BTN_PAGE_DOWN.FlatStyle;
                    BtnPageDown.Click += new EventHandler(m_form.BTN_DOWN_PAGE_Click);

                    TxtDataNow = new TextBox();
                    panel.Controls.Add(TxtDataNow);
                    TxtDataNow.Location = m_form.sample_TXT_NOW_DATA.Location;
                    TxtDataNow.Size = m_form.sample_TXT_NOW_DATA.Size;
                    TxtDataNow.Text = m_form.sample_TXT_NOW_DATA.Text;
                    TxtDataNow.BorderStyle = m_form.sample_TXT_NOW_DATA.BorderStyle;
                    TxtDataNow.TextAlign = m_form.sample_TXT_NOW_DATA.TextAlign;
                    // Key handling for the record box is delegated to the form's number handlers.
                    TxtDataNow.KeyDown += new KeyEventHandler(m_form.TXT_DATA_NUMBER_KeyDown);
                    TxtDataNow.KeyPress += new KeyPressEventHandler(m_form.TXT_DATA_NUMBER_KeyPress);

                    LbDataAll = new Label();
                    panel.Controls.Add(LbDataAll);
                    LbDataAll.Location = m_form.sample_LB_DATA_ALL.Location;
                    LbDataAll.Size = m_form.sample_LB_DATA_ALL.Size;
                    LbDataAll.Text = m_form.sample_LB_DATA_ALL.Text;

                    // Like the grid in CLEFT, the whole paging bar is built and wired but hidden
                    // under APMS.
                    if (Setting.m_szSolution == "APMS")
                    {
                        panel.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// One field row on the right half: a label and an input control chosen by nFieldType, with
        /// the field's display, database and JSON names kept as fields.
        /// </summary>
        public class CITEM
        {
            public TextBox Textbox;
            public Label Label;
            public DateTimePicker[] DTPicker;
            public ComboBox ComboBox1;
            public Button ComboBox1Btn;
            public string Name;
            public string DBName;
            public string JsonName;
            public int nFieldType;
            public CRIGHT instance;

            public CITEM(string name, string dbname, string jsonname, int nfieldtype, int yPos, CRIGHT inst)
            {
                instance = inst;
                FormMain m_form = instance.instance.instance;

                {
                    Name = name;
                    DBName = dbname;
                    JsonName = jsonname;
                    nFieldType = nfieldtype;
                    Textbox = new TextBox();

                    // A TextBox is made for every type but placed on the panel only for plain text
                    // (0) and numbers (4); for other types Textbox refers to a box that is never
                    // shown.
                    if (nFieldType == 0 || nFieldType == 4)
                    {
                        instance.panel.Controls.Add(Textbox);
                    }

                    Textbox.Location = new Point(m_form.sample_TXT1.Location.X, yPos);
                    Textbox.ImeMode = ImeMode.OnHalf;
                    Textbox.Font = new Font(m_form.sample_TXT1.Font.FontFamily, m_form.sample_TXT1.Font.Size);
                    Textbox.Size = m_form.sample_TXT1.Size;

                    // These database fields are read-only in the text box.
                    if (DBName == "ImagePath" || DBName == "FaceImage" || DBName == "BankName" || DBName == "BranchName"
                        || DBName == "TWNCHName" || DBName == "FullName")
                    {
                        Textbox.ReadOnly = true;
                    }

                    Label = new Label();
                    instance.panel.Controls.Add(Label);
                    // The label sits 6 pixels below the row's top.
                    Label.Location = new Point(m_form.sample_LB1.Location.X, yPos + 6);
                    Label.Size = m_form.sample_LB1.Size;
                    Label.Font = new Font(m_form.sample_LB1.Font.FontFamily, m_form.sample_LB1.Font.Size);
                    Label.AutoSize = m_form.sample_LB1.AutoSize;
                    Label.Text = name;

                    // Picker slots: type 5 gets one, other types nFieldType slots. Types 0, 1 and
                    // 2 get zero, one and two; 3 and 4 get three and four slots this constructor
                    // leaves null. A negative type throws at this allocation.
                    if (nFieldType == 5)
                    {
                        DTPicker = new DateTimePicker[1];
                    }
                    else
                    {
                        DTPicker = new DateTimePicker[nFieldType];
                    }

                    // nFieldType 0:一般文字 1:日期 2:日期+時間 3:下拉式選單 4:數字 5:時間

                    switch (nFieldType)
                    {
                        // Types 0 and 4 and any value above 5 add no control here; values above 5
                        // show only the label.
                        default:
                            break;

                        // 日期
                        case 1:
                            DTPicker[0] = new DateTimePicker();
                            instance.panel.Controls.Add(DTPicker[0]);
                            DTPicker[0].Location = new Point(m_form.sample_DTP.Location.X, yPos);
                            DTPicker[0].Size = m_form.sample_DTP.Size;
                            DTPicker[0].CustomFormat = m_form.sample_DTP.CustomFormat;
                            DTPicker[0].Format = m_form.sample_DTP.Format;
                            DTPicker[0].Value = m_form.sample_DTP.Value;
                            DTPicker[0].Font = new Font(m_form.sample_DTP.Font.FontFamily, m_form.sample_DTP.Font.Size);
                            DTPicker[0].BringToFront();

                            // The form handler gets the full DTPicker array, not just the changed
                            // picker.
                            DTPicker[0].ValueChanged += (sender, e) =>
                            {
                                m_form.DTP_ValueChanged(sender, e, DTPicker);
                            };
                            break;

                        // 日期+時間
                        case 2:
                            DTPicker[0] = new DateTimePicker();
                            instance.panel.Controls.Add(DTPicker[0]);
                            DTPicker[0].CustomFormat = m_form.sample_DTP_DATE.CustomFormat;
                            DTPicker[0].Format = m_form.sample_DTP_DATE.Format;
                            DTPicker[0].Location = new Point(m_form.sample_DTP_DATE.Location.X, yPos);
                            DTPicker[0].Size = m_form.sample_DTP_DATE.Size;
                            DTPicker[0].Value = m_form.sample_DTP_DATE.Value;
                            DTPicker[0].Font = new Font(m_form.sample_DTP_DATE.Font.FontFamily, m_form.sample_DTP_DATE.Font.Size);
                            DTPicker[0].BringToFront();
                            DTPicker[0].ValueChanged += (sender, e) =>
                            {
                                m_form.DTP_ValueChanged(sender, e, DTPicker);
                            };

                            // The time half copies Enabled and ShowUpDown from the sample time
                            // picker, so whether time is editable is decided on that sample.
                            DTPicker[1] = new DateTimePicker();
                            instance.panel.Controls.Add(DTPicker[1]);
                            DTPicker[1].CustomFormat = m_form.sample_DTP_TIME.CustomFormat;
                            DTPicker[1].Enabled = m_form.sample_DTP_TIME.Enabled;
                            DTPicker[1].Format = m_form.sample_DTP_TIME.Format;
                            DTPicker[1].Location = new Point(m_form.sample_DTP_TIME.Location.X, yPos);
                            DTPicker[1].ShowUpDown = m_form.sample_DTP_TIME.ShowUpDown;
                            DTPicker[1].Size = m_form.sample_DTP_TIME.Size;
                            DTPicker[1].Value = m_form.sample_DTP_TIME.Value;
                            DTPicker[1].Font = new Font(m_form.sample_DTP_TIME.Font.FontFamily, m_form.sample_DTP_TIME.Font.Size);
                            DTPicker[1].BringToFront();

                            DTPicker[1].ValueChanged += (sender, e) =>
                            {
                                m_form.DTP_ValueChanged(sender, e, DTPicker);
                            };
                            break;

                        // 下拉式選單
                        case 3:
                            // The combo box starts with no items and its button gets no click
                            // handler in this constructor.
                            ComboBox1 = new ComboBox();
                            instance.panel.Controls.Add(ComboBox1);
                            ComboBox1.Location = new Point(m_form.sample_ComboBox1.Location.X, yPos);
                            ComboBox1.Size = m_form.sample_ComboBox1.Size;
                            ComboBox1.Font = new Font(m_form.sample_ComboBox1.Font.FontFamily, m_form.sample_ComboBox1.Font.Size);
                            ComboBox1.DropDownStyle = m_form.sample_ComboBox1.DropDownStyle;
                            ComboBox1.BringToFront();

                            ComboBox1Btn = new Button();
                            instance.panel.Controls.Add(ComboBox1Btn);
                            ComboBox1Btn.Location = new Point(m_form.sample_ComboBox1_BTN.Location.X, yPos);
                            ComboBox1Btn.Size = m_form.sample_ComboBox1_BTN.Size;
                            ComboBox1Btn.Image = m_form.sample_ComboBox1_BTN.Image;
                            ComboBox1Btn.Text = m_form.sample_ComboBox1_BTN.Text;
                            ComboBox1Btn.BackColor = m_form.sample_ComboBox1_BTN.BackColor;
                            ComboBox1Btn.BackgroundImage = m_form.sample_ComboBox1_BTN.BackgroundImage;
                            ComboBox1Btn.BackgroundImageLayout = m_form.sample_ComboBox1_BTN.BackgroundImageLayout;

                            ComboBox1Btn.UseVisualStyleBackColor = m_form.sample_ComboBox1_BTN.UseVisualStyleBackColor;
                            ComboBox1Btn.BringToFront();
                            break;

                        // 數字 
                        case 4:
                            // Number fields keep the visible text box and add the form's key-press
                            // filter.
                            Textbox.KeyPress += new KeyPressEventHandler(m_form.sample_KeyPress);
                            break;

                        // 時間 
                        case 5:
                            // Time-only fields get one picker with no ValueChanged handler, unlike
                            // types 1 and 2.
                            DTPicker[0] = new DateTimePicker();
                            instance.panel.Controls.Add(DTPicker[0]);
                            DTPicker[0].CustomFormat = m_form.sample_DTPT.CustomFormat;
                            DTPicker[0].Enabled = m_form.sample_DTPT.Enabled;
                            DTPicker[0].Format = m_form.sample_DTPT.Format;
                            DTPicker[0].Location = new Point(m_form.sample_DTPT.Location.X, yPos);
                            DTPicker[0].ShowUpDown = m_form.sample_DTPT.ShowUpDown;
                            DTPicker[0].Size = m_form.sample_DTPT.Size;
                            DTPicker[0].Value = m_form.sample_DTPT.Value;
                            DTPicker[0].Font = new Font(m_form.sample_DTPT.Font.FontFamily, m_form.sample_DTPT.Font.Size);
                            DTPicker[0].BringToFront();
                            break;
                    }
                }
            }
        }
        //End class

        public static string m_szSolution;

        /// <summary>
        /// Fills listDevice and listID and builds one tab per permitted card type. Lists are
        /// created only when null and otherwise appended to, so a second call adds duplicates and
        /// extra tabs, and a list stays null when nothing is added. Failures while reading devices
        /// or types are logged and shown, and anything added before them stays.
        /// </summary>
        public static void InitUIandSetting(ref List<DeviceControl> listDevice, ref List<IDControl> listID, 
            string SettingConfigPath, string UIandDevicePath, FormMain form)
        {
            // Two-call pattern: a first call with a null buffer reports the needed length in
            // nPerm; only a return of 0 with a positive length leads to a second call that fills a
            // buffer of that capacity. Otherwise the permission string is empty.
            StringBuilder pData = null;
            int nPerm;
            if (DeviceWrapper.AviSP_GetCertificatePermission(null, out nPerm, ENUM_PERMISSION_DATA_TYPE.AVISP_DATA_TYPE_PERMISSION) == 0
                && nPerm > 0)
            {
                pData = new StringBuilder(nPerm);
                DeviceWrapper.AviSP_GetCertificatePermission(pData, out nPerm, ENUM_PERMISSION_DATA_TYPE.AVISP_DATA_TYPE_PERMISSION);
            }

            string szJson = pData == null ? string.Empty : pData.ToString();

            ArrayList Permissible = new ArrayList();
            string[] AllType;

            // This read is outside the try block below, so a missing file, bad JSON or absent
            // Solution or Show key throws to the caller. It must run before any tab is built
            // because CLEFT and CPAGE read m_szSolution.
            using (StreamReader reader = new StreamReader(SettingConfigPath))
            {
                JObject json = JObject.Parse(reader.ReadToEnd());
                m_szSolution = json["Solution"].ToString();
                AllType = (from x in json["Show"].Value<JArray>() select x.Value<string>()).ToArray();
            }
            
            // A non-empty permission string decides the types; an empty one falls back to every
            // type in Show.
            if (!(szJson == null || szJson == "") /*是卡種*/)
            {
                JObject json = JObject.Parse(szJson);
                // Walks the top-level properties with First and Next, json.Count times; Path is
                // the property name for plain top-level names.
                var perm = json.First;

                for (int i = 0; i < json.Count; i++)
                {
                    // perm.Path is json item name
                    //Developer mode
                    if (perm.Path.Equals("Developer"))
                    {
                        // Developer only reveals the insert-picture button and adds no card type.
                        form.BTN_INSERTPICTURE.Visible = true;
                    }
                    else if (perm.Path.Equals("SBIR"))
                    {
                        //escape this case
                    }
                    else
                    {
                        string szPermValue;

                        // The permission name maps through htTypePerm to a comma-separated list of
                        // types; if the lookup or its ToString throws, such as when it yields
                        // null, the permission name itself is used as the type.
                        try
                        {
                            szPermValue = form.htTypePerm[perm.Path].ToString();
                        }
                        catch (Exception)
                        {
                            szPermValue = perm.Path;
                        }

                        string[] a;
                        // Split keeps empty entries, so a trailing comma adds an empty type name.
                        a = szPermValue.Split(',');
                        foreach (string c in a)
                        {
                            Permissible.Add(c);
                        }
                    }
                    perm = perm.Next;
                }
            }
            else
            {
                foreach (string i in AllType)
                {
                    Permissible.Add(i);
                }
            }

            // Removals are collected and applied after the loop because an ArrayList cannot be
            // changed while foreach enumerates it.
            ArrayList REMOVE = new ArrayList();
            foreach (object a in Permissible)
            {
                string szType = a.ToString();
                
                // PMS, EDU, LA and APMS drop the check, receipt and invoice types; CHK keeps only
                // those four; any other Solution value keeps every type, since continue just moves
                // to the next entry.
                switch (m_szSolution)
	            {
                case "PMS":
                case "EDU":
                case "LA":
                case "APMS":
                    {
                        if (szType == "CHK" || szType == "RECEIPT" || szType == "VATINVOICE" || szType == "CN_VAT_INVOICE")
                        {
                            REMOVE.Add(szType);
                        }

                        break;
                    }
                case "CHK":
                    {
                        if (szType != "CHK" && szType != "RECEIPT" && szType != "VATINVOICE" && szType != "CN_VAT_INVOICE")
                        {
                            REMOVE.Add(szType);
                        }

                        break;
                    }
                default:
                        continue;
                }
            }

            //remove
            foreach (object a in REMOVE)
            {
                // Remove deletes the first match only, but REMOVE holds one entry per occurrence,
                // so every copy goes: Permissible [CHK, PASSPORT, CHK] under PMS gives REMOVE
                // [CHK, CHK] and leaves [PASSPORT].
                Permissible.Remove(a);
            }

            // Type keeps permission order, and any duplicate left here produces one tab per
            // occurrence.
            string[] Type = new string[Permissible.Count];

            for (int i = 0; i < Permissible.Count; i++)
            {
                Type[i] = Permissible[i].ToString();
            }

            try
            {
                // The setting file is read again, this time for its Devices array.
                using (StreamReader reader = new StreamReader(SettingConfigPath))
                {
                    JObject json = JObject.Parse(reader.ReadToEnd());
                    foreach (var Device in json["Devices"])
                    {
                        UInt16 VID = Device["VID"].Value<UInt16>();
                        UInt16 PID = Device["PID"].Value<UInt16>();
                        int sdkenScanSource = Device["SDK_ScanSource"].Value<int>();
                        int sdkenDuplex = Device["SDK_Duplex"].Value<int>();

                        DeviceControl DC = new DeviceControl(VID, PID, sdkenScanSource, sdkenDuplex);

                        // Created lazily, so an empty Devices array leaves a null list null.
                        if (listDevice == null)
                        {
                            listDevice = new List<DeviceControl>();
                        }

                        listDevice.Add(DC);
                    }
                }

                using (StreamReader reader = new StreamReader(UIandDevicePath))
                {
                    JObject json = JObject.Parse(reader.ReadToEnd());
                    // Each type name must be a top-level key of the UI file; a missing key or
                    // sub-key throws inside this loop, and the types already processed keep their
                    // tabs and list entries.
                    for(int nIdx = 0; nIdx < Type.Length; nIdx++)
                    {
                        // RCNames are resource keys replaced by their localized strings; IDControl
                        // later compares these strings with localized label names.
                        string[] name = (from x in json[Type[nIdx]]["RCNames"].Value<JArray>() select x.Value<string>()).ToArray();

                        for(int i = 0; i < name.Length; i++)
                        {
                            name[i] = FormMain.m_ResLang.GetString(name[i]);
                        }

                        string[] dbname = (from x in json[Type[nIdx]]["DBNames"].Value<JArray>() select x.Value<string>()).ToArray();
                        string[] jsonname = (from x in json[Type[nIdx]]["JsonNames"].Value<JArray>() select x.Value<string>()).ToArray();
                        int[] nfieldtype = (from x in json[Type[nIdx]]["FieldType"].Value<JArray>() select x.Value<int>()).ToArray();
                        // nItem is taken from RCNames alone, so DBNames, JsonNames and FieldType
                        // need at least as many entries.
                        int nItem = name.Length;

                        int sdkenType = json[Type[nIdx]]["SDK"]["Type"].Value<int>();
                        int sdkenNation = json[Type[nIdx]]["SDK"]["Nation"].Value<int>();
                        int sdkenReceiptType = json[Type[nIdx]]["SDK"]["ReceiptType"].Value<int>();
                        string sdkeszGeneralProfile = json[Type[nIdx]]["SDK"]["GeneralProfile"].Value<string>();
                        int sdkenSBIR = json[Type[nIdx]]["SDK"]["SBIR"].Value<int>();
                        // Duplex true gives two picture boxes, false gives one.
                        int nPicbx = json[Type[nIdx]]["Duplex"].Value<bool>() == true ? 2 : 1;//duplex
                        string szType = Type[nIdx];
                        string szContents = json[Type[nIdx]]["AddMethod"].Value<string>();
                        string szName = FormMain.m_ResLang.GetString(json[Type[nIdx]]["RCName"].ToString());
                        // Order and CheckStatus are positions in display order, applied by
                        // ReOrderList and the IDControl constructor.
                        int[] nOrderPosition = (from x in json[Type[nIdx]]["Settings"]["Order"].Value<JArray>() select x.Value<int>()).ToArray();
                        bool[] checkStatus = (from x in json[Type[nIdx]]["Settings"]["CheckStatus"].Value<JArray>() select x.Value<bool>()).ToArray();

                        string[] szFtpInfo = (from x in json[Type[nIdx]]["Settings"]["FtpInfo"].Value<JArray>() select x.Value<string>()).ToArray();

                        // Advance entries are read as strings and stored as objects.
                        object[] Advance = (from x in json[Type[nIdx]]["Settings"]["Advance"].Value<JArray>() select x.Value<string>()).ToArray();
                        string LocalPath = json[Type[nIdx]]["Settings"]["LocalPath"].Value<string>();

                        // Constructing IDControl adds this type's tab to the form at once.
                        IDControl IDC = new IDControl(szType, szName, sdkenType, sdkenNation, sdkenReceiptType, sdkeszGeneralProfile
                            , sdkenSBIR, nPicbx, name, dbname, jsonname, nfieldtype, nItem, szContents, nOrderPosition, checkStatus, szFtpInfo, Advance, LocalPath, form);

                        if (listID == null)
                        {
                            listID = new List<IDControl>();
                        }

                        // Types are appended in Type order, matching the order their tabs were
                        // added.
                        listID.Add(IDC);//genererate多型別
                    }
                }
            }
            catch (Exception ex)
            {
                // The log gets the full exception text; the user sees only the localized
                // profile-error message.
                FormMain.WriteErrorLog(ex.ToString());
                MessageBox.Show(FormMain.m_ResLang.GetString("MESSAGE_LB_PROFILE_ERROR"));
            }
        }
    }
}
