/*
 * Designs the torsion reinforcement of a rectangular beam section. The three setter properties
 * fill strengths from MaterialTable, while geometry, core size and torque T are set directly as
 * fields. calculation first runs parameterCalculate to derive the section constants and limits. It
 * then sizes the stirrup term Ast1_s and the longitudinal steel AstL, raising each ratio to its
 * minimum. resultOutput and simpleResultOutput only read the stored fields, so they need
 * calculation to have run, and both compare Td with the limits in N·mm by scaling it by 1e6.
 */
using System;

namespace Algorithm
{
    public class BeamTwistDesign : BasicClass
    {
        public enum CalculationType
        {
            UnderReinforcedBeam,
            ProperlyReinforcedBeam,
        }

        // 构件参数
        public ConcreteType concreteType = ConcreteType.C30; // 混凝土类型
        public SteelBarType longitudinalBarType = SteelBarType.HRB335; // 纵筋种类
        public SteelBarType stirrupType = SteelBarType.HRB335; // 箍筋种类

        public double b = 250; // 梁宽度 mm
        public double h = 500; // 梁高度 mm
        public double a = 25; // 保护层厚度 mm

        /// <summary>
        /// The core dimensions are independent inputs, not derived from b, h or a; Acor and ucor
        /// use them as given.
        /// </summary>
        public double bcor = 200; // 弯剪扭构件受扭塑性抵抗矩计算中的核心部分截面短边尺寸 mm

        public double hcor = 450; // 弯剪扭构件受扭塑性抵抗矩计算中的核心部分截面长边尺寸 mm

        public double ft = 1.43; // 混凝土抗拉强度设计值 N/mm^2

        public double fc = 14.3; // 混凝土轴压强度设计值 N/mm^2

        public double betac = 1; // 混凝土强度影响系数

        public double fy = 300; // 纵筋抗拉强度设计值 N/mm^2

        public double AstL = 1; // 受扭纵筋总面积

        public double fyv = 300; // 箍筋抗拉强度设计值 N/mm^2

        public double n = 2; // 单肢箍筋的肢数

        public double xi = 1; // 受扭纵筋与箍筋的配箍强度比

        /// <summary>
        /// Multiplies T into Td in parameterCalculate.
        /// </summary>
        public double safetyFactor = 1; // 安全系数

        // 设置值
        public ConcreteType setConcreteParameter
        {
            get { return concreteType; }
            // Only this setter refreshes ft, fc and betac; assigning concreteType directly leaves
            // them at their old values.
            set
            {
                concreteType = value;
                ft = MaterialTable.getFtOfConcrete(concreteType);
                fc = MaterialTable.getFcOfConcrete(concreteType);
                betac = MaterialTable.getBetacOfConcrete(concreteType);
            }
        }
        public SteelBarType setLongitudinalBarParameter
        {
            get { return longitudinalBarType; }
            set
            {
                longitudinalBarType = value;
                fy = MaterialTable.getFyOfSteelBar(longitudinalBarType);
            }
        }
        public SteelBarType setStirrupParameter
        {
            get { return stirrupType; }
            set
            {
                stirrupType = value;
                fyv = MaterialTable.getFyOfSteelBar(stirrupType);
            }
        }

        // 截面有效高度
        public double h0;

        // 单肢箍筋扭转计算时的截面面积
        public double Ast1_s;

        // 截面核心部分的面积
        public double Acor;

        // 截面核心部分的周长
        public double ucor;

        // 截面塑性抵抗矩
        public double Wt;

        // 扭曲截面系数
        public double k;

        // 截面最大抗扭承载力
        public double Tu_max;

        // 截面最小抗扭承载力
        public double Tu_min;

        // 支座处截面的配筋率
        public double pd;

        // 支座处截面的最小配筋率
        public double pd_min;

        // 支座处截面的配箍率
        public double psv;

        // 支座处截面的最小配箍率
        public double psv_min;

        /// <summary>
        /// Hold the shorter and longer of b and h, so Wt does not depend on which side is labelled
        /// width.
        /// </summary>
        private double shortSide;

        private double longSide;

        public double T; // 扭矩 kN·m

        public double Td; // 考虑安全系数后的扭矩 γ0×T kN·m

        public CalculationType caseJudge;

        public override void parameterCalculate()
        {
            h0 = h - a;

            Td = T * safetyFactor;

            Acor = bcor * hcor;

            ucor = 2 * (bcor + hcor);

            if (b >= h)
            {
                longSide = b;
                shortSide = h;
            }
            else
            {
                longSide = h;
                shortSide = b;
            }
            // Example with b=250, h=500: 250²×(3×500−250)/6 = 62500×1250/6 ≈ 13,020,833 mm³.
            Wt = shortSide * shortSide * (3.0 * longSide - shortSide) / 6.0;

            // k is 0.2 up to h0/b=4, 0.16 from 6, and linear between, so h0/b=5 gives 0.18. The
            // defaults give h0/b=475/250=1.9, so k=0.2.
            if (h0 / b <= 4) k = 0.2;
            else if (h0 / b >= 6) k = 0.16;
            else k = 0.2 - 0.02 * (h0 / b - 4);

            // Both capacities come out in N·mm; with the defaults Tu_max ≈ 0.2×14.3×13,020,833 ≈
            // 37.24 kN·m and Tu_min ≈ 0.7×1.43×13,020,833 ≈ 13.03 kN·m.
            Tu_max = k * betac * fc * Wt;

            Tu_min = 0.7 * ft * Wt;

            // With ft=1.43 and fy=fyv=300 the minimums are 0.85×1.43/300 ≈ 0.00405 and
            // 0.28×1.43/300 ≈ 0.00133.
            pd_min = 0.85 * ft / fy;

            psv_min = 0.28 * ft / fyv;
        }

