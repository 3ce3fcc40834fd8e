/*
 * Runs calculation screens by their number and checks the features they share. These are the
 * settings panel, saving and opening through the file menu, the help picture, dropdown option help
 * and dragging the form. Settings are written to SettingParas, so a change made on one screen must
 * show on the next screen opened. Saving needs SettingParas.isSeniorAccount set first, otherwise
 * the File button offers the buy window.
 */
using System.IO;
using InterfaceClass;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs common to the calculation screens: settings, saving and opening files, the help
    /// picture, the dropdown help texts and dragging the form.
    /// </summary>
    public class ScreenFeatureTests : PlayerTest
    {
        const string Settings = "tap Canvas/LogoContainer/SettingsBtn";
        const string UnitsRow = "Canvas/SettingsContainer/Panel/#0";
        const string DecimalInput = "Canvas/SettingsContainer/Panel/#1/Input";
        const string FileBtn = "tap Canvas/LogoContainer/FileBtn";
        const string Alert = "Canvas/AlertWindow(Clone)";
        const string FileItem = "Canvas/ProductsContainer/ScrollRect/Content/#0";

        [Fact]
        public void Settings_ShowUnitsToggleHidesUnitLabelsAndIsRemembered()
        {
            OpenScreen("111");
            Assert.Contains(Row + "5/Label2: mm²", Screen);
            Do(Settings);
            Assert.Contains("Canvas/SettingsContainer/Panel/Toggle(Clone) [toggle]: on", Screen);

            Do("tap " + UnitsRow + "/Label");
            var s = Screen;
            // Turning units off must remove the unit labels, not empty them, so neither row's
            // Label2 path appears.
            Assert.DoesNotContain(Row + "5/Label2", s);
            Assert.DoesNotContain(Row + "7/Label2", s);
            Assert.Contains("参数设置成功", s);
            Assert.False(SettingParas.isShowUnit);

            // Screen 211 opens with units already hidden, which shows the setting carried over
            // through SettingParas.isShowUnit.
            OpenScreen("211");
            Assert.DoesNotContain(Row + "9/Label2", Screen);
            Do(Settings);
            Assert.Contains("Canvas/SettingsContainer/Panel/Toggle(Clone) [toggle]: off", Screen);
            // Tapping the row itself, not only its label, switches units back on.
            Do("tap " + UnitsRow);
            Assert.Contains(Row + "9/Label2: mm", Screen);
            Assert.True(SettingParas.isShowUnit);
        }

        [Fact]
        public void Settings_DecimalPlacesChangeTheRoundingOfResults()
        {
            // Torsion design, T = 30 kN·m: Ast/s = 1.3233 mm²/mm, AstL = 1032.153 mm² (see
            // DesignScreenTests.Screen123_DesignsTorsionSteel for the hand check).
            OpenScreen("123");
            Do("type " + Row + "4/Input 30");
            Do("tap Canvas/MainContainer/CalculateBtn");
            // At the default of one decimal place, 1.3233 shows as 1.3 and 1032.153 as 1032.2.
            Assert.Equal("抗扭箍筋配筋：\nAst/s=1.3mm\n抗扭纵筋配筋：\nAstL=1032.2mm²", TextAt("Canvas/MainContainer/BottomContainer/Label1"));

            Do(Settings);
            Do("type " + DecimalInput + " 3");
            Assert.Contains("参数设置成功", Screen);
            Assert.Equal(3, SettingParas.Decimal);
            Do("tap Canvas/MainContainer/CalculateBtn");
            // With three places the same results show as 1.323 and 1032.153, so only the rounding
            // changed.
            Assert.Equal("抗扭箍筋配筋：\nAst/s=1.323mm\n抗扭纵筋配筋：\nAstL=1032.153mm²", TextAt("Canvas/MainContainer/BottomContainer/Label1"));
        }

        // On 123 the decimal-places row is popItems[1], the row that the out-of-range branch resets.
        [Theory]
        [InlineData("111", "11")]
        [InlineData("123", "-1")]
        public void Settings_DecimalPlacesOutside0To10AreRefused(string screen, string typed)
        {
            OpenScreen(screen);
            Do(Settings);
            Do("type " + DecimalInput + " " + typed);
            Assert.Contains("小数位限制在0~10", Screen);
            // A refused value puts the field back to "1" and leaves SettingParas.Decimal at 1, the
            // one-place default seen in the rounding test.
            Assert.Equal("1", Player.Find(DecimalInput).GetComponent<InputField>().text);
            Assert.Equal(1, SettingParas.Decimal);
        }

        [Fact]
        public void FileButton_OffersUnpaidUsersTheBuyWindow()
        {
            OpenScreen("211");
            Do(FileBtn);
            Assert.Contains("打开保存为高级功能", TextAt(Alert + "/Label"));
            // The file menu stays inactive, so its Open button has no readable text.
            Assert.Null(TextAt("Canvas/FileContainer/Content/OpenBtn"));
            Assert.False(Player.Find("Canvas/FileContainer").activeSelf);

            Do("tap " + Alert + "/Button1/Label");
            var s = Screen;
            Assert.Contains("购买未完成", s);
            Assert.DoesNotContain("AlertWindow", s);
            Assert.False(SettingParas.isSeniorAccount);
        }

        [Fact]
        public void SaveAndOpen_ReopensTheScreenWithTheSavedValuesAndRows()
        {
            SettingParas.isSeniorAccount = true;
            OpenScreen("211");
            Do("type " + Row + "6/Input 250");
            Do("pick " + Row + "18/Dropdown 4");    // far-side bars 自定义 shows fy2 and Es2
            Do("type " + Row + "19/Input 420");
            Do(FileBtn);
            Do("tap Canvas/FileContainer/Content/SaveBtn");
            Do("type " + Alert + "/Input 柱A");
            Do("tap " + Alert + "/Button2/Label");
            // One saved file whose name starts with the screen number "211." shows that the file
            // name is keyed by screen.
            Assert.Single(Directory.GetFiles(dataPath, "211.*.xml"));

            OpenScreen("211");
            var s = Screen;
            // A fresh open shows the default 300 and no custom rows, so the later values can only
            // come from the file.
            Assert.Contains(Row + "6/Input [input]: 300", s);
            Assert.DoesNotContain(Row + "19/", s);
            Do(FileBtn);
            Do("tap Canvas/FileContainer/Content/OpenBtn");
            Assert.Equal("柱A", TextAt(FileItem + "/Label1"));
            Assert.Equal("柱偏心轴压力", TextAt(FileItem + "/Label2"));

            Do("tap " + FileItem + "/Label1");
            s = Screen;
            Assert.Contains("Canvas/LogoContainer/Label: 柱偏心轴压力", s);
            Assert.Contains("文件已加载成功", s);
            Assert.Contains(Row + "6/Input [input]: 250", s);
            Assert.Contains(Row + "18/Dropdown [dropdown]: 自定义", s);
            Assert.Contains(Row + "19/Input [input]: 420", s);
            // Row 20 is not typed, so 200000 is its default value restored along with the rows
            // that option 4 shows.
            Assert.Contains(Row + "20/Input [input]: 200000", s);
            Assert.DoesNotContain(Row + "22/", s);
        }

        // Every layout has a HelpUrl, and GameManagerHelper.HelpUrl is set only from the layout,
        // so the picture without a link button cannot be reached through the program.
        [Fact]
        public void HelpButton_ShowsAndHidesTheHelpPictureWithItsLink()
        {
            OpenScreen("111");
            Assert.DoesNotContain("HelpImage(Clone)", Screen);
            Do("tap Canvas/LogoContainer/HelpBtn");
            Assert.NotNull(Player.Find("Canvas/HelpImage(Clone)").GetComponent<Image>().sprite);
            Assert.Equal("查看在线帮助", TextAt("Canvas/HelpImage(Clone)/UrlBtn/Label"));

            Do("tap Canvas/LogoContainer/HelpBtn");
            Assert.DoesNotContain("HelpImage(Clone)", Screen);
            Do("tap Canvas/LogoContainer/HelpBtn");
            Do("tap Canvas/HelpImage(Clone)/UrlBtn");
            // Exactly one address is opened, and only from the link button.
            Assert.Equal(new[] { "http://social.example/app-author" }, Host.OpenedUrls);
        }

        [Fact]
        public void Dropdown_ListShowsTheHelpTextOfEachOption()
        {
            OpenScreen("112");
            var dropdown = Row + "23/Dropdown";
            var content = dropdown + "/Dropdown List/Viewport/Content/";
            Do("tap " + dropdown);
            // The list's #0 item is inactive, so visible options start at #1. Each item shows the
            // option text in Item Label and its help text in Label1.
            Assert.False(Player.Find(content + "#0").activeSelf);
            Assert.Equal("以集中荷载为主", TextAt(content + "#1/Item Label"));
            Assert.Equal("集中荷载对支座截面所产生的剪力占总剪力的75%以上，需输入剪跨a", TextAt(content + "#1/Label1"));
            Assert.Equal("均布荷载为主，不需输入剪跨", TextAt(content + "#2/Label1"));

            // Picking option 0 selects the option shown at #1 and closes the list.
            Do("pick " + dropdown + " 0");
            Assert.Null(Player.Find(dropdown + "/Dropdown List"));
            Assert.Contains(dropdown + " [dropdown]: 以集中荷载为主", Screen);
        }

        [Fact]
        public void DragOnAnInputField_ScrollsTheForm()
        {
            OpenScreen("111");
            var content = Player.Find("Canvas/MainContainer/ScrollRect/Content").transform;
            var y = content.localPosition.y;
            // A 120-unit drag that starts on an input field must move the form content by exactly
            // 120, so dragging scrolls the form.
            Do("drag " + Row + "5/Input 120");
            Assert.Equal(y + 120, content.localPosition.y);
        }
    }
}
