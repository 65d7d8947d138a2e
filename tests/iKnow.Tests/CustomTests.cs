/*
 * Drives the running program's main form, shared through ProgramFixture, to check that entries
 * added in the FormCustom dialog show up on a record's drop-downs and that choosing one writes to
 * both databases. Each test selects the TWNHID type and scans a record from a JSON sheet. It then
 * adds an entry through the dialog, picks it on the record by its shown name and saves. Private
 * fields of FormCustom are reached by reflection, and everything touching controls runs through
 * p.Ui.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace iKnow.Tests
{
    /// <summary>
    /// Assets and staff kept in the custom database through FormCustom, and chosen on a record's
    /// borrow, return and staff drop-downs.
    /// </summary>
    [Collection("program")]
    public class CustomTests
    {
        /// <summary>
        /// Shared by all tests of the "program" collection, so added entries and scanned records
        /// stay for later tests; each test uses its own ID and entry names.
        /// </summary>
        private readonly ProgramFixture p;

        public CustomTests(ProgramFixture fixture)
        {
            p = fixture;
        }

        /// <summary>Opens the management dialog from its toolbar button and adds one entry through it.</summary>
        private void AddThroughDialog(string handler, string number, string name)
        {
            // Started without waiting, so this thread can find and fill the dialog that the
            // handler opens; WaitOne at the end waits for the handler once the dialog is closed.
            IAsyncResult click = p.ClickAsync(handler);
            Form dialog = p.WaitForDialog(f => f is FormCustom);
            p.Ui(() =>
            {
                Set(dialog, "TXT_NO", number);
                Set(dialog, "TXT_NAME", name);
                ((Button)typeof(FormCustom).GetField("BTN_ADD", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).PerformClick();
                // Closing the dialog after BTN_ADD lets the handler started by ClickAsync return.
                dialog.Close();
            });
            click.AsyncWaitHandle.WaitOne();
        }

        private static void Set(Form dialog, string textBox, string text)
        {
            ((TextBox)typeof(FormCustom).GetField(textBox, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Text = text;
        }

        private ComboBox Combo(string dbName)
        {
            return p.Form.m_ListID[p.Form.m_nType].UIControl.panelRight.listItemCtrl.Find(c => c.DBName == dbName).ComboBox1;
        }

        private string[] Choices(string dbName)
        {
            // The keys of the data source's pairs are the names offered, as the asserts on
            // "Notebook one" rely on.
            return p.Ui(() => ((IEnumerable<KeyValuePair<string, string>>)Combo(dbName).DataSource).Select(kv => kv.Key).ToArray());
        }

        /// <summary>Chooses an entry on the record's drop-down and saves the record.</summary>
        private void ChooseAndSave(string dbName, string text)
        {
            p.Ui(() =>
            {
                // Setting Text picks the entry by its shown name; the save handler is then called
                // directly, with a null sender, on the form's thread.
                Combo(dbName).Text = text;
                p.Form.BTN_SAVE_Click(null, EventArgs.Empty);
            });
        }

        private DataRow Stored(string id)
        {
            // Single throws unless exactly one TWNHID row in the main database has this ID.
            return p.Form.m_DBConnecter.DBDataAll("TWNHID").Rows.Cast<DataRow>().Single(r => r["ID"].ToString() == id);
        }

        [Fact]
        public void AssetIsBorrowedOnARecordAndReturned()
        {
            p.SelectType("TWNHID");
            // The sheet's Name, CHEN, is what the borrow later writes as the asset's Borrower.
            DataRow record = p.Scan("TWNHID", () => p.PutSheet(null, "{\"Type\":\"TWHID\",\"ID\":\"C111222333\",\"Name\":\"CHEN\"}"));
            AddThroughDialog("BTN_CUSTOM_Click", "NB-01", "Notebook one");
            Assert.Contains("Notebook one", Choices("ToBorrow"));

            ChooseAndSave("ToBorrow", "Notebook one");
            // The asset row in the custom database keeps the borrower's name, while the record
            // keeps the asset number NB-01 rather than its name.
            DataRow asset = p.Form.m_DBConnecterCustom.DBDataAll("Assets").Rows.Cast<DataRow>().Single(r => (string)r["AssetsNo"] == "NB-01");
            Assert.Equal("CHEN", asset["Borrower"]);
            // Once borrowed, the asset is offered for return and no longer for borrowing.
            Assert.Contains("Notebook one", Choices("ToReturn"));
            Assert.DoesNotContain("Notebook one", Choices("ToBorrow"));
            Assert.Equal("NB-01", Stored("C111222333")["ToBorrow"]);
            // After reloading, the drop-down maps the stored number back to the asset's name.
            p.Ui(() => p.Form.Refresh_End_DGV());
            Assert.Equal("Notebook one", p.Ui(() => Combo("ToBorrow").Text));

            p.Ui(() => p.Form.Refresh_End_DGV());
            ChooseAndSave("ToReturn", "Notebook one");
            asset = p.Form.m_DBConnecterCustom.DBDataAll("Assets").Rows.Cast<DataRow>().Single(r => (string)r["AssetsNo"] == "NB-01");
            // Returning clears Borrower to DBNull, and the asset is offered for borrowing again.
            Assert.Equal(DBNull.Value, asset["Borrower"]);
            Assert.Contains("Notebook one", Choices("ToBorrow"));
        }

        [Fact]
        public void StaffMemberIsChosenOnARecord()
        {
            p.SelectType("TWNHID");
            p.Scan("TWNHID", () => p.PutSheet(null, "{\"Type\":\"TWHID\",\"ID\":\"D111222333\",\"Name\":\"LEE\"}"));
            AddThroughDialog("BTN_STAFF_Click", "S-7", "Clerk Seven");

            // The record stores the staff number S-7; after a refresh the drop-down shows the name
            // again.
            ChooseAndSave("RegisteredStaff", "Clerk Seven");
            Assert.Equal("S-7", Stored("D111222333")["RegisteredStaff"]);
            p.Ui(() => p.Form.Refresh_End_DGV());
            Assert.Equal("Clerk Seven", p.Ui(() => Combo("RegisteredStaff").Text));
        }
    }
}
