/*
 * Designs the longitudinal bars of a rectangular column under eccentric compression: from the
 * section size, the material grades, the axial force N in kN and the moment M in kN·m, it finds
 * the compression-side area As1 and the tension-side area As2 in mm². calculation() runs
 * parameterCalculate() first. It then picks the large- or small-eccentricity routine and finally
 * works out the stability capacity Ncu. resultOutput() and simpleResultOutput() only format the
 * fields that calculation() leaves behind. They apply the 0.2 % of b·h minimum to what they print,
 * while As1 and As2 keep the raw solved values.
 */
using System;

namespace Algorithm
{
	/// <summary>
	/// Overrides the BasicClass members parameterCalculate, calculation, resultOutput and
	/// simpleResultOutput, and keeps all of its state in public fields that the property setters
	/// and calculation() fill.
	/// </summary>
	public class ColumnDesign:BasicClass
    {
        //初始数据输入
        //截面类型：矩形偏心受压
        //混凝土等级
        public ConcreteType concreteType = ConcreteType.C30;
        //钢筋等级
        public SteelBarType steelBarType1 = SteelBarType.HRB335;
        public SteelBarType steelBarType2 = SteelBarType.HRB335;
        //宽度
        public double b = 250;
        //高度
        public double h = 500;
        //a1近轴力侧（受压侧）钢筋合力离截面最近边的距离
        public double a1 = 25;
        //a2远轴力侧（受拉侧）钢筋合力离截面最近边的距离
        public double a2 = 25;
        //计算长度
        public double L0 = 1;
        //截面长边长
        public double d = 500;
        //砼强度
        public ConcreteType setConcreteParameter
        {
            // Setting the grade copies εcu, β1, α1 and fc from MaterialTable, so assigning
            // concreteType directly leaves those four values unchanged.
            set
            {
                concreteType = value;
                this.e_cu = MaterialTable.getE_cuOfConcrete(concreteType);
                this.beta1 = MaterialTable.getBeta1OfConcrete(concreteType);
                this.alpha1 = MaterialTable.getAlpha1OfConcrete(concreteType);
                this.fc = MaterialTable.getFcOfConcrete(concreteType);
            }
            get
            {
                return concreteType;
            }
        }
        //钢筋强度，弹性模量
        public SteelBarType setSteelBarParameter1
        {
            // Sets fy1 and Es1 for the compression-side bars; fy1 enters both As1 formulas and
            // Ncu.
            set
            {
                steelBarType1 = value;
                fy1 = MaterialTable.getFyOfSteelBar(steelBarType1);
                Es1 = MaterialTable.getEsOfSteelBar(steelBarType1);
            }
            get
            {
                return steelBarType1;
            }
        }
        public SteelBarType setSteelBarParameter2
        {
            // The tension-side grade sets fy2 and Es2, and through them ξb in
            // parameterCalculate(), so it moves the large/small boundary as well as changing As2.
            set
            {
                steelBarType2 = value;
                fy2 = MaterialTable.getFyOfSteelBar(steelBarType2);
                Es2 = MaterialTable.getEsOfSteelBar(steelBarType2);
            }
            get
            {
                return steelBarType2;
            }
        }
        //砼强度
        public double fc = 14.3;
        //混凝土极限压应变
        public double e_cu = 0.0033;//不调

        //系数
        public double alpha1 = 1;//不调
        public double beta1 = 0.8;

        //钢筋
        //弹性模量
        public double Es1 = 200000;
        public double Es2 = 200000;
        //抗拉屈服强度
        public double fy1 = 300;
        public double fy2 = 300;
        //受拉区钢筋计算配筋面积，受压区计算配筋面积
        public double As1 = 1;
        /// <summary>
        /// Filled by calculation(); either value can come out negative or below 0.002·b·h, and only
        /// the output methods and Ncu raise it to that minimum.
        /// </summary>
        public double As2 = 1;

