/*
 * Designs a rectangular reinforced concrete beam under combined bending, shear and torsion. It
 * sizes the bending steel As, the shear and torsion stirrups per spacing, and the torsion
 * longitudinal steel AstL. The property setters copy material constants from MaterialTable into
 * the public fields. parameterCalculate scales M, V and T by safetyFactor and derives h0, the
 * bending limits, Wt, lambda, the core dimensions, the minimum ratios and k. calculation calls
 * parameterCalculate itself before solving, so the inputs must be set before it runs. The two
 * output methods read the stored results to build text, and resultOutput also rewrites As when the
 * ratio falls outside its limits.
 */
using System;

namespace Algorithm
{
    /// <summary>
    /// 根据《混凝土结构设计规范》（GB50010-2010）
    /// 以下简称《规范》第6.2章 正截面受弯承载力计算
    /// 与第6.4章 受扭构件的承载力计算
    /// 进行矩形截面混凝土弯剪扭构件的配筋计算
    /// 
    /// 依照《规范》说明：计算时，应按截面的实际尺寸求ζ和Wt值，
    /// 矩形截面的b应取长边尺寸，h取短边尺寸。
    /// 
    /// 父类：BasicClass
    /// </summary>
    public class BeamDesign : BasicClass
    {
        /// <summary>
        /// Selects the shear formulas. DistributedLoad uses the 0.5 and 0.7 coefficients, while
        /// PointLoad brings in lambda through 0.2×(λ+1) and 1.75/(λ+1). As the first member,
        /// PointLoad is what loadJudge holds until it is set.
        /// </summary>
        public enum LoadType
        {
            PointLoad,      // 集中荷载
            DistributedLoad // 均布荷载
        }

        /// <summary>
        /// 混凝土材料类型
        /// </summary>
        public ConcreteType concreteType = ConcreteType.C30;

        /// <summary>
        /// 抗扭纵筋材料类型
        /// </summary>
        public SteelBarType steelBarType = SteelBarType.HRB335;

        /// <summary>
        /// 箍筋材料类型
        /// </summary>
        public SteelBarType stirrupType = SteelBarType.HRB335;

        /// <summary>
        /// 梁截面宽度，单位mm。注意是长边和短边与右图定义相反
        /// </summary>
        public double b = 250;

        /// <summary>
        /// 梁截面高度，单位mm
        /// </summary>
        public double h = 500;

        /// <summary>
        /// 纵筋合力作用点到截面近边的距离
        /// </summary>
        public double a = 35;

        /// <summary>
        /// 箍筋内表面范围内截面核心部分的短边长度，单位mm
        /// 注意是长边和短边与右图定义相反
        /// </summary>
        public double bcor = 200;

        /// <summary>
        /// 箍筋内表面范围内截面核心部分的长边长度，单位mm
        /// </summary>
        public double hcor = 450;

        /// <summary>
        /// 梁截面有效高度，单位mm
        /// </summary>
        public double h0;

        /// <summary>
        /// 混凝土轴心抗压强度设计值，单位Mpa
        /// </summary>
        public double fc = 14.3;

        /// <summary>
        /// 系数，根据《规范》第6.2.6条中规定取1.0
        /// </summary>
        public double alpha1 = 1;

        /// <summary>
        /// 混凝土轴心抗拉强度设计值，单位Mpa
        /// </summary>
        public double ft = 1.43;

        /// <summary>
        /// 混凝土弹性模量，单位Mpa
        /// </summary>
        public double Ec = 30000;

        /// <summary>
        /// 非均布受压正截面极限承载力计算系数
        /// </summary>
        public double beta1 = 0.8;

        /// <summary>
        /// 受压边缘混凝土极限压应变
        /// </summary>
        public double e_cu = 0.0033;

        /// <summary>
        /// 屈服强度折减系数
        /// 当混凝土强度等级不超过C50时，取βc = 1.0
        /// 当混凝土强度等级为C80时，取βc = 0.8
        /// 其间按线性内插法确定
        /// </summary>
        public double beta_c = 1;

        /// <summary>
        /// 某截面计算出的受压区高度
        /// </summary>
        public double x;

        /// <summary>
        /// 箍筋内表面范围内截面核心部分的面积，单位mm²
        /// </summary>
        public double Acor;

        /// <summary>
        /// 核心截面周长ucor，单位mm
        /// </summary>
        public double ucor;