        public override void calculation()
        {
            // Recomputing the constants here means any change to the input fields is picked up on
            // each call.
            parameterCalculate();

            // Td is in kN·m and the 1e6 factor turns it into N·mm to match ft×Wt; a Td under
            // 0.35×ft×Wt gives a negative Ast1_s.
            Ast1_s = (1000000.0 * Td - 0.35 * ft * Wt) / (1.2d * Math.Sqrt(xi) * fyv * Acor);

            // The clamp also covers a negative Ast1_s, which ends at psv_min.
            psv = Ast1_s / b * n;
            if (psv < psv_min) psv = psv_min;

            // psv·b/n recovers Ast1_s, or its minimum-ratio equivalent after the clamp, so AstL
            // follows the clamped stirrup amount scaled by xi·fyv·ucor/fy.
            AstL = xi * fyv * ucor / fy * psv * b / n;


            // Only pd is raised to pd_min; AstL itself keeps the computed value, and
            // simpleResultOutput reports pd·b·h instead.
            pd = AstL / b / h;
            if (pd < pd_min) pd = pd_min;


        }

        public override string[] resultOutput()
        {
            string[] outputString = new string[6];
            outputString[0] = "计算混凝土抗扭承载力：Tu,min\n" + "=0.7×ft×Wt\n=" + Math.Round(Tu_min / 1000000.0, MathTools.Decimal) + "kN·m";
            if (1000000.0 * Td > Tu_min)
            {
                outputString[0] += "＜T\n需要配置抗扭钢筋";
            }
            else
            {
                outputString[0] += "＞T\n不需配置抗扭钢筋，按构造配筋即可";
            }

            outputString[1] = "计算截面最大抗扭承载力：Tu,max" + "\n=" + Math.Round(k, MathTools.Decimal) + "×βc×fc×Wt\n=" + Math.Round(Tu_max / 1000000.0, MathTools.Decimal) + "kN·m";
            if (1000000.0 * Td <= Tu_max)
            {
                outputString[1] += "≥T\n满足条件";
            }
            else
            {
                outputString[1] += "＜T\n请增大截面尺寸";
            }
            

            // Entries two to five are filled only when Td lies between Tu_min and Tu_max;
            // otherwise they stay null.
            if (1000000.0 * Td <= Tu_max && 1000000.0 * Td >= Tu_min)
            {
                outputString[2] = "抗扭箍筋配筋计算：Ast1/s" + "\n=(T-0.35×ft×Wt)/(1.2×ζ^0.5×fyv×Acor)" + "\n=" + Math.Round(Ast1_s, MathTools.Decimal) + "mm";
                outputString[3] = "ρst=n×Ast1/(b×s)" + "\n=" + Math.Round(Ast1_s / b * n, MathTools.Decimal);
                
                // The message is chosen from the unclamped ratio recomputed from Ast1_s, not from
                // psv.
                if (Ast1_s / b * n >= psv_min)
                {
                    outputString[3] += "≥ρst,min×b=0.28×ft/fy=" + Math.Round(psv_min, MathTools.Decimal) + "\n满足条件";
                }
                else
                {
                    outputString[3] += "＜ρst,min×b=0.28×ft/fy=" + Math.Round(psv_min, MathTools.Decimal) + "\n取ρst=ρst,min，Ast/s=" + Math.Round(psv_min * b, MathTools.Decimal) + "mm";
                }
                

                outputString[4] = "AstL=(ζ×fyv×Ast1×ucor)/(fy×s)" + "\n=" + Math.Round(AstL, MathTools.Decimal) + "mm²";

                outputString[5] = "ρstL=AstL/(b×h)" + "\n=" + Math.Round(AstL / b / h, MathTools.Decimal);
                
                // Likewise uses the unclamped AstL ratio, not pd.
                if (AstL / b / h >= pd_min)
                {
                    outputString[5] += "≥ρstL,min=0.85×ft/fy=" + Math.Round(pd_min, MathTools.Decimal) + "\n满足条件";
                }
                else
                {
                    outputString[5] += "＜ρstL,min=0.85×ft/fy=" + Math.Round(pd_min, MathTools.Decimal) + "\n取ρstL=ρstL,min，AstL\n=" + Math.Round(pd_min * b * h, MathTools.Decimal) + "mm²";
                }
                
            }
            return outputString;
        }

        public override string[] simpleResultOutput()
        {
            string[] outputString = new string[2];

            // Here Td equal to Tu_min falls into the design branch; outputString[1] is filled only
            // in that branch and stays null in the other two.
            if (1000000.0 * Td < Tu_min)
            {
                outputString[0] = "不需配置抗扭钢筋\n按构造配筋即可";
            }
            else if (1000000.0 * Td > Tu_max)
            {
                outputString[0] = "T＞Tu,max\n请增大截面尺寸";
            }
            else
            {
                outputString[0] = "抗扭箍筋配筋：\n" + "Ast/s=" + Math.Round(psv * b, MathTools.Decimal) + "mm";
                outputString[1] = "抗扭纵筋配筋：\n" + "AstL=" + Math.Round(pd * b * h, MathTools.Decimal) + "mm²";
            }
            return outputString;
        }
    }
}