        //相对界限受压区高度
        public double ex_b;
        //稳定系数
        public double phi = 0.8;
        //偏心距增大系数
        public double eta_s;
        //有效高度，初始偏心距，荷载偏心距，附加偏心距，
        //截面面积，轴力作用点至受拉钢筋合力点距离
        public double h0;
        /// <summary>
        /// ei, e0 and ea start at 1 but parameterCalculate() overwrites all three; they are in mm.
        /// </summary>
        public double ei = 1;
        public double e0 = 1;
        public double ea = 1;
        /// <summary>
        /// Gross area b·h in mm², used for ζc and for Ncu.
        /// </summary>
        public double A;
        public double e;
        //轴心构件破坏时的承载力，轴心力N，弯矩M
        public double N = 1;
        /// <summary>
        /// N is in kN, while Ncu is in N and is divided by 1000 only for display.
        /// </summary>
        public double Ncu = 1;
        public double M = 1;
        
        //截面曲率修正系数
        public double zeta_c;
        public double zeta_c2;
        //偏心受压类型
        public CalculationType caseJudge;

        //计算值
        //相对受压区高度，受压区高度
        public double ex;
        /// <summary>
        /// x in mm is set only by largeEccentricCalculation(), and ex only by
        /// smallEccentricCalculation().
        /// </summary>
        public double x;

        //应力
        public double os1;
        public double os2;

        public string warning = "计算完成";

