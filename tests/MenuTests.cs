/*
 * Drives the main menu scene through scripted taps, typing and back presses, then checks the
 * resulting screen text and the shared state. Each step goes through Do, and its outcome is
 * checked through Screen, a text listing of "path: text" lines, or through Player.Find. Paid-only
 * paths set SettingParas.isSeniorAccount before they act. Expected titles and lists come from the
 * resource XML files, so those tests follow the shipped data. Saved files are created through the
 * normal save flow by SaveFile, so the open-file tests read exactly what the app writes.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using InterfaceClass;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The main menu (MainScene): navigation, quit window, help, about, more apps, buy/tip,
    /// opening saved files, data pictures and the settings panel.
    /// </summary>
    public class MenuTests : PlayerTest
    {
        const string Window = "Canvas/AlertWindow(Clone)";
        const string Files = "Canvas/ProductsContainer/ScrollRect/Content/";
        const string Failed = "<color=#ff0000ff>购买未完成</color>";
        const string Quit = "确定退出本软件吗？";

        /// <summary>
        /// Treats a missing object and a hidden one alike, so a panel counts as closed whether it
        /// was destroyed or only deactivated.
        /// </summary>
        static bool Active(string path)
        {
            var obj = Player.Find(path);
            return obj != null && obj.activeInHierarchy;
        }

        /// <summary>
        /// The pattern is a regular expression, so row counters pass #\\d+ to match every row
        /// index. Counting rather than Contains is what catches a duplicated window or a list that
        /// was appended to.
        /// </summary>
        static int Count(string screen, string pattern)
        {
            return Regex.Matches(screen, pattern).Count;
        }

        /// <summary>Saves screen 111 with As typed into row 5 under name, then goes back to the menu.</summary>
        void SaveFile(string name, string As)
        {
            OpenScreen("111");
            Do("type " + Row + "5/Input " + As);
            Do("tap Canvas/LogoContainer/FileBtn");
            Do("tap Canvas/FileContainer/Content/SaveBtn");
            Do("type " + Window + "/Input " + name);
            Do("tap " + Window + "/Button2/Label");
            Do("back");
        }

        [Fact]
        public void Menu_A_item_shows_children_and_title_return_and_back_go_up()
        {
            // The first tap opens the first group and the second tap opens that group's first
            // entry. This puts the menu two levels deep.
            Do("tap Canvas/ItemParent/#0/Label1");
            Do("tap Canvas/ItemParent/#0/Label1");
            var s = Screen;
            // The trailing newline makes this an exact title match, not a prefix match.
            Assert.Contains("Canvas/LogoContainer/Label: 梁承载力验算\n", s);
            Assert.Contains("Canvas/ItemParent/#0/Label1: 梁的正截面承载力", s);
            Assert.Contains("Canvas/ItemParent/#3/Label1: 弯剪扭梁承载力", s);
            Assert.True(Active("Canvas/LogoContainer/ReturnBtn"));

            Do("tap Canvas/LogoContainer/ReturnBtn");
            s = Screen;
            Assert.Contains("Canvas/LogoContainer/Label: 梁\n", s);
            Assert.Contains("Canvas/ItemParent/#1/Label1: 梁配筋设计", s);
            // A missing third row shows that this level has exactly two entries.
            Assert.DoesNotContain("#2/Label1", s);
            Assert.True(Active("Canvas/LogoContainer/ReturnBtn"));

            // Back from a lower level goes to the top menu. Only back at the top opens the quit
            // window, which is why it must be absent here.
            Do("back");
            s = Screen;
            Assert.Contains("Canvas/LogoContainer/Label: 混凝土结构计算", s);
            Assert.Contains("Canvas/ItemParent/#2/Label1: 设计资料", s);
            Assert.False(Active("Canvas/LogoContainer/ReturnBtn"));
            Assert.DoesNotContain(Quit, s);
        }

        // Cancel closes the window (destroy2), so the next back's lastWindow setter calls destroy2
        // on a closed window: it must open a new window without an error (Dispose checks Errors).
        [Fact]
        public void Back_at_top_opens_quit_window_cancel_keeps_running_confirm_quits()
        {
            Do("back");
            var s = Screen;
            Assert.Contains(Window + "/Label: " + Quit, s);
            Assert.Contains(Window + "/Button1/Label: 取消", s);
            Assert.Contains(Window + "/Button2/Label: 确定", s);

            Do("tap " + Window + "/Button1/Label");
            Assert.DoesNotContain(Quit, Screen);
            Assert.False(Host.QuitRequested);

            Do("back");
            // Exactly one match proves the second back opened one fresh window and did not stack
            // it on a stale one.
            Assert.Equal(1, Count(Screen, Quit));
            Do("tap " + Window + "/Button2/Label");
            Assert.True(Host.QuitRequested);
        }

        // addQuitWindow hides every panel, and a new window replaces the one still open.
        [Fact]
        public void Quit_window_closes_open_panels_and_replaces_an_open_window()
        {
            // Help and then More leave two panels open before the backs arrive.
            Do("tap Canvas/LogoContainer/HelpBtn");
            Do("tap Canvas/LogoContainer/MoreBtn");
            Do("back");
            // Two backs in a row with panels open must still end with a single quit window and no
            // visible panel.
            Do("back");
            var s = Screen;
            Assert.Equal(1, Count(s, Quit));
            Assert.DoesNotContain("HelpInstructionsContainer", s);
            Assert.DoesNotContain("SettingsContainer", s);

            Do("tap " + Window + "/Button1/Label");
            Assert.DoesNotContain(Quit, Screen);
        }

        [Fact]
        public void Help_button_lists_help_texts_and_close_hides_them()
        {
            // Titles and texts are read from the resource file, so the expected rows are exactly
            // its Item elements in order.
            var items = XDocument.Load(Path.Combine(Host.ResourcesFolder, "Xmls/HelpInstructions.xml")).Root.Elements("Item").ToList();
            Do("tap Canvas/LogoContainer/HelpBtn");
            var s = Screen;
            for (int i = 0; i < items.Count; i++)
            {
                var row = "Canvas/HelpInstructionsContainer/ScrollRect/Content/#" + i;
                // The trailing newlines force each label to match the whole attribute text.
                Assert.Contains(row + "/Label1: " + (string)items[i].Attribute("Title") + "\n", s);
                Assert.Contains(row + "/Label2: " + (string)items[i].Attribute("Text") + "\n", s);
            }

            Do("tap Canvas/HelpInstructionsContainer/Btn");
            Assert.DoesNotContain("HelpInstructionsContainer", Screen);
            Assert.False(Active("Canvas/Cover"));

            // Reopening rebuilds the list instead of adding to it.
            Do("tap Canvas/LogoContainer/HelpBtn");
            // If the list were appended to on reopening, the count would be double the number of
            // items.
            Assert.Equal(items.Count, Count(Screen, "HelpInstructionsContainer/ScrollRect/Content/#\\d+/Label1:"));
        }

        [Fact]
        public void About_shows_window_and_its_button_opens_official_address()
        {
            Do("tap Canvas/LogoContainer/MoreBtn");
            Do("tap Canvas/SettingsContainer/Panel/#0/Label");
            var s = Screen;
            // These lines show the window holds the about text, and the missing SettingsContainer
            // shows opening it closed the settings panel.
            Assert.Contains(" v1.1.0</size>", s);
            Assert.Contains("邮箱:author@mail.example", s);
            Assert.Contains(Window + "/Button1/Label: 前往官方微博", s);
            Assert.DoesNotContain("SettingsContainer", s);

            // Button1 opens the address and closes the window. Screen reports opened addresses on
            // a "url:" line.
            Do("tap " + Window + "/Button1/Label");
            s = Screen;
            Assert.Contains("url: http://social.example/app-author", s);
            Assert.DoesNotContain(Window, s);

            // Its close button just closes it.
            Do("tap Canvas/LogoContainer/MoreBtn");
            Do("tap Canvas/SettingsContainer/Panel/#0/Label");
            Do("tap " + Window + "/Button2/Label");
            s = Screen;
            Assert.DoesNotContain(Window, s);
            // Closing through Button2 must not open any address.
            Assert.DoesNotContain("url:", s);
        }

        [Fact]
        public void More_apps_lists_apps_an_entry_opens_its_address_close_hides_it()
        {
            // Only the first App element is checked, and it must be the first list entry.
            var app = XDocument.Load(Path.Combine(Host.ResourcesFolder, "Xmls/MoreApps.xml")).Root.Element("App");
            Do("tap Canvas/LogoContainer/MoreBtn");
            Do("tap Canvas/SettingsContainer/Panel/#1/Label");
            var s = Screen;
            Assert.Contains("Canvas/MoreAppsContainer/ScrollRect/Content/MoreAppsItem(Clone)/Label1: " + (string)app.Attribute("Name"), s);
            Assert.DoesNotContain("SettingsContainer", s);

            Do("tap Canvas/MoreAppsContainer/ScrollRect/Content/#0/Label1");
            Assert.Contains("url: " + (string)app.Attribute("Url"), Screen);

            Do("tap Canvas/MoreAppsContainer/Btn");
            Assert.DoesNotContain("MoreAppsContainer", Screen);
            Assert.False(Active("Canvas/Cover"));
        }

        [Fact]
        public void Buy_when_unpaid_shows_failure_and_stays_unpaid()
        {
            Do("tap Canvas/LogoContainer/MoreBtn");
            Do("tap Canvas/SettingsContainer/Panel/#2/Label");
            var s = Screen;
            // With no purchase completed, only the red failure notice appears, with no alert
            // window, and the paid flag stays false.
            Assert.Contains("Canvas/AlertContainer(Clone)/Label: " + Failed, s);
            Assert.DoesNotContain(Window, s);
            Assert.False(SettingParas.isSeniorAccount);
        }

        [Fact]
        public void Buy_when_paid_offers_a_tip_that_ends_in_failure_notice()
        {
            // The scene is reloaded and run until idle after the flag is set, so the menu is built
            // with the paid state already in place.
            SettingParas.isSeniorAccount = true;
            Host.LoadScene("MainScene");
            Host.RunUntilIdle();
            Do("tap Canvas/LogoContainer/MoreBtn");
            Do("tap Canvas/SettingsContainer/Panel/#2/Label");
            var s = Screen;
            Assert.Contains(Window + "/Label: <size=56>谢谢您的支持</size>", s);
            Assert.Contains(Window + "/Button1/Label: 再次打赏", s);
            Assert.DoesNotContain(Failed, s);

            // Tipping again still ends in the failure notice, but it must not take away the paid
            // state.
            Do("tap " + Window + "/Button1/Label");
            s = Screen;
            Assert.Contains("Canvas/AlertContainer(Clone)/Label: " + Failed, s);
            Assert.DoesNotContain(Window, s);
            Assert.True(SettingParas.isSeniorAccount);
        }

        [Fact]
        public void Open_when_unpaid_shows_buy_window_whose_buy_fails()
        {
            Do("tap Canvas/LogoContainer/OpenBtn");
            var s = Screen;
            Assert.Contains(Window + "/Label: 打开保存为高级功能", s);
            Assert.Contains(Window + "/Button1/Label: 购买", s);
            // The file list must stay hidden while the buy window is offered.
            Assert.False(Active("Canvas/ProductsContainer"));

            Do("tap " + Window + "/Button1/Label");
            s = Screen;
            Assert.Contains("Canvas/AlertContainer(Clone)/Label: " + Failed, s);
            Assert.DoesNotContain(Window, s);
            Assert.False(SettingParas.isSeniorAccount);
        }

        [Fact]
        public void Open_when_paid_lists_saved_file_and_opens_it_with_its_values()
        {
            SettingParas.isSeniorAccount = true;
            // Saves screen 111 with 1256 in row 5, which the opened file must restore.
            SaveFile("beamA", "1256");

            Do("tap Canvas/LogoContainer/OpenBtn");
            var s = Screen;
            Assert.Contains(Files + "OpenFileItem(Clone)/Label1: beamA", s);
            // Label2 shows the title of the screen the file belongs to.
            Assert.Contains(Files + "OpenFileItem(Clone)/Label2: 梁的正截面承载力", s);

            Do("tap " + Files + "#0/Label1");
            s = Screen;
            Assert.Contains("Canvas/LogoContainer/Label: 梁的正截面承载力", s);
            Assert.Contains(Row + "5/Input [input]: 1256\n", s);
            Assert.Contains("Label: 文件已加载成功", s);
        }

        // Newest first, files without a SaveFile root skipped, and reopening rebuilds the list.
        [Fact]
        public void Open_list_sorts_newest_first_skips_other_xml_and_is_rebuilt_on_reopen()
        {
            SettingParas.isSeniorAccount = true;
            SaveFile("first", "1256");
            SaveFile("second", "1520");
            // A file in the data folder whose root is not SaveFile must be left out of the list.
            File.WriteAllText(Path.Combine(dataPath, "notes.xml"), "<Notes FileName=\"notes\"/>");

            Do("tap Canvas/LogoContainer/OpenBtn");
            // The list is opened, closed and opened again, so the count below also proves it is
            // rebuilt and not appended to.
            Do("tap Canvas/ProductsContainer/Btn");
            Assert.False(Active("Canvas/Cover"));
            Do("tap Canvas/LogoContainer/OpenBtn");
            var s = Screen;
            Assert.Equal(2, Count(s, "ProductsContainer/ScrollRect/Content/#\\d+/Label1:"));
            // Newest first: "second" was saved last, so it is at index 0 and "first" is at index
            // 1.
            Assert.Contains(Files + "#0/Label1: second", s);
            Assert.Contains(Files + "#1/Label1: first", s);

            Do("tap " + Files + "#1/Label1");
            // Opening index 1 must load the older file's value, 1256, not 1520.
            Assert.Contains(Row + "5/Input [input]: 1256\n", Screen);
        }

        [Fact]
        public void Data_picture_shows_picture_and_title_return_and_back_go_to_menu()
        {
            var png = File.ReadAllBytes(Path.Combine(Host.ResourcesFolder, "Pics/DataPics/StabilityFactor.png"));
            // A PNG starts with an 8-byte signature and the IHDR chunk's 4-byte length and 4-byte
            // type. The width is therefore the big-endian integer at bytes 16 to 19, and the
            // height is at bytes 20 to 23.
            int width = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
            int height = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];

            // The same checks run once for leaving through ReturnBtn and once for leaving through
            // back, and both must reach the top menu.
            foreach (var leave in new[] { "tap Canvas/LogoContainer/ReturnBtn", "back" })
            {
                // The two taps open the third group and then its first entry, the picture screen.
                Do("tap Canvas/ItemParent/#2/Label1");
                Do("tap Canvas/ItemParent/#2/Label1");
                Assert.Contains("Canvas/LogoContainer/Label: 稳定系数φ\n", Screen);
                var image = Player.Find("Canvas/Image").GetComponent<Image>();
                Assert.NotNull(image.sprite);
                var size = ((RectTransform)image.transform).sizeDelta;
                // The image must be sized to the picture's own pixel width and height.
                Assert.Equal(width, size.x);
                Assert.Equal(height, size.y);

                Do(leave);
                var s = Screen;
                Assert.Contains("Canvas/LogoContainer/Label: 混凝土结构计算", s);
                Assert.Contains("Canvas/ItemParent/#0/Label1: 梁", s);
                // The picture object must be destroyed on leaving, not just hidden.
                Assert.Null(Player.Find("Canvas/Image"));
            }
        }

        [Fact]
        public void Settings_panel_stays_open_on_tap_inside_and_closes_on_tap_outside()
        {
            Do("tap Canvas/LogoContainer/MoreBtn");
            // A tap on the panel itself counts as inside, so the menu rows must still be listed.
            Do("tap Canvas/SettingsContainer/Panel");
            Assert.Contains("Canvas/SettingsContainer/Panel/#2/Label: 购买/打赏", Screen);

            // The title label lies outside the panel, so tapping it closes the panel.
            Do("tap Canvas/LogoContainer/Label");
            Assert.DoesNotContain("SettingsContainer", Screen);
            Assert.False(Active("Canvas/SettingsContainer"));
        }
    }
}
