/*
 * Exports DataTables to xlsx workbooks and paired images to JPEG files, and lays out the form's
 * panels when it is resized. ExportDataTableToXlsx writes a plain sheet: one header row, then
 * every value as a text cell. ExportDataTableToBankList builds a fixed, bordered layout with a
 * title, a two-row header block, one row per record from sheet row 6 and a closing total row.
 * ExportTWNIDPic reads two image paths per row, merges each pair with IL_MergeImage and saves the
 * result. FormMain_Resize recomputes sizes and positions for every entry of m_ListID, and each
 * control's layout depends on controls placed before it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Management;

using Newtonsoft.Json;

using NPOI.XSSF.UserModel;
using NPOI.SS.Util;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.XSSF.Model;
using System.Drawing.Imaging;


using Ionic.Zlib;
using ProgressControls;

using BorderStyle = NPOI.SS.UserModel.BorderStyle;
using HorizontalAlignment = NPOI.SS.UserModel.HorizontalAlignment;

namespace iKnow
{
    public partial class FormMain : Form
    {

        #region "Function"

        /// <summary>
        /// Writes dt to FileName as a one-sheet workbook, overwriting any file already there.
        /// NoDateTime only affects the ChkinDate column: its DateTime values are reformatted only
        /// when NoDateTime is true, and otherwise they go through plain ToString like non-date
        /// values. Exceptions are not caught here and reach the caller.
        /// </summary>
        public void ExportDataTableToXlsx(DataTable dt, string FileName,bool NoDateTime)
        {
            string[] ColumName;
            // The quotes added here are stripped again by the loop below. That Replace also
            // removes any quote characters that were part of a column name itself.
            ColumName = dt.Columns.Cast<DataColumn>().Select(column => "\"" + column.ColumnName + "\"").ToArray();
            for (int h = 0; h < ColumName.Length; h++)
            {
                ColumName[h] = ColumName[h].Replace("\"", "");
                // When local names are on, each header is compared with the DBName of the
                // right-panel item controls of the current type m_ListID[m_nType], and a match is
                // replaced by that control's Name. The loop does not stop at a match, so later
                // controls are compared against the replaced text.
                if (m_FormSetting.m_bLocalColumnName)
                {
                    for (int j = 0; j < m_ListID[m_nType].UIControl.panelRight.listItemCtrl.Count; j++)
                    {
                        if (ColumName[h] == m_ListID[m_nType].UIControl.panelRight.listItemCtrl[j].DBName)
                        {
                            ColumName[h] = m_ListID[m_nType].UIControl.panelRight.listItemCtrl[j].Name;
                        }
                    }
                }
            }
            IWorkbook book = new XSSFWorkbook();
            ISheet sheet;
            // A table with an empty TableName gets the sheet name "Sheet1".
            if (dt.TableName != string.Empty)
            {
                sheet = book.CreateSheet(dt.TableName);
            }
            else
            {
                sheet = book.CreateSheet("Sheet1");
            }

            // IndexOf gives -1 when there is no ChkinDate column. No index matches it then, so
            // every DateTime column is reformatted whatever NoDateTime says.
            int ChkinDateindex = dt.Columns.IndexOf("ChkinDate");
            // Row 0 holds the headers, so data row i is written to sheet row i + 1.
            sheet.CreateRow(0);
            for (int j = 0; j < ColumName.Count(); j++)
            {
                sheet.GetRow(0).CreateCell(j).SetCellValue(ColumName[j]);
            }
            for (int i = 0; i < dt.Rows.Count; ++i)
            {
                sheet.CreateRow(i + 1);
                for (int j = 0; j < dt.Columns.Count; ++j)
                {
                    // Only cells whose runtime type is DateTime take this branch. DBNull and every
                    // other type fall through to ToString below.
                    if (dt.Rows[i][j].GetType() == Type.GetType("System.DateTime")&&(j != ChkinDateindex || NoDateTime))
                    {
                        // The value is round-tripped through ToString and DateTime.Parse in the
                        // current culture. Any nonzero time part writes only the long time string
                        // and drops the date. A value at exactly midnight writes only the short
                        // date string.
                        DateTime dtTime = DateTime.Parse(dt.Rows[i][j].ToString());
                        if(dtTime.Hour != 0 || dtTime.Minute != 0 || dtTime.Second !=0 || dtTime.Millisecond !=0)
                        {
                            sheet.GetRow(i + 1).CreateCell(j).SetCellValue(DateTime.Parse(dt.Rows[i][j].ToString()).ToLongTimeString());
                        }
                        else
                        {
                            sheet.GetRow(i + 1).CreateCell(j).SetCellValue(DateTime.Parse(dt.Rows[i][j].ToString()).ToShortDateString());
                        }
                    }
                    else
                    {
                        // Numbers are stored as strings as well, so the spreadsheet treats every
                        // non-date cell as text.
                        sheet.GetRow(i + 1).CreateCell(j).SetCellValue(dt.Rows[i][j].ToString());
                    }
                }
            }
            FileStream fileStream = new FileStream(FileName, FileMode.Create);
            book.Write(fileStream);
            fileStream.Close();
        }

        /// <summary>
        /// Builds a ten-column sheet (columns 0 to 9). Row 0 is the title, row 2 holds two labels,
        /// rows 4 and 5 are the header, record i goes to row 6 + i, and the total follows the last
        /// record. The whole body is wrapped in one try. Any failure outside the per-column catch
        /// is logged, and no file is written if the failure comes before the write.
        /// </summary>
        public void ExportDataTableToBankList(DataTable dt, string FileName,int nYear)
        {
            try
            {
                XSSFWorkbook workbook = new XSSFWorkbook();
                ISheet sheet = workbook.CreateSheet("Bank");

                // Six fonts are created once and shared through the cell styles below. Four use
                // 細明體 and two use Times New Roman, at 12 or 14 points, and only ErrorFont is red.
                IFont fonth12 = workbook.CreateFont();
                fonth12.Color = HSSFColor.Black.Index;
                fonth12.Boldweight = (short)FontBoldWeight.Bold;
                fonth12.FontHeightInPoints = 12;
                fonth12.FontName = "細明體";

                IFont fonth14E = workbook.CreateFont();
                fonth14E.Color = HSSFColor.Black.Index;
                fonth14E.Boldweight = (short)FontBoldWeight.Bold;
                fonth14E.FontHeightInPoints = 14;
                fonth14E.FontName = "Times New Roman";

                IFont fonth14 = workbook.CreateFont();
                fonth14.Color = HSSFColor.Black.Index;
                fonth14.Boldweight = (short)FontBoldWeight.Bold;
                fonth14.FontHeightInPoints = 14;
                fonth14.FontName = "細明體";

                IFont fonth14NormalE = workbook.CreateFont();
                fonth14NormalE.Color = HSSFColor.Black.Index;
                fonth14NormalE.Boldweight = (short)FontBoldWeight.Normal;
                fonth14NormalE.FontHeightInPoints = 14;
                fonth14NormalE.FontName = "Times New Roman";

                IFont fonth12Normal = workbook.CreateFont();
                fonth12Normal.Color = HSSFColor.Black.Index;
                fonth12Normal.Boldweight = (short)FontBoldWeight.Normal;
                fonth12Normal.FontHeightInPoints = 12;
                fonth12Normal.FontName = "細明體";

                IFont ErrorFont = workbook.CreateFont();
                ErrorFont.Color = HSSFColor.Red.Index;
                ErrorFont.Boldweight = (short)FontBoldWeight.Bold;
                ErrorFont.FontHeightInPoints = 14;
                ErrorFont.FontName = "Times New Roman";

                // The styles frame the table. RowHeadBorder has a thick top edge for header row 4,
                // and both RowEnd styles have a thick bottom edge for the total row.
                // RowHeadBorderJ is the thin-top variant used in header row 5. Row12BorderR
                // right-aligns amounts in 14-point Times New Roman despite its name, and
                // RowEndBorderJ shows the sum in red.
                ICellStyle BankTitle = workbook.CreateCellStyle();
                BankTitle.VerticalAlignment = VerticalAlignment.Bottom;
                BankTitle.Alignment = HorizontalAlignment.Left;
                BankTitle.SetFont(fonth14E);

                ICellStyle RowHeadBorder = workbook.CreateCellStyle();
                RowHeadBorder.BorderTop = BorderStyle.Thick;
                RowHeadBorder.BorderBottom = BorderStyle.Thin;
                RowHeadBorder.BorderLeft = BorderStyle.Thin;
                RowHeadBorder.BorderRight = BorderStyle.Thin;
                RowHeadBorder.VerticalAlignment = VerticalAlignment.Center;                
                RowHeadBorder.Alignment = HorizontalAlignment.Center;
                RowHeadBorder.SetFont(fonth12);

                ICellStyle RowHeadBorderJ = workbook.CreateCellStyle();
                RowHeadBorderJ.BorderTop = BorderStyle.Thin;
                RowHeadBorderJ.BorderBottom = BorderStyle.Thin;
                RowHeadBorderJ.BorderLeft = BorderStyle.Thin;
                RowHeadBorderJ.BorderRight = BorderStyle.Thin;
                RowHeadBorderJ.VerticalAlignment = VerticalAlignment.Center;
                RowHeadBorderJ.Alignment = HorizontalAlignment.Center;
                RowHeadBorderJ.SetFont(fonth12);

                ICellStyle Row12Border = workbook.CreateCellStyle();
                Row12Border.BorderTop = BorderStyle.Thin;
                Row12Border.BorderBottom = BorderStyle.Thin;
                Row12Border.BorderLeft = BorderStyle.Thin;
                Row12Border.BorderRight = BorderStyle.Thin;
                Row12Border.VerticalAlignment = VerticalAlignment.Center;                
                Row12Border.Alignment = HorizontalAlignment.Center;
                Row12Border.SetFont(fonth12Normal);

                ICellStyle Row12BorderR = workbook.CreateCellStyle();
                Row12BorderR.BorderTop = BorderStyle.Thin;
                Row12BorderR.BorderBottom = BorderStyle.Thin;
                Row12BorderR.BorderLeft = BorderStyle.Thin;
                Row12BorderR.BorderRight = BorderStyle.Thin;
                Row12BorderR.VerticalAlignment = VerticalAlignment.Center;
                Row12BorderR.Alignment = HorizontalAlignment.Right;
                Row12BorderR.SetFont(fonth14NormalE);

                ICellStyle Row14Border = workbook.CreateCellStyle();
                Row14Border.BorderTop = BorderStyle.Thin;
                Row14Border.BorderBottom = BorderStyle.Thin;
                Row14Border.BorderLeft = BorderStyle.Thin;
                Row14Border.BorderRight = BorderStyle.Thin;
                Row14Border.VerticalAlignment = VerticalAlignment.Center;
                Row14Border.Alignment = HorizontalAlignment.Left;
                Row14Border.SetFont(fonth12Normal);

                ICellStyle RowEndBorder = workbook.CreateCellStyle();
                RowEndBorder.BorderTop = BorderStyle.Thin;
                RowEndBorder.BorderBottom = BorderStyle.Thick;
                RowEndBorder.BorderLeft = BorderStyle.Thin;
                RowEndBorder.BorderRight = BorderStyle.Thin;
                RowEndBorder.VerticalAlignment = VerticalAlignment.Center;
                RowEndBorder.Alignment = HorizontalAlignment.Center;
                RowEndBorder.SetFont(fonth14);

                ICellStyle RowEndBorderJ = workbook.CreateCellStyle();
                RowEndBorderJ.BorderTop = BorderStyle.Thin;
                RowEndBorderJ.BorderBottom = BorderStyle.Thick;
                RowEndBorderJ.BorderLeft = BorderStyle.Thin;
                RowEndBorderJ.BorderRight = BorderStyle.Thin;
                RowEndBorderJ.VerticalAlignment = VerticalAlignment.Center;
                RowEndBorderJ.Alignment = HorizontalAlignment.Right;
                RowEndBorderJ.SetFont(ErrorFont);

                sheet.CreateRow(0);

                ICell Title = sheet.GetRow(0).CreateCell(0);
                // The year comes from nYear and only the month and day come from the clock. The 年,
                // 月 and 日 characters are copied literally by the format, so nYear 113 with month 3
                // and day 5 gives the label followed by "113年03月05日".
                string title = "託收日期：" + nYear + DateTime.Now.ToString("年MM月dd日");
                Title.SetCellValue(title);
                Title.CellStyle = BankTitle;

                // Rows 1 and 3 are created empty as spacing.
                sheet.CreateRow(1);
                sheet.CreateRow(2);

                ICell BankName = sheet.GetRow(2).CreateCell(0);
                BankName.SetCellValue("帳號:");
                BankName.CellStyle = BankTitle;

                // The second label sits in column 7, above the amount column.
                ICell BankAccount = sheet.GetRow(2).CreateCell(7);
                BankAccount.SetCellValue("戶名：");
                BankAccount.CellStyle = BankTitle;

                sheet.CreateRow(3);
                sheet.CreateRow(4);

                ICell No = sheet.GetRow(4).CreateCell(0);
                No.SetCellValue("筆數");
                No.CellStyle = RowHeadBorder;

                ICell CheckNo = sheet.GetRow(4).CreateCell(1);
                CheckNo.SetCellValue("票據號碼");
                CheckNo.CellStyle = RowHeadBorder;

                ICell BankAccountNo = sheet.GetRow(4).CreateCell(2);
                BankAccountNo.SetCellValue("發票人帳號");
                BankAccountNo.CellStyle = RowHeadBorder;
                
                ICell BankNameTitle = sheet.GetRow(4).CreateCell(3);
                BankNameTitle.SetCellValue("付款銀行");
                BankNameTitle.CellStyle = RowHeadBorder;
                
                ICell DueDate = sheet.GetRow(4).CreateCell(4);
                DueDate.SetCellValue("到期日期");
                DueDate.CellStyle = RowHeadBorder;
                // Cells 5 and 6 carry no text. They exist so that the merged due-date header
                // spanning columns 4 to 6 gets borders on every cell.
                sheet.GetRow(4).CreateCell(5).CellStyle = RowHeadBorder;
                sheet.GetRow(4).CreateCell(6).CellStyle = RowHeadBorder;
                
                ICell CheckAmount = sheet.GetRow(4).CreateCell(7);
                CheckAmount.SetCellValue("票面金額");
                CheckAmount.CellStyle = RowHeadBorder;

                ICell CheckNote = sheet.GetRow(4).CreateCell(8);
                CheckNote.SetCellValue("備  註");
                CheckNote.CellStyle = RowHeadBorder;

                ICell Signature = sheet.GetRow(4).CreateCell(9);
                Signature.SetCellValue("經辦簽章");
                Signature.CellStyle = RowHeadBorder;

                sheet.CreateRow(5);

                // Row 5 cells 0 to 3 and 7 to 9 are styled blanks under the vertical merges. Cells
                // 4 to 6 split the due date into year, month and day.
                sheet.GetRow(5).CreateCell(0).CellStyle = RowHeadBorder;
                sheet.GetRow(5).CreateCell(1).CellStyle = RowHeadBorder;
                sheet.GetRow(5).CreateCell(2).CellStyle = RowHeadBorder;
                sheet.GetRow(5).CreateCell(3).CellStyle = RowHeadBorder;

                ICell DueDateY = sheet.GetRow(5).CreateCell(4);
                DueDateY.SetCellValue("年");
                DueDateY.CellStyle = RowHeadBorderJ;

                ICell DueDateM = sheet.GetRow(5).CreateCell(5);
                DueDateM.SetCellValue("月");
                DueDateM.CellStyle = RowHeadBorderJ;

                ICell DueDateD = sheet.GetRow(5).CreateCell(6);
                DueDateD.SetCellValue("日");
                DueDateD.CellStyle = RowHeadBorderJ;

                sheet.GetRow(5).CreateCell(7).CellStyle = RowHeadBorder;
                sheet.GetRow(5).CreateCell(8).CellStyle = RowHeadBorder;
                sheet.GetRow(5).CreateCell(9).CellStyle = RowHeadBorder;

                // The title spans columns 0 to 3 of row 0, the due-date header spans columns 4 to
                // 6 of row 4, and each other header column is merged down across rows 4 and 5.
                CellRangeAddress BankTitleMerged =
                        new CellRangeAddress(0, 0,
                                             0, 3);
                sheet.AddMergedRegion(BankTitleMerged);

                CellRangeAddress DueDateMerged =
                        new CellRangeAddress(4, 4,
                                             4, 6);
                sheet.AddMergedRegion(DueDateMerged);

                CellRangeAddress Merged = new CellRangeAddress(4, 5, 0, 0);
                sheet.AddMergedRegion(Merged);

                CellRangeAddress Merged1 = new CellRangeAddress(4, 5, 1, 1);
                sheet.AddMergedRegion(Merged1);

                CellRangeAddress Merged2 = new CellRangeAddress(4, 5, 2, 2);
                sheet.AddMergedRegion(Merged2);

                CellRangeAddress Merged3 = new CellRangeAddress(4, 5, 3, 3);
                sheet.AddMergedRegion(Merged3);

                CellRangeAddress Merged7 = new CellRangeAddress(4, 5, 7, 7);
                sheet.AddMergedRegion(Merged7);

                CellRangeAddress Merged8 = new CellRangeAddress(4, 5, 8, 8);
                sheet.AddMergedRegion(Merged8);

                CellRangeAddress Merged9 = new CellRangeAddress(4, 5, 9, 9);
                sheet.AddMergedRegion(Merged9);

                // Widths are in 1/256 of a character, so the division gives characters. The header
                // text is measured in UTF-8 bytes, so each CJK character counts as three. For
                // example, "票據號碼" is 12 bytes, so column 1 becomes at least 22 wide. The width is
                // only raised, never lowered. Columns 4 to 6 are measured on their one-character
                // row-5 labels.
                for (int i = 0; i <= 9; i++)
                {
                    int colWidth = sheet.GetColumnWidth(i)/256;
                    ICell cell;
                    if(i == 4 || i == 5 || i == 6)
                    {
                        cell = sheet.GetRow(5).GetCell(i);
                    }
                    else
                    {
                        cell = sheet.GetRow(4).GetCell(i);
                    }
                    int msgLen = System.Text.Encoding.UTF8.GetBytes(cell.ToString()).Length;
                    if (i == 1 || i == 2)                    
                    {
                        if (colWidth < msgLen + 10)
                        {
                            colWidth = msgLen + 10;
                        }
                    }
                    else if(i == 3)
                    {
                        if (colWidth < msgLen + 20)
                        {
                            colWidth = msgLen + 20;
                        }
                    }
                    else
                    {
                        if (colWidth < msgLen + 1)
                        {
                            colWidth = msgLen + 1;
                        }
                    }
                    
                    sheet.SetColumnWidth(i, colWidth * 256);                    
                }
                // Header row 4 gets a fixed height of 20 points.
                sheet.GetRow(4).HeightInPoints = 20;

                // BankTable collects the bank and branch text of the current record. It is reset
                // after each row is written.
                string BankTable = "";
                string[] ColumName;
                // Only the length of this array is used, as the column count for the inner loop.
                ColumName = dt.Columns.Cast<DataColumn>().Select(column => "\"" + column.ColumnName + "\"").ToArray();

                // columCnt ends equal to dt.Rows.Count. With an empty table, the total row lands
                // directly at row 6 with a sum of 0.
                decimal sumAmount = 0; int columCnt= 0; 
                for (int i = 0; i < dt.Rows.Count; ++i)
                {
                    sheet.CreateRow(6 + i);
                    // Column 0 holds a 1-based sequence number stored as text.
                    ICell nCell = sheet.GetRow(6 + i).CreateCell(0);
                    nCell.SetCellValue((i + 1).ToString());
                    nCell.CellStyle = Row12Border;

                    for (int j = 0; j < ColumName.Length; ++j)
                    {
                        // A failure in one column, such as an unparseable DueDate or an amount that
                        // is not a number, is swallowed. The row is still written without that
                        // cell, and a bad amount is left out of the total.
                        try
                        {
                            // Each column index is compared against the known column names.
                            // Columns with other names are ignored. A missing name gives -1 and
                            // never matches, so its cells are not created and lack borders, except
                            // cells 3 and 9, which are always created after the loop.
                            if (j == dt.Columns.IndexOf("Number"))
                            {
                                ICell CheckNumberfCell = sheet.GetRow(6 + i).CreateCell(1);
                                CheckNumberfCell.SetCellValue(dt.Rows[i][j].ToString());
                                CheckNumberfCell.CellStyle = Row14Border;
                            }
                            if (j == dt.Columns.IndexOf("Account"))
                            {
                                ICell BankAccountfCell = sheet.GetRow(6 + i).CreateCell(2);
                                BankAccountfCell.SetCellValue(dt.Rows[i][j].ToString());
                                BankAccountfCell.CellStyle = Row14Border;
                            }
                            // The bank and branch values join as "bank branch" only when the
                            // BankName column comes before BranchName. In the opposite order, the
                            // branch is appended to an empty string first, giving " branchbank".
                            if(j == dt.Columns.IndexOf("BankName"))
                            {
                                BankTable += dt.Rows[i][j].ToString();                            }
                            if(j == dt.Columns.IndexOf("BranchName"))
                            {
                                BankTable = BankTable + " " + dt.Rows[i][j].ToString();
                            }
                            if (j == dt.Columns.IndexOf("DueDate"))
                            {
                                ICell DueDateYfCell = sheet.GetRow(6 + i).CreateCell(4);
                                // Subtracting 1911 turns the Gregorian year into the Republic of
                                // China (Minguo) year, so the year 2000 becomes 89. Month and day
                                // are not zero-padded. If Parse throws, cell 4 has already been
                                // created but is left empty and unstyled, and cells 5 and 6 are
                                // never created.
                                DueDateYfCell.SetCellValue((DateTime.Parse(dt.Rows[i][j].ToString()).Year - 1911).ToString());
                                DueDateYfCell.CellStyle = Row12Border;
                                ICell DueDateMfCell = sheet.GetRow(6 + i).CreateCell(5);
                                DueDateMfCell.SetCellValue((DateTime.Parse(dt.Rows[i][j].ToString()).Month).ToString());
                                DueDateMfCell.CellStyle = Row12Border;
                                ICell DueDateDfCell = sheet.GetRow(6 + i).CreateCell(6);
                                DueDateDfCell.SetCellValue((DateTime.Parse(dt.Rows[i][j].ToString()).Day).ToString());
                                DueDateDfCell.CellStyle = Row12Border;
                            }
                            if (j == dt.Columns.IndexOf("OriginalCurrency"))
                            {
                                // The amount is written as the source text, right-aligned.
                                ICell CheckAmountfCell = sheet.GetRow(6 + i).CreateCell(7);
                                CheckAmountfCell.SetCellValue(dt.Rows[i][j].ToString());
                                CheckAmountfCell.CellStyle = Row12BorderR;
                                // The total is a decimal, so amounts such as "1500.5" and very
                                // large sums are added. Text that is no number throws and is
                                // skipped by the catch above, even though its cell was already
                                // written.
                                sumAmount += Convert.ToDecimal(dt.Rows[i][j].ToString());
                            }
                            if (j == dt.Columns.IndexOf("NoteData"))
                            {
                                ICell CheckNotefCell = sheet.GetRow(6 + i).CreateCell(8);
                                CheckNotefCell.SetCellValue(dt.Rows[i][j].ToString());
                                CheckNotefCell.CellStyle = Row14Border;
                            }
                        }
                        catch
                        {

                        }
                    }
                    // The bank cell is written after the column loop so that both names are
                    // gathered first. It is always created, even when both are empty.
                    ICell BankNamefCell = sheet.GetRow(6 + i).CreateCell(3);
                    BankNamefCell.SetCellValue(BankTable);
                    BankNamefCell.CellStyle = Row14Border;
                    BankTable = "";
                    // Column 9 stays blank for the handler's signature. Each record row is 30
                    // points high.
                    sheet.GetRow(6 + i).CreateCell(9).CellStyle = Row12Border;
                    sheet.GetRow(6 + i).HeightInPoints = 30;
                    columCnt++;
                }
                // The total row follows the last record. For example, amounts "1000" and "2500.50"
                // sum to the decimal 3500.50, which is written as text in the current culture's
                // number format.
                sheet.CreateRow(6 + columCnt);
                ICell TotalCell = sheet.GetRow(6 + columCnt).CreateCell(0);
                TotalCell.SetCellValue("合計");
                TotalCell.CellStyle = RowEndBorder;
                sheet.GetRow(6 + columCnt).CreateCell(1).CellStyle = RowEndBorder;
                sheet.GetRow(6 + columCnt).CreateCell(2).CellStyle = RowEndBorder;
                sheet.GetRow(6 + columCnt).CreateCell(3).CellStyle = RowEndBorder;
                sheet.GetRow(6 + columCnt).CreateCell(4).CellStyle = RowEndBorder;
                sheet.GetRow(6 + columCnt).CreateCell(5).CellStyle = RowEndBorder;
                sheet.GetRow(6 + columCnt).CreateCell(6).CellStyle = RowEndBorder;

                ICell SumCell = sheet.GetRow(6 + columCnt).CreateCell(7);
                SumCell.SetCellValue(sumAmount.ToString());
                SumCell.CellStyle = RowEndBorderJ;
                sheet.GetRow(6 + columCnt).CreateCell(8).CellStyle = RowEndBorder;
                sheet.GetRow(6 + columCnt).CreateCell(9).CellStyle = RowEndBorder;

                sheet.GetRow(6 + columCnt).HeightInPoints = 25;

                // Columns 1 to 6 are merged, leaving the label in column 0 and the sum in column
                // 7.
                CellRangeAddress TotalMerged =
                    new CellRangeAddress(6 + columCnt, 6 + columCnt,
                                         1, 6);
                sheet.AddMergedRegion(TotalMerged);

                // FileMode.Create overwrites an existing file with the same name.
                FileStream fileStream = new FileStream(FileName, FileMode.Create);
                workbook.Write(fileStream);
                fileStream.Close();
            }
            catch (Exception e)
            {
                // Errors are only logged, so the caller cannot tell that no file was produced.
                WriteErrorLog(e.ToString());
            }
        }
        /// <summary>
        /// Each row's ImagePath must hold exactly two paths separated by ';'. A missing ImagePath
        /// column throws from the row indexer, and nothing in this method catches that. Each output
        /// file is named after the first image of the pair, is written into LocalPath as JPEG data
        /// whatever its extension, and rows that share that file name write to the same output
        /// path.
        /// </summary>
        public void ExportTWNIDPic(DataTable dt,string LocalPath)
        {
            List<string> lstImg = new List<string>();
            for(int i = 0; i < dt.Rows.Count; ++i)
            {
                lstImg.Add(dt.Rows[i]["ImagePath"].ToString());
            }
            if(lstImg.Count >0)
            {
                foreach(var v in lstImg)
                {
                    string[] strImgs = v.Split(';');
                    // Any other number of parts is skipped without notice. For example, "a;b;"
                    // splits into three parts and is skipped.
                    if(strImgs.Count() == 2)
                    {
                        string Savname = "";
                        // A pair is skipped silently unless both files exist.
                        if (File.Exists(strImgs[0]) && File.Exists(strImgs[1]))
                        {
                            // This equals the first path's file name, so "A123.png" produces a
                            // file named A123.png that contains JPEG data.
                            Savname = Path.GetFileNameWithoutExtension(strImgs[0]) + Path.GetExtension(strImgs[0]);

                            // GDI+ opens files by their native path, so the paths' backslashes
                            // are turned into slashes for it; elsewhere the runtime maps them.
                            using (Bitmap FImg = new Bitmap(strImgs[0].Replace('\\', '/')))
                            using (Bitmap BImg = new Bitmap(strImgs[1].Replace('\\', '/')))
                            {
                                Bitmap ResultImg = null;
                                // Mode 0 is passed to IL_MergeImage, which is expected to fill
                                // ResultImg. If it leaves the value null, Save throws.
                                IL_MergeImage(FImg, BImg, 0, ref ResultImg);
                                using (ResultImg)
                                    ResultImg.Save((LocalPath + "\\" + Savname).Replace('\\', '/'), ImageFormat.Jpeg);
                            }
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Repeats s Time times, so ("ab", 3) gives "ababab". Zero or a negative Time gives an
        /// empty string.
        /// </summary>
        private string ReturnNTimeString(string s,int Time)
        {
            string temp = "";
            for(int i = 0; i < Time; i++)
            {
                temp +=s;
            }
            return temp;
        }
        #endregion

        #region "Event"
        /// <summary>
        /// Lays out every entry of m_ListID. The order is required because each control is placed
        /// relative to ones set earlier: the left panel first, then the right panel and image
        /// panel, then the zoom bar, grid and paging bar. The right-side fields and Save button
        /// come last, sized from the right panel.
        /// </summary>
        private void FormMain_Resize(object sender,EventArgs e)
        {
            try
            {
                for (int r = 0; r < m_ListID.Count; r++)
                {

                    // The left width is two fifths of the title bar width minus twice the tab's X
                    // offset, using integer division. For example, 1000 and 5 give 990 / 5 * 2 =
                    // 396. The height removes the top panel, the title bar and 58 px.
                    m_ListID[r].UIControl.panelLeft.panel.Size = new Size((this.PANEL_TitleBar.Size.Width - TAB_CTRL.Location.X * 2) / 5 * 2,
                                                                            this.Height - PANEL_UP.Size.Height - 58 - PANEL_TitleBar.Height);
                    // The right panel starts 2 px past the left panel and takes the rest of the
                    // tab width minus 12, at the same height.
                    m_ListID[r].UIControl.panelRight.panel.Location = new Point(m_ListID[r].UIControl.panelLeft.panel.Size.Width + 2, m_ListID[r].UIControl.panelRight.panel.Location.Y);
                    m_ListID[r].UIControl.panelRight.panel.Size = new Size(TAB_CTRL.Width - m_ListID[r].UIControl.panelLeft.panel.Width - 12, m_ListID[r].UIControl.panelLeft.panel.Height);

                    // The image panel gets half of the left height left over after two bar heights
                    // and a 6 px margin. For example, 600 and a 30 px zoom bar give (600 - 60 - 6)
                    // / 2 = 267.
                    m_ListID[r].UIControl.panelLeft.panelImage.panel.Size = new Size(m_ListID[r].UIControl.panelLeft.panel.Size.Width - 7,
                                                                                     (m_ListID[r].UIControl.panelLeft.panel.Size.Height - m_ListID[r].UIControl.panelLeft.panelZoom.panel.Size.Height * 2 - 6) / 2);
                    // One picture box fills the panel. Any other count takes the else branch,
                    // which splits the width between the first two boxes and places the second one
                    // after the first.
                    if (m_ListID[r].UIControl.panelLeft.panelImage.Picbxs.Length == 1)
                    {
                        m_ListID[r].UIControl.panelLeft.panelImage.Picbxs[0].Size = m_ListID[r].UIControl.panelLeft.panelImage.panel.Size;
                    }
                    else
                    {
                        m_ListID[r].UIControl.panelLeft.panelImage.Picbxs[0].Size = new Size(m_ListID[r].UIControl.panelLeft.panelImage.panel.Size.Width / 2, m_ListID[r].UIControl.panelLeft.panelImage.panel.Size.Height);
                        m_ListID[r].UIControl.panelLeft.panelImage.Picbxs[1].Size = m_ListID[r].UIControl.panelLeft.panelImage.Picbxs[0].Size;
                        m_ListID[r].UIControl.panelLeft.panelImage.Picbxs[1].Location = new Point(m_ListID[r].UIControl.panelLeft.panelImage.Picbxs[0].Size.Width, m_ListID[r].UIControl.panelLeft.panelImage.Picbxs[1].Location.Y);
                    }
                    // The zoom bar's Y is the image panel height plus 3, and its width follows the
                    // image panel.
                    m_ListID[r].UIControl.panelLeft.panelZoom.panel.Location = new Point(m_ListID[r].UIControl.panelLeft.panelImage.panel.Location.X, m_ListID[r].UIControl.panelLeft.panelImage.panel.Size.Height + 3);
                    m_ListID[r].UIControl.panelLeft.panelZoom.panel.Size = new Size(m_ListID[r].UIControl.panelLeft.panelImage.panel.Size.Width, m_ListID[r].UIControl.panelLeft.panelZoom.panel.Size.Height);
                    // The two zoom buttons and the 16 px gap between them are centred in the left
                    // panel, using the zoom-in width for both. For example, a width of 396 and 40
                    // px buttons put zoom-in at 150 and zoom-out at 206.
                    m_ListID[r].UIControl.panelLeft.panelZoom.BtnZoomIn.Location = new Point((m_ListID[r].UIControl.panelLeft.panel.Size.Width - m_ListID[r].UIControl.panelLeft.panelZoom.BtnZoomIn.Size.Width * 2 - 16) / 2, m_ListID[r].UIControl.panelLeft.panelZoom.BtnZoomIn.Location.Y);
                    m_ListID[r].UIControl.panelLeft.panelZoom.BtnZoomOut.Location = new Point(m_ListID[r].UIControl.panelLeft.panelZoom.BtnZoomIn.Location.X + m_ListID[r].UIControl.panelLeft.panelZoom.BtnZoomIn.Size.Width + 16, m_ListID[r].UIControl.panelLeft.panelZoom.BtnZoomOut.Location.Y);
                    
                    // The grid starts at the bottom edge of the zoom bar.
                    m_ListID[r].UIControl.panelLeft.DataGV.Location = new Point(m_ListID[r].UIControl.panelLeft.DataGV.Location.X, m_ListID[r].UIControl.panelLeft.panelZoom.panel.Location.Y + m_ListID[r].UIControl.panelLeft.panelZoom.panel.Size.Height);
                    int nImagePanelHeight = m_ListID[r].UIControl.panelLeft.panelImage.panel.Size.Height;
                    // The grid height is snapped to an 18 px header plus whole 24 px rows. For
                    // example, 200 becomes (182/24)*24+18 = 186, which holds 7 rows.
                    m_ListID[r].UIControl.panelLeft.DataGV.Size = new Size(m_ListID[r].UIControl.panelLeft.panelImage.panel.Size.Width, ((nImagePanelHeight-18)/ 24)*24+18);
                    // The paging bar sits below the grid and copies the zoom bar's size.
                    m_ListID[r].UIControl.panelLeft.panelPage.panel.Location = new Point(m_ListID[r].UIControl.panelLeft.DataGV.Location.X, m_ListID[r].UIControl.panelLeft.DataGV.Location.Y + m_ListID[r].UIControl.panelLeft.DataGV.Size.Height);
                    m_ListID[r].UIControl.panelLeft.panelPage.panel.Size = m_ListID[r].UIControl.panelLeft.panelZoom.panel.Size;
                    // The total label starts at the bar's centre. The text box sits flush to its
                    // left, and the page buttons sit 5 px outside each of them, so the label must
                    // be placed first.
                    m_ListID[r].UIControl.panelLeft.panelPage.LbDataAll.Location = new Point(m_ListID[r].UIControl.panelLeft.panelPage.panel.Size.Width / 2, m_ListID[r].UIControl.panelLeft.panelPage.LbDataAll.Location.Y);
                    m_ListID[r].UIControl.panelLeft.panelPage.TxtDataNow.Location = new Point(m_ListID[r].UIControl.panelLeft.panelPage.LbDataAll.Location.X - m_ListID[r].UIControl.panelLeft.panelPage.TxtDataNow.Size.Width, m_ListID[r].UIControl.panelLeft.panelPage.TxtDataNow.Location.Y);
                    m_ListID[r].UIControl.panelLeft.panelPage.BtnPageDown.Location = new Point(m_ListID[r].UIControl.panelLeft.panelPage.LbDataAll.Location.X + m_ListID[r].UIControl.panelLeft.panelPage.LbDataAll.Size.Width + 5, m_ListID[r].UIControl.panelLeft.panelPage.BtnPageDown.Location.Y);
                    m_ListID[r].UIControl.panelLeft.panelPage.BtnPageUp.Location = new Point(m_ListID[r].UIControl.panelLeft.panelPage.TxtDataNow.Location.X - m_ListID[r].UIControl.panelLeft.panelPage.BtnPageUp.Size.Width - 5, m_ListID[r].UIControl.panelLeft.panelPage.BtnPageUp.Location.Y);

                    for (int i = 0; i < m_ListID[r].UIControl.panelRight.listItemCtrl.Count; ++i)
                    {
                        // Each field box stretches to the right panel width, less its X and a 30
                        // px margin. Field types other than 1, 2, 3 and 5 are only stretched.
                        m_ListID[r].UIControl.panelRight.listItemCtrl[i].Textbox.Size = new Size(m_ListID[r].UIControl.panelRight.panel.Size.Width - m_ListID[r].UIControl.panelRight.listItemCtrl[i].Textbox.Location.X - 30, m_ListID[r].UIControl.panelRight.listItemCtrl[i].Textbox.Size.Height);
                        if (m_ListID[r].UIControl.panelRight.listItemCtrl[i].nFieldType == 3)
                        {
                            // For type 3, the combo box fills the field box width less the button
                            // width, and the button is placed right after it.
                            int nWidth = m_ListID[r].UIControl.panelRight.listItemCtrl[i].Textbox.Size.Width - m_ListID[r].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn.Size.Width;
                            m_ListID[r].UIControl.panelRight.listItemCtrl[i].ComboBox1.Size = new Size(nWidth, m_ListID[r].UIControl.panelRight.listItemCtrl[i].Textbox.Size.Height);
                            m_ListID[r].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn.Location = new Point(m_ListID[r].UIControl.panelRight.listItemCtrl[i].Textbox.Location.X + nWidth, m_ListID[r].UIControl.panelRight.listItemCtrl[i].ComboBox1Btn.Location.Y);

                        }
                        else if (m_ListID[r].UIControl.panelRight.listItemCtrl[i].nFieldType == 1 || m_ListID[r].UIControl.panelRight.listItemCtrl[i].nFieldType == 2)
                        {
                            for (int j = 0; j < m_ListID[r].UIControl.panelRight.listItemCtrl[i].DTPicker.Count(); j++)
                            {
                                // Types 1 and 2 split the field width evenly over their pickers,
                                // so 300 px with two pickers gives 150 px each, at X and X + 150.
                                // With no pickers the loop body never runs, so no division by zero
                                // occurs.
                                int nWidth = m_ListID[r].UIControl.panelRight.listItemCtrl[i].Textbox.Size.Width / m_ListID[r].UIControl.panelRight.listItemCtrl[i].DTPicker.Count();
                                m_ListID[r].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Size = new Size(nWidth, m_ListID[r].UIControl.panelRight.listItemCtrl[i].Textbox.Size.Height);
                                m_ListID[r].UIControl.panelRight.listItemCtrl[i].DTPicker[j].Location = new Point(m_ListID[r].UIControl.panelRight.listItemCtrl[i].Textbox.Location.X + j * nWidth, m_ListID[r].UIControl.panelRight.listItemCtrl[i].Textbox.Location.Y);
                            }
                        }
                        else if (m_ListID[r].UIControl.panelRight.listItemCtrl[i].nFieldType == 5)
                        {
                            // Type 5 lays its first picker over the whole field box.
                            int nWidth = m_ListID[r].UIControl.panelRight.listItemCtrl[i].Textbox.Size.Width;
                            m_ListID[r].UIControl.panelRight.listItemCtrl[i].DTPicker[0].Size = new Size(nWidth, m_ListID[r].UIControl.panelRight.listItemCtrl[i].Textbox.Size.Height);
                            m_ListID[r].UIControl.panelRight.listItemCtrl[i].DTPicker[0].Location = new Point(m_ListID[r].UIControl.panelRight.listItemCtrl[i].Textbox.Location.X, m_ListID[r].UIControl.panelRight.listItemCtrl[i].Textbox.Location.Y);
                        }
                    }
                    // The Save button is right-aligned 24 px from the right panel's edge.
                    m_ListID[r].UIControl.panelRight.BtnSave.Location = new Point(m_ListID[r].UIControl.panelRight.panel.Size.Width - m_ListID[r].UIControl.panelRight.BtnSave.Size.Width - 24, m_ListID[r].UIControl.panelRight.BtnSave.Location.Y);
                }
            }
            catch(Exception ex)
            {
                // One try covers the whole loop, so after an exception the remaining entries of
                // m_ListID are not laid out. The error is only logged.
                WriteErrorLog(ex.ToString());
            }
        }
        #endregion
    }
}
