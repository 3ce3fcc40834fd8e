/*
 * Computes the ultimate bending moment of a rectangular beam with tension steel As1 and
 * compression steel As2, and formats the working as text. The setter properties refresh fc, Ec,
 * alpha1, beta1, e_cu, fy1, Es1 and fy2 from MaterialTable; writing the enum fields directly does
 * not. calculation runs parameterCalculate and compares the net ratio p with p_max to choose a
 * formula for the depth x and the moment. It switches to a simpler moment when x ≤ 2·a2. The
 * output methods repeat the tests on p and x instead of reading caseJudge, so they agree with
 * calculation only after it has run on the current inputs.
 */
using System;
using UnityEngine;

namespace Algorithm
{
    /// <summary>
    /// 受弯构件之双筋梁构件
    /// </summary>
    public class DoubleReinforcedBeamBending : BasicClass
    {
        #region 计算类型
        /// <summary>
        /// 计算类型
        /// </summary>
        public enum calculationType
        {
            /// <summary>
            /// 适筋梁受拉钢筋屈服
            /// </summary>
            ProperlyReinforcedBeamYielding,

            /// <summary>
            /// 超筋梁受拉钢筋屈服
            /// </summary>
            OverReinforcedBeamYielding,

            /// <summary>
            /// 适筋梁受拉钢筋未屈服
            /// </summary>
            ProperlyReinforcedBeamUnyielding,

            /// <summary>
            /// 超筋梁受拉钢筋未屈服
            /// </summary>
            OverReinforcedBeamUnyielding,
        }
        #endregion

        #region 挂载到指定构件上的属性
        /// <summary>
        /// 设置混凝土类型
        /// </summary>
        public ConcreteType concreteType = ConcreteType.C30;

        /// <summary>
        /// 设置1#钢筋类型
        /// </summary>
        public SteelBarType steelBarType1 = SteelBarType.HRB335;

        /// <summary>
        /// 设置2#钢筋类型
        /// </summary>
        public SteelBarType steelBarType2 = SteelBarType.HRB335;
        #endregion

        #region 必需输入参数
        /// <summary>
        /// 截面宽,mm
        /// </summary>
        public double b = 500;

        /// <summary>
        /// 截面高,mm
        /// </summary>
        public double h = 250;

        /// <summary>
        /// 受拉区纵向钢筋合力点至截面近边距离
        /// </summary>
        public double a1 = 25;

        /// <summary>
        /// 受压区纵向钢筋合力点至截面近边距离
        /// </summary>
        public double a2 = 25;

        /// <summary>
        /// 钢筋截面面积
        /// </summary>
        public double As1 = 1;

        /// <summary>
        /// 钢筋截面面积
        /// </summary>
        public double As2 = 1;
        #endregion 

        #region 中间参数
        /// <summary>
        /// 混凝土受压边缘线压应变限制系数
        /// </summary>
        public double alpha1 = 1;

        /// <summary>
        /// 混凝土相对极限受压高度,无量纲
        /// </summary>
        public double beta1 = 0.8;

        /// <summary>
        /// 混凝土极限压应变
        /// </summary>
        public double e_cu = 0.0033;

        /// <summary>
        /// 混凝土抗压强度设计值,N/mm²
        /// </summary>
        public double fc = 14.3;

        /// <summary>
        /// 混凝土的弹性模量,N/mm²
        /// </summary>
        public double Ec = 30000;

        /// <summary>
        /// 钢筋屈服强度设计值,N/mm²
        /// </summary>
        public double fy1 = 300;

        /// <summary>
        /// 钢筋屈服强度设计值,N/mm²
        /// </summary>
        public double fy2 = 300;

        /// <summary>
        /// 钢筋弹性模量,N/mm²
        /// </summary>
        public double Es1 = 200000;
        #endregion

        #region 计算参数
        /// <summary>
        /// 截面有效高度,mm
        /// </summary>
        private double h0;

        /// <summary>
        /// 界限相对高度,无量纲
        /// </summary>
        private double ex_b;

