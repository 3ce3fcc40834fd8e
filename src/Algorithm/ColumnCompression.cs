/*
 * Analyses an eccentrically loaded rectangular column with two layers of steel, as caseJudge
 * selects. It solves either for the ultimate axial force at a given eccentricity or for the
 * limiting eccentricity at a given force. calculation runs parameterCalculate, then alternates the
 * magnifier from solveEta, the curvature factor from solveZeta and solveN or solveE0. It stops
 * when two successive values differ by at most 0.001 or after a thousand passes. The equations in
 * solveN and solveE0 treat As1 as compression steel and As2 as tension steel, take moments about
 * the As2 layer, and split into three cases by ex against ex_b and x against 2·a1; the output
 * methods repeat that case test on the stored fields, so they need calculation to have run first.
 */
using System;

namespace Algorithm
{
    public class ColumnCompression : BasicClass
    {
        /// <summary>
        /// Chooses the unknown: SolveN finds N from e0, SolveE0 finds e0 from N.
        /// </summary>
        public enum CalculationType
        {
            SolveN,
            SolveE0,
        }

        // 构件参数
        public ConcreteType concreteType = ConcreteType.C30; // 混凝土类型
        public SteelBarType steelBarType1 = SteelBarType.HRB335; // 远离压力钢筋类型
        public SteelBarType steelBarType2 = SteelBarType.HRB335; // 靠近压力钢筋类型

        public double b = 250; // 梁宽度 mm
        public double h = 500; // 梁高度 mm
        public double a1 = 25; // 保护层厚度 mm
        public double a2 = 25; // 保护层厚度 mm

        /// <summary>
        /// L0 is in metres; solveEta multiplies it by 1000 to compare it with h in millimetres.
        /// </summary>
        public double L0 = 1; // 柱计算长度 m

        /// <summary>
        /// Only used for the accidental eccentricity ea in parameterCalculate.
        /// </summary>
        public double d = 500; // 截面最大尺寸 mm

        public double fc = 14.3; // 混凝土轴压强度设计值 N/mm^2

        public double alpha1 = 1; // 系数

        public double beta1 = 0.8; // 系数

        public double e_cu = 0.0033; // 截面极限压应变值

        public double phi = 0.8; // 稳定系数 

        public double Es1 = 200000; // 钢筋弹性模量 MPa
        public double Es2 = 200000;

        public double fy1 = 300; // 钢筋抗拉强度设计值 N/mm^2
        public double fy2 = 300;

        public double As1 = 1; // 钢筋面积
        public double As2 = 1;

        /// <summary>
        /// ei is e0 plus ea; SolveN sets it in parameterCalculate, SolveE0 after every solveE0
        /// pass.
        /// </summary>
        public double ei = 1; // mm
        public double e0 = 1; // mm
        public double ea = 1; // mm

        /// <summary>
        /// N is reported in kN but holds newtons while the solvers run. Ncu is computed in newtons;
        /// SolveN converts it to kN, while SolveE0 leaves it in newtons for the output checks.
        /// </summary>
        public double N = 1; // kN
        public double Ncu = 1; // kN
        public double M = 1; // kNm

        /// <summary>
        /// Only failure paths assign this, so a message stays on the object through later calls.
        /// </summary>
        public string warning = "计算完成";

        public double safetyFactor = 1; // 安全系数

        public CalculationType caseJudge;

        // 设置
        public ConcreteType setConcreteParameter
        {
            get { return concreteType; }
            set
            {
                concreteType = value;
                e_cu = MaterialTable.getE_cuOfConcrete(concreteType);
                beta1 = MaterialTable.getBeta1OfConcrete(concreteType);
                alpha1 = MaterialTable.getAlpha1OfConcrete(concreteType);
                fc = MaterialTable.getFcOfConcrete(concreteType);
            }
        }