        /// <summary>
        /// 抗扭纵筋配筋强度比值(箍筋配筋强度取 0.6 ＜ζ＜1.7，
        /// 当ζ＜0.6时，取ζ= 0.6；
        /// 当ζ＞1.7时，取ζ= 1.7。)
        /// </summary>
        public double xi;

        /// <summary>
        /// 抗扭纵筋抗拉强度设计值，单位Mpa
        /// </summary>
        public double fy = 300;

        /// <summary>
        /// 受弯纵筋配筋面积，单位mm²
        /// </summary>
        public double As = 1;

        /// <summary>
        /// 钢筋弹性模量，单位Mpa
        /// </summary>
        public double Es = 200000;

        /// <summary>
        /// 受弯纵筋配筋率
        /// </summary>
        public double p;

        /// <summary>
        /// 受弯纵筋截面最大配筋率
        /// </summary>
        public double p_max;

        /// <summary>
        /// 受弯纵筋截面最小配筋率
        /// </summary>
        public double p_min;

        /// <summary>
        /// 梁截面较短边的长度，单位mm
        /// </summary>
        public double shortSide;

        /// <summary>
        /// 梁截面较长边的长度，单位mm
        /// </summary>
        public double longSide;

        /// <summary>
        /// 受压区相对高度界限值
        /// </summary>
        public double ex_b;

        /// <summary>
        /// 截面抵抗矩系数
        /// </summary>
        public double alpha_s;

        /// <summary>
        /// 受弯构件截面最大承载力，单位N·mm
        /// </summary>
        public double Mu;

        /// <summary>
        /// 受扭构件设计时截面与T相关的计算系数
        /// </summary>
        public double beta_t;

        /// <summary>
        /// 受扭构件设计时截面与T相关的计算系数
        /// 在迭代过程中作为求和中的历史变量
        /// </summary>
        public double beta_t2;

        /// <summary>
        /// 集中荷载还是均布荷载
        /// </summary>
        public LoadType loadJudge;

        /// <summary>
        /// 截面受扭塑性抵抗矩，单位mm³
        /// </summary>
        public double Wt;

        /// <summary>
        /// 截面尺寸影响系数
        /// </summary>
        public double k;

        /// <summary>
        /// 受扭纵筋配筋面积，单位mm²
        /// </summary>
        public double AstL = 1;

        /// <summary>
        /// 受扭箍筋肢数
        /// </summary>
        public double n2 = 2;

        /// <summary>
        /// 弯矩设计值，单位kN·m
        /// </summary>
        public double M;

        /// <summary>
        /// 剪力设计值，单位kN
        /// </summary>
        public double V;

        /// <summary>
        /// 扭矩设计值，单位kN·m
        /// </summary>
        public double T;

        /// <summary>
        /// 受剪箍筋配筋面积与间距之比，单位mm
        /// </summary>
        public double Asv_s;

        /// <summary>
        /// 单肢受扭箍筋配筋面积与间距之比，单位mm
        /// </summary>
        public double Ast1_s = 1;

        /// <summary>
        /// 箍筋抗拉强度设计值，单位Mpa
        /// </summary>
        public double fyv = 300;

        /// <summary>
        /// 抗扭纵筋配筋最小配筋率
        /// </summary>
        public double pstL_min;

        /// <summary>
        /// 抗扭纵筋配筋率
        /// </summary>
        public double pstL;

        /// <summary>
        /// 受剪箍筋配筋率
        /// </summary>
        public double psv;

        /// <summary>
        /// 受剪箍筋最小配筋率
        /// </summary>
        public double psv_min;

        /// <summary>
        /// 剪跨比参数
        /// </summary>
        public double lambda;

        /// <summary>
        /// 剪跨
        /// </summary>
        public double av = 1;

        /// <summary>
        /// Multiplier applied to M, V and T in parameterCalculate to give Md, Vd and Td; the
        /// default 1 leaves the design values equal to the inputs.
        /// </summary>
        public double safetyFactor = 1;

        /// <summary>
        /// 考虑安全系数后的弯矩、剪力、扭矩设计值γ0×M、γ0×V、γ0×T，单位kN·m、kN、kN·m
        /// </summary>
        public double Md, Vd, Td;

