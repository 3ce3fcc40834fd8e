/*
 * Computes the ultimate bending moment of a rectangular beam with tension steel only. It sorts the
 * beam into under-, properly- or over-reinforced by comparing the ratio p with p_min and p_max.
 * The setter properties refresh the concrete and steel constants from MaterialTable; writing the
 * enum fields directly leaves them unchanged. calculation runs parameterCalculate, then uses a
 * different depth, steel stress and moment formula for each case and records the case in
 * caseJudge. Both output methods switch on caseJudge and read the stored results, so they must run
 * after calculation.
 */
using System;
using UnityEngine;
namespace Algorithm
{
    /// <summary>
    /// 受弯构件之单筋梁构件
    /// </summary>
    public class SingleReinforcedBeamBending : BasicClass
    {
        #region 计算类型
        /// <summary>
        /// 计算类型
        /// </summary>
        public enum calculationType
        {
            /// <summary>
            /// 少筋梁
            /// </summary>
            UnderReinforcedBeam,

            /// <summary>
            /// 适筋梁
            /// </summary>
            ProperlyReinforcedBeam,

            /// <summary>
            /// 超筋梁
            /// </summary>
            OverReinforcedBeam
        }
        #endregion

        #region 挂载到指定构件上的属性
        /// <summary>
        /// 设置混凝土类型
        /// </summary>
        public ConcreteType concreteType = ConcreteType.C30;

        /// <summary>
        /// 设置钢筋类型
        /// </summary>
        public SteelBarType steelBarType = SteelBarType.HRB335;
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
        /// 受拉区纵向筋合力点至截面近边的距离,mm
        /// </summary>
        public double a = 25;

        /// <summary>
        /// 钢筋截面面积,mm²
        /// </summary>
        public double As = 1;
        #endregion 

        #region 中间参数
        /// <summary>
        /// 混凝土受压边缘线压应变限制系数
        /// </summary>
        public double alpha1 = 1;

        /// <summary>
        /// 混凝土抗压强度设计值,N/mm²
        /// </summary>
        public double fc = 14.3;

        /// <summary>
        /// 混凝土抗拉强度设计值,N/mm²
        /// </summary>
        public double ft = 1.43;

        /// <summary>
        /// 混凝土的弹性模量,N/mm²
        /// </summary>
        public double Ec = 30000;

        /// <summary>
        /// 混凝土相对极限受压高度,无量纲
        /// </summary>
        public double beta1 = 0.8;

        /// <summary>
        /// 混凝土极限压应变
        /// </summary>
        public double e_cu = 0.0033;

        /// <summary>
        /// 钢筋抗拉强度设计值,N/mm²
        /// </summary>
        public double fy = 300;

        /// <summary>
        /// 钢筋弹性模量,N/mm²
        /// </summary>
        public double Es = 200000;
        #endregion

        #region 计算参数
        /// <summary>
        /// 截面有效高度,mm
        /// </summary>
        public double h0;

        /// <summary>
        /// 界限相对高度,无量纲
        /// </summary>
        public double ex_b;

        /// <summary>
        /// 最小配筋率
        /// </summary>
        public double p_min;

        /// <summary>
        /// 最大配筋率
        /// </summary>
        public double p_max;

        /// <summary>
        /// 实际配筋率
        /// </summary>
        public double p;

        /// <summary>
        /// 极限状态时受压区高度,mm
        /// </summary>
        public double x;

        /// <summary>
        /// 极限状态时钢筋应力,N/mm²
        /// </summary>
        public double os;

        /// <summary>
        /// 计算类型
        /// </summary>
        public calculationType caseJudge;

        /// <summary>
        /// 计算截面极限弯矩,kN·m
        /// </summary>
        public double M;