        /// <summary>
        /// Also sets Es1, which the strain-based stress of the As1 layer uses.
        /// </summary>
        public SteelBarType setSteelBarParameter1
        {
            get { return steelBarType1; }
            set
            {
                steelBarType1 = value;
                fy1 = MaterialTable.getFyOfSteelBar(steelBarType1);
                Es1 = MaterialTable.getEsOfSteelBar(steelBarType1);
            }
        }

        public SteelBarType setSteelBarParameter2
        {
            get { return steelBarType2; }
            set
            {
                steelBarType2 = value;
                fy2 = MaterialTable.getFyOfSteelBar(steelBarType2);
                Es2 = MaterialTable.getEsOfSteelBar(steelBarType2);
            }
        }

        // 受压区高度
        public double x;
        // 相对受压区高度
        public double ex;

        // 远离压力钢筋应力
        public double os1;

        // 靠近压力钢筋应力
        public double os2;

        // 截面有效高度
        public double h0;

        // 截面面积
        public double A;

        // 界限相对受压区高度
        public double ex_b;

        // 偏压距
        public double e;

        // 偏心距增大系数
        public double eta_s;
        public double eta_s2;

        // 截面曲率修正系数
        public double zeta_c;
        public double zeta_c2;


        public override void parameterCalculate()
        {
            // h0 is measured from the As2 layer, whose cover is a2.
            h0 = h - a2;

            A = b * h;

            // Defaults: fy2/(e_cu·Es2) = 300/660 ≈ 0.455, so ex_b = 0.8/1.455 ≈ 0.55.
            ex_b = beta1 / (1 + fy2 / (e_cu * Es2));

            // ea is the larger of d/30 and 20 mm: d=500 gives 16.7, so 20; d=900 gives 30.
            if(d / 30 >= 20)
            {
                ea = d / 30;
            }
            else
            {
                ea = 20;
            }

            // In SolveE0 ei is still unknown here; calculation sets it after solveE0.
            if(caseJudge == CalculationType.SolveN)
            {
                ei = e0 + ea;
            }

            phi = MaterialTable.getPhiOfColumn(L0, b);

            // In newtons; with phi=1, b=250, h=500 and the default 1 mm² bars:
            // 0.9×(14.3×125000+300+300) ≈ 1,609,290 N.
            Ncu = 0.9 * phi * (fc * A + fy1 * As1 + fy2 * As2);

            
        }

        /// <summary>
        /// Curvature factor 0.5·fc·A/N capped at 1, with N in newtons. Example: fc·A=1,787,500 and
        /// N=1,000,000 give 0.894. N=0 gives infinity, which the cap turns into 1; a negative N is
        /// not capped.
        /// </summary>
        public double solveZeta()
        {
            double zeta = 0;
            zeta = 0.5 * fc * A / N;
            if (zeta > 1) zeta = 1;
            return zeta;
        }

        /// <summary>
        /// Moment magnifier from slenderness 1000·L0/h; up to 5 it is 1. Example: L0=6 m, h=500,
        /// ei=520, h0=475 give ratio 12 and 1300×520/475 ≈ 1423, so eta = 1+144/1423×zeta_c ≈ 1.10
        /// for zeta_c=1.
        /// </summary>
        public double solveEta()
        {
            double eta = 0;
            if (1000 * L0 / h <= 5)
            {
                eta = 1;
            }
            else
            {
                eta = 1 + 1 / (1300 * ei / h0) * (1000 * L0 / h) * (1000 * L0 / h) * zeta_c;
            }
            
            return eta;
        }

