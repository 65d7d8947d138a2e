/*
 * A dialog for the two-column tables of the custom database: the grid lists every row of the table
 * named by the main form's m_szFormCustom, and two boxes hold the number and name that the add,
 * edit and delete buttons pass to m_DBConnecterCustom. The main form picks the table and its
 * number column before it shows the dialog, and the name column follows from the table. Selecting
 * a row copies its first two cells into the boxes, so edit and delete act on whatever the boxes
 * hold. After each change RefreshTable reads the whole table again into the main form's
 * m_DataTableCustom and binds the grid to it.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace iKnow
{
    /// <summary>
    /// Adds, edits and removes the assets or the staff of the custom database: the table is
    /// FormMain.m_szFormCustom, its number column FormMain.m_szDBColumnName.
    /// </summary>
    public class FormCustom : Form
    {
        /// <summary>
        /// The owner of the custom database connection, of the table and column names this dialog
        /// works on, and of m_DataTableCustom, which this dialog refills.
        /// </summary>
        private FormMain m_form;
        private DataGridView DATA_GV;
        private TextBox TXT_NO;
        private TextBox TXT_NAME;
        private Button BTN_ADD;
        private Button BTN_EDIT;
        private Button BTN_DELETE;
        private Button BTN_CLOSE;

        public FormCustom(FormMain form)
        {
            m_form = form;
            DATA_GV = new DataGridView();
            DATA_GV.SetBounds(10, 10, 460, 260);
            // Rows cannot be typed into or added in the grid. Every change goes through the
            // buttons, and the grid has no empty new-row line for SelectionChanged to pick up.
            DATA_GV.ReadOnly = true;
            DATA_GV.AllowUserToAddRows = false;
            DATA_GV.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DATA_GV.SelectionChanged += DATA_GV_SelectionChanged;
            Label LB_NO = new Label();
            LB_NO.SetBounds(10, 285, 80, 23);
            LB_NO.Text = FormMain.m_ResLang.GetString("CUSTOM_LB_NO");
            TXT_NO = new TextBox();
            TXT_NO.SetBounds(90, 282, 380, 23);
            Label LB_NAME = new Label();
            LB_NAME.SetBounds(10, 315, 80, 23);
            LB_NAME.Text = FormMain.m_ResLang.GetString("CUSTOM_LB_NAME");
            TXT_NAME = new TextBox();
            TXT_NAME.SetBounds(90, 312, 380, 23);
            BTN_ADD = new Button();
            BTN_ADD.SetBounds(90, 350, 120, 30);
            BTN_ADD.Text = FormMain.m_ResLang.GetString("CUSTOM_BTN_ADD");
            BTN_ADD.Click += BTN_ADD_Click;
            BTN_EDIT = new Button();
            BTN_EDIT.SetBounds(220, 350, 120, 30);
            BTN_EDIT.Text = FormMain.m_ResLang.GetString("CUSTOM_BTN_EDIT");
            BTN_EDIT.Click += BTN_EDIT_Click;
            BTN_DELETE = new Button();
            BTN_DELETE.SetBounds(350, 350, 120, 30);
            BTN_DELETE.Text = FormMain.m_ResLang.GetString("CUSTOM_BTN_DELETE");
            BTN_DELETE.Click += BTN_DELETE_Click;
            BTN_CLOSE = new Button();
            BTN_CLOSE.SetBounds(350, 390, 120, 30);
            BTN_CLOSE.Text = FormMain.m_ResLang.GetString("CUSTOM_BTN_CLOSE");
            // With DialogResult OK and the CancelButton role, both this button and Esc end
            // ShowDialog without a Click handler.
            BTN_CLOSE.DialogResult = DialogResult.OK;
            Controls.AddRange(new Control[] { DATA_GV, LB_NO, TXT_NO, LB_NAME, TXT_NAME, BTN_ADD, BTN_EDIT, BTN_DELETE, BTN_CLOSE });
            CancelButton = BTN_CLOSE;
            ClientSize = new System.Drawing.Size(480, 430);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            // The title and grid are filled on Load from the table the main form chose before
            // showing the dialog.
            Load += (s, e) => RefreshTable();
        }

        private string NameColumn
        {
            // "Assets" names its column AssetsName; any other table, such as "Staff", uses Name.
            get { return m_form.m_szFormCustom == "Assets" ? "AssetsName" : "Name"; }
        }

        private void RefreshTable()
        {
            Text = FormMain.m_ResLang.GetString(m_form.m_szFormCustom == "Assets" ? "CUSTOM_TITLE_ASSETS" : "CUSTOM_TITLE_STAFF");
            // The whole table is read on each refresh. The result is also kept on the main form,
            // so that form sees the same rows as the grid.
            m_form.m_DataTableCustom = m_form.m_DBConnecterCustom.DBDataAll(m_form.m_szFormCustom);
            DATA_GV.DataSource = m_form.m_DataTableCustom;
        }

        private void DATA_GV_SelectionChanged(object sender, EventArgs e)
        {
            // CurrentRow is null while the grid is empty or is being rebound, and the boxes then
            // keep their text.
            if (DATA_GV.CurrentRow == null)
                return;
            // Both tables hold the number first and the name second.
            DataRow row = ((DataRowView)DATA_GV.CurrentRow.DataBoundItem).Row;
            TXT_NO.Text = row[0].ToString();
            TXT_NAME.Text = row[1].ToString();
        }

        private void BTN_ADD_Click(object sender, EventArgs e)
        {
            // Both boxes must hold text; otherwise the click does nothing. Both values are sent as
            // plain text (COLUMN_TYPE_NORMAL, 0).
            if (string.IsNullOrEmpty(TXT_NO.Text) || string.IsNullOrEmpty(TXT_NAME.Text))
                return;
            m_form.m_DBConnecterCustom.AddDBData(m_form.m_szFormCustom, new ArrayList { m_form.m_szDBColumnName, NameColumn },
                new ArrayList { TXT_NO.Text, TXT_NAME.Text }, new ArrayList { (int)AddColumnType.COLUMN_TYPE_NORMAL, (int)AddColumnType.COLUMN_TYPE_NORMAL });
            RefreshTable();
        }

        private void BTN_EDIT_Click(object sender, EventArgs e)
        {
            // The same columns, values and types as add are sent, and the number column's name
            // comes last, in the position where DeleteDBData also receives it.
            m_form.m_DBConnecterCustom.UpdateDBData(m_form.m_szFormCustom, new ArrayList { m_form.m_szDBColumnName, NameColumn },
                new ArrayList { TXT_NO.Text, TXT_NAME.Text }, new ArrayList { (int)AddColumnType.COLUMN_TYPE_NORMAL, (int)AddColumnType.COLUMN_TYPE_NORMAL }, m_form.m_szDBColumnName);
            RefreshTable();
        }

        private void BTN_DELETE_Click(object sender, EventArgs e)
        {
            // Only TXT_NO is used, matched in the number column; the name box plays no part.
            m_form.m_DBConnecterCustom.DeleteDBData(m_form.m_szFormCustom, new ArrayList { TXT_NO.Text }, m_form.m_szDBColumnName);
            // The grid is bound again, so it shows the table as it is after the delete.
            RefreshTable();
        }
    }
}