        /// <summary>
        /// set混凝土参数
        /// </summary>
        public ConcreteType setConcreteParameter
        {
            get { return concreteType; }
            set
            {
                // Refreshes all concrete constants; until this setter runs they are C30's.
                this.concreteType = value;
                fc = MaterialTable.getFcOfConcrete(concreteType);
                ft = MaterialTable.getFtOfConcrete(concreteType);
                Ec = MaterialTable.getEcOfConcrete(concreteType);
                alpha1 = MaterialTable.getAlpha1OfConcrete(concreteType);
                beta1 = MaterialTable.getBeta1OfConcrete(concreteType);
                e_cu = MaterialTable.getE_cuOfConcrete(concreteType);
                beta_c = MaterialTable.getBetacOfConcrete(concreteType);
            }
        }

        /// <summary>
        /// set钢筋参数
        /// </summary>
        public SteelBarType setSteelBarParameter
        {
            get { return steelBarType; }
            set
            {
                this.steelBarType = value;
                // Only the longitudinal steel constants change here; the stirrup strength fyv is
                // set separately through setStirrupParameter.
                fy = MaterialTable.getFyOfSteelBar(steelBarType);
                Es = MaterialTable.getEsOfSteelBar(steelBarType);
            }
        }
        /// <summary>
        /// set箍筋材料类型
        /// </summary>
        public SteelBarType setStirrupParameter
        {
            get { return stirrupType; }
            set
            {
                this.stirrupType = value;
                // fyv feeds Asv_s, Ast1_s, AstL and psv_min, so the stirrup grade affects both the
                // stirrup results and the torsion longitudinal results.
                fyv = MaterialTable.getFyOfSteelBar(stirrupType);
            }
        }
        /// <summary>
        /// 计算参数
        /// </summary>
        public override void parameterCalculate()
        {
            // Mu, lambda and k all use h0, so it is computed first; with the defaults h0 = 500 −
            // 35 = 465 mm.
            h0 = h - a;
            this.Md = this.M * safetyFactor;
            this.Vd = this.V * safetyFactor;
            this.Td = this.T * safetyFactor;
            // Balanced relative compression depth. With β1 = 0.8, fy = 300, εcu = 0.0033 and Es =
            // 200000, fy/(εcu·Es) = 0.4545 and ex_b = 0.8/1.4545 = 0.55.
            ex_b = beta1 / (1 + fy / (e_cu * Es));
            // With the defaults p_max = 0.55×1×14.3/300 ≈ 0.0262.
            p_max = ex_b * alpha1 * fc / fy;
            // Takes the larger of 0.45·ft/fy and 0.002; with the defaults 0.45×1.43/300 ≈ 0.00215
            // wins.
            p_min = (0.45 * ft / fy) > 0.002 ? (0.45 * ft / fy) : 0.002;
            // Mu is the moment carried when x reaches ex_b·h0. With the defaults alpha_s ≈ 0.399
            // and Mu ≈ 308.2e6 N·mm. The outputs compare it with 1e6·Md, because Md is in kN·m.
            alpha_s = ex_b * (1 - 0.5 * ex_b);
            Mu = alpha_s * alpha1 * fc * b * h0 * h0;
            // Wt needs the short side squared, so the sides are sorted here and b and h may be
            // entered either way round; with 250 × 500 the short side is 250.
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

            // Plastic torsional modulus of the rectangle: 250²×(3×500−250)/6 ≈ 13.02e6 mm³ for the
            // defaults.
            Wt = shortSide * shortSide * (3 * longSide - shortSide) / 6.0;
            // Shear span ratio, clamped to 1.5–3 and used only by the PointLoad formulas. The
            // default av = 1 gives 1/465 ≈ 0.002, which the clamp lifts to 1.5.
            lambda = av / h0;
            if (lambda < 1.5)
            {
                lambda = 1.5;
            }
            else if (lambda > 3)
            {
                lambda = 3;
            }

            // Core area and perimeter inside the stirrups: 200 × 450 gives Acor = 90000 mm² and
            // ucor = 1300 mm.
            Acor = bcor * hcor;
            ucor = 2 * (bcor + hcor);
            // Minimum stirrup ratio, here 0.28×1.43/300 ≈ 0.00134; resultOutput repeats the same
            // expression inline.
            psv_min = 0.28 * ft / fyv;
            // Td is in kN·m and Vd in kN, so 1000·Td/Vd is in mm and dividing by b leaves the
            // dimensionless T/(V·b), which is capped at 2. For Td = 20, Vd = 100 and b = 250 the
            // ratio is 0.8, and pstL_min = 0.6×√0.8×1.43/300 ≈ 0.00256.
            if ((1000 * Td / Vd / b) < 2)
            {
                pstL_min = 0.6 * Math.Sqrt(Td / Vd * 1000 / b) * ft / fy;
            }
            else
            {
                pstL_min = 0.6 * Math.Sqrt(2) * ft / fy;
            }

            // k falls linearly from 0.25 at h0/b = 4 to 0.2 at h0/b = 6; for h0/b = 5 it is 0.25 −
            // 0.5×0.05 = 0.225.
            if (h0 / b <= 4)
            {
                k = 0.25;
            }
            else if (h0 / b >= 6)
            {
                k = 0.2;
            }
            else
            {
                k = 0.25 - (((h0 / b) - 4) / 2) * 0.05;
            }
        }