        public void solveN()
        {
            // e is the distance from the magnified load to the As2 layer.
            e = eta_s * ei + h / 2 - a2;
            // Substituting force equilibrium into moments about the As2 layer gives 0.5·α1·fc·b·x²
            // + α1·fc·b·(e−h0)·x + c = 0 with both steels at yield; the larger root is taken.
            double a = 0.5 * alpha1 * fc * b;
            double bq = alpha1 * fc * this.b * (e - h0);
            double c = (fy1 * As1 - fy2 * As2) * e - fy1 * As1 * (h0 - a1);
            // On a negative discriminant x keeps its previous value and the case test below runs
            // on it.
            if (bq * bq - 4 * a * c < 0)
            {
                warning = "求解大偏心受压（受压钢筋屈服）时受压区高度错误：Δ<0";
            }
            else
            {
                x = (Math.Sqrt(bq * bq - 4 * a * c) - bq) / 2 / a;
            }


            ex = x / h0;
            // Depth at or below balanced with x at least 2·a1: both layers yield, and N follows
            // directly from equilibrium.
            if (ex <= ex_b && x >= 2 * a1)
            {
                N = alpha1 * fc * b * x + fy1 * As1 - fy2 * As2;

                os1 = this.fy1;
                os2 = this.fy2;

            }
            else if (ex <= ex_b && x < 2 * a1)
            {
                // The As1 stress comes from strain compatibility; x=30, a1=25, beta1=0.8 and the
                // defaults give 200000×0.0033×(1/3) = 220 N/mm². The quadratic is then re-solved
                // once with this stress, and ex is not recomputed.
                os1 = Es1 * e_cu * (1 - beta1 * a1 / x);
                os2 = this.fy2;
                double ay = 0.5 * alpha1 * fc * b;
                double by = alpha1 * fc * this.b * (e - h0);
                double cy = (os1 * As1 - fy2 * As2) * e - os1 * As1 * (h0 - this.a1);
                if (by * by - 4 * ay * cy < 0)
                {
                    warning = "求解大偏心受压时（受压钢筋不屈服）受压区高度错误：Δ<0";
                }
                else
                {
                    x = (Math.Sqrt(by * by - 4 * ay * cy) - by) / 2 / ay;
                }

                N = alpha1 * fc * b * x + os1 * As1 - fy2 * As2;
            }
            else if (ex > ex_b)
            {
                // Linear interpolation of the steel stress between the balanced point and ex=beta1,
                // which gives fy2 at ex_b and 0 at beta1.
                os2 = (beta1 - ex) / (beta1 - ex_b) * fy2;
                // With ex_b=0.55, beta1=0.8 and ex=0.675 the interpolation gives os2 =
                // 0.125/0.25×300 = 150 N/mm²; As1 stays at yield.
                os1 = this.fy1;
                double ax = 0.5 * alpha1 * fc * b;
                double bx = alpha1 * fc * this.b * (e - h0);
                double cx = (fy1 * As1 - os2 * As2) * e - fy1 * As1 * (h0 - a1);
                if (bx * bx - 4 * ax * cx < 0)
                {
                    warning = "求解小偏心受压时受压区高度错误：Δ<0";
                }
                else
                {
                    x = (Math.Sqrt(bx * bx - 4 * ax * cx) - bx) / 2 / ax;

                }

                // N uses the re-solved x with the reduced As2 stress.
                N = alpha1 * fc * b * x + fy1 * As1 - os2 * As2;
            }
        }

        /// <summary>
        /// Inverts solveN for a known N: x comes from force equilibrium with yield stresses and e
        /// from moments about the As2 layer. e = eta_s·ei + h/2 − a2 is then undone by adding
        /// a2−h/2, dividing by eta_s and subtracting ea. Every branch divides by N and eta_s, so
        /// neither may be zero.
        /// </summary>
        public void solveE0()
        {
            x = (N - fy1 * As1 + fy2 * As2) / (alpha1 * fc * b);
            ex = x / h0;
            if(ex <= ex_b && x >= 2 * a1)
            {
                e0 = (alpha1 * fc * b * x * (h0 - 0.5 * x) + fy1 * As1 * (h0 - a1)) / N + a2 - 0.5 * h;
                e0 /= eta_s;
                e0 -= ea;
            }
            else if(ex <= ex_b && x < 2 * a1)
            {
                // os1 is taken at the first-pass x, then x is recomputed once with it; no further
                // iteration follows.
                os1 = Es1 * e_cu * (1 - beta1 * a1 / x);
                x = (N - os1 * As1 + fy2 * As2) / (alpha1 * fc * b);
                e0 = (alpha1 * fc * b * x * (h0 - 0.5 * x) + os1 * As1 * (h0 - a1)) / N + a2 - 0.5 * h;
                e0 /= eta_s;
                e0 -= ea;
            }
            else if(ex > ex_b)
            {
                // The reduced As2 stress uses ex from the yield-stress x, and x is recomputed once
                // with it.
                os2 = (beta1 - ex) / (beta1 - ex_b) * fy2;
                x = (N - fy1 * As1 + os2 * As2) / (alpha1 * fc * b);
                e0 = (alpha1 * fc * b * x * (h0 - 0.5 * x) + fy1 * As1 * (h0 - a1)) / N + a2 - 0.5 * h;
                e0 /= eta_s;
                e0 -= ea;
            }
        }


