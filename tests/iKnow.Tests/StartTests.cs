/*
 * Checks the main window as it is after start. There must be one tab per type listed under Show in
 * SettingConfig.json, in that order, each titled with the localised name found through the type's
 * RCName in UIandDevice_16.json. The device list must have the virtual scanner selected.
 */
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using System.IO;
using Xunit;

namespace iKnow.Tests
{
    [Collection("program")]
    public class StartTests
    {
        private readonly ProgramFixture p;

        public StartTests(ProgramFixture fixture)
        {
            p = fixture;
        }

        [Fact]
        public void StartShowsOneTabPerShownTypeAndTheVirtualScanner()
        {
            JArray show = (JArray)JObject.Parse(File.ReadAllText("SettingConfig.json"))["Show"];
            JObject types = JObject.Parse(File.ReadAllText("UIandDevice_16.json"));
            string[] expected = show.Select(t => FormMain.m_ResLang.GetString((string)types[(string)t]["RCName"])).ToArray();

            string[] tabs = p.Ui(() => p.Form.TAB_CTRL.TabPages.Cast<TabPage>().Select(t => t.Text).ToArray());
            Assert.Equal(expected, tabs);
            // m_ListID has to hold the same types in the same order as the tabs.
            Assert.Equal(show.Select(t => (string)t), p.Form.m_ListID.Select(id => id.szType));

            ComboBox devices = p.Field<ComboBox>("COMBO_DEVICE_LIST");
            Assert.Equal("Virtual Scanner", p.Ui(() => (string)devices.SelectedItem));
        }
    }
}
