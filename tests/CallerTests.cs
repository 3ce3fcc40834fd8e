/*
 * Exercises the public angle helpers: MathTools converts between radians, decimal degrees and
 * degree-minute-second triples and formats them with MathTools.Decimal places, and
 * GameSceneFactory.getSexagesimalValues splits dash-joined text into three numbers.
 * MathTools.Decimal is static state that each formatting test sets just before its call, and xUnit
 * runs the classes of one collection one at a time, so the Static collection keeps those settings
 * from interleaving. The other two classes work on built scene objects: a GameInputs2 row saved to
 * and reloaded from an XML element, and LabelCtrl fades that are run until the host is idle.
 */
using System;
using Algorithm;
using InterfaceClass;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Public calls a caller makes: MathTools angle conversions and GameSceneFactory.getSexagesimalValues.
    /// </summary>
    [Collection("Static")]
    public class CallerTests
    {
        [Fact]
        public void Degrees_and_radians_convert_both_ways()
        {
            // Decimal is shared static state left by whichever test ran last, so it is pinned
            // before any call that could read it.
            MathTools.Decimal = 1;
            Assert.Equal(Math.PI, MathTools.Deg2Rad(180), 12);
            Assert.Equal(90, MathTools.Rad2Deg(Math.PI / 2), 12);
            // 30°0′0″ and 0°-30′0″ (= -0.5°) through decimal degrees
            Assert.Equal(Math.PI / 6, MathTools.Deg2Rad(30, 0, 0), 12);
            // Zero degrees and -30 minutes make -0.5°, and -0.5 × π/180 gives -π/360.
            Assert.Equal(-Math.PI / 360, MathTools.Sexagesimal2Rad(0, -30, 0), 12);
            // π/6 is exactly 30°, so the triple carries no minutes or seconds.
            Assert.Equal(new[] { 30, 0, 0 }, MathTools.Rad2SexagesimalDeg(Math.PI / 6));
            Assert.Equal("45°0′0″", MathTools.Rad2SexagesimalDegStr(Math.PI / 4));
        }

        /// <summary>
        /// The simplified form drops trailing zeros, which is why 0° gives "0" instead of "0.00";
        /// 90° is π/2 = 1.5708…, and that rounds to 1.57.
        /// </summary>
        [Theory]
        // π = 3.14159…, π/2 = 1.5708…
        [InlineData(180, false, 2, "3.14")]
        [InlineData(180, false, 4, "3.1416")]
        [InlineData(90, true, 2, "1.57")]
        [InlineData(0, false, 2, "0.00")]
        [InlineData(0, true, 2, "0")]
        public void Deg2RadStr_rounds_to_Decimal_places(double deg, bool simplify, int places, string expected)
        {
            MathTools.Decimal = places;
            Assert.Equal(expected, MathTools.Deg2RadStr(deg, simplify));
        }

        /// <summary>
        /// π/4 is 45°: one place gives "45.0" unless simplified, and zero places give "45" either
        /// way.
        /// </summary>
        [Theory]
        [InlineData(false, 1, "45.0")]
        [InlineData(true, 1, "45")]
        [InlineData(false, 0, "45")]
        public void Rad2DegStr_rounds_to_Decimal_places(bool simplify, int places, string expected)
        {
            MathTools.Decimal = places;
            Assert.Equal(expected, MathTools.Rad2DegStr(Math.PI / 4, simplify));
        }

        /// <summary>
        /// For -12, 30, 45 a negative degree applies to the whole value, -(12 + 0.5 + 0.0125) =
        /// -12.5125. Each row must also convert back, so the sign returns on the first nonzero
        /// part.
        /// </summary>
        [Theory]
        // 10 + 30/60 + 36/3600 = 10.51
        [InlineData(10, 30, 36, 10.51)]
        [InlineData(-12, 30, 45, -12.5125)]
        // zero degrees: the sign comes from the minutes, or from the seconds
        [InlineData(0, -30, 0, -0.5)]
        [InlineData(0, 0, -36, -0.01)]
        [InlineData(0, 0, 0, 0)]
        public void Sexagesimal_and_decimal_degrees_convert_both_ways(int d, int m, int s, double value)
        {
            Assert.Equal(value, MathTools.Sexagesimal2Decimal(d, m, s), 12);
            Assert.Equal(new[] { d, m, s }, MathTools.Decimal2Sexagesimal(value));
        }

        [Fact]
        public void Sexagesimal_conversion_ignores_later_signs_and_carries_rounded_seconds()
        {
            // With positive degrees the minutes' and seconds' signs do not count.
            Assert.Equal(10.51, MathTools.Sexagesimal2Decimal(10, -30, -36), 12);
            // 59.9999° = 59°59′59.64″: the seconds round to 60 and carry into minutes and degrees.
            Assert.Equal(new[] { 60, 0, 0 }, MathTools.Decimal2Sexagesimal(59.9999));
            // -0.5 has no whole degree, so the minus sign appears on the minutes, as in the triple
            // form.
            Assert.Equal("0°-30′0″", MathTools.Decimal2SexagesimalStr(-0.5));
            Assert.Equal("-10°30′36″", MathTools.Decimal2SexagesimalStr(-10.51));
        }

        [Theory]
        [InlineData(10, 30, 36, false, 1, "10.5")]
        [InlineData(10, 30, 36, true, 3, "10.51")]
        [InlineData(2, 0, 0, false, 2, "2.00")]
        [InlineData(2, 0, 0, true, 2, "2")]
        // 2°15′ = 2.25 exactly: the simplified form rounds a midpoint away from zero
        [InlineData(2, 15, 0, true, 1, "2.3")]
        [InlineData(-2, 15, 0, true, 1, "-2.3")]
        public void Sexagesimal2DecimalStr_rounds_to_Decimal_places(int d, int m, int s, bool simplify, int places, string expected)
        {
            // 10.51 at three places would read "10.510"; the simplified form trims that to
            // "10.51".
            MathTools.Decimal = places;
            Assert.Equal(expected, MathTools.Sexagesimal2DecimalStr(d, m, s, simplify));
        }

        /// <summary>
        /// "12-x-45" reads its middle part as 0, and "a--" gives three unreadable parts. In
        /// "-12--30-45" a dash directly before digits is taken as that part's sign.
        /// </summary>
        [Theory]
        [InlineData("12-30-45", 12, 30, 45)]
        [InlineData("12.5-0-7.25", 12.5, 0, 7.25)]
        [InlineData("12-x-45", 12, 0, 45)]
        [InlineData("a--", 0, 0, 0)]
        // a minus sign starts its part
        [InlineData("-12--30-45", -12, -30, 45)]
        public void GetSexagesimalValues_splits_on_dashes_and_reads_unparsable_parts_as_zero(string text, double d, double m, double s)
        {
            Assert.Equal(new[] { d, m, s }, GameSceneFactory.getSexagesimalValues(text));
        }
    }

    /// <summary>
    /// A three-field row, saved and loaded as one dash-joined value.
    /// </summary>
    public class InputsRowTests : PlayerTest
    {
        [Fact]
        public void Saved_negative_and_empty_fields_load_back_in_place()
        {
            var row = new GameInputs2(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GameItems/Inputs2")) as GameObject);
            row.input1.text = "-12";
            row.input2.text = string.Empty;
            row.input3.text = "-7.5";
            // The three fields are saved as one dash-joined value. Negative and empty fields put
            // extra or adjacent dashes into it, and those are the cases checked here.
            var saved = row.saveXmlElement(new System.Xml.XmlDocument().CreateElement("Item"));

            // Value is overwritten before loading, so the assertion passes only if loadXmlNode
            // restores the fields from the saved element.
            row.value = "0-0-0";
            row.loadXmlNode(saved);

            Assert.Equal(new[] { "-12", string.Empty, "-7.5" }, new[] { row.input1.text, row.input2.text, row.input3.text });
        }
    }

    /// <summary>
    /// LabelCtrl's fades, on objects built after Player.Start.
    /// </summary>
    public class LabelCtrlTests : PlayerTest
    {
        [Fact]
        public void PlayFadeAnimation_clears_the_input_field_and_resets_grey()
        {
            // The Text and LabelCtrl sit on a child of the InputField; the test expects
            // playFadeAnimation to clear that parent field.
            var field = new GameObject("Field").AddComponent<InputField>();
            var child = new GameObject("Placeholder");
            child.transform.SetParent(field.transform, false);
            var label = child.AddComponent<Text>();
            var ctrl = child.AddComponent<LabelCtrl>();
            field.text = "123";
            // A red starting colour makes the assertion prove a reset to grey 155/255 and not an
            // unchanged colour.
            label.color = Color.red;

            ctrl.playFadeAnimation();
            Host.RunUntilIdle();

            Assert.Equal(string.Empty, field.text);
            Assert.Equal(new Color(155 / 255f, 155 / 255f, 155 / 255f, 1f), label.color);
        }

        [Fact]
        public void Notice_fades_through_PlayFadeAnimation2_and_is_removed_after_fadeTime()
        {
            Do("tap Canvas/LogoContainer/MoreBtn");
            Do("tap Canvas/SettingsContainer/Panel/#2/Label");
            var notice = Player.Find("Canvas/AlertContainer(Clone)/Label");
            Assert.NotNull(notice);
            var label = notice.GetComponent<Text>();
            Assert.Contains("购买未完成", label.text);

            // Host.Time is read before running so the elapsed time can be compared with
            // SettingParas.fadeTime, allowing 5 units of slack.
            float start = Host.Time;
            Host.RunUntilIdle(30);

            Assert.True(Host.Time - start >= SettingParas.fadeTime - 5);
            Assert.Null(Player.Find("Canvas/AlertContainer(Clone)"));
            Assert.DoesNotContain("购买未完成", Screen);
            // The label reference taken before removal still reports cleared text and black.
            Assert.Equal(string.Empty, label.text);
            Assert.Equal(Color.black, label.color);
        }
    }
}
