/*
 * Drives each design and column screen with commands as a user would and checks what it shows
 * against the algorithm classes run directly on the same inputs. Each scenario opens a screen and
 * reads its form. It then picks dropdown options to reveal or hide rows, types values, calculates,
 * expands the detailed result, returns to the form and leaves for the menu. The helpers pair a
 * screen command with the matching algorithm call, so expected text is produced by the same code
 * rather than copied by hand. The last four tests pin individual numeric branches with hand-worked
 * values given in their comments.
 */
using System;
using Algorithm;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The design and column screens 123, 124, 211, 212 and 221, each reached as a menu tile does:
    /// the form of each screen, the dropdowns that show or hide fields, calculate, the detailed
    /// result and back, the return to the menu, and a field that is not a number.
    /// </summary>
    public class DesignScreenTests : PlayerTest
    {
        const string Calculate = "tap Canvas/MainContainer/CalculateBtn";
        const string ExtendBtn = "tap Canvas/MainContainer/BottomContainer/Button";
        const string ReturnBtn = "tap Canvas/LogoContainer/ReturnBtn";
        /// <summary>
        /// The side-cover labels carry rich-text size tags, and rows are matched against them
        /// verbatim.
        /// </summary>
        const string FarSide = "<size=40>纵筋中心到砼边距离</size><size=30>(远轴力侧)</size>";
        const string NearSide = "<size=40>纵筋中心到砼边距离</size><size=30>(近轴力侧)</size>";

        static string ShortResult
        {
            get { return TextAt("Canvas/MainContainer/BottomContainer/Label1"); }
        }

        static string BigResult
        {
            get { return TextAt("Canvas/MainContainer/BigRersultLb"); }
        }

        /// <summary>
        /// The trailing slash keeps one row from matching another: Row + "1/" is not a substring of
        /// Row + "11/". No path under a hidden row may appear in the screen text.
        /// </summary>
        static void Hidden(string screen, params int[] rows)
        {
            foreach (var row in rows)
            {
                Assert.DoesNotContain(Row + row + "/", screen);
            }
        }

        /// <summary>Calculate shows the short result of the algorithm run on the same inputs.</summary>
        void CalculateShows(BasicClass expected)
        {
            Do(Calculate);
            // The expected object is built separately with the same inputs, so its calculation
            // gives the text the screen should show.
            expected.calculation();
            Assert.Equal(string.Join("\n", expected.simpleResultOutput()), ShortResult);
        }

        /// <summary>The extend button hides the form and shows the algorithm's detailed result.</summary>
        void ExtendShows(BasicClass expected)
        {
            Do(ExtendBtn);
            // Calculation and simpleResultOutput run first, in the same sequence as
            // CalculateShows, before resultOutput is read.
            expected.calculation();
            expected.simpleResultOutput();
            Assert.Equal(string.Join("\n\n", expected.resultOutput()), BigResult);
            // Row 1's label missing from the screen shows that the form is hidden while the
            // detailed result is up.
            Assert.DoesNotContain(Row + "1/Label1", Screen);
        }

        /// <summary>The command brings the form back in place of the detailed result.</summary>
        void FormBackBy(string command)
        {
            Do(command);
            var screen = Screen;
            Assert.Contains(Row + "1/Label1: 安全系数γ0", screen);
            Assert.DoesNotContain("BigRersultLb", screen);
        }

        /// <summary>Text that is not a number gives the notice, and the field counts as 0.</summary>
        void NotANumberCalculates(int row, BasicClass expectedWithZero)
        {
            // The comma and the unit make "4,8m" unreadable, so the expected object is built with
            // that field at zero.
            Do("type " + Row + row + "/Input 4,8m");
            CalculateShows(expectedWithZero);
            Assert.Contains("有数据格式错误", Screen);
        }

        void MenuBy(string command)
        {
            Do(command);
            Assert.Contains("Canvas/LogoContainer/Label: 混凝土结构计算", Screen);
        }

        [Fact]
        public void Screen123_DesignsTorsionSteel()
        {
            OpenScreen("123");
            var s = Screen;
            Assert.Contains("Canvas/LogoContainer/Label: 纯扭梁配筋", s);
            Assert.Contains(Row + "4/Label1: 扭矩设计值T", s);
            Assert.Contains(Row + "4/Input [input]: 20", s);
            Assert.Contains(Row + "10/Dropdown [dropdown]: 标准", s);
            Assert.Contains(Row + "24/Label1: 配筋强度比ζ", s);
            Hidden(s, 11, 12, 17, 19, 21);

            // Option 1 reveals the core size rows 11 and 12 with defaults 200 and 450; option 0
            // hides them again.
            Do("pick " + Row + "10/Dropdown 1");    // 核心区尺寸 自定义
            s = Screen;
            Assert.Contains(Row + "11/Input [input]: 200", s);
            Assert.Contains(Row + "12/Input [input]: 450", s);
            Do("pick " + Row + "10/Dropdown 0");
            Hidden(Screen, 11, 12);

            // Wt = 250²×(3×500−250)/6 = 13.02e6 mm³, Acor = 200×450, ucor = 1300;
            // Ast1/s = (30e6 − 0.35×1.43×Wt)/(1.2×√1.2×300×Acor) = 0.662, Ast/s = 2×0.662 = 1.3;
            // AstL = 1.2×300×1300/300×Ast1/s = 1032.2 mm² (ρ above both minima).
            Do("type " + Row + "4/Input 30");
            Do(Calculate);
            Assert.Equal("抗扭箍筋配筋：\nAst/s=1.3mm\n抗扭纵筋配筋：\nAstL=1032.2mm²", ShortResult);
            Assert.DoesNotContain("有数据格式错误", Screen);

            Do(ExtendBtn);
            // The formula line shows Ast1/s, 0.662 rounded to 0.7, while the short result shows
            // the doubled Ast/s of 1.3.
            Assert.Contains("=(T-0.35×ft×Wt)/(1.2×ζ^0.5×fyv×Acor)\n=0.7mm", BigResult);
            Assert.Contains("AstL=(ζ×fyv×Ast1×ucor)/(fy×s)\n=1032.2mm²", BigResult);
            Assert.DoesNotContain(Row + "1/Label1", Screen);
            FormBackBy(ExtendBtn);

            // T counts as 0, under Tu,min = 0.7×1.43×Wt = 13.0 kN·m.
            Do("type " + Row + "4/Input 3O");
            Do(Calculate);
            Assert.StartsWith("不需配置抗扭钢筋\n按构造配筋即可", ShortResult);
            Assert.Contains("有数据格式错误", Screen);
            MenuBy(ReturnBtn);
        }

        [Fact]
        public void Screen124_DesignsBendingShearTorsionSteel()
        {
            OpenScreen("124");
            var s = Screen;
            Assert.Contains("Canvas/LogoContainer/Label: 弯剪扭配筋", s);
            Assert.Contains(Row + "5/Label1: 剪力设计值V", s);
            Assert.Contains(Row + "5/Input [input]: 100", s);
            Assert.Contains(Row + "7/Dropdown [dropdown]: 均布荷载", s);
            Assert.Contains(Row + "14/Dropdown [dropdown]: 标准", s);
            Hidden(s, 8, 15, 16, 21, 23, 25);

            // Option 0 on the load dropdown reveals the shear span row with its default of 1000.
            Do("pick " + Row + "7/Dropdown 0");     // 集中荷载 asks for the shear span
            Assert.Contains(Row + "8/Input [input]: 1000", Screen);
            Do("pick " + Row + "20/Dropdown 4");    // stirrups 自定义 ask for fyv
            Assert.Contains(Row + "21/Label1: 箍筋fyv", Screen);
            Do("type " + Row + "21/Input 360");
            Do("type " + Row + "5/Input 80");
            Func<double, BeamDesign> beam = V => new BeamDesign
            {
                M = 100, V = V, T = 10, loadJudge = BeamDesign.LoadType.PointLoad, av = 1000, n2 = 2,
                b = 250, h = 500, bcor = 200, hcor = 450, setConcreteParameter = ConcreteType.C30,
                setStirrupParameter = SteelBarType.UserDefine, fyv = 360,
                setSteelBarParameter = SteelBarType.HRB335, a = 25, xi = 1.2,
            };
            CalculateShows(beam(80));

            ExtendShows(beam(80));
            FormBackBy(ReturnBtn);
            NotANumberCalculates(5, beam(0));
            // Both the "back" command and the return button must lead to the menu, and the tests
            // alternate between them.
            MenuBy("back");
        }

        [Fact]
        public void Screen211_GivesColumnCapacityForEccentricity()
        {
            OpenScreen("211");
            var s = Screen;
            Assert.Contains("Canvas/LogoContainer/Label: 柱偏心轴压力", s);
            Assert.Contains(Row + "5/Dropdown [dropdown]: 长边", s);
            Assert.Contains(Row + "6/Label1: 偏心距e0", s);
            Assert.Contains(Row + "6/Input [input]: 300", s);
            Assert.Contains(Row + "10/Label1: 截面长边(偏心边)", s);
            Assert.Contains(Row + "12/Label1: " + FarSide, s);
            Assert.Contains(Row + "14/Label1: " + NearSide, s);
            Assert.Contains(Row + "18/Dropdown [dropdown]: HRB400", s);
            Hidden(s, 19, 20, 22, 23);

            Do("pick " + Row + "5/Dropdown 0");     // eccentric along the short side
            Assert.Contains(Row + "9/Label1: 截面短边(偏心边)", Screen);
            Do("pick " + Row + "21/Dropdown 4");    // near-side bars 自定义 ask for fy1 and Es1
            s = Screen;
            Assert.Contains(Row + "22/Input [input]: 360", s);
            Assert.Contains(Row + "23/Input [input]: 200000", s);
            Do("type " + Row + "22/Input 400");
            Do("type " + Row + "6/Input 200");
            // Row 4 feeds L0 on this screen: column(4.8) matches the form as left, and column(0)
            // matches the unreadable "4,8m". d is 400 because the short side was picked as the
            // eccentric side.
            Func<double, ColumnCompression> column = L0 => new ColumnCompression
            {
                L0 = L0, e0 = 200, b = 400, h = 600, d = 400, As2 = 1256, a2 = 40, As1 = 1256, a1 = 40,
                setConcreteParameter = ConcreteType.C30, setSteelBarParameter2 = SteelBarType.HRB400,
                setSteelBarParameter1 = SteelBarType.UserDefine, fy1 = 400, Es1 = 200000,
            };
            CalculateShows(column(4.8));

            ExtendShows(column(4.8));
            FormBackBy("back");
            NotANumberCalculates(4, column(0));
            MenuBy(ReturnBtn);
        }

        [Fact]
        public void Screen212_GivesColumnEccentricityForForce()
        {
            OpenScreen("212");
            var s = Screen;
            Assert.Contains("Canvas/LogoContainer/Label: 柱偏心距", s);
            Assert.Contains(Row + "6/Label1: 轴向压力设计值N", s);
            Assert.Contains(Row + "6/Input [input]: 1000", s);
            Assert.Contains(Row + "12/Label1: " + FarSide, s);
            Assert.Contains(Row + "14/Label1: " + NearSide, s);
            Assert.Contains(Row + "21/Dropdown [dropdown]: HRB400", s);
            Hidden(s, 19, 20, 22, 23);

            Do("pick " + Row + "18/Dropdown 4");    // far-side bars 自定义 ask for fy2 and Es2
            s = Screen;
            Assert.Contains(Row + "19/Label1: 钢筋强度设计值fy2", s);
            Assert.Contains(Row + "20/Input [input]: 200000", s);
            Do("type " + Row + "6/Input 800");
            // SolveE0 selects the eccentricity-solving path this screen uses, and d is 600 because
            // the long side stays eccentric. fy2 keeps the user-defined default of 360.
            Func<double, ColumnCompression> column = L0 => new ColumnCompression
            {
                caseJudge = ColumnCompression.CalculationType.SolveE0,
                L0 = L0, N = 800, b = 400, h = 600, d = 600, As2 = 1256, a2 = 40, As1 = 1256, a1 = 40,
                setConcreteParameter = ConcreteType.C30, setSteelBarParameter2 = SteelBarType.UserDefine,
                fy2 = 360, Es2 = 200000, setSteelBarParameter1 = SteelBarType.HRB400,
            };
            CalculateShows(column(4.8));

            ExtendShows(column(4.8));
            FormBackBy(ExtendBtn);
            NotANumberCalculates(4, column(0));
            MenuBy("back");
        }

        [Fact]
        public void Screen221_DesignsColumnSteel()
        {
            OpenScreen("221");
            var s = Screen;
            Assert.Contains("Canvas/LogoContainer/Label: 柱正截面配筋", s);
            Assert.Contains(Row + "6/Input [input]: 1000", s);
            Assert.Contains(Row + "7/Label1: 弯矩设计值M", s);
            Assert.Contains(Row + "7/Input [input]: 300", s);
            Assert.Contains(Row + "11/Label1: 截面长边(偏心边)", s);
            Assert.Contains(Row + "13/Label1: " + FarSide, s);
            Assert.Contains(Row + "14/Label1: " + NearSide, s);
            Hidden(s, 19, 20, 22, 23);

            Do("pick " + Row + "5/Dropdown 0");     // eccentric along the short side
            Assert.Contains(Row + "10/Label1: 截面短边(偏心边)", Screen);
            Do("pick " + Row + "18/Dropdown 4");    // far-side bars 自定义 ask for fy2 and Es2
            s = Screen;
            Assert.Contains(Row + "19/Input [input]: 360", s);
            Assert.Contains(Row + "20/Label1: 钢筋弹性模量Es2", s);
            Do("type " + Row + "7/Input 250");
            // No bar areas are set because ColumnDesign produces them; the short side was picked
            // as eccentric, so d is 400.
            Func<double, ColumnDesign> column = L0 => new ColumnDesign
            {
                L0 = L0, N = 1000, M = 250, b = 400, h = 600, d = 400, a2 = 40, a1 = 40,
                setConcreteParameter = ConcreteType.C30, setSteelBarParameter2 = SteelBarType.UserDefine,
                fy2 = 360, Es2 = 200000, setSteelBarParameter1 = SteelBarType.HRB400,
            };
            CalculateShows(column(4.8));

            ExtendShows(column(4.8));
            FormBackBy(ReturnBtn);
            NotANumberCalculates(4, column(0));
            MenuBy(ReturnBtn);
        }

        [Fact]
        public void Screen211_CompressionBarsBelowTwoCoversAndBeta1()
        {
            OpenScreen("211");
            // e0 1000: x = 73.9 < 2a' = 80, the bars near the force carry 660×(1 - 0.8×40/x) in compression
            Do("type " + Row + "6/Input 1000");
            Do(Calculate);
            Assert.Equal("破坏类型：大偏心受压，受压钢筋不屈服\n极限承载力为：N=300.2kN\n极限受压区高度为：x=73.9mm\n" +
                "极限状态受压钢筋应力为：σs1=262.3kPa\n平面外轴心受压承载力为：Ncu=3707.6kN", ShortResult);

            // far-side cover 60: h0 = 600 - 60, and x = 99.7 ≥ 2a' = 80 yields the bars near the force
            Do("type " + Row + "6/Input 600");
            Do("type " + Row + "12/Input 60");
            Do(Calculate);
            Assert.StartsWith("破坏类型：大偏心受压，受压钢筋屈服\n极限承载力为：N=570.3kN\n极限受压区高度为：x=99.7mm", ShortResult);

            // C60, e0 50: σs2 = (β1 - ξ)/(β1 - ξb)×fy2 with β1 = 0.78
            Do("type " + Row + "12/Input 40");
            Do("type " + Row + "6/Input 50");
            // Option 9 on the concrete dropdown selects C60, the grade whose β1 of 0.78 the
            // comment above relies on.
            Do("pick " + Row + "17/Dropdown 9");
            Do(Calculate);
            Assert.StartsWith("破坏类型：小偏心受压\n极限承载力为：N=5271.2kN\n极限受压区高度为：x=427.3mm", ShortResult);
        }

        [Fact]
        public void Screen212_TakesTheEccentricSideForEa()
        {
            OpenScreen("212");
            // h 900 eccentric: ea = 900/30 = 30 mm; b 400 eccentric: ea = 20 mm
            Do("type " + Row + "10/Input 900");
            Do(Calculate);
            Assert.Contains("极限偏心距为：e0=685mm", ShortResult);
            // Picking the short side (400) gives ea 20 instead of 30, and the result moves by that
            // 10 mm, from 685 to 695.
            Do("pick " + Row + "5/Dropdown 0");
            Do(Calculate);
            Assert.Contains("极限偏心距为：e0=695mm", ShortResult);
        }

        [Fact]
        public void Screen212_SolvesE0ForGamma0N()
        {
            OpenScreen("212");
            // γ0 1.1 with N 1000 gives the e0 of N 1100 (400.2 mm with γ0 1)
            Do("type " + Row + "1/Input 1.1");
            Do(Calculate);
            Assert.Contains("极限偏心距为：e0=370.1mm", ShortResult);
        }

        [Fact]
        public void Screen221_DesignsToTheTensionBarsAndChecksNcuWithTheDesignedAreas()
        {
            OpenScreen("221");
            // Ncu = 0.9×0.95×(14.3×240000 + 360×480 + 360×1397.3), As1 at its 0.2 % minimum
            Do(Calculate);
            Do(ExtendBtn);
            Assert.Contains("=0.9×φ×(A×fc+fy1×As1)\n=3512.2kN＞N，可以", BigResult);
            // A second tap on the extend button brings the form back before more values are typed.
            Do(ExtendBtn);

            // far-side cover 60: h0 = 540
            Do("type " + Row + "13/Input 60");
            Do(Calculate);
            // As1 is the 0.2 % minimum: 0.002 × 400 × 600 = 480 mm².
            Assert.Equal("大偏心受压\nAs1=480mm²\nAs2=1367.2mm²", ShortResult);

            // h 900 is the eccentric side: ea = 30 mm
            Do("type " + Row + "13/Input 40");
            Do("type " + Row + "11/Input 900");
            Do(Calculate);
            // With h 900 the minimum grows to 0.002 × 400 × 900 = 720 mm².
            Assert.Equal("大偏心受压\nAs1=720mm²\nAs2=1367.8mm²", ShortResult);

            // C60, N 6000, M 100: σs2 = (β1 - ξ)/(β1 - ξb)×fy2 with β1 = 0.78
            Do("type " + Row + "11/Input 600");
            Do("type " + Row + "6/Input 6000");
            Do("type " + Row + "7/Input 100");
            Do("pick " + Row + "17/Dropdown 9");
            Do(Calculate);
            // Here As1 exceeds its minimum and As2 falls to the 480 mm² floor, the reverse of the
            // large-eccentricity cases above.
            Assert.Equal("小偏心受压\nAs1=1024.9mm²\nAs2=480mm²", ShortResult);
        }
    }
}