        /// <summary>
        /// 最大配筋率
        /// </summary>
        private double p_max;

        /// <summary>
        /// 实际配筋率
        /// </summary>
        private double p;

        /// <summary>
        /// 极限状态时受压区高度,mm
        /// </summary>
        public double x;

        /// <summary>
        /// 极限状态时受拉钢筋应力,N/mm²
        /// </summary>
        public double os1;

        /// <summary>
        /// 极限状态时受压钢筋应力,N/mm²
        /// </summary>
        public double os2;

        /// <summary>
        /// 设计安全系数γ0
        /// </summary>
        public double safetyFactor = 1;

        /// <summary>
        /// 计算截面极限弯矩,kN·m
        /// </summary>
        public double M;

        /// <summary>
        /// 计算类型
        /// </summary>
        public calculationType caseJudge;

        /// <summary>
        /// 配筋类型
        /// </summary>
        public string calculationTypeOutput;

        /// <summary>
        /// 屈服类型
        /// </summary>
        public string yieldingTypeOutput;
        #endregion

        #region 有效方法
        /// <summary>
        /// 设置混凝土参数
        /// </summary>
        public ConcreteType setConcreteParameter
        {
            get
            { return this.concreteType; }
            set
            {
                concreteType = value;
                // These values feed ex_b, p_max, x and the over-reinforced stress; Ec is refreshed
                // but not read by this class's calculation.
                this.fc = MaterialTable.getFcOfConcrete(concreteType);
                this.Ec = MaterialTable.getEcOfConcrete(concreteType);
                this.alpha1 = MaterialTable.getAlpha1OfConcrete(concreteType);
                this.beta1 = MaterialTable.getBeta1OfConcrete(concreteType);
                this.e_cu = MaterialTable.getE_cuOfConcrete(concreteType);
            }
        }

        /// <summary>
        /// 设置1#钢筋参数
        /// </summary>
        public SteelBarType setSteelBarParameter1
        {
            get { return this.steelBarType1; }
            set
            {
                steelBarType1 = value;
                // Only bar 1 has its modulus refreshed, because Es1 is the modulus used in ex_b.
                this.fy1 = MaterialTable.getFyOfSteelBar(steelBarType1);
                this.Es1 = MaterialTable.getEsOfSteelBar(steelBarType1);
            }
        }

        /// <summary>
        /// 设置2#钢筋参数
        /// </summary>
        public SteelBarType setSteelBarParameter2
        {
            get { return this.steelBarType2; }
            set
            {
                steelBarType2 = value;
                // fy2 serves as the compression steel stress in every formula below.
                this.fy2 = MaterialTable.getFyOfSteelBar(steelBarType2);
            }
        }
        #endregion

        #region 计算方法
        /// <summary>
        /// 受弯构件参数计算
        /// </summary>
        public override void parameterCalculate()
        {
            // Effective depth measured from the tension-steel cover a1; the defaults give 225 mm.
            h0 = h - a1;
            // Balanced relative depth; with fy1 = 300, e_cu = 0.0033 and Es1 = 200000 it is 0.8 /
            // (1 + 300/660) = 0.55.
            ex_b = beta1 / (1 + fy1 / (e_cu * Es1));
            // The same defaults give 0.55 × 1 × 14.3 / 300 ≈ 0.0262.
            p_max = ex_b * alpha1 * fc / fy1;
            // Only the net tension area enters the ratio, As2 being balanced by the tension area
            // fy2·As2/fy1; a larger compression force gives a negative ratio and a negative x.
            p = (As1 - fy2 * As2 / fy1) / (b * h0);
            // The compression steel stress is fixed at fy2 and is not changed by either branch
            // below.
            os2 = fy2;
        }