        public override void calculation()
        {
            parameterCalculate();
            if (caseJudge == CalculationType.SolveN)
            {
                // Starting guess zeta_c=1 gives the first eta_s; each pass re-solves N, recomputes
                // zeta from that N and stops when the change is at most 0.001.
                zeta_c = 1;
                eta_s = solveEta();
                solveN();

                zeta_c2 = solveZeta();
                int iteraTime = 1;
                double precision = 0.001;
                while (Math.Abs(zeta_c - zeta_c2) > precision)
                {
                    zeta_c = zeta_c2;
                    eta_s = solveEta();
                    solveN();
                    zeta_c2 = solveZeta();
                    iteraTime++;

                    // After the thousandth pass the loop stops with the last values and the
                    // warning set.
                    if(iteraTime == 1000)
                    {
                        warning = "迭代不收敛：达到最大迭代次数";
                        break;
                    }
                }

                // The reported N is capped at the axial capacity Ncu.
                if(Ncu < N)
                {
                    N = Ncu;
                }

                // Both results go to kN and are divided by the safety factor: 1,500,000 N with
                // safetyFactor 1.1 becomes ≈ 1363.6 kN.
                N /= 1000.0 * safetyFactor;
                Ncu /= 1000.0 * safetyFactor;
            }
            else if(caseJudge == CalculationType.SolveE0)
            {
                // N is still the kN input here, so 1000·N is compared with Ncu in newtons.
                if(1000.0 * N >= Ncu)
                {
                    e0 = 0;
                }
                // e0 is solved for γ0·N in N; N is back in kN after it, and the outputs compare
                // γ0·1000·N with Ncu, which stays in N.
                N *= 1000 * safetyFactor;
                // The first solveE0 uses no magnification; zeta_c is computed once below, since N
                // does not change inside the loop.
                eta_s = 1;
                solveE0();
                ei = ea + e0;
                zeta_c = solveZeta();
                eta_s2 = solveEta();
                int iteraTime = 1;
                double precision = 0.001;
                // Fixed-point loop on eta_s: each pass finds e0 with the current magnifier,
                // rebuilds ei and re-evaluates eta, stopping at a change of at most 0.001 or after
                // a thousand passes.
                while (Math.Abs(eta_s - eta_s2) > precision)
                {
                    eta_s = eta_s2;
                    solveE0();
                    ei = ea + e0;
                    eta_s2 = solveEta();
                    iteraTime++;

                    if (iteraTime == 1000)
                    {
                        warning = "迭代不收敛：达到最大迭代次数";
                        break;
                    }
                }
                // Restores N to the kN value given as input.
                N /= 1000 * safetyFactor;
            }


        }

