/*
 * Checks an existing slab section with a known bar area As. It compares ρ = As/(b·h0) with ρmin
 * and ρmax to class the section as under-, properly or over-reinforced, then finds the compression
 * depth x in mm, the steel stress σs in N/mm² and the moment capacity M in kN·m for that case.
 * calculation() runs parameterCalculate() first, and both output methods only format the fields it
 * sets.
 */
using System;
//一般梁受弯计算公式

namespace Algorithm
{
	public class SlabBending:BasicClass {
        //混凝土等级
        public ConcreteType concreteType = ConcreteType.C30;
        //钢筋等级
        public SteelBarType steelBarType = SteelBarType.HRB335;
        //ab受拉边缘到纵向受拉钢筋合力点的距离
        public double a = 25;
        //矩形截面宽度
        public double b = 1000;
        //截面高度
        public double h = 250;

        //系数
        public double alpha1 = 1;
        //混凝土等级
        public ConcreteType setConcreteParameter
        {
            // Copies six concrete values from MaterialTable; Ec is used only in the
            // under-reinforced branch, through n = Es/Ec.
            set
            {
                concreteType = value;
                fc = MaterialTable.getFcOfConcrete(concreteType);
                ft = MaterialTable.getFtOfConcrete(concreteType);
                Ec = MaterialTable.getEcOfConcrete(concreteType);
                alpha1 = MaterialTable.getAlpha1OfConcrete(concreteType);
                beta1 = MaterialTable.getBeta1OfConcrete(concreteType);
                e_cu = MaterialTable.getE_cuOfConcrete(concreteType);
            }
            get
            {
                return concreteType;
            }
        }
        //钢筋等级，抗拉钢筋抗拉屈服强度
        public SteelBarType setSteelBarParameter
        {
            // fy and Es set both ξb and the ρ limits, so changing the bar grade can move a section
            // from one case to another.
            set
            {
                steelBarType = value;
                fy = MaterialTable.getFyOfSteelBar(steelBarType);
                Es = MaterialTable.getEsOfSteelBar(steelBarType);
            }
            get
            {
                return steelBarType;
            }
        }
        //砼抗压强度
        public double fc = 14.3;
        //砼受拉抗拉强度设计值
        //砼弹性模量
        public double ft = 1.43;
        public double Ec = 30000;
        //砼相对受压区高度界限系数，砼极限压应变
        public double beta1 = 0.8;
        public double e_cu = 0.0033;//不可调
        //抗拉钢筋抗拉屈服强度
        public double fy = 300;
        //计算面积，弹性模量
        public double As = 1;
        public double Es = 200000;