        /// <summary>
        /// 径向受弯构件力学计算
        /// </summary>
        public override void calculation()
        {
            //参数计算
            parameterCalculate();

            // Both locals are moments about the tension steel in N·mm, converted to kN·m by the
            // 10⁶ division.
            double concreteMoment, compressionBarMoment;
            //判断梁类型，首先判断是否为超筋梁，之后判断受压钢筋是否屈服
            if (p < p_max)
            {
                // The tension steel is taken at fy1. Example: As1 = 1500 and As2 = 500, both
                // grades 300, give p = 1000 / (500 × 225) ≈ 0.0089, which is below p_max.
                caseJudge = calculationType.ProperlyReinforcedBeamYielding;
                os1 = fy1;
                // Depth from net tension force fy1·As1−fy2·As2 balanced by the concrete block.
                x = (fy1 * As1 - fy2 * As2) / (alpha1 * fc * b);
                // The concrete force equals the net tension and acts at x/2 from the top, so its
                // lever arm to the tension steel is h0 − x/2.
                concreteMoment = (os1 * As1 - fy2 * As2) * (h0 - x / 2);
                // The compression steel acts at a2 from the top, which gives a lever arm of h0 −
                // a2.
                compressionBarMoment = fy2 * As2 * (h0 - a2);
                M = (concreteMoment + compressionBarMoment) / safetyFactor / 1000000;
                // When x ≤ 2·a2, the moment becomes the tension force times h0 − a2, written as h0
                // × (1 − a2/h0). In the example, x = 300000 / 7150 ≈ 41.96 ≤ 50, so M = 300 × 1500
                // × 200 / 10⁶ = 90 kN·m.
                if (x <= 2 * a2)
                {
                    M = fy1 * As1 * h0 * (1 - a2 / h0) / 1000000 / safetyFactor;
                    caseJudge = calculationType.ProperlyReinforcedBeamUnyielding;
                }
            }
            else
            {
                caseJudge = calculationType.OverReinforcedBeamYielding;
                // The depth solves equilibrium over the area difference As1 − As2, with steel
                // stress linear in x/h0 between ex_b and beta1.
                x = beta1 * h0 / (1 + alpha1 * fc * b * h0 * (beta1 - ex_b) / (fy1 * (As1 - As2)));
                // The stress equals fy1 at x/h0 = ex_b and falls to zero at x/h0 = beta1.
                os1 = fy1 * (x / h0 - beta1) / (ex_b - beta1);
                concreteMoment = os1 * (As1 - As2) * (h0 - x / 2);
                compressionBarMoment = fy2 * As2 * (h0 - a2);
                M = (concreteMoment + compressionBarMoment) / safetyFactor / 1000000;
                // The same x ≤ 2·a2 fallback applies here, and it uses fy1 rather than the reduced
                // stress os1.
                if (x <= 2 * a2)
                {
                    M = fy1 * As1 * h0 * (1 - a2 / h0) / 1000000 / safetyFactor;
                    caseJudge = calculationType.OverReinforcedBeamUnyielding;
                }
            }
        }