        //安全系数
        public double safetyFactor = 1;
        //考虑安全系数后的轴力γ0×N（kN），弯矩γ0×M（kN·m）
        public double Nd;
        /// <summary>
        /// Every formula in this class uses Nd and Md rather than N and M.
        /// </summary>
        public double Md;
        //内力计算过程函数
        public override void parameterCalculate()
        {
            // The effective depth is measured to the tension bars As2 on side 2, so h0 = h - a2.
            h0 = h - a2;
            // The steps depend on each other in order: e0 needs Md and Nd, ei needs e0 and ea, ηs
            // needs ei and h0, and e needs ηs·ei.
            Md = M * safetyFactor;
            Nd = N * safetyFactor;
            A = b * h;
            // With β1 = 0.8, fy2 = 300, εcu = 0.0033 and Es2 = 200000 this gives 0.8/(1 + 300/660)
            // = 0.55.
            ex_b = beta1 / (1 + (fy2 / (e_cu * Es2)));
            // ea is the larger of d/30 and 20 mm: d = 500 gives 16.7, so 20 is used, while d = 900
            // gives 30.
            if((d / 30) >= 20)
                ea = d / 30;
            else
                ea = 20;
            // Md in kN·m times 1e6 gives N·mm, and Nd in kN times 1000 gives N, so e0 is in mm; for
            // M = 100 and N = 500 it is 200 mm.
            e0 = 1e6 * Md / (1000 * Nd);
            ei = e0 + ea;
            // The curvature factor is capped at 1; fc·A is in N while Nd is in kN, hence the
            // division by 1000. N = 0 gives infinity, which the cap turns into 1.
            zeta_c = 0.5 * fc * A / Nd / 1000;
            if (zeta_c > 1)
                zeta_c = 1;
            // 1000·L0/h is l0/h with L0 in metres and h in mm. For L0 = 1 and h = 500 it is 2,
            // which is at most 5, so ηs = 1 and the eccentricity is not amplified.
            if (1000 * L0 / h <= 5)
                eta_s = 1;
            else
                eta_s = 1 + 1 / (1300 * ei / h0) * (1000 * L0 / h) * (1000 * L0 / h) * zeta_c;
            // e is measured from the axial force to the bars on side 2: the amplified eccentricity
            // plus half the depth minus a2.
            e = eta_s * ei + 0.5 * h - a2;
            // φ is looked up from MaterialTable with L0 and the width b.
            phi = MaterialTable.getPhiOfColumn(L0, b);
        }
        //大偏心受压计算函数
        public void largeEccentricCalculation()
        {
            // The bars are solved with ξ fixed at ξb, so x = ξb·h0, about 0.55 × 475 ≈ 261 mm with
            // the defaults.
            x = ex_b * h0;
            // As1 comes from moments about the As2 bars and so uses e. As2 then comes from force
            // balance and needs As1, which fixes the order of these two statements. A small N·e
            // makes the numerator negative, so As1 comes out negative.
            As1 =
                (1000  * Nd *e - alpha1 * fc * b * x * (h0 - 0.5 * x)) /
                (fy1 * (h0 - a1));
            As2 =
                (alpha1 * fc * b * x + fy1 * As1 - 1000 * Nd) /
                (fy2);
        }
        //小偏心受压计算函数
        public void smallEccentricCalculation()
        {
            // The small case fixes As2 at the 0.2 % minimum, 0.002 × 250 × 500 = 250 mm² for the
            // default section, and solves for ξ instead.
            As2 = 0.002 * b * h;
            // This local A hides the section-area field inside this method. A and C are the
            // coefficients of ξ² + 2Aξ + 2C = 0 for the stress σs2 = (β1 - ξ)/(β1 - ξb)·fy2.
            double A = 
                fy2 * As2 * (h0 - a1) /
                (alpha1 * fc * b * h0 * h0 * (beta1 - ex_b)) -
                a1 / h0;
            double C = 
                (1000 * Nd * (e - h0 + a1) * (beta1 - ex_b) -
                beta1 * fy2 * As2 * (h0 - a1)) /
                (alpha1 * fc * b * h0 * h0 * (beta1 - ex_b));
            // This is the larger root of ξ² + 2Aξ + 2C = 0. If A² is less than 2C, Math.Sqrt
            // returns NaN, and ex and As1 then become NaN.
            ex = Math.Sqrt(A * A - 2 * C) - A;
            // Uses the same moment equation about the As2 bars as the large case, with the solved
            // ξ in place of ξb.
            As1 =
                (1000 * Nd * e - alpha1 * fc * b * h0 * h0 * (ex - 0.5 * ex * ex)) /
            (fy1 * (h0 - a1));
        }
        //主要计算函数
        public override void calculation()
        {
            //参数计算
            parameterCalculate();
            //情况判断
            if (eta_s * ei > 0.3 * h0)
                caseJudge = CalculationType.LargeEccentric;
            else
                caseJudge = CalculationType.SmallEccentric;
            //大偏心受压情况计算
            if (caseJudge == CalculationType.LargeEccentric)
                largeEccentricCalculation();
            //小偏心受压计算
            if (caseJudge == CalculationType.SmallEccentric)
            {
                // Runs only when ηs·ei ≤ 0.3·h0. With the defaults ηs·ei = 1020 mm against 0.3 ×
                // 475 = 142.5 mm, so the large branch runs instead.
                smallEccentricCalculation();
                //反变条件判断
                if (ex < ex_b)
                {
                    // A ξ below ξb switches the section to large-eccentric and overwrites the As1
                    // and As2 of the small routine. A NaN ξ fails the test and keeps the small
                    // result.
                    caseJudge = CalculationType.LargeEccentric;
                    largeEccentricCalculation();
                }
            }
            // Ncu takes the designed areas, each at least the 0.2 % minimum the results show.
            Ncu = 0.9 * phi * (fc * A + fy1 * Math.Max(As1, 0.002 * b * h) + fy2 * Math.Max(As2, 0.002 * b * h));
        }
        #region 计算结果输出
        //计算输出结果
        public override string[] resultOutput()
        {
            // Builds 13 explanation lines from the fields left by calculation(). Slots that a
            // branch does not reach stay null, for example output[9] to output[11] in the large
            // case.
            string[] output = new string[13];
            output[0] = "计算ζc：ζc\n=0.5×fc×A/N=";
            // Recomputes the uncapped ζc so that the text can show a value above 1 before stating
            // that 1 is used.
            if (0.5 * fc * A / (1000 * Nd) <= 1)
                output[0] +=
                    System.Math.Round(zeta_c, MathTools.Decimal);
            else
                output[0] +=
                    System.Math.Round(0.5 * fc * A / (1000 * Nd), MathTools.Decimal) +
                    "＞1，取ζc=1";
            output[1] =
                "计算ηs：ηs\n=1+1/(1300×ei/h0)×(L0/h)²×ζc=" +
                System.Math.Round(eta_s, MathTools.Decimal);
            output[2] =
                "计算e：e\n=ηs×ei+h/2-a2=" +
                System.Math.Round(e, MathTools.Decimal) +
                "mm";
            output[3] = "初步判断偏心类型：\nηs×ei";
            if (eta_s * ei > 0.3 * h0)
                output[3] += "＞0.3×h0，初步判断为大偏心受压";
            else
                output[3] += "＜0.3×h0，初步判断为小偏心受压";
            // Branches on the first test, ηs·ei > 0.3·h0, and not on caseJudge, so a small case
            // that switched to large is printed in the else part below.
            if (eta_s * ei > 0.3 * h0)
            {
                output[4] =
                    "取ξ=ξb=0.8/[1+fy2/(Es2×εcu)]=" +
                    System.Math.Round(ex_b, MathTools.Decimal);
                output[5] =
                    "则As1=[N×e-α1×fc×b×h0²×(ξ-0.5×ξ²)]/[fy1×(h0-a1)]\n=" +
                    System.Math.Round(As1, MathTools.Decimal) +
                    "mm²";
                output[6] =
                    "As2=[α1×fc×b×h0×ξ+fy1×As1-N]/fy2\n=" +
                    System.Math.Round(As2, MathTools.Decimal) + "mm²";
                output[7] = "验算As1的最小配筋率：";
                // The minimum is only reported here; the field As1 is not raised.
                if (As1 < 0.002 * b * h)
                    output[7] += "As1＜0.2%×b×h\n取As1=0.2%×b×h=" +
                    System.Math.Round(0.002 * b * h, MathTools.Decimal) +
                    "mm²";
                else
                    output[7] += "As1≥0.2%×b×h，可以";
                output[8] = "验算As2的最小配筋率：";
                if (As2 < 0.002 * b * h)
                    output[8] += "As2＜0.2%×b×h\n取As2=0.2%×b×h=" +
                    System.Math.Round(0.002 * b * h, MathTools.Decimal) +
                    "mm²";
                else
                    output[8] += "As2≥0.2%×b×h，可以";
            }
            else
            {
                // Prints 0.002·b·h directly, which equals the As2 that smallEccentricCalculation()
                // stored.
                output[4] =
                    "取As2=ρmin×b×h=" +
                    System.Math.Round(0.002 * b * h, MathTools.Decimal) + "mm²";
                output[5] =
                    "联立σs2=(0.8-ξ)/(0.8-ξb)×fy2 \n" +
                    " N=α1×fc×b×h0×ξ+fy1×As1-σs2×As2 \n" +
                    " N×e=α1×fc×b×h0²×(ξ-0.5×ξ²)+fy1×As1×(h0-a1)";
                output[6] =
                    "解得ξ=" + System.Math.Round(ex, MathTools.Decimal);
                // ex ≥ ξb means calculation() kept the small result. Otherwise it reran the large
                // routine, and the else part prints those As1 and As2 values.
                if (ex >= ex_b)
                {
                    output[6] +=
                        "＜ξb=0.8/[1+fy2/(Es2×εcu)]\n确定为小偏心";
                    // Recomputes As1 from ex instead of reading the field; both use the same
                    // expression.
                    output[7] =
                        "As1=[N×e-α1×fc×b×h0²×(ξ-0.5×ξ²)]/[fy1×(h0-a1)]\n=" +
                        System.Math.Round(
                            (1000 * Nd * e - alpha1 * fc * b * h0 * h0 * (ex - 0.5 * ex * ex)) /
                            (fy1 * (h0 - a1)), MathTools.Decimal) +
                        "mm²";
                    output[8] = "验算As1的最小配筋率：";
                    if (As1 < 0.002 * b * h)
                        output[8] += "As1＜0.2%×b×h\n取As1=0.2%×b×h=" +
                        System.Math.Round(0.002 * b * h, MathTools.Decimal) +
                        "mm²";
                    else
                        output[8] += "As1≥0.2%×b×h，可以";
                }
                else
                {
                    output[6] +=
                        "＞ξb=0.8/[1+fy2/(Es2×εcu)]\n确定为大偏心，按大偏心计算";
                    output[7] =
                        "取ξ=ξb=0.8/[1+fy2/(Es2×εcu)]=" +
                        System.Math.Round(ex_b, MathTools.Decimal);
                    output[8] =
                        "则As1=[N×e-α1×fc×b×h0²×(ξ-0.5×ξ²)]/[fy1×(h0-a1)]\n=" +
                        System.Math.Round(As1, MathTools.Decimal) +
                        "mm²";
                    output[9] =
                        "As2=[α1×fc×b×h0×ξ+fy1×As1-N]/fy2\n=" +
                        System.Math.Round(As2, MathTools.Decimal) + "mm²";
                    output[10] = "验算As1的最小配筋率：";
                    if (As1 < 0.002 * b * h)
                        output[10] += "As1＜0.2%×b×h\n取As1=0.2%×b×h=" +
                        System.Math.Round(0.002 * b * h, MathTools.Decimal) +
                        "mm²";
                    else
                        output[10] += "As1≥0.2%×b×h，可以";
                    output[11] = "验算As2的最小配筋率：";
                    if (As2 < 0.002 * b * h)
                        output[11] += "As2＜0.2%×b×h\n取As2=0.2%×b×h=" +
                        System.Math.Round(0.002 * b * h, MathTools.Decimal) +
                        "mm²";
                    else
                        output[11] += "As2≥0.2%×b×h，可以";
                }
            }
            output[12] =
                "按轴心受压构件验算出平面方向稳定性：Ncu\n=0.9×φ×(A×fc+fy1×As1)\n=" +
                System.Math.Round(Ncu / 1000, MathTools.Decimal) + "kN";
            // Ncu is in N, so Nd in kN is scaled by 1000 before the comparison.
            if (1000 * Nd < Ncu)
                output[12] += "＞N，可以";
            else
                output[12] += "＜N，宜增大截面尺寸";
            return output;
        }
        //简易计算结果输出
        public override string[] simpleResultOutput()
        {
            // Three lines: the final caseJudge label, then As1 and As2, each raised to 0.002·b·h
            // when below it. Both branches apply the same floor and differ only in the label.
            string[] output = new string[3];
            if (caseJudge == CalculationType.LargeEccentric)
            {
                //打印判断类型
                output[0] = "大偏心受压";
                if (As1 < 0.002 * b * h)
                    //打印As1
                    output[1] = "As1=" + System.Math.Round(0.002 * b * h, MathTools.Decimal) + "mm²";
                else
                    output[1] = "As1=" + System.Math.Round(As1, MathTools.Decimal) + "mm²";
                if (As2 < 0.002 * b * h)
                    //打印As2
                    output[2] = "As2=" + System.Math.Round(0.002 * b * h, MathTools.Decimal) + "mm²";
                else
                    output[2] = "As2=" + System.Math.Round(As2, MathTools.Decimal) + "mm²";
            }
            else
            {
                //打印判断类型
                output[0] = "小偏心受压";
                //打印As1
                if (As1 < 0.002 * b * h)
                    output[1] = "As1=" + System.Math.Round(0.002 * b * h, MathTools.Decimal) + "mm²";
                else
                    output[1] = "As1=" + System.Math.Round(As1, MathTools.Decimal) + "mm²";
                //打印As2
                if (As2 < 0.002 * b * h)
                    output[2] = "As2=" + System.Math.Round(0.002 * b * h, MathTools.Decimal) + "mm²";
                else
                    output[2] = "As2=" + System.Math.Round(As2, MathTools.Decimal) + "mm²";
            }
            return output;
        }
        #endregion
        /// <summary>
        /// Set by calculation(): LargeEccentric when ηs·ei &gt; 0.3·h0 or when the small solution
        /// gives ξ &lt; ξb, and SmallEccentric otherwise.
        /// </summary>
        public enum CalculationType
    {
        LargeEccentric,
        SmallEccentric
    }
    }
}