        /// <summary>
        /// 计算
        /// </summary>
        public override void calculation()
        {
            // The derived values are always refreshed first, so changed inputs take effect without
            // a separate call.
            parameterCalculate();

            // Solves M = α1·fc·b·x·(h0 − x/2) for the smaller root, with 2e6 converting Md from
            // kN·m. For Md = 100 and the defaults, 2e8/3575 ≈ 55944, √(216225 − 55944) ≈ 400.4 and
            // x ≈ 64.6 mm. The root is NaN once Md passes α1·fc·b·h0²/2, which is above Mu, so the
            // Mu check in the outputs rejects that case.
            x = h0 - Math.Sqrt(h0 * h0 - 2e6 * Md / alpha1 / fc / b);

            // Force balance gives As. Continuing the example, As = 14.3×250×64.6/300 ≈ 770 mm² and
            // p ≈ 770/125000 ≈ 0.0062, which lies between p_min and p_max. p uses the full height
            // h, not h0.
            As = alpha1 * fc * b * x / fy;
            p = As / (b * h);

            if (loadJudge == LoadType.DistributedLoad)
            {
                // 1000 converts Vd to N and 1e6 converts Td to N·mm, so V·Wt/(T·b·h0) is
                // dimensionless.
                beta_t = 1.5 / (1 + 0.5 * (1000 * Vd) * Wt / (1e6 * Td) / (b * h0));
            }
            else
            {
                beta_t = 1.5 / (1 + 0.2 * (lambda + 1) * (1000 * Vd) * Wt / (1e6 * Td) / (b * h0));
            }
            // beta_t2 keeps the unclamped value so resultOutput can show it before the 0.5–1 clamp
            // below is applied.
            beta_t2 = beta_t;

            if (beta_t <= 0.5)
            {
                beta_t = 0.5;
            }
            else if (beta_t >= 1)
            {
                beta_t = 1;
            }

            // Shear stirrups per spacing: the concrete share, scaled by (1.5 − βt), is taken off
            // 1000·Vd and the rest is carried by fyv·h0. The result is negative when concrete
            // alone suffices.
            if (loadJudge == LoadType.DistributedLoad)
            {
                Asv_s = (1000 * Vd - (1.5 - beta_t) * 0.7 * ft * b * h0) / (fyv * h0);
            }
            else if (loadJudge == LoadType.PointLoad)
            {
                Asv_s = (1000 * Vd - (1.5 - beta_t) * 1.75 / (lambda + 1) * ft * b * h0) / (fyv * h0);
            }

            // Single-leg torsion stirrup per spacing, taken from the torsion equation with the
            // concrete term 0.35·ft·βt·Wt removed; it depends on xi, Acor and fyv.
            Ast1_s = (1e6 * Td - 0.35 * ft * beta_t * Wt) / (1.2 * Math.Sqrt(xi) * fyv * Acor);

            // The total stirrup ratio counts n2 torsion legs plus the shear stirrups. AstL then
            // follows from the strength ratio xi, ucor and the fyv/fy ratio.
            psv = (Asv_s + n2 * Ast1_s) / b;
            AstL = xi * fyv * ucor * Ast1_s / fy;
            pstL = AstL / b / h;
        }