        /// <summary>
        /// 结果输出
        /// </summary>
        /// <returns></returns>
        public override string[] resultOutput()
        {
            // All eight slots are filled on either branch, but s[4] and s[5] swap meaning: stress
            // then depth below p_max, depth then stress otherwise.
            string[] s = new string[8];
            s[0] = "计算截面有效高度：h0\n=h-a1=" + Math.Round(h0, MathTools.Decimal) + " mm";
            s[1] = "计算最大配筋率：ρmax\n=ξb×α1×fc/fy1=β1/(1+fy1/(εcu×Es1))×α1×fc/fy1\n="
                + Math.Round(100 * p_max, MathTools.Decimal) + "%";
            s[2] = "计算截面配筋率：ρ\n=As/(b×h0)="
                + Math.Round(100 * p, MathTools.Decimal) + "%";
            //判断梁类型，首先判断是否为超筋梁，之后判断受压钢筋是否屈服
            if (p < p_max)
            {
                s[3] = "\nρ＜ρmax，为适筋梁";
                s[4] = "极限状态时受拉钢筋应力为：σs1\n=fy1=" + Math.Round(fy1, MathTools.Decimal) + "N/mm²";
                s[5] = "极限状态时受压区高度为：x\n=(fy1×As1-fy2×As2)/(α1×fc×b)=" + Math.Round(x, MathTools.Decimal) + "mm";
                // The two tests on x are complementary, so exactly one fills s[6] and s[7].
                if (x > 2 * a2)
                {
                    s[6] = "x＞2×a2，受压钢筋屈服";
                    s[7] = "截面极限弯矩：M\n=[(σs1×As1-fy2×As2)×(h0-x/2)+fy2×As2×(h0-a2)]/γ0\n="
                        + Math.Round(M, MathTools.Decimal) + "kN·m";
                }
                else if (x <= 2 * a2)
                {
                    s[6] = "x≤2×a2，受压钢筋不屈服";
                    s[7] = "截面极限弯矩：M\n=fy1×As1×h0×(1-a2/h0)/γ0\n="
                        + Math.Round(M, MathTools.Decimal) + "kN·m";
                }
            }
            else if (p >= p_max)
            {
                s[3] = "ρ≥ρmax，为超筋梁";
                s[4] = "极限状态时受压区高度为：x\n=0.8×h0/{1+α1×fc×b×h0×(0.8-ξb)/[fy1×(As1-As2)]}\n=" + Math.Round(x, MathTools.Decimal) + "mm";
                s[5] = "极限状态时受拉钢筋应力为：σs1\n=fy1×(ξ-0.8)/(ξb-0.8)=" + Math.Round(os1, MathTools.Decimal) + "N/mm²";
                if (x > 2 * a2)
                {
                    s[6] = "x＞2×a2，受压钢筋屈服";
                    s[7] = "截面极限弯矩：M\n=[σs1×(As1-As2)×(h0-x/2)+fy2×As2×(h0-a2)]/γ0\n=" + Math.Round(M, MathTools.Decimal) + "kN·m";
                }
                else if (x <= 2 * a2)
                {
                    s[6] = "x≤2×a2，受压钢筋不屈服";
                    s[7] = "截面极限弯矩：M\n=fy1×As1×h0×(1-a2/h0)/γ0\n=" + Math.Round(M, MathTools.Decimal) + "kN·m";
                }
            }
            return s;
        }

        /// <summary>
        /// 结果简要输出
        /// </summary>
        /// <returns></returns>
        public override string[] simpleResultOutput()
        {
            // The order of the depth and stress lines differs between branches, as in
            // resultOutput.
            string[] s = new string[5];
            //判断梁类型，首先判断是否为超筋梁，之后判断受压钢筋是否屈服
            if (p < p_max)
            {
                s[0] = "适筋梁";
                s[1] = "极限状态时受拉钢筋应力为：σs1=" + Math.Round(fy1, MathTools.Decimal) + "N/mm²";
                s[2] = "极限状态时受压区高度为：x=" + Math.Round(x, MathTools.Decimal) + "mm";
                if (x > 2 * a2)
                {
                    s[3] = "受压钢筋屈服";
                    s[4] = "截面极限弯矩：M=" + Math.Round(M, MathTools.Decimal) + "kN·m";
                }
                else if (x <= 2 * a2)
                {
                    s[3] = "受压钢筋不屈服";
                    s[4] = "截面极限弯矩：M=" + Math.Round(M, MathTools.Decimal) + "kN·m";
                }
            }
            else if (p >= p_max)
            {
                s[0] = "为超筋梁";
                s[1] = "极限状态时受压区高度为：x=" + Math.Round(x, MathTools.Decimal) + "mm";
                s[2] = "极限状态时受拉钢筋应力为：σs1=" + Math.Round(os1, MathTools.Decimal) + "N/mm²";
                if (x > 2 * a2)
                {
                    s[3] = "受压钢筋屈服";
                    s[4] = "截面极限弯矩：M=" + Math.Round(M, MathTools.Decimal) + "kN·m";
                }
                else if (x <= 2 * a2)
                {
                    s[3] = "受压钢筋不屈服";
                    s[4] = "截面极限弯矩：M=" + Math.Round(M, MathTools.Decimal) + "kN·m";
                }
            }
            return s;
        }
        #endregion
    }

}
