/*
 * Computes the shear capacity V in kN of a slab section as a concrete term Vc, a stirrup term Vs
 * and a bent-up bar term Vb. parameterCalculate() derives h0, the stirrup ratio and its minimum,
 * the clamped shear-span ratio λ and the factors αcv and βh. calculation() adds up the terms that
 * count, drops Vs when the stirrups are too few or too widely spaced, and divides by safetyFactor.
 * It then caps V at Vu,max/safetyFactor. The output methods format those fields.
 */
using System;
using UnityEngine;

namespace Algorithm
{
	public class SlabShear:BasicClass
    {
        //输入参数
        //混凝土等级
        public ConcreteType concreteType = ConcreteType.C30;
        //钢筋等级
        public SteelBarType stirrupType = SteelBarType.HRB335;
        public SteelBarType bendUpBarType = SteelBarType.HRB335;
        //矩形截面宽度
        public double b = 1000;
        //截面高度
        public double h = 250;

        //受拉边缘到纵向受拉钢筋合力点的距离
        public double a = 25;

        //规范值//混凝土轴心抗压强度设计值，混凝土抗拉强度设计值
        //混凝土强度影响系数
        public double fc = 14.3;
        public double ft = 1.43;
        public double betac = 1;
        //箍筋抗拉屈服强度,箍筋直径
        //箍筋肢数,箍筋间距
        public double fyv = 300;
        /// <summary>
        /// dv is the stirrup diameter and n the number of legs, giving Asv = n·π·dv²/4; s is the
        /// spacing in mm.
        /// </summary>
        public double dv = 1;
        public double n = 2;
        public double s = 1;
        //弯筋
        //弯筋抗拉屈服强度,弯筋截面面积
        //弯筋与构件纵轴线夹角
        public double fy = 300;
        public double Asb = 1;
        /// <summary>
        /// In degrees; calculation() converts it to radians for Math.Sin.
        /// </summary>
        public double alpha = 45;
        //安全系数
        public double safetyFactor = 1;
        //混凝土等级
        public ConcreteType setConcreteParameter
        {
            set
            {
                concreteType = value;
                ft = MaterialTable.getFtOfConcrete(concreteType);
                fc = MaterialTable.getFcOfConcrete(concreteType);
                betac = MaterialTable.getBetacOfConcrete(concreteType);
            }
            get
            {
                return concreteType;
            }
        }
        //钢筋等级
        public SteelBarType setStirrupParameter
        {
            set
            {
                stirrupType = value;
                fyv = MaterialTable.getFyOfSteelBar(stirrupType);
            }
            get
            {
                return stirrupType;
            }
        }
        public SteelBarType setBendUpBarParameter
        {
            set
            {
                bendUpBarType = value;
                fy = MaterialTable.getFyOfSteelBar(bendUpBarType);
            }
            get
            {
                return bendUpBarType;
            }
        }
        /// <summary>
        /// Shear span; λ = av/h0 affects the result only when loadJudge is PointLoad.
        /// </summary>
        public double av = 1;
        /// <summary>
        /// A new instance has loadJudge = PointLoad, the enum's first member.
        /// </summary>
        public LoadType loadJudge;
        //判断类型
        public CalculationType caseJudge;
        //配筋率检验
        //箍筋配筋率
        public double Asv1;
        public double Asv;
        public double psv_min;
        public double psv;
        public double k;
        //允许最大箍筋间距
        public double s_max;
        //截面最大受力//系数，以集中荷载为主的计算系数，截面高度影响系数，截面有效高度
        public string typeOutput;
        public double Vu_max;
        public double alpha_cv = 0.7;
        public double lambda;
        public double beta_h;
        public double h0;