        /// <summary>
        /// 设计安全系数γ0
        /// </summary>
        public double safetyFactor = 1;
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
                // ft sets p_min and the cracking moment, Ec sets the modular ratio for the
                // under-reinforced case, and the rest feed ex_b, p_max and the depths.
                this.fc = MaterialTable.getFcOfConcrete(concreteType);
                this.ft = MaterialTable.getFtOfConcrete(concreteType);
                this.Ec = MaterialTable.getEcOfConcrete(concreteType);
                this.alpha1 = MaterialTable.getAlpha1OfConcrete(concreteType);
                this.beta1 = MaterialTable.getBeta1OfConcrete(concreteType);
                this.e_cu = MaterialTable.getE_cuOfConcrete(concreteType);
            }
        }

        /// <summary>
        /// 设置钢筋参数
        /// </summary>
        public SteelBarType setSteelBarParameter
        {
            get { return this.steelBarType; }
            set
            {
                steelBarType = value;
                this.fy = MaterialTable.getFyOfSteelBar(steelBarType);
                // Es enters both ex_b and the modular ratio Es/Ec.
                this.Es = MaterialTable.getEsOfSteelBar(steelBarType);
            }
        }
        #endregion

        #region 计算方法
        /// <summary>
        /// 受弯构件参数计算
        /// </summary>
        public override void parameterCalculate()
        {
            h0 = h - a;
            // The defaults give 0.8 / (1 + 300/660) = 0.55, and p_max then becomes 0.55 × 14.3 /
            // 300 ≈ 0.0262.
            ex_b = beta1 / (1 + fy / (e_cu * Es));
            p_max = ex_b * alpha1 * fc / fy;
            // p_min is the larger of 0.45·ft/fy and 0.002; with ft = 1.43 and fy = 300 the first
            // wins at about 0.00215.
            p_min = 0.45 * ft / fy > 0.002 ? 0.45 * ft / fy : 0.002;
            // The default As = 1 mm² gives p ≈ 0.0000089, so an unchanged input falls in the
            // under-reinforced case.
            p = As / (b * h0);    
        }

        /// <summary>
        /// 径向受弯构件力学计算
        /// </summary>
        public override void calculation()
        {
            //参数计算
            parameterCalculate();

            //计算类型判断
            if (p < p_min)
            {
                // Below p_min, the moment is the uncracked-section cracking moment based on ft and
                // the modular ratio, not a steel-yield moment.
                caseJudge = calculationType.UnderReinforcedBeam;
                // With the defaults, the modular ratio is 200000 / 30000 ≈ 6.67.
                double n = Es / Ec;
                // Neutral-axis depth of the transformed section, measured from the compression
                // face; as As approaches 0 it tends to h/2.
                x = (1 + 2 * n * As / (b * h)) / (1 + n * As / (b * h)) * h * 0.5;
                // A tension block of stress ft over h − x plus a steel force 2n·ft·As with lever
                // arm h0 − x/3, converted from N·mm to kN·m.
                M = (ft * b * (h - x) * ((h - x) / 2 + 2 * x / 3) + 2 * n * ft * As * (h0 - x / 3)) / 1000000 / safetyFactor;
                // os is reported as fy here, although M above does not use it.
                os = fy;
            }
            else if (p < p_max)
            {
                caseJudge = calculationType.ProperlyReinforcedBeam;
                // The depth comes from balancing fy·As against the block α1·fc·b·x. With As =
                // 1000, x = 300000 / 7150 ≈ 41.96 mm and M = 300000 × (225 − 20.98) / 10⁶ ≈ 61.2
                // kN·m.
                x = fy * As / (alpha1 * fc * b);
                M = fy * As * (h0 - 0.5 * x) / 1000000 / safetyFactor;
                os = fy;
            }
            else
            {
                caseJudge = calculationType.OverReinforcedBeam;
                // Over-reinforced depth solves equilibrium with steel stress linear in ξ between
                // ξb (stress fy) and beta1 (stress zero).
                x = beta1 * h0 / (1 + alpha1 * fc * b * h0 * (beta1 - ex_b) / (fy * As));
                // σs = fy at x/h0 = ξb and falls towards zero as x/h0 approaches beta1, so it stays
                // below fy in this branch.
                os = fy * (x / h0 - beta1) / (ex_b - beta1);
                // Example As = 4000 (p ≈ 0.0356): x ≈ 134.8 mm, x/h0 ≈ 0.599, os ≈ 241 N/mm², and
                // M = 241 × 4000 × (225 − 67.4) / 10⁶ ≈ 151.9 kN·m.
                M = os * As * (h0 - 0.5 * x) / 1000000 / safetyFactor;
            }
        }

        /// <summary>
        /// 结果输出
        /// </summary>
        /// <returns></returns>
        public override string[] resultOutput()
        {
            // s[0] to s[3] are always filled, while s[4] to s[7] come only from the switch and so
            // follow caseJudge from the last calculation.
            string[] s = new string[8];
            s[0] = "计算截面有效高度：h0\n=h-a=" + Math.Round(h0, MathTools.Decimal) + " mm";
            s[1] = "计算最大配筋率：ρmax\n=ζb×α1×fc/fy\n=0.8/(1+fy/(0.0033×Es))×α1×fc/fy="
                + Math.Round(100 * p_max, MathTools.Decimal) + "%";
            s[2] = "计算最小配筋率：ρmin\n=min{0.45×ft/fy,0.2%}="
                + Math.Round(100 * p_min, MathTools.Decimal) + "%";
            s[3] = "计算截面配筋率：ρ\n=As/(b×h0)="
                + Math.Round(100 * p, MathTools.Decimal) + "%";
            switch (caseJudge)
            {
                case calculationType.UnderReinforcedBeam:
                    s[4] = "\nρ＜ρmin，为少筋梁";
                    s[5] = "计算受压区高度：x\n=(1+2×Es/Ec×As/(b×h))/(1+Es/Ec×As/(b×h))×h×0.5\n="
                        + Math.Round(x, MathTools.Decimal) + "mm";
                    s[6] = "计算极限状态受拉钢筋应力：σs\n=fy=" 
                        + Math.Round(os, MathTools.Decimal) + "N/mm²";
                    s[7] = "计算截面极限弯矩（混凝土开裂弯矩）：M\n=(ft×b×(h-x)×((h-x)/2+2×x/3)+2×Es/Ec×ft×As×(h0-x/3))/γ0\n="
                        + Math.Round(M, MathTools.Decimal) + "kN·m";
                    break;
                case calculationType.ProperlyReinforcedBeam:
                    s[4] = "\nρmin≤ρ≤ρmax，为适筋梁";
                    s[5] = "计算受压区高度：x\n=fy×As/(alpha1×fc×b)="
                        + Math.Round(x, MathTools.Decimal);
                    s[6] = "计算极限状态受拉钢筋应力：σs\n=fy="
                        + Math.Round(os, MathTools.Decimal) + "N/mm²";
                    s[7] = "计算截面极限弯矩：M\n=fy×As×(h0-0.5×x)/γ0\n="
                        + Math.Round(M, MathTools.Decimal) + "kN·m";
                    break;
                case calculationType.OverReinforcedBeam:
                    s[4] = "\nρ＞ρmax，为超筋梁";
                    s[5] = "计算受压区高度：x\n=0.8×h0/(1+α1×fc×b×h0×(0.8-ζb)/(fy×As))="
                        + Math.Round(x, MathTools.Decimal);
                    s[6] = "计算极限状态受拉钢筋应力：σs\n=fy×(x/h0-0.8)/(ζb-0.8)="
                        + Math.Round(os, MathTools.Decimal) + "N/mm²";
                    s[7] = "计算截面极限弯矩：M\n=σs×As×(h0-0.5×x)/γ0\n="
                        + Math.Round(M, MathTools.Decimal) + "kN·m";
                    break;
            }
            return s;
        }

        /// <summary>
        /// 结果简要输出
        /// </summary>
        /// <returns></returns>
        public override string[] simpleResultOutput()
        {
            string[] s = new string[4];
            switch (caseJudge)
            {
                case calculationType.UnderReinforcedBeam:
                    s[0] = "少筋梁";
                    break;
                case calculationType.ProperlyReinforcedBeam:
                    s[0] = "适筋梁";
                    break;
                case calculationType.OverReinforcedBeam:
                    s[0] = "超筋梁";
                    break;
            }
            // These three lines are the same for every case.
            s[1] = "极限状态受压区高度为：x=" + Math.Round(x, MathTools.Decimal) + "mm";
            s[2] = "极限状态下受拉钢筋应力为：σs=" + Math.Round(os, MathTools.Decimal) + "N/mm²";
            s[3] = "截面受弯极限承载力为：M=" + Math.Round(M, MathTools.Decimal) + "kN·m";

            return s;
        }
        #endregion
    }
}