        //截面有效高度，相对受压区高度
        public double h0;
        public double ex_b;
        //最小配筋率，最大配筋率,配筋率
        //受压区高度，极限受拉钢筋应力，极限弯矩
        public double p_min;
        public double p_max;
        public double p;
        public double x;
        public double os;
        public double M;
        //判断配筋类型
        public calculationType caseJudge;
        //安全系数
        public double safetyFactor = 1;
        //内力计算
        public override void parameterCalculate()
        {
            h0 = h - a;
            // With the default materials ξb = 0.55, so ρmax = 0.55 × 14.3 / 300 ≈ 2.62 %.
            ex_b = beta1 / (1 + fy / (e_cu * Es));
            p_max = ex_b * alpha1 * fc / fy;
            // ρmin is the larger of 0.45·ft/fy and 0.2 %. For ft = 1.43 and fy = 300 the first is
            // 0.2145 %, so it is used.
            if (0.45 * ft / fy > 0.002)
                p_min = 0.45 * ft / fy;
            else
                p_min = 0.002;
            // ρ is based on h0. The default As = 1 mm² with b = 1000 and h0 = 225 gives about
            // 0.0004 %, an under-reinforced section.
            p = As / (b * h0);

        }
        //计算过程
        public override void calculation()
        {
            //计算关键点
            parameterCalculate();
            // Boundaries: ρ < ρmin is under-reinforced, ρmin ≤ ρ < ρmax is properly reinforced,
            // and ρ ≥ ρmax is over-reinforced.
            if (p < p_min)
            {
                caseJudge = calculationType.UnderReinforcedBeam;
                //默认有效高度等于截面高度
                double n = Es / Ec;
                // Uses the full h and the ratio As/(b·h); for a tiny As, x tends to h/2, which is
                // 125 mm for h = 250.
                x = (1 + 2 * n * As / (b * h)) /
                    (1 + n * As / (b * h)) * 0.5 * h;
                // The moment is divided by safetyFactor, so a factor above 1 lowers the reported
                // capacity.
                M = (ft * b * (h - x) * ((h - x) / 2 + 2 * x / 3) + 2 * n * ft * As * (h0 - x / 3)) / 1e6 / safetyFactor;
                os = fy;
            }
            else if (p < p_max)
            {
                caseJudge = calculationType.ProperlyReinforcedBeam;
                // Example: As = 600 mm² gives x = 300 × 600 / (14.3 × 1000) ≈ 12.6 mm and M = 300
                // × 600 × (225 − 6.3) / 1e6 ≈ 39.4 kN·m.
                x = fy * As / (alpha1 * fc * b);
                M = fy * As * (h0 - 0.5 * x) / 1e6 / safetyFactor;
                os = fy;
            }
            else
            {
                caseJudge = calculationType.OverReinforcedBeam;
                // Over-reinforced case: the steel stress falls linearly from fy at ξb to zero at ξ
                // = β1. This x solves force balance together with that stress line.
                x = beta1 * h0 / (1 + alpha1 * fc * b * h0 * (beta1 - ex_b) / (fy * As));
                // σs equals fy at x = ξb·h0 and falls to zero at x = β1·h0.
                os = fy * (x / h0 -beta1) / (ex_b - beta1);
                M = os * As * (h0 - 0.5 * x) / 1e6 / safetyFactor;
            }
        }
        //计算结果输出
        public override string[] resultOutput()
        {
            // Eight lines; every slot is filled in each of the three cases, from the fields set by
            // calculation().
            string[] output = new string[8];

            output[0] = "计算截面有效高度：h0=h-a=";
            output[0] += System.Math.Round(h0, MathTools.Decimal).ToString() + " mm";
            output[1] = "计算最大配筋率：ρmax=ζb×α1×fc/fy=0.8/(1+fy/(0.0033×Es))×α1×fc/fy=" + System.Math.Round(100 * p_max, MathTools.Decimal).ToString() + "%";
            output[2] = "计算最小配筋率：ρmin=min{0.45×ft/fy,0.2%}=" + System.Math.Round(100 * p_min, MathTools.Decimal).ToString() + "%";
            output[3] = "计算截面配筋率：ρ=As/(b×h0)=" + System.Math.Round(100 * p, MathTools.Decimal).ToString() + "%";
            if (caseJudge == calculationType.UnderReinforcedBeam)
            {
                output[4] = "ρ＜ρmin，为少筋板";

                output[5] = "计算受压区高度：x=(1+2×Es/Ec×As/(b h))/(1+Es/Ec×As/(b×h))×h×0.5=";
                output[5] += System.Math.Round(x, MathTools.Decimal).ToString()+"mm";
                output[6] = "计算极限状态受拉钢筋应力：σs=fy=";
                output[6] += System.Math.Round(os, MathTools.Decimal).ToString()+"N/mm²";
                output[7] = "计算截面极限弯矩（混凝土开裂弯矩）：M=(ft×b×(h-x)×((h-x)/2+2×x/3)+2×Es/Ec×ft×As×(h0-x/3))/γ0 =";
                output[7] += System.Math.Round(M, MathTools.Decimal).ToString()+"kN·m";
            }
            else if (caseJudge == calculationType.ProperlyReinforcedBeam)
            {
                output[4] = "ρmin≤ρ≤ρmax，为适筋板";

                output[5] = "计算受压区高度：x=fy×As/(alpha1×fc×b)=";
                output[5] += System.Math.Round(x, MathTools.Decimal).ToString();
                output[6] = "计算极限状态受拉钢筋应力：σs=fy=";
                output[6] += System.Math.Round(os, MathTools.Decimal).ToString() + "N/mm²";
                output[7] = "计算截面极限弯矩：M=fy×As×(h0-0.5×x)/γ0 =";
                output[7] += System.Math.Round(M, MathTools.Decimal).ToString()+"kN·m";
            }
            else if (caseJudge == calculationType.OverReinforcedBeam)
            {
                output[4] = "ρ＞ρmax，为超筋板";

                output[5] = "计算受压区高度：x=0.8×h0/(1+α1×fc×b×h0×(0.8-ζb)/(fy×As))=";
                output[5] += System.Math.Round(x, MathTools.Decimal).ToString();
                output[6] = "计算极限状态受拉钢筋应力：σs=fy×(x/h0-0.8)/(ζb-0.8)=";
                output[6] += System.Math.Round(os, MathTools.Decimal).ToString() + "N/mm²";
                output[7] = "计算截面极限弯矩：M=σs×As×(h0-0.5×x)/γ0 =";
                output[7] += System.Math.Round(M, MathTools.Decimal).ToString() + "kN·m";
            }
            return output;
        }
        //简易计算结果输出
        public override string[] simpleResultOutput()
        {
            // Four lines: output[0] depends on caseJudge, and the others print x, σs and M as
            // stored.
            string[] output = new string[4];
            if (caseJudge == calculationType.UnderReinforcedBeam)
            {
                output[0] = "少筋板";
            }
            else if (caseJudge == calculationType.ProperlyReinforcedBeam)
            {
                output[0] = "适筋板";
            }
            else if (caseJudge == calculationType.OverReinforcedBeam)
            {
                output[0] = "超筋板";
            }
            output[1] = "极限状态受压区高度为：x=" + System.Math.Round(x,MathTools.Decimal) + "mm";
            output[2] = "极限状态下受拉钢筋应力为：σs=" + System.Math.Round(os, MathTools.Decimal) + "N/mm²";
            output[3] = "截面受弯极限承载力为：M=" + System.Math.Round(M, MathTools.Decimal) + "kN·m";
            return output;
        }
        #region 形式参数
        //梁受弯的适筋，少筋，超筋三种破坏类型
        public enum calculationType
        {
            /// <summary>
            /// Set by calculation() by comparing ρ with ρmin and ρmax.
            /// </summary>
            UnderReinforcedBeam,
            ProperlyReinforcedBeam,
            OverReinforcedBeam
        }
        #endregion
    }
}
