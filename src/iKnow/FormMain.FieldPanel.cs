/*
 * Lays out and fills the right-hand field panel of the main form for whichever record type
 * `m_ListID[m_nType]` selects, and handles export, import, delete, image drag and zoom, and CSV
 * reading and writing. `UpdateTXT_BOXES` orders, shows and positions the grid columns and their
 * field controls, wires each combo-box button, and then calls `DATA_G_SelectionChanged`;
 * `UpdateTextBox` copies one grid row's cells into those controls. Export, import and delete each
 * hand their work to a background worker that is started only when it is idle. The mouse handlers
 * share `m_bDragging`, `m_xPos` and `m_yPos`, and both zoom handlers share `m_zoomRatio`.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Microsoft.Win32;
using System.Resources;
using iKnow.Properties;


namespace iKnow
{
    public partial class FormMain : Form
    {
        //=====
        public void UpdateTextBox(int nowRow)
        {
            // With no rows in the table there is no record to show, so every field control is
            // reset to a blank state and the method returns early.
            if (m_DataTable.Rows.Count == 0)
            {
                // Each entry in `listItemCtrl` is one field: its label, text box, optional date
                // pickers and optional combo box with a button.
                for (int i = 0; i < m_ListID[m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    // `myUI` is given an empty string and the text box, and a fixed DateTime and
                    // each picker, so its overloads reset the control to that value.
                    myUI("", m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox);


                    for (int j = 0; j < m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker.Length; j++)
                    {
                        myUI(new System.DateTime(1912, 1, 1), m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j]);
                    }
                    // Only entries with exactly three pickers get their button image reset, and
                    // the image depends on the field's `DBName`.
                    if (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker.Length == 3)
                    {
                        switch (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName)
                        {
                            // The borrow, return and default cases all use the same `custom`
                            // image; only `RegisteredStaff` gets the user image.
                            case "ToBorrow":
                                m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn.BackgroundImage = Resources.custom;
                                break;

                            case "ToReturn":
                                m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn.BackgroundImage = Resources.custom;
                                break;

                            case "RegisteredStaff":
                                m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn.BackgroundImage = Resources.user_7;
                                break;

                            default:
                                m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn.BackgroundImage = Resources.custom;
                                break;
                        }
                    }
                }
                return;
            }
            // Field values are read from the grid row by column name, so each field's `DBName`
            // must match a column in `DataGV`.
            int recordCount = m_ListID[m_nType].UIControl.panelRight.listItemCtrl.Count;
            for (int i = 0; i < recordCount; i++)
            {
                // The try covers a single field, so a missing column or null cell skips only that
                // field and the loop continues with the next one.
                try
                {
                    // `Value.ToString()` throws on a null cell value; the catch at the end of this
                    // try then skips the field.
                    string szCellValue = m_ListID[m_nType].UIControl.panelLeft.DataGV.Rows[nowRow].Cells[m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName].Value.ToString();
                    // For the "IDID" type the expiry date has special handling: a value containing
                    // "1913" shows a fixed text, any other non-empty value keeps only its first
                    // ten characters, so a trailing time part is dropped.
                    if (m_ListID[m_nType].szType == "IDID" && m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "ExpiryDate")
                    {
                        if (szCellValue.Contains("1913"))
                        {
                            m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Text = "SEUMUR HIDUP";
                        }
                        else if (!String.IsNullOrEmpty(szCellValue))
                        {
                            m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Text = szCellValue.Remove(10);
                        }
                        else
                        {
                            m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Text = szCellValue;
                        }
                    }
                    else if (m_ListID[m_nType].szType == "CHK" && m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "Transit")
                    {
                        // A Transit value gets dashes added for display. For example "12345678"
                        // becomes "12-345678" after the first insert and "12-345-678" after the
                        // second; a value of 3 to 5 characters such as "1234" gets only the first
                        // dash, giving "12-34".
                        if (szCellValue.Length > 5)
                        {
                            m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Text = szCellValue.Insert(2, "-").Insert(6, "-");
                        }
                        else if (szCellValue.Length > 2)
                        {
                            m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Text = szCellValue.Insert(2, "-");
                        }
                        else
                        {
                            m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Text = szCellValue;
                        }
                    }
                    else if (m_ListID[m_nType].szType == "PASSPORT" && m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "FullName")
                    {
                        string szLastName = m_ListID[m_nType].UIControl.panelLeft.DataGV.Rows[nowRow].Cells["FamilyName"].Value.ToString();
                        string szFirstName = m_ListID[m_nType].UIControl.panelLeft.DataGV.Rows[nowRow].Cells["GivenName"].Value.ToString();
                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Text = szFirstName + " " + szLastName;
                    }
                    else
                    {
                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Text = szCellValue;
                    }

                    // Refresh repaints the box right away instead of waiting for the next paint
                    // message.
                    m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Refresh();
                    // A type 3 field has a combo box whose text is looked up from the stored
                    // value, not copied from it.
                    if (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType == 3)
                    {
                        if (String.IsNullOrEmpty(szCellValue))
                        {
                            m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.Text = "";
                            // Setting SelectedIndex to -1 as well as clearing Text leaves no item
                            // selected.
                            m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.SelectedIndex = -1;
                        }
                        else
                        {
                            switch (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName)
                            {
                                case "ToBorrow":
                                    // `GetAssetsNo` and `GetPeopleID` turn the stored cell value
                                    // into the text that the combo box shows.
                                    m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.Text = m_DBConnecterCustom.GetAssetsNo(szCellValue, true);
                                    break;
                                case "ToReturn":
                                    m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.Text = m_DBConnecterCustom.GetAssetsNo(szCellValue, true);
                                    break;
                                case "RegisteredStaff":
                                    m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.Text = m_DBConnecterCustom.GetPeopleID(szCellValue, true);
                                    break;
                                default:
                                    m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.Text = "";
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Every other field type fills each of its pickers from the same cell,
                        // parsed with `Convert.ToDateTime`.
                        for (int p = 0; p < m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker.Count(); p++)
                        {
                            try
                            {
                                m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[p].Value = Convert.ToDateTime(m_ListID[m_nType].UIControl.panelLeft.DataGV.Rows[nowRow].Cells[m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName].Value.ToString());
                                // For types 1 and 2, `DTP_ValueChanged` gets the picker and the
                                // whole picker array, so the other controls of the field follow
                                // the new value.
                                if (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType == 1 || m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType == 2)
                                {
                                    DTP_ValueChanged(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[p], null, m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker);
                                }
                            }
                            catch (Exception ex)
                            {
                                // When the cell does not parse as a date, a custom format of one
                                // space makes the picker look blank instead of showing its old
                                // value.
                                m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[p].Format = DateTimePickerFormat.Custom;
                                m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[p].CustomFormat = " ";
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Places the field controls in the same order as the visible grid columns, hides those
        /// whose column is hidden, and configures type-specific controls. Exceptions are written to
        /// the error log.
        /// </summary>
        public void UpdateTXT_BOXES()
        {
            try
            {
                // Tracks the largest display index among the visible fields so the save button can
                // go one row below the last field; it stays at -1 if no field is visible.
                int biggestDisplayIndex = -1;

                // The row spacing is measured from the two sample boxes before they are moved, and
                // the second box is then put back at the same distance below the first.
                int intDXofPanelRight = sample_TXT2.Location.Y - sample_TXT1.Location.Y;

                // The panel is scrolled back to the top first, because child locations in a
                // scrolled panel are offset by the scroll amount, and the positions set below
                // assume no scroll.
                m_ListID[m_nType].UIControl.panelRight.panel.AutoScrollPosition = new System.Drawing.Point(0, 0);
                m_ListID[m_nType].UIControl.panelRight.panel.VerticalScroll.Value = 0;
                bool haveImage = false;
                // When the column order includes FaceImage, the first row starts below the sample
                // picture box; otherwise it starts 10 pixels below the picture box's top.
                foreach (string s in m_ListID[m_nType].arrOrder)
                {
                    if (s == "FaceImage")
                    {
                        haveImage = true;
                    }
                }


                sample_TXT1.Location = new System.Drawing.Point(sample_TXT1.Location.X, sample_PB1.Location.Y + ((haveImage)?sample_PB1.Size.Height:0) + 10);
                sample_LB1.Location = new System.Drawing.Point(sample_LB1.Location.X, sample_TXT1.Location.Y);
                sample_TXT2.Location = new System.Drawing.Point(sample_TXT1.Location.X, sample_TXT1.Location.Y + intDXofPanelRight);
                sample_LB2.Location = new System.Drawing.Point(sample_LB1.Location.X, sample_TXT2.Location.Y);

                // `arrOrder`, `arrCheck` and `arrOrderShow` are parallel arrays indexed by
                // position: column name, visibility and header text.
                for (int i = 0; i < m_ListID[m_nType].arrOrder.Length; i++)
                {
                    m_ListID[m_nType].UIControl.panelLeft.DataGV.Columns[m_ListID[m_nType].arrOrder[i]].DisplayIndex = i;
                    m_ListID[m_nType].UIControl.panelLeft.DataGV.Columns[m_ListID[m_nType].arrOrder[i]].Visible = m_ListID[m_nType].arrCheck[i];
                    m_ListID[m_nType].UIControl.panelLeft.DataGV.Columns[m_ListID[m_nType].arrOrder[i]].HeaderText = m_ListID[m_nType].arrOrderShow[i];
                }

                // Hidden field columns are moved to the last display index, so the visible
                // columns' indexes close up ahead of them; those indexes give the row positions
                // below.
                for (int i = 0; i < m_ListID[m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    if (!m_ListID[m_nType].UIControl.panelLeft.DataGV.Columns[m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName].Visible)
                    {
                        m_ListID[m_nType].UIControl.panelLeft.DataGV.Columns[m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName].DisplayIndex = m_ListID[m_nType].UIControl.panelLeft.DataGV.ColumnCount - 1;
                    }
                }

                // Each field is hidden or placed by its column's visibility and display index, so
                // this loop must run after the column reordering above.
                for (int i = 0; i < m_ListID[m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                {
                    if (!m_ListID[m_nType].UIControl.panelLeft.DataGV.Columns[m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName].Visible)
                    {
                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Label.Visible = false;
                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Visible = false;

                        // Which controls to hide depends on `nFieldType`: types 1, 2 and 5 use
                        // date pickers, type 3 a combo box with a button, and type 4 has nothing
                        // beyond label and text box.
                        switch (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType)
                        {
                            case 1:
                                for (int j = 0; j < m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker.Count(); j++)
                                {
                                    m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Visible = false;
                                }
                                break;
                            case 2:
                                for (int j = 0; j < m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker.Count(); j++)
                                {
                                    m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Visible = false;
                                }
                                break;
                            case 3:
                                m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.Visible = false;
                                m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn.Visible = false;
                                break;
                            case 4:
                                break;
                            case 5:
                                for (int j = 0; j < m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker.Count(); j++)
                                {
                                    m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Visible = false;
                                }
                                break;
                        }
                        // Hidden fields do not count toward `biggestDisplayIndex`.
                        continue;
                    }
                    int originalIndex = m_ListID[m_nType].UIControl.panelLeft.DataGV.Columns[m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName].DisplayIndex;
                    m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Label.Visible = true;
                    m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Visible = true;
                    // The vertical position is the sample top plus display index times spacing.
                    // For example, with the sample box at 200, spacing 30 and display index 3, the
                    // field sits at y 290.
                    m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Label.Location = new System.Drawing.Point(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Label.Location.X, sample_LB1.Location.Y + originalIndex * intDXofPanelRight);
                    m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Location = new System.Drawing.Point(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.Location.X, sample_TXT1.Location.Y + originalIndex * intDXofPanelRight);

                    // The whole "UVCI" type, and the image, bank, branch, Chinese-name and
                    // full-name fields of any type, get read-only text boxes.
                    if (m_ListID[m_nType].szType == "UVCI" || m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "ImagePath" || m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "FaceImage"
                        || m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "BankName" || m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "BranchName"
                        || m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "TWNCHName" || m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName == "FullName")
                    {
                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox.ReadOnly = true;
                    }

                    // Both save buttons are hidden for "UVCI". This is set again for each visible
                    // field, with the same result every time.
                    BTN_SAVE.Visible = m_ListID[m_nType].szType != "UVCI";
                    m_ListID[m_nType].UIControl.panelRight.BtnSave.Visible = m_ListID[m_nType].szType != "UVCI";

                    // A failure while configuring the extra controls of one field is ignored, so
                    // the field still counts toward `biggestDisplayIndex`.
                    try
                    {
                        switch (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].nFieldType)
                        {
                            case 1:
                                for (int j = 0; j < m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker.Count(); j++)
                                {
                                    m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Visible = true;
                                    // The pickers share the text box's row and keep their own X
                                    // position; for "UVCI" they are disabled, otherwise enabled.
                                    m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Location = new System.Drawing.Point(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Location.X, sample_TXT1.Location.Y + originalIndex * intDXofPanelRight);
                                    if (m_ListID[m_nType].szType == "UVCI")
                                    {
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Enabled = false;
                                    }
                                    else
                                    {
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Enabled = true;
                                    }
                                }
                                break;
                            case 2:
                                for (int j = 0; j < m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker.Count(); j++)
                                {
                                    m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Visible = true;
                                    m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Location = new System.Drawing.Point(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Location.X, sample_TXT1.Location.Y + originalIndex * intDXofPanelRight);
                                    if (m_ListID[m_nType].szType == "UVCI")
                                    {
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Enabled = false;
                                    }
                                    else
                                    {
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Enabled = true;
                                    }
                                }
                                break;
                            case 3:
                                m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.Visible = true;
                                m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.Location = new System.Drawing.Point(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.Location.X, sample_TXT1.Location.Y + originalIndex * intDXofPanelRight);
                                m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn.Visible = true;
                                m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn.Location = new System.Drawing.Point(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn.Location.X, sample_TXT1.Location.Y + originalIndex * intDXofPanelRight);
                                switch (m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DBName)
                                {
                                    case "ToBorrow":
                                        // Existing Click handlers are removed before one is added,
                                        // because this method runs on every layout. Otherwise each
                                        // call would stack another handler, and one click would
                                        // open the dialog several times.
                                        RemoveClickEvent(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn);
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn.Click += BTN_CUSTOM_Click;
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn.BackgroundImage = Resources.custom;
                                        // The combo box binds to items with Key and Value members:
                                        // Key is the text shown, and Value is what `SelectedValue`
                                        // returns.
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.DisplayMember = "Key";
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.ValueMember = "Value";
                                        // The item list is fetched again from `AssetsChecker` for
                                        // the field's name each time the layout runs.
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.DataSource = m_DBConnecterCustom.AssetsChecker("ToBorrow");

                                        break;

                                    case "ToReturn":
                                        RemoveClickEvent(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn);
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn.Click += BTN_CUSTOM_Click;
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn.BackgroundImage = Resources.custom;
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.DisplayMember = "Key";
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.ValueMember = "Value";
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.DataSource = m_DBConnecterCustom.AssetsChecker("ToReturn");
                                        break;

                                    case "RegisteredStaff":
                                        RemoveClickEvent(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn);
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn.Click += BTN_STAFF_Click;
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn.BackgroundImage = Resources.user_7;
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.DisplayMember = "Key";
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.ValueMember = "Value";
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1.DataSource = m_DBConnecterCustom.AssetsChecker("RegisteredStaff");
                                        break;
                                    // Other combo fields get the custom handler, but their image
                                    // and data source are left as they are.
                                    default:
                                        RemoveClickEvent(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn);
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn.Click += BTN_CUSTOM_Click;
                                        break;
                                }

                                break;
                            case 4:
                                break;

                            case 5:
                                for (int j = 0; j < m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker.Count(); j++)
                                {
                                    m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Visible = true;
                                    m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Location = new System.Drawing.Point(m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Location.X, sample_TXT1.Location.Y + originalIndex * intDXofPanelRight);
                                    if (m_ListID[m_nType].szType == "UVCI")
                                    {
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Enabled = false;
                                    }
                                    else
                                    {
                                        m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Enabled = true;
                                    }
                                }
                                break;
                        }
                    }
                    catch { }

                    // The display index of each visible field is compared, so the largest one is
                    // kept whatever order the fields come in.
                    if (biggestDisplayIndex < originalIndex)
                    {
                        biggestDisplayIndex = originalIndex;
                    }
                }

                // The save button goes one row below the lowest field. For example, with the
                // largest index 5, the sample top 200 and spacing 30, it sits at y 380.
                m_ListID[m_nType].UIControl.panelRight.BtnSave.Location =
        new System.Drawing.Point(m_ListID[m_nType].UIControl.panelRight.BtnSave.Location.X, sample_TXT1.Location.Y + (biggestDisplayIndex + 1) * intDXofPanelRight);

                // Called with null sender and arguments to refresh the right-hand panel for the
                // current grid selection once the layout is done.
                DATA_G_SelectionChanged(null, null);
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a layout that fails part-way stays as it was left.
                WriteErrorLog(ex.ToString());
            }
        }
        private void RemoveClickEvent(Button b)
        {
            // Reads the base Control's private static Click key by reflection, because Button
            // offers no public way to list or clear its Click handlers. The key is "EventClick" on
            // .NET Framework and "ClickEvent" on Mono.
            Object _EventClick = (typeof(Control).GetField("EventClick", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
                ?? typeof(Control).GetField("ClickEvent", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)).GetValue(b);
            // `Events` is a protected instance property of Component, so it is read by reflection
            // on the button's runtime type.
            EventHandlerList events = (EventHandlerList)b.GetType().GetProperty("Events", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(b, null);
            // Indexing the list with the key returns the combined delegate of all Click handlers,
            // so removing it clears every handler at once.
            events.RemoveHandler(_EventClick, events[_EventClick]);
        }
        //=====
        // THE CSV PART //
        //=====

        /// <summary>
        /// Export
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BTN_EXPORT_Click(object sender, EventArgs e)
        {
            try
            {
                // When the store has no records of the current type, a message is shown and no
                // export starts.
                if (m_DBConnecter.GetDataNum(m_ListID[m_nType].szType) < 1)
                {
                    MessageBox.Show(m_ResLang.GetString("MESSAGE_LB_NO_EMPTY_FILE"), "iKnow");
                    return;
                }
                // A second click while an export is running is ignored, not queued.
                if (!this.ExportBackgroundWorker.IsBusy)
                {
                    ExportBackgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }

        /// <summary>
        /// Import
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BTN_IMPORT_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog only lists .csv files, and its title comes from the language
                // resources.
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = "csv file|*.csv";
                dlg.Title = m_ResLang.GetString("MESSAGE_IMPORT_TITLE");

                if (dlg.ShowDialog() == DialogResult.OK && !String.IsNullOrEmpty(dlg.FileName))
                {
                    // `Input` takes whatever `ReadCsvToList` returns, which is null when the file
                    // is missing or cannot be read.
                    this.Input = ReadCsvToList(dlg.FileName);
                    // Images are looked for in a folder next to the file, named "Images-" plus the
                    // file name without extension. For example, D:\export\list.csv gives
                    // D:\export\Images-list.
                    ImportSzFolderPath = Path.GetDirectoryName(dlg.FileName) + "\\Images-" + Path.GetFileNameWithoutExtension(dlg.FileName);
                    if (!this.ImportBackgroundWorker.IsBusy)
                    {
                        this.ImportBackgroundWorker.RunWorkerAsync();
                    }
                }
                // The dialog is disposed only on the normal path; when an exception is thrown the
                // catch runs instead.
                dlg.Dispose();
            }
            catch (Exception ex)
            {
                // Any exception here is reported as a file-format error and logged.
                MessageBox.Show(m_ResLang.GetString("MSG_ER_FILE_FORMAT"), "iKnow");
                WriteErrorLog(ex.ToString());
            }
        }
        private void BTN_DELETE_Click(object sender, EventArgs e)
        {
            // The delete work runs on its own worker, and a click while it is busy does nothing.
            if (!this.DeleteFilesWorker.IsBusy)
            {
                this.DeleteFilesWorker.RunWorkerAsync();
            }
        }
        #region Picture Manipulations
        //====================
        // DRAGGING =
        //====================
        public void PIC_PREVIEW_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the button ends the drag, so later moves no longer shift the picture.
            m_bDragging = false;
        }

        public void PIC_PREVIEW_MouseMove(object sender, MouseEventArgs e)
        {
            // A move is ignored when the image panel has been offset in one direction and the
            // pointer keeps moving further in that direction.
            if ((m_ListID[m_nType].UIControl.panelLeft.panelImage.panel.Location.X > 0 && e.X - m_xPos > 0) ||
                (m_ListID[m_nType].UIControl.panelLeft.panelImage.panel.Location.X + m_ListID[m_nType].UIControl.panelLeft.panelImage.panel.Width < m_ListID[m_nType].UIControl.panelLeft.panelImage.panel.Width && e.X - m_xPos < 0) ||
                (m_ListID[m_nType].UIControl.panelLeft.panelImage.panel.Location.Y > 0 && e.Y - m_yPos > 0) ||
                (m_ListID[m_nType].UIControl.panelLeft.panelImage.panel.Location.Y + m_ListID[m_nType].UIControl.panelLeft.panelImage.panel.Height < m_ListID[m_nType].UIControl.panelLeft.panelImage.panel.Height && e.Y - m_yPos < 0)
                ) return;
            Control ctrl = sender as Control;
            if (this.m_bDragging && ctrl != null)
            {
                // `e.X` and `e.Y` are relative to the control being dragged, so adding the offset
                // from the press point moves the control by the pointer's travel. This keeps the
                // grabbed point under the cursor.
                ctrl.Top = e.Y + ctrl.Top - m_yPos;
                ctrl.Left = e.X + ctrl.Left - m_xPos;
            }
        }

        public void PIC_PREVIEW_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts a drag, and the press point is stored in control
            // coordinates for the move handler.
            if (e.Button == MouseButtons.Left)
            {
                m_bDragging = true;  // Start dragging
                m_xPos = e.X; //Gets the current position of cursor
                m_yPos = e.Y;
            }
        }
        //====================
        // Zoom-in/-out =
        //====================

        /// <summary>
        /// 화상 확대
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BTN_ZOOM_IN_Click(Object sender, EventArgs e, PictureBox[] pic)
        {
            // `m_zoomRatio` may range from 0 to 2. A step that would leave that range is undone
            // and nothing is resized, so starting from 0 two zoom-ins are allowed: 400 px to 800
            // to 1600.
            m_zoomRatio++;
            if (m_zoomRatio > 2)
            {
                m_zoomRatio--;
                return;
            }

            // A single picture is centred in the image panel and can end up at negative
            // coordinates. For example, a panel 600 wide and a picture 800 wide give x = 0.5 ×
            // (600 − 800) = −100.
            if (pic.Length == 1)
            {
                pic[0].Width = pic[0].Width * 2;
                pic[0].Height = pic[0].Height * 2;
                int x = System.Convert.ToInt32(0.5 * (m_ListID[m_nType].UIControl.panelLeft.panelImage.panel.Width - pic[0].Width));
                int y = System.Convert.ToInt32(0.5 * (m_ListID[m_nType].UIControl.panelLeft.panelImage.panel.Height - pic[0].Height));
                pic[0].Location = new System.Drawing.Point(x, y);
            }
            else
            {
                // Several pictures are laid side by side at the top, each offset by its own new
                // width times its position. For example, with width 800 the third picture goes to
                // x 1600.
                for (int i = 0; i < pic.Length; i++)
                {
                    pic[i].Width = pic[i].Width * 2;
                    pic[i].Height = pic[i].Height * 2;
                    int x = pic[i].Width * i;
                    pic[i].Location = new System.Drawing.Point(x, 0);
                }
            }
        }

        /// <summary>
        /// 화상 축소
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BTN_ZOOM_OUT_Click(Object sender, EventArgs e, PictureBox[] pic)
        {
            // Mirrors zoom-in: the ratio cannot drop below 0, and when it would, the step is
            // undone and the pictures keep their size.
            m_zoomRatio--;
            if (m_zoomRatio < 0)
            {
                m_zoomRatio++;
                return;
            }

            if (pic.Length == 1)
            {
                // Halving uses integer division, so odd sizes lose a pixel. For example 801
                // becomes 400, and zooming back in gives 800.
                pic[0].Width = pic[0].Width / 2;
                pic[0].Height = pic[0].Height / 2;
                int x = System.Convert.ToInt32(0.5 * (m_ListID[m_nType].UIControl.panelLeft.panelImage.panel.Width - pic[0].Width));
                int y = System.Convert.ToInt32(0.5 * (m_ListID[m_nType].UIControl.panelLeft.panelImage.panel.Height - pic[0].Height));
                pic[0].Location = new System.Drawing.Point(x, y);
            }
            else
            {
                // The side-by-side layout is rebuilt from the halved widths, so each picture's x
                // is its new width times its position.
                for (int i = 0; i < pic.Length; i++)
                {
                    pic[i].Width = pic[i].Width / 2;
                    pic[i].Height = pic[i].Height / 2;
                    int x = pic[i].Width * i;
                    pic[i].Location = new System.Drawing.Point(x, 0);
                }
            }
        }
        #endregion
        #region "CSV_HANDLER"
        //=======================
        // READ/WRITE CSV
        //=======================
        public static List<String> ReadCsvToList(String FileName)
        {
            // Returns null both when the file does not exist and when reading fails, so callers
            // cannot tell these cases apart.
            if (new FileInfo(FileName).Exists)
            {
                var Data = new List<String>();
                try
                {
                    // `Encoding.Default` reads with the system's default code page on .NET
                    // Framework, not UTF-8.
                    using (StreamReader reader = new StreamReader(FileName, Encoding.Default))
                    {
                        // `Peek` returns -1 at end of stream, so the loop adds one entry per line,
                        // empty lines included.
                        while (reader.Peek() >= 0)
                        {
                            Data.Add(reader.ReadLine());
                        }
                    }
                }
                catch (Exception)
                {
                    return null;
                }
                return Data;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the table as tab-separated text in UTF-16 with a byte-order mark. Column names
        /// come first when asked for, then one line per row. Nothing is written when the result
        /// would be empty, and errors are logged.
        /// </summary>
        public void ExportDataTableToCsv(DataTable dt, String FileName, bool HasColumnName, bool NoDateTime)
        {
            try
            {
                string csvText = String.Empty;
                String[] ColumnNames = null;
                if (HasColumnName)
                {
                    // Each column name is first wrapped in double quotes.
                    ColumnNames = dt.Columns.Cast<DataColumn>().Select(
                    column => "\"" + column.ColumnName + "\"").ToArray();
                    for (int i = 0; i < ColumnNames.Length; i++)
                    {
                        // Without local names, only a column whose name contains "ImagePath" is
                        // renamed, to the type prefix plus "_ImagePath" with no quotes. For
                        // example the type "CHK" gives CHK_ImagePath.
                        if (!m_FormSetting.m_bLocalColumnName)
                        {
                            if (ColumnNames[i].Contains("ImagePath"))
                            {
                                ColumnNames[i] = m_ListID[m_nType].szType + "_" + "ImagePath";
                            }
                        }
                        else
                        {
                            // With local names, the quotes are stripped and each database name is
                            // swapped for the matching field's display Name; a name with no
                            // matching field keeps its unquoted database name.
                            ColumnNames[i] = ColumnNames[i].Replace("\"", "");
                            for (int jj = 0; jj < m_ListID[m_nType].UIControl.panelRight.listItemCtrl.Count; jj++)
                            {
                                if (ColumnNames[i] == m_ListID[m_nType].UIControl.panelRight.listItemCtrl[jj].DBName)
                                {
                                    ColumnNames[i] = m_ListID[m_nType].UIControl.panelRight.listItemCtrl[jj].Name;
                                }
                            }
                        }
                    }
                    // The header is tab-joined, so any row text after it starts on a new line.
                    csvText = string.Join("\t", ColumnNames);
                }

                // `IndexOf` gives -1 when there is no ChkinDate column, and then no column index
                // matches it.
                var dateTimeColumn = dt.Columns.IndexOf("ChkinDate");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        try
                        {
                            // Carriage returns and line feeds inside a value become spaces, so one
                            // table row never spans several output lines.
                            var columnText = dt.Rows[i][j].ToString().Replace("\r", " ").Replace("\n", " ");
                            if (!string.IsNullOrEmpty(dt.Rows[i][j].ToString()))
                            {
                                // Column 0 starts a new line; every later column is appended after
                                // a tab.
                                if (j > 0)
                                {
                                    // DateTime values after the first column are cut to the short
                                    // date, except the ChkinDate column, which keeps its full text
                                    // unless `NoDateTime` is true.
                                    if (dt.Rows[i][j].GetType() == System.Type.GetType("System.DateTime") && (!(j == dateTimeColumn) || NoDateTime))
                                        csvText += "\t" + DateTime.Parse(dt.Rows[i][j].ToString()).ToShortDateString();
                                    else
                                        csvText += "\t" + columnText;
                                }
                                else
                                    if (string.IsNullOrEmpty(csvText))
                                {
                                    csvText = columnText;
                                }
                                else
                                {
                                    csvText += Environment.NewLine + columnText;
                                }
                            }
                            else
                            {
                                // An empty cell still adds its separator, so the columns stay
                                // aligned: a tab for later columns, a newline for column 0.
                                if (j > 0)
                                {
                                    csvText += "\t";
                                }
                                else
                                {
                                    csvText += Environment.NewLine;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                if (!string.IsNullOrEmpty(csvText))
                {
                    // `Encoding.Unicode` writes UTF-16 little-endian with a byte-order mark, and
                    // any existing file is overwritten.
                    File.WriteAllText(FileName, csvText, Encoding.Unicode);


                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }

        #endregion
    }
}