        //截面承载力计算值
        //混凝土受剪承载力
        //箍筋承载力，弯筋承载力
        public double Vc;
        public double Vs;
        public double Vb;
        //组合后安全系数设计值
        public double V;
        //内力计算过程函数
        public override void parameterCalculate()
        {
            //公式计算
            h0 = h - a;
            Asv1 = 0.25 * Math.PI * dv * dv;
            Asv = Asv1 * n;
            psv = Asv / (b * s);
            // Minimum stirrup ratio; with ft = 1.43 and fyv = 300 it is 0.1144 %.
            psv_min = 0.24 * ft / fyv;
            //剪跨比
            lambda = av / h0;
            // λ is clamped to [1.5, 3], so αcv for point loads lies between 1.75/4 = 0.4375 and
            // 1.75/2.5 = 0.7.
            if (lambda < 1.5)
                lambda = 1.5;
            else if (lambda > 3)
                lambda = 3;
            if (loadJudge == LoadType.DistributedLoad)
                alpha_cv = 0.7;
            else if (loadJudge == LoadType.PointLoad)
                alpha_cv = 1.75 / (1 + lambda);
            //截面高度影响系数
            double h0_for_beta_h;
            // h0 is clamped to [800, 2000] before βh = (800/h0)^(1/4) is taken with two square
            // roots: any h0 below 800 gives 1, and 2000 gives about 0.795.
            if (h0 < 800)
                h0_for_beta_h = 800;
            else if (h0 > 2000)
                h0_for_beta_h = 2000;
            else
                h0_for_beta_h = h0;
            beta_h = Math.Sqrt(Math.Sqrt(800 / h0_for_beta_h));
        }
        //计算过程
        public override void calculation()
        {
            //参数计算
            parameterCalculate();
            //计算截面最大受剪承载力
            if (h0 / b <= 4)
            {
                // k is 0.25 up to h0/b = 4, 0.2 from 6 on, and linear in between, so 5 gives
                // 0.225. The defaults h0 = 225 and b = 1000 give 0.25 and Vu,max = 0.25 × 14.3 ×
                // 1000 × 225 / 1000 ≈ 804 kN.
                k = 0.25;
                Vu_max = k * betac * fc * b * h0 / 1000;
            }
            else if (h0 / b >= 6)
            {
                k = 0.2;
                Vu_max = k * betac * fc * b * h0 / 1000;
            }
            else
            {
                k = 0.25 - (h0 / b - 4) / 2 * 0.05;
                Vu_max = k * betac * fc * b * h0 / 1000;
            }

            // All three terms are in kN. With the defaults and a distributed load, Vc = 0.7 × 1 ×
            // 1.43 × 1000 × 225 / 1000 ≈ 225 kN.
            Vc = alpha_cv * beta_h * ft * b * h0 / 1000;
            Vs = fyv * Asv * h0 / s / 1000;
            // 0.8 scales the yield force of the bent-up bars, and sin α takes its component across
            // the member.
            Vb = 0.8 * fy * Asb * Math.Sin(Math.PI * alpha / 180) / 1000;

            if (psv < psv_min)
            {
                //少箍板，不计箍筋受力
                caseJudge = CalculationType.StirrupShortageBeam;
                // Stirrups below the minimum ratio add nothing, and s_max is not looked up on this
                // path.
                V = Vc + Vb;
                V = V / safetyFactor;
            }
            else
            {
                //适箍板
                caseJudge = CalculationType.NormalBeam;
                V = Vc + Vs + Vb;
                V = V / safetyFactor;
                //允许最大箍筋间距检验
                s_max = MaterialTable.getSmaxOfBeam(h, true);
                //若箍筋间距大于极限值，则不计箍筋受剪
                if (s > s_max)
                {
                    // Spacing above s_max also discards Vs, even though the ratio check has
                    // passed.
                    caseJudge = CalculationType.SShortageBeam;
                    V = Vc + Vb;
                    V = V / safetyFactor;
                }
            }
            // The cap uses Vu,max scaled by the same safetyFactor, so V ends at most
            // Vu,max/safetyFactor.
            if (V > Vu_max / safetyFactor)
                V = Vu_max/safetyFactor;
        }
        //计算结果输出
        public override string[] resultOutput()
        {
            // Ten lines: output[4] shows the sum before the safety factor and output[9] the final
            // V. output[5] to output[7] stay null for a stirrup-short section, and output[7] is
            // null when the spacing passes.
            string[] output = new string[10];
            if (loadJudge == LoadType.DistributedLoad)
            {
                output[0] = "以均布荷载为主，αcv=0.7";
            }
            else if (loadJudge == LoadType.PointLoad)
            {
                output[0] = "以集中荷载为主，αcv=1.75/(1+λ)=";
                output[0] += System.Math.Round(alpha_cv, MathTools.Decimal);
            }
            output[1] = "计算最小配筋率：";
            output[1] += "ρsv,min=0.24×ft/fyv=" + System.Math.Round(psv_min * 100, MathTools.Decimal) + "%";
            output[2] = "计算配箍率：";
            output[2] += "ρsv=Asv/(b×s)=n×π×d²/(4×b×s)=" + System.Math.Round(psv * 100, MathTools.Decimal) + "%";

            output[3] = "判断配筋类型：";
            if (caseJudge == CalculationType.StirrupShortageBeam)
            {
                output[3] += "ρsv＜ρsv,min，为少箍板";
            }
            else
            {
                output[3] += "ρsv≥ρsv,min，为适箍板";
            }
            output[4] = "极限承载力计算：";
            if (caseJudge == CalculationType.StirrupShortageBeam)
            {
                output[4] += "V=Vc+Vb=αcv×βh×ft×b×h0+0.8×fy×Asb×sinα=";
                output[4] += System.Math.Round(Vc + Vb, MathTools.Decimal)+"kN";
            }
            else
            {
                output[4] += "V=Vc+Vs+Vb=αcv×βh×ft×b×h0";
                output[4] += "+fyv×Asv×h0/s+0.8×fy×Asb×sinα=";
                output[4] += System.Math.Round(Vc + Vs + Vb, MathTools.Decimal) + "kN";
                output[5] = "检验最大箍筋间距：";
                output[5] += s_max + "mm";
                if (caseJudge == CalculationType.SShortageBeam)
                {
                    output[6] = "s＞smax，箍筋承载能力作废";
                    output[7] = "V=Vc+Vb=αcv×βh×ft×b×h0+0.8×fy×Asb×sinα=";
                    output[7] += System.Math.Round(Vc + Vb, MathTools.Decimal) + "kN";
                }
                else
                {
                    output[6] = "s≤smax，满足要求";
                }
            }

            output[8] = "计算截面最大承载力：";
            output[8] += "Vu,max=" + System.Math.Round(k, MathTools.Decimal);
            output[8] += "×βc×fc×b×h0=" + System.Math.Round(Vu_max, MathTools.Decimal) + "kN";
            output[9] = "V=min{Vu,max,V}/γ0 =" + System.Math.Round(V, MathTools.Decimal) + "kN";
            return output;
        }
        //简易计算结果输出
        public override string[] simpleResultOutput()
        {
            // Two lines; an SShortageBeam case gets the same label as a normal one.
            string[] output = new string[2];
            if (caseJudge == CalculationType.StirrupShortageBeam)
            {
                output[0] = "少箍板";
            }
            else
            {
                output[0] = "适箍板";
            }
            output[1] = "受剪极限承载力为：V=" + System.Math.Round(V, MathTools.Decimal) + "kN";
            return output;
        }
        #region 形式参数
        //斜截面抗剪的三种破坏类型
        public enum CalculationType
        {
            /// <summary>
            /// Set by calculation(): StirrupShortageBeam when ρsv &lt; ρsv,min, SShortageBeam when
            /// s &gt; s_max, and NormalBeam otherwise.
            /// </summary>
            NormalBeam,
            StirrupShortageBeam,
            SShortageBeam
        }
        public enum LoadType
        {
            PointLoad,
            DistributedLoad
        }
#endregion
    }
}