        /// <summary>
        /// Fills up to five entries, and slots a case does not use stay null. The case is chosen
        /// from the final x and ex with the same conditions as the solvers.
        /// </summary>
        public override string[] resultOutput()
        {
            string[] outputString = new string[5];
            if(caseJudge == CalculationType.SolveN)
            {
                if (ex <= ex_b && x >= 2 * a1)
                {
                    outputString[0] = "破坏类型：\n大偏心受压，受压钢筋屈服";
                    outputString[1] = "极限承载力为：\nN=" + Math.Round(N, MathTools.Decimal) + "kN";
                    outputString[2] = "极限受压区高度为：\nx=" + Math.Round(x, MathTools.Decimal) + "mm";
                    outputString[3] = "平面外轴心受压承载力为：\nNcu=" + Math.Round(Ncu, MathTools.Decimal) + "kN";
                }
                else if (ex <= ex_b && x < 2 * a1)
                {
                    outputString[0] = "破坏类型：\n大偏心受压，受压钢筋不屈服";
                    outputString[1] = "极限承载力为：\nN=" + Math.Round(N, MathTools.Decimal) + "kN";
                    outputString[2] = "极限受压区高度为：\nx=" + Math.Round(x, MathTools.Decimal) + "mm";
                    outputString[3] = "极限状态受压钢筋应力为：\nσs1=" + Math.Round(os1, MathTools.Decimal) + "kPa";
                    outputString[4] = "平面外轴心受压承载力为：\nNcu=" + Math.Round(Ncu, MathTools.Decimal) + "kN";
                }
                else if (ex > ex_b)
                {
                    outputString[0] = "破坏类型：\n小偏心受压";
                    outputString[1] = "极限承载力为：\nN=" + Math.Round(N, MathTools.Decimal) + "kN";
                    outputString[2] = "极限受压区高度为：\nx=" + Math.Round(x, MathTools.Decimal) + "mm";
                    outputString[3] = "极限状态远离压力侧钢筋应力为：\nσs2=" + Math.Round(os2, MathTools.Decimal) + "kPa";
                    outputString[4] = "平面外轴心受压承载力为：\nNcu=" + Math.Round(Ncu, MathTools.Decimal) + "kN";
                }
            }
            else if(caseJudge == CalculationType.SolveE0)
            {
                // Compares γ0·N in newtons with Ncu, which SolveE0 leaves in newtons; when it
                // fails only the text e0=0 is shown, whatever e0 holds.
                if (1000 * safetyFactor * N <= Ncu)
                {
                    outputString[0] = "平面外轴心受压承载力满足要求";
                    if (ex <= ex_b && x >= 2 * a1)
                    {
                        outputString[1] = "破坏类型：\n大偏心受压，受压钢筋屈服";
                        outputString[2] = "极限偏心距为：\ne0=" + Math.Round(e0, MathTools.Decimal) + "mm";
                        outputString[3] = "极限受压区高度为：\nx=" + Math.Round(x, MathTools.Decimal) + "mm";
                    }
                    else if (ex <= ex_b && x < 2 * a1)
                    {
                        outputString[1] = "破坏类型：\n大偏心受压，受压钢筋不屈服";
                        outputString[2] = "极限偏心距为：\ne0=" + Math.Round(e0, MathTools.Decimal) + "mm";
                        outputString[3] = "极限受压区高度为：\nx=" + Math.Round(x, MathTools.Decimal) + "mm";
                        outputString[4] = "极限状态受压钢筋应力为：\nσs1=" + Math.Round(os1, MathTools.Decimal) + "kPa";
                    }
                    else if (ex > ex_b)
                    {
                        outputString[1] = "破坏类型：\n小偏心受压";
                        outputString[2] = "极限偏心距为：\ne0=" + Math.Round(e0, MathTools.Decimal) + "mm";
                        outputString[3] = "极限受压区高度为：\nx=" + Math.Round(x, MathTools.Decimal) + "mm";
                        outputString[4] = "极限状态远离压力侧钢筋应力为：\nσs2=" + Math.Round(os2, MathTools.Decimal) + "kPa";
                    }
                }
                else
                {
                    outputString[0] = "平面外轴心受压承载力不满足要求";
                    outputString[1] = "e0=0";
                }
            }
            return outputString;
        }

