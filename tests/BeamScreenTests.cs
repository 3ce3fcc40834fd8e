/*
 * Drives the beam calculation screens through PlayerTest's Do commands (tap, pick, type, back) and
 * reads the Screen dump, where each shown object is a "path: text" line and hidden rows are
 * absent. A test opens a screen, changes the dropdowns and inputs of its numbered form rows,
 * presses calculate, and compares the printed short or detailed result with the output of an
 * Algorithm object built from the same values. Open checks the first state, Pick and Type change
 * one row each, and RunJob walks a whole cycle from a bad input to the detailed view and back to
 * the menu.
 */
using Algorithm;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The beam screens 111, 112, 113, 114, 121 and 122, opened as a menu tile does. Expected
    /// results come from the Algorithm class fed with the values the screen should pass.
    /// </summary>
    public class BeamScreenTests : PlayerTest
    {
        /// <summary>
        /// These are commands for Do: a tap on the calculate button, on the button that toggles
        /// between the form and the detailed result, and on the top bar's return button.
        /// </summary>
        private const string Calculate = "tap Canvas/MainContainer/CalculateBtn";
        private const string Extend = "tap Canvas/MainContainer/BottomContainer/Button";
        private const string Return = "tap Canvas/LogoContainer/ReturnBtn";
        /// <summary>
        /// Label prefixes in the dump: Label1 under the form holds the short result, BigRersultLb
        /// the detailed one. The spelling must match the object's name.
        /// </summary>
        private const string ResultLb = "Canvas/MainContainer/BottomContainer/Label1: ";
        private const string BigResultLb = "Canvas/MainContainer/BigRersultLb: ";

        #region helpers
        /// <summary>The lines as the screen print shows them joined by sep.</summary>
        private static string Printed(string[] lines, string sep)
        {
            // For example, lines {"A", "B"} with "\n" give "A\n    B\n", and with "\n\n" give "A\n
            // \n    B\n". Every line after the first is shifted four spaces, as in the dump.
            return string.Join(sep, lines).Replace("\n", "\n    ") + "\n";
        }

        /// <summary>Opens the screen; checks its title, some rows and that the rows hidden are.</summary>
        private void Open(string script, string title, int[] hidden, params string[] rows)
        {
            OpenScreen(script);
            string s = Screen;
            Assert.Contains("Canvas/LogoContainer/Label: " + title + "\n", s);
            foreach (string row in rows)
            {
                // A row is matched up to the end of its line, so an expected 942 cannot pass as
                // the start of 9420.
                Assert.Contains(Row + row + "\n", s);
            }
            foreach (int row in hidden)
            {
                // The slash after the number keeps row 1 from matching rows 10 to 19.
                Assert.DoesNotContain(Row + row + "/", s);
            }
        }

        /// <summary>Picks option of the dropdown row; checks the rows it shows and hides.</summary>
        private void Pick(int row, int option, int[] shows, params int[] hides)
        {
            // The option is a zero-based index. For example, option 1 of row 4 on screen 111
            // switches to the double-reinforced section.
            Do("pick " + Row + row + "/Dropdown " + option);
            string s = Screen;
            foreach (int r in shows)
            {
                Assert.Contains(Row + r + "/", s);
            }
            foreach (int r in hides)
            {
                Assert.DoesNotContain(Row + r + "/", s);
            }
        }

        private void Type(int row, string text)
        {
            Do("type " + Row + row + "/Input " + text);
        }

        /// <summary>Calculates and checks the short result is the one of beam.</summary>
        private void AssertResult(BasicClass beam)
        {
            // The screen is calculated before the expected object; both must hold the same inputs.
            // The short result is joined with single newlines.
            Do(Calculate);
            beam.calculation();
            Assert.Contains(ResultLb + Printed(beam.simpleResultOutput(), "\n"), Screen);
        }

        /// <summary>
        /// The job of a screen from its filled form: "abc" in row gives the format notice and
        /// still a result; value in row gives beam's short result, the extend button its
        /// detailed result with the form hidden; way ("button", "return" or "back") brings the
        /// form back, the extend button works again, and return leaves for the menu.
        /// </summary>
        private void RunJob(int row, string value, BasicClass beam, string way)
        {
            // A value that is not a number brings the format notice, yet the result label is still
            // shown.
            Type(row, "abc");
            Do(Calculate);
            string s = Screen;
            Assert.Contains("有数据格式错误", s);
            Assert.Contains(ResultLb, s);

            Type(row, value);
            Do(Calculate);
            // calculation() must run before resultOutput() below, which prints its results.
            beam.calculation();
            Assert.Contains(ResultLb + Printed(beam.simpleResultOutput(), "\n"), Screen);

            Do(Extend);
            s = Screen;
            Assert.Contains(BigResultLb + Printed(beam.resultOutput(), "\n\n"), s);
            // The detailed view hides the whole form, so no row path may appear.
            Assert.DoesNotContain(Row, s);

            // way picks one of three ways out of the detailed view; each must restore the form,
            // with row 1 showing the γ0 label.
            Do(way == "button" ? Extend : way == "return" ? Return : "back");
            s = Screen;
            Assert.DoesNotContain(BigResultLb, s);
            Assert.Contains(Row + "1/Label1: 安全系数γ0\n", s);

            // The extend button must still toggle both ways after the view was left by another
            // way.
            Do(Extend);
            Assert.Contains(BigResultLb, Screen);
            Do(Extend);
            Assert.Contains(Row + "1/Label1: 安全系数γ0\n", Screen);

            // Return from the form leaves the screen, which the menu's title label proves.
            Do(Return);
            Assert.Contains("Canvas/LogoContainer/Label: 混凝土结构计算\n", Screen);
        }
        #endregion

        #region the job of each screen
        [Fact]
        public void Screen111_BendingCapacity()
        {
            Open("111", "梁的正截面承载力", new[] { 6, 13, 14, 15, 16, 17, 19, 20 },
                "4/Dropdown [dropdown]: 单筋矩形截面梁", "5/Label1: 受拉钢筋面积As", "5/Input [input]: 942",
                "11/Dropdown [dropdown]: C30", "12/Dropdown [dropdown]: HRB335", "18/Dropdown [dropdown]: 25");
            // Option 1 is the double-reinforced section: it shows As' in row 6 and the compression
            // bar grade in row 15, while rows 16, 17 and 20 stay hidden.
            Pick(4, 1, new[] { 6, 15 }, 16, 17, 20);
            Assert.Contains(Row + "6/Label1: 受压钢筋面积As'\n", Screen);
            // Option 4 of the grade dropdown shows the custom rows 13 and 14. Option 2 hides them
            // and stands for HRB400, which the expected beam uses for the tension steel.
            Pick(12, 4, new[] { 13, 14 });
            Pick(12, 2, new int[0], 13, 14);

            // The expected beam carries the defaults left untouched: As' = 402, 250 × 500, C30,
            // compression bars HRB335, and both covers 25 from row 18.
            RunJob(5, "1256", new DoubleReinforcedBeamBending
            {
                As1 = 1256, As2 = 402, b = 250, h = 500, a1 = 25, a2 = 25,
                setConcreteParameter = ConcreteType.C30,
                setSteelBarParameter1 = SteelBarType.HRB400,
                setSteelBarParameter2 = SteelBarType.HRB335,
            }, "button");
        }

        [Fact]
        public void Screen112_ShearCapacity()
        {
            Open("112", "梁的斜截面承载力", new[] { 8, 16, 18, 20, 24 },
                "4/Dropdown [dropdown]: 标准", "5/Label1: 箍筋肢数n", "7/Input [input]: 200",
                "9/Label1: 弯起钢筋面积Asb", "23/Dropdown [dropdown]: 以均布荷载为主");
            // Option 0 of row 23 is the point-load case; it shows row 24, where RunJob types av =
            // 800.
            Pick(23, 0, new[] { 24 });
            Pick(17, 4, new[] { 18 });
            Pick(17, 1, new int[0], 18);

            RunJob(24, "800", new BeamShear
            {
                n = 2, dv = 8, s = 200, Asb = 0, b = 250, h = 500, a = 25, av = 800,
                loadJudge = BeamShear.LoadType.PointLoad,
                setConcreteParameter = ConcreteType.C30,
                setStirrupParameter = SteelBarType.HRB335,
                setBendUpBarParameter = SteelBarType.HRB335,
            }, "return");
        }

        [Fact]
        public void Screen113_TorsionCapacity()
        {
            Open("113", "梁的扭曲截面承载力", new[] { 8, 9, 14, 15, 20, 22, 24 },
                "7/Input [input]: 100", "10/Label1: 受扭纵筋面积Astl", "13/Dropdown [dropdown]: 标准",
                "21/Dropdown [dropdown]: HRB335");
            Pick(13, 1, new[] { 14, 15 });
            Pick(13, 0, new int[0], 14, 15);
            Pick(21, 4, new[] { 22 });
            Pick(21, 2, new int[0], 22);

            // The core sizes 200 × 450 are the section less 50 mm each way, as
            // CoreSize_FollowsTheSectionAndWarnsWhenLarger shows for 300 × 600. Option 2 of row 21
            // gives the HRB400 longitudinal bars.
            RunJob(10, "800", new BeamTwist
            {
                n = 2, dv = 8, s = 100, AstL = 800, b = 250, h = 500, bcor = 200, hcor = 450, a = 25,
                setConcreteParameter = ConcreteType.C30,
                setStirrupParameter = SteelBarType.HRB335,
                setLongitudinalBarParameter = SteelBarType.HRB400,
            }, "back");
        }

        [Fact]
        public void Screen114_ShearTorsionCapacity()
        {
            Open("114", "弯剪扭梁承载力", new[] { 8, 9, 10, 11, 16, 17, 22, 24, 26, 30 },
                "4/Dropdown [dropdown]: 标准", "12/Label1: 受扭纵筋面积Astl", "15/Dropdown [dropdown]: 标准",
                "29/Dropdown [dropdown]: 均布荷载为主");
            Pick(29, 0, new[] { 30 });
            Pick(25, 5, new[] { 26 });
            Pick(25, 2, new int[0], 26);

            // The section here uses a = 35, unlike the 25 of the other screens, and av = 1000
            // comes from row 30's default.
            RunJob(12, "800", new BeamShearTwist
            {
                n = 2, dv = 8, s = 100, AstL = 800, b = 250, h = 500, bcor = 200, hcor = 450, a = 35, av = 1000,
                loadJudge = BeamShearTwist.LoadType.PointLoad,
                setConcreteParameter = ConcreteType.C30,
                setStirrupParameter = SteelBarType.HRB335,
                setLongitudinalBarParameter = SteelBarType.HRB335,
            }, "button");
        }

        [Fact]
        public void Screen121_BendingDesign()
        {
            Open("121", "纯弯梁配筋", new[] { 13, 14, 16 },
                "4/Label1: 弯矩设计值M", "4/Label2: kN·m", "4/Input [input]: 150", "12/Dropdown [dropdown]: HRB335",
                "15/Dropdown [dropdown]: 25");
            Pick(12, 4, new[] { 13, 14 });
            Pick(12, 2, new int[0], 13, 14);
            Pick(15, 5, new[] { 16 });
            // Option 5 of row 15 is the custom cover shown in row 16, and the 40 typed there
            // becomes a = 40.
            Type(16, "40");

            RunJob(4, "200", new BeamBendingDesign
            {
                M = 200, b = 250, h = 500,
                setConcreteParameter = ConcreteType.C30,
                setSteelBarParameter = SteelBarType.HRB400,
                a = 40,
            }, "return");
        }

        [Fact]
        public void Screen122_ShearDesign()
        {
            Open("122", "纯剪梁配箍筋", new[] { 6, 15, 17 },
                "4/Label1: 剪力设计值V", "4/Input [input]: 150", "5/Dropdown [dropdown]: 均布荷载",
                "14/Dropdown [dropdown]: HRB335", "16/Dropdown [dropdown]: 25");
            Pick(5, 0, new[] { 6 });
            Pick(14, 4, new[] { 15 });
            // The 270 typed in the custom row becomes fyv under the UserDefine stirrup grade.
            Type(15, "270");

            RunJob(4, "200", new BeamShearDesign
            {
                V = 200, av = 1000, b = 250, h = 500, a = 25,
                loadJudge = BeamShearDesign.LoadType.PointLoad,
                setConcreteParameter = ConcreteType.C30,
                setStirrupParameter = SteelBarType.UserDefine,
                fyv = 270,
            }, "back");
        }
        #endregion

        #region particular cases
        [Fact]
        public void Screen111_DetailedViewShowsTheWorking()
        {
            OpenScreen("111");
            Type(5, "1256");
            Do(Calculate);
            Assert.Contains(ResultLb + "适筋梁\n    极限状态受压区高度为：x=105.4mm\n", Screen);
            Do(Extend);

            // h0 = 500 - 25; x = 300×1256/(14.3×250) = 105.4; M = 300×1256×(475 - 52.7) = 159.1 kN·m;
            // ρmax = 0.55×14.3/300 = 2.6%
            string s = Screen;
            Assert.Contains(BigResultLb + "计算截面有效高度：h0\n    =h-a=475 mm\n", s);
            Assert.Contains("=0.8/(1+fy/(0.0033×Es))×α1×fc/fy=2.6%\n", s);
            Assert.Contains("=fy×As×(h0-0.5×x)/γ0\n    =159.1kN·m\n", s);
            Assert.DoesNotContain(BigResultLb + "适筋梁", s);

            // Double: x = (300×1520 - 300×402)/(14.3×250) = 93.82, M = 197.85 kN·m
            Do(Extend);
            Pick(4, 1, new[] { 6 });
            Type(5, "1520");
            Do(Calculate);
            s = Screen;
            Assert.Contains("x=93.8mm\n", s);
            Assert.Contains("M=197.9kN·m\n", s);
        }

        [Fact]
        public void Screen112_CapsVAtTheSectionLimitOverGamma0()
        {
            OpenScreen("112");
            // γ0 = 1.1, with four legs of 10 mm at 140 mm spacing, raises Vcs above the section
            // limit.
            Type(1, "1.1");
            Type(5, "4");
            Type(6, "10");
            Type(7, "140");
            Do(Calculate);

            // Vcs = 438.6 kN > Vu,max = 0.25×14.3×250×475 = 424.5 kN: V = 424.5/1.1
            Assert.Contains(ResultLb + "适箍梁\n    受剪极限承载力为：V=385.9kN\n", Screen);
        }

        [Fact]
        public void Screen114_IteratesBetaTAndChecksInNAndNmm()
        {
            OpenScreen("114");
            // Option 1 of row 4 swaps legs and diameter (rows 5 and 6) for spacing and the four
            // stirrup areas in rows 7 to 11.
            Pick(4, 1, new[] { 7, 8, 9, 10, 11 }, 5, 6);
            Type(7, "150");
            Type(8, "78.5");
            Type(9, "157");
            Type(10, "50.3");
            Type(11, "100.6");
            Type(12, "300");
            Do(Calculate);
            Do(Extend);

            // βt ends at 0.787; ρtl,min = 0.6×√0.242×1.43/300 = 0.14% < 300/(250×500) = 0.24%;
            // 233.8e3/(250×475) + 14.1e6/(0.8×Wt) = 3.33 ≤ 0.25×14.3
            string s = Screen;
            Assert.Contains(ResultLb + "截面极限抗剪承载力为：233.8kN\n    截面极限抗扭承载力为：14.1kN·m\n", s);
            Assert.Contains("验算抗扭纵筋最小配筋率：\n    ＞0.6×[T/(V×b)]^0.5×ft/fy\n    满足条件", s);
            Assert.Contains("V/(b×h0)+T/(0.8×Wt)≤0.2βc×fc\n    满足条件", s);
        }

        [Fact]
        public void Screen111_BalancesTwoBarGradesAndTakesBeta1OverReinforced()
        {
            OpenScreen("111");
            // Double, compression bars HRB400: x = (300×1520 - 360×402)/(14.3×250) = 87.07,
            // M = 311280×(475 - 43.5) + 360×402×(475 - 25) = 199.4 kN·m
            Pick(4, 1, new[] { 6, 15 });
            Type(5, "1520");
            Pick(15, 2, new int[0], 16, 17);
            Do(Calculate);
            string s = Screen;
            Assert.Contains("x=87.1mm\n", s);
            Assert.Contains("M=199.4kN·m\n", s);

            // Single, C60 (α1 0.98, β1 0.78, ξb 0.531), As 8000: x = 0.78×475/(1 + 0.98×27.5×250×475
            // ×(0.78 - 0.531)/(300×8000)) = 278.2, σs = 300×(x/475 - 0.78)/(0.531 - 0.78) = 234.3
            Pick(4, 0, new int[0], 6, 15);
            Pick(11, 9, new int[0]);
            Type(5, "8000");
            Do(Calculate);
            Assert.Contains(ResultLb + "超筋梁\n    极限状态受压区高度为：x=278.2mm\n" +
                "    极限状态下受拉钢筋应力为：σs=234.3N/mm²\n    截面受弯极限承载力为：M=629.6kN·m\n", Screen);
        }

        [Fact]
        public void Screen122_OutOfRangeDecimalsResetsTheField()
        {
            OpenScreen("122");
            // The settings panel's input #1 takes the decimal count. 11 is outside 0 to 10, so the
            // field goes back to 1 and MathTools.Decimal becomes 1.
            Do("tap Canvas/LogoContainer/SettingsBtn");
            Do("type Canvas/SettingsContainer/Panel/#1/Input 11");

            string s = Screen;
            Assert.Contains("小数位限制在0~10", s);
            Assert.Contains("Canvas/SettingsContainer/Panel/Input(Clone)/Input [input]: 1\n", s);
            Assert.Equal(1, MathTools.Decimal);
        }
        #endregion

        #region rules the screens rest on
        [Fact]
        public void Screen111_CustomCover_ReadsAAndAPrime()
        {
            OpenScreen("111");
            // single section: 自定义 (index 5) shows a only and reads it
            Pick(18, 5, new[] { 19 }, 20);
            Type(19, "40");
            AssertResult(new SingleReinforcedBeamBending
            {
                As = 942, b = 250, h = 500, a = 40,
                setConcreteParameter = ConcreteType.C30, setSteelBarParameter = SteelBarType.HRB335,
            });

            // double section with custom cover: a' shows and is read apart from a
            Pick(4, 1, new[] { 19, 20 });
            Type(20, "35");
            AssertResult(new DoubleReinforcedBeamBending
            {
                As1 = 942, As2 = 402, b = 250, h = 500, a1 = 40, a2 = 35,
                setConcreteParameter = ConcreteType.C30,
                setSteelBarParameter1 = SteelBarType.HRB335, setSteelBarParameter2 = SteelBarType.HRB335,
            });

            // a preset cover (index 2 = 35 mm) hides both and is used for both
            Pick(18, 2, new int[0], 19, 20);
            AssertResult(new DoubleReinforcedBeamBending
            {
                As1 = 942, As2 = 402, b = 250, h = 500, a1 = 35, a2 = 35,
                setConcreteParameter = ConcreteType.C30,
                setSteelBarParameter1 = SteelBarType.HRB335, setSteelBarParameter2 = SteelBarType.HRB335,
            });
        }

        [Fact]
        public void Screen111_CustomCompressionSteelEs_LeavesTheTensionSteelEs()
        {
            OpenScreen("111");
            Pick(4, 1, new[] { 15 });
            Pick(15, 4, new[] { 16, 17 });
            Type(17, "100000");
            // The detailed view is compared whole, so any use of the custom Es would show up in
            // its text.
            Do(Extend);

            // ξb = β1/(1+fy1/(εcu×Es1)) takes the tension steel's Es1 (HRB335, 2.0e5)
            var beam = new DoubleReinforcedBeamBending
            {
                As1 = 942, As2 = 402, b = 250, h = 500, a1 = 25, a2 = 25,
                setConcreteParameter = ConcreteType.C30,
                setSteelBarParameter1 = SteelBarType.HRB335, setSteelBarParameter2 = SteelBarType.UserDefine,
                fy2 = 300,
            };
            beam.calculation();
            Assert.Contains(BigResultLb + Printed(beam.resultOutput(), "\n\n"), Screen);
        }

        [Fact]
        public void Screen112_CustomStirrups_SwitchNdsForAsvPerS()
        {
            OpenScreen("112");
            // Option 1 of row 4 replaces legs, diameter and spacing (rows 5 to 7) with row 8. The
            // expected beam reads that row as Asv with n = 0.
            Pick(4, 1, new[] { 8 }, 5, 6, 7);
            Type(8, "1.0");
            AssertResult(new BeamShear
            {
                n = 0, Asv = 1.0, Asb = 0, b = 250, h = 500, a = 25,
                loadJudge = BeamShear.LoadType.DistributedLoad,
                setConcreteParameter = ConcreteType.C30,
                setStirrupParameter = SteelBarType.HRB335,
                setBendUpBarParameter = SteelBarType.HRB335,
            });

            // Going back to option 0 restores the three rows and hides row 8 again.
            Pick(4, 0, new[] { 5, 6, 7 }, 8);
        }

        [Fact]
        public void Screen114_CustomStirrups_KeepSpacingAndReadAreas()
        {
            OpenScreen("114");
            Pick(4, 1, new[] { 7, 8, 9, 10, 11 }, 5, 6);
            Type(7, "150");
            Type(9, "157");
            // Rows not typed keep their defaults, Asv1 = 50.3, Ast1 = 50.3, Ast = 100.5 and AstL =
            // 600, and the expected beam carries them.
            AssertResult(new BeamShearTwist
            {
                n = 0, s = 150, Asv1 = 50.3, Asv = 157, Ast1 = 50.3, Ast = 100.5, AstL = 600,
                b = 250, h = 500, bcor = 200, hcor = 450, a = 25,
                loadJudge = BeamShearTwist.LoadType.DistributedLoad,
                setConcreteParameter = ConcreteType.C30,
                setStirrupParameter = SteelBarType.HRB335,
                setLongitudinalBarParameter = SteelBarType.HRB335,
            });
        }

        [Theory]
        [InlineData("113", 11, 12, 13, 14, 15)]
        [InlineData("114", 13, 14, 15, 16, 17)]
        public void CoreSize_FollowsTheSectionAndWarnsWhenLarger(string script, int bRow, int hRow, int coreRow, int bcorRow, int hcorRow)
        {
            OpenScreen(script);
            Type(bRow, "300");
            Type(hRow, "600");
            // Option 1 of the core dropdown shows bcor and hcor filled as b − 50 and h − 50, so
            // 300 × 600 gives 250 and 550.
            Pick(coreRow, 1, new[] { bcorRow, hcorRow });
            string s = Screen;
            Assert.Contains(Row + bcorRow + "/Input [input]: 250\n", s);
            Assert.Contains(Row + hcorRow + "/Input [input]: 550\n", s);

            // 260 is under b = 300, so no warning appears. 350 is over b and warns, and so does
            // hcor = 650 over h = 600.
            Type(bcorRow, "260");
            Assert.DoesNotContain("bcor应比截面宽度b小", Screen);
            Type(bcorRow, "350");
            Assert.Contains("bcor应比截面宽度b小", Screen);
            Type(hcorRow, "650");
            Assert.Contains("hcor应比截面高度h小", Screen);
        }
        #endregion
    }
}