        /// <summary>
        /// 结果输出
        /// </summary>
        /// <returns>string[] 各种参数的结果表述</returns>
        public override string[] resultOutput()
        {
            // All 11 slots are filled only when both the combined stress check and the moment
            // check pass; otherwise only slot 0 is set and the rest stay null.
            string[] resultOut = new string[11];
            // Combined check in N/mm²: the shear stress 1000·Vd/(b·h0) plus the torsion stress
            // 1e6·Td/(0.8·Wt) must not exceed k·βc·fc, and 1e6·Md must not exceed Mu.
            if (1000 * Vd / b / h0 + 1e6 * Td / 0.8 / Wt <= k * beta_c * fc && 1e6 * Md <= Mu)
            {
                resultOut[0] = "验算截面最大承载力：\n" +
                    "V/(b×h0)+T/(0.8×Wt)≤" + k + "βc×fc\n" +
                    "M≤ξ×(1-0.5×ξ)×α1×fc×b×h0²\n截面尺寸满足要求";

                resultOut[1] = "计算βt：\n";

                if (loadJudge == LoadType.DistributedLoad)
                {
                    resultOut[1] += "1.5/[1+0.5Vc×Wt/(Tc×b×h0)]=" + Math.Round(beta_t2, MathTools.Decimal);
                }
                else if (loadJudge == LoadType.PointLoad)
                {
                    resultOut[1] += "1.5/[1+0.2×(λ+1)×Vc×Wt/(Tc×b×h0)]=" + Math.Round(beta_t2, MathTools.Decimal);

                }
                // Reads the clamped beta_t, so the branch reflects the clamp applied in
                // calculation.
                if (beta_t <= 0.5)
                {
                    resultOut[2] = "βt≤0.5，取βt=0.5";
                }
                else if (beta_t >= 1)
                {
                    resultOut[2] = "βt≥1，取βt=1";
                }
                else
                {
                    resultOut[2] = "0.5＜βt＜1，满足条件";
                }

                resultOut[3] = "受剪箍筋配筋计算：Asv/s" +
                    "\n=[V-0.7×(1.5-βt)×ft×b×h0]/(fyv×h0)" +
                    "\n=" + Math.Round(Asv_s, MathTools.Decimal) + "mm";

                resultOut[4] = "受扭箍筋配筋计算：Ast1/s" +
                    "\n=[T-0.35×ft×βt×Wt]/(1.2×ζ^0.5×fyv×Acor)" +
                    "\n=" + Math.Round(Ast1_s, MathTools.Decimal) + "mm";

                resultOut[5] = "受扭纵筋配筋计算：AstL" +
                    "\n=(ζ×fyv×Ast1×ucor)/(fy×s)" +
                    "\n=" + Math.Round(AstL, MathTools.Decimal) + "mm²";

                resultOut[6] = "校核箍筋配筋率：Asv/bs\n=";
                // The left side equals psv and the right side psv_min. The else branch only
                // reports the minimum and does not change Asv_s or Ast1_s.
                if ((n2 * Ast1_s + Asv_s) / b > 0.28 * ft / fyv)
                {
                    resultOut[6] += "(n2×Ast1/s+Asv/s)/b＞0.28×ft/fyv\n满足条件";
                }
                else
                {
                    resultOut[6] += "(n2×Ast1/s+Asv/s)/b≤0.28×ft/fyv" +
                        "\n取Asv/bs=0.28×ft/fyv=" + Math.Round(0.28 * ft / fyv * 100, MathTools.Decimal) + "%";
                }

                resultOut[7] = "校核受扭纵筋配筋率：ρstL" +
                        "\n=AstL/bh";
                // AstL/b/h is the pstL computed in calculation, compared here with pstL_min.
                if ((AstL/ b / h) > pstL_min)
                {
                    resultOut[7] += "＞0.6×[T/(V×b)]^0.5×ft/fy\n满足条件";
                }
                else
                {
                    resultOut[7] += "≤0.6×[T/(V×b)]^0.5×ft/fy" +
                        "\n取Asv/bs=0.6×[T/(V×b)]^0.5×ft/fy" +
                        "\n=" + Math.Round(pstL_min * 100, MathTools.Decimal) + "%";
                }

                resultOut[8] = "截面受压区高度计算：" +
                    "\nM=α1×fc×b×x×(h0-0.5x)" +
                    "\n解得：x=" + Math.Round(x, MathTools.Decimal) + "mm" ;

                resultOut[9] = "受弯纵筋配筋计算：As" +
                    "\n=α1×fc×b×x/fy" +
                    "\n=" + Math.Round(As, MathTools.Decimal) + "mm²";

                resultOut[10] = "校核受弯纵筋配筋率：";
                // Unlike the stirrup checks, this one writes back: an over- or under-reinforced p
                // replaces As with p_max·b·h or p_min·b·h. After this call As holds the reported
                // value, while p keeps the computed ratio.
                if (p > p_max)
                {
                    resultOut[10] += "ρ" +
                        "\n=As/bh＞ξ×α1×fc/fy，超筋梁" +
                        "\n取ρ=ξ×α1×fc/fy=" + Math.Round(p_max * 100, MathTools.Decimal) + "%";
                    As = p_max * b * h;
                }
                else if (p > p_min)
                {
                    resultOut[10] += "\nmax{0.45×ft/fy，0.002}＜ρ＜ξ×α1×fc/fy" +
                        "\n适筋梁，满足条件";
                }
                else
                {
                    resultOut[10] += "\nρ＜max{0.45×ft/fy，0.002}" +
                        "\n少筋梁，取ρ" +
                        "\n=max{0.45×ft/fy，0.002}=" + Math.Round(p_min * 100, MathTools.Decimal) + "%";
                    As = p_min * b * h;
                }
            }
            // These two checks run after the main block and overwrite slot 0. When both fail, the
            // moment message, written last, is the one returned.
            if (1000 * Vd / b / h0 + 1e6 * Td / 0.8 / Wt > k * beta_c * fc)
            {
                resultOut[0] = "验算截面最大承载力：\n" +
                    "V/(b×h0)+T/(0.8×Wt)＞" + k + "βc×fc\n" +
                    "应加大截面尺寸";
            }
            if (1e6 * Md > Mu)
            {
                resultOut[0] = "验算截面最大承载力：\n" +
                    "M＞Mu，应加大截面尺寸";
            }

            return resultOut;
        }