        /// <summary>
        /// Same cases and values as resultOutput, laid out on single lines.
        /// </summary>
        public override string[] simpleResultOutput()
        {
            string[] outputString = new string[5];
            if (caseJudge == CalculationType.SolveN)
            {
                if (ex <= ex_b && x >= 2 * a1)
                {
                    outputString[0] = "破坏类型：大偏心受压，受压钢筋屈服";
                    outputString[1] = "极限承载力为：N=" + Math.Round(N, MathTools.Decimal) + "kN";
                    outputString[2] = "极限受压区高度为：x=" + Math.Round(x, MathTools.Decimal) + "mm";
                    outputString[3] = "平面外轴心受压承载力为：Ncu=" + Math.Round(Ncu, MathTools.Decimal) + "kN";
                }
                else if (ex <= ex_b && x < 2 * a1)
                {
                    outputString[0] = "破坏类型：大偏心受压，受压钢筋不屈服";
                    outputString[1] = "极限承载力为：N=" + Math.Round(N, MathTools.Decimal) + "kN";
                    outputString[2] = "极限受压区高度为：x=" + Math.Round(x, MathTools.Decimal) + "mm";
                    outputString[3] = "极限状态受压钢筋应力为：σs1=" + Math.Round(os1, MathTools.Decimal) + "kPa";
                    outputString[4] = "平面外轴心受压承载力为：Ncu=" + Math.Round(Ncu, MathTools.Decimal) + "kN";
                }
                else if (ex > ex_b)
                {
                    outputString[0] = "破坏类型：小偏心受压";
                    outputString[1] = "极限承载力为：N=" + Math.Round(N, MathTools.Decimal) + "kN";
                    outputString[2] = "极限受压区高度为：x=" + Math.Round(x, MathTools.Decimal) + "mm";
                    outputString[3] = "极限状态远离压力侧钢筋应力为：σs2=" + Math.Round(os2, MathTools.Decimal) + "kPa";
                    outputString[4] = "平面外轴心受压承载力为：Ncu=" + Math.Round(Ncu, MathTools.Decimal) + "kN";
                }
            }
            else if (caseJudge == CalculationType.SolveE0)
            {
                if (1000 * safetyFactor * N <= Ncu)
                {
                    outputString[0] = "平面外轴心受压承载力满足要求";
                    if (ex <= ex_b && x >= 2 * a1)
                    {
                        outputString[1] = "破坏类型：大偏心受压，受压钢筋屈服";
                        outputString[2] = "极限偏心距为：e0=" + Math.Round(e0, MathTools.Decimal) + "mm";
                        outputString[3] = "极限受压区高度为：x=" + Math.Round(x, MathTools.Decimal) + "mm";
                    }
                    else if (ex <= ex_b && x < 2 * a1)
                    {
                        outputString[1] = "破坏类型：大偏心受压，受压钢筋不屈服";
                        outputString[2] = "极限偏心距为：e0=" + Math.Round(e0, MathTools.Decimal) + "mm";
                        outputString[3] = "极限受压区高度为：x=" + Math.Round(x, MathTools.Decimal) + "mm";
                        outputString[4] = "极限状态受压钢筋应力为：σs1=" + Math.Round(os1, MathTools.Decimal) + "kPa";
                    }
                    else if (ex > ex_b)
                    {
                        outputString[1] = "破坏类型：小偏心受压";
                        outputString[2] = "极限偏心距为：e0=" + Math.Round(e0, MathTools.Decimal) + "mm";
                        outputString[3] = "极限受压区高度为：x=" + Math.Round(x, MathTools.Decimal) + "mm";
                        outputString[4] = "极限状态远离压力侧钢筋应力为：σs2=" + Math.Round(os2, MathTools.Decimal) + "kPa";
                    }
                }
                else
                {
                    outputString[0] = "平面外轴心受压承载力不满足要求";
                    outputString[1] = "e0=0";
                }
            }
            return outputString;
        }
    }
}