        /// <summary>
        /// 简洁版的结果输出
        /// </summary>
        /// <returns>string[] 各种参数的结果表述</returns>
        public override string[] simpleResultOutput()
        {
            // Three slots, filled only when the same two checks as in resultOutput pass; on
            // failure only slot 0 holds a message.
            string[] resultOut = new string[3];
            if (1000 * Vd / b / h0 + 1e6 * Td / 0.8 / Wt <= k * beta_c * fc && 1e6 * Md <= Mu)
            {
                resultOut[0] = "受弯纵筋配筋面积：As=";
                // Picks the governing As without touching the field: the minimum area below p_min,
                // the computed As below p_max, and the maximum area otherwise. If resultOutput ran
                // first, As may already hold one of these same limit areas.
                if (p < p_min)
                {
                    resultOut[0] += "" + Math.Round(p_min * b * h, MathTools.Decimal) + "mm²";
                    
                }
                else if (p < p_max)
                {
                    resultOut[0] += "" + Math.Round(As, MathTools.Decimal) + "mm²";
                }
                else
                {
                    resultOut[0] += "" + Math.Round(p_max * b * h, MathTools.Decimal) + "mm²";
                }

                resultOut[1] = "扭剪箍筋计算：Asv/s=";
                if ((n2 * Ast1_s + Asv_s) / b > 0.28 * ft / fyv)
                {
                    // Reports the total stirrup area per spacing, n2·Ast1/s + Asv/s, or psv_min·b
                    // when that total is too small.
                    resultOut[1] += "" + Math.Round(n2 * Ast1_s + Asv_s, MathTools.Decimal) + "mm";
                }
                else
                {
                    resultOut[1] += "" + Math.Round(psv_min * b, MathTools.Decimal) + "mm";
                }

                resultOut[2] = "受扭纵筋配筋面积：AstL=";
                // pstL is AstL/(b·h) from calculation; below the minimum the area pstL_min·b·h is
                // shown instead.
                if (pstL > pstL_min)
                {
                    resultOut[2] += "" + Math.Round(AstL, MathTools.Decimal) + "mm²";
                }
                else
                {
                    resultOut[2] += "" + Math.Round(pstL_min * b * h, MathTools.Decimal) + "mm²";
                }
            }
            else
            {
                resultOut[0] = "截面承载力不足\n请增大截面尺寸";
            }
            return resultOut;
        }
    }
}
