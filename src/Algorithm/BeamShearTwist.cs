using System;

namespace Algorithm
{
    /// <summary>
    /// 根据《混凝土结构设计规范》（GB50010-2010）
    /// 以下简称《规范》第6.4章 受扭构件的承载力计算
    /// 进行矩形截面混凝土受扭构件的承载力计算
    /// 
    /// 依照《规范》说明：计算时，应按截面的实际尺寸求ζ和Wt值，
    /// 矩形截面的b应取长边尺寸，h取短边尺寸。
    /// 
    /// 父类：BasicClass
    /// 
    /// 直接使用函数calculation()进行迭代计算
    /// </summary>
    public class BeamShearTwist : BasicClass
    {
        /// <summary>
        /// 计算类型
        /// </summary>
        public enum CalculationType
        {
            UnderReinforcedBeam,    // 少筋梁
            ProperlyReinforcedBeam, // 适筋梁
            overLoaded              // 超载
        }

        /// <summary>
        /// 计算类型：若是集中荷载为主，则lambda有参与计算。/
        /// 反之若是均布荷载为主，则lambda不参与计算。
        /// 如果包含集中荷载则按集中荷载计算。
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
        public SteelBarType longitudinalBarType = SteelBarType.HRB335;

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
        public double a = 25;

        /// <summary>
        /// 箍筋内表面范围内截面核心部分的短边长度，单位mm
        /// 注意是长边和短边与右图定义相反
        /// </summary>
        public double bcor = 450;

        /// <summary>
        /// 箍筋内表面范围内截面核心部分的长边长度，单位mm
        /// </summary>
        public double hcor = 200;

        /// <summary>
        /// 梁截面有效高度，单位mm
        /// </summary>
        public double h0;

        /// <summary>
        /// 混凝土轴心抗拉强度设计值，单位Mpa
        /// </summary>
        public double ft = 1.43;

        /// <summary>
        /// 混凝土轴心抗压强度设计值，单位Mpa
        /// </summary>
        public double fc = 14.3;

        /// <summary>
        /// 屈服强度折减系数
        /// 当混凝土强度等级不超过C50时，取βc = 1.0
        /// 当混凝土强度等级为C80时，取βc = 0.8
        /// 其间按线性内插法确定
        /// </summary>
        public double beta_c = 1.0;

        /// <summary>
        /// 箍筋内表面范围内截面核心部分的面积，单位mm²
        /// </summary>
        public double Acor;

        /// <summary>
        /// 核心截面周长ucor，单位mm
        /// </summary>
        public double ucor;

        /// <summary>
        /// 抗扭纵筋与箍筋配筋强度比值ζ(取 0.6 ＜ζ＜1.7，
        /// 当ζ＜0.6时，取ζ= 0.6；
        /// 当ζ＞1.7时，取ζ= 1.7。)
        /// </summary>
        public double xi;

        /// <summary>
        /// 截面受扭塑性抵抗矩，单位mm³
        /// </summary>
        public double Wt;

        /// <summary>
        /// 截面尺寸影响系数
        /// </summary>
        public double k;

        /// <summary>
        /// 抗扭纵筋抗拉强度设计值，单位Mpa
        /// </summary>
        public double fy = 300;

        /// <summary>
        /// 抗扭纵筋配筋面积，单位mm²
        /// </summary>
        public double AstL = 1;

        /// <summary>
        /// 抗扭纵筋配筋率
        /// </summary>
        public double pstL;

        /// <summary>
        /// 抗扭纵筋配筋最小配筋率
        /// </summary>
        public double pstL_min;

        /// <summary>
        /// 箍筋抗拉强度设计值，单位Mpa
        /// </summary>
        public double fyv = 300;

        /// <summary>
        /// 受剪箍筋配筋面积，单位mm²
        /// </summary>
        public double Asv = 1;

        /// <summary>
        /// 单肢受剪箍筋配筋面积，单位mm²
        /// </summary>
        public double Asv1 = 1;

        /// <summary>
        /// 受剪箍筋配筋率
        /// </summary>
        public double psv;

        /// <summary>
        /// 受剪箍筋最小配筋率
        /// </summary>
        public double psv_min;

        /// <summary>
        /// 受扭箍筋配筋面积，单位mm²
        /// </summary>
        public double Ast = 1;

        /// <summary>
        /// 单肢受扭箍筋配筋面积，单位mm²
        /// </summary>
        public double Ast1 = 1;

        /// <summary>
        /// 受剪箍筋肢数
        /// 注意受扭箍筋肢数与受剪箍筋肢数最好相同
        /// </summary>
        public double n;

        /// <summary>
        /// 受扭箍筋肢直径，mm
        /// </summary>
        public double dv;

        /// <summary>
        /// 受扭箍筋间距，单位mm
        /// </summary>
        public double s = 1;

        /// <summary>
        /// 梁截面较短边的长度，单位mm
        /// </summary>
        public double shortSide;

        /// <summary>
        /// 梁截面较长边的长度，单位mm
        /// </summary>
        public double longSide;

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
        /// 计算类型
        /// 1.少筋梁
        /// 2.适筋梁
        /// 3.超载
        /// </summary>
        private CalculationType caseJudge = CalculationType.ProperlyReinforcedBeam;

        /// <summary>
        /// 集中荷载还是均布荷载
        /// </summary>
        public LoadType loadJudge;

        /// <summary>
        /// 弯剪扭构件条件下受剪承载力系数
        /// </summary>
        public double alpha_cv;

        /// <summary>
        /// 截面极限抗扭承载力，单位N·mm
        /// </summary>
        public double T;

        /// <summary>
        /// 截面极限抗剪承载力，单位N
        /// </summary>
        public double V;

        /// <summary>
        /// 剪跨比参数
        /// </summary>
        public double lambda = 1;

        /// <summary>
        /// 剪跨
        /// </summary>
        public double av = 1;

        /// <summary>
        /// 最大迭代次数
        /// </summary>
        public int iterMax = 1000;

        /// <summary>
        /// 迭代次数计数
        /// </summary>
        public int iter = 1;

        /// <summary>
        /// 迭代误差值
        /// </summary>
        public double tol = 0.001;

        /// <summary>
        /// 计算结果提示值
        /// </summary>
        public string warning = "计算成功";

        /// <summary>
        /// Divides the reported V and T in the output only; calculation() itself never scales by
        /// it, so capacities are computed unfactored.
        /// </summary>
        public double safetyFactor = 1;

        /// <summary>
        /// 构造函数
        /// </summary>
        public BeamShearTwist() { }

        /// <summary>
        /// set混凝土参数
        /// </summary>
        public ConcreteType setConcreteParameter
        {
            // Setting this property also refreshes ft, fc and beta_c from MaterialTable; assigning
            // concreteType directly leaves those three stale.
            get { return concreteType; }
            set {
                this.concreteType = value;
                this.ft = MaterialTable.getFtOfConcrete(concreteType);
                this.fc = MaterialTable.getFcOfConcrete(concreteType);
                this.beta_c = MaterialTable.getBetacOfConcrete(concreteType);
            }
        }

        /// <summary>
        /// set抗扭纵筋材料类型
        /// </summary>
        public SteelBarType setLongitudinalBarParameter
        {
            get { return longitudinalBarType; }
            set {
                // Only fy follows the bar type; assigning longitudinalBarType directly keeps the
                // old fy.
                this.longitudinalBarType = value;
                this.fy = MaterialTable.getFyOfSteelBar(longitudinalBarType);
            }
        }

        /// <summary>
        /// set箍筋材料类型
        /// </summary>
        public SteelBarType setStirrupParameter
        {
            get { return stirrupType; }
            set {
                this.stirrupType = value;
                this.fyv = MaterialTable.getFyOfSteelBar(stirrupType);
            }
        }

        /// <summary>
        /// 计算抗扭配筋强度比值和配筋计算系数
        /// </summary>
        public override void parameterCalculate()
        {
            // Everything below assumes mm and MPa; h0 must be positive or lambda, k and the later
            // divisions by h0 break.
            h0 = h - a;
            // Shear span ratio clamped to [1.5, 3]; e.g. av=1000, h0=475 gives 2.105 and stays,
            // av=300 gives 0.63 and becomes 1.5.
            lambda = av / h0;
            if (lambda < 1.5)
            {
                lambda = 1.5;
            }
            else if (lambda > 3)
            {
                lambda = 3;
            }
            // With neither load type matched alpha_cv keeps its previous value; the enum has only
            // these two members.
            if (loadJudge == LoadType.DistributedLoad)
            {
                alpha_cv = 0.7;
            }
            else if (loadJudge == LoadType.PointLoad)
            {
                // For lambda in [1.5, 3] this gives alpha_cv from 0.70 down to 0.4375.
                alpha_cv = 1.75 / (1 + lambda);
            }

            // Core area and perimeter from the stirrup core; with the defaults 450×200 gives
            // Acor=90000 mm² and ucor=1300 mm.
            Acor = bcor * hcor;
            ucor = 2 * (bcor + hcor);
            // When n is 0 the stirrup areas are not derived from dv, and Asv, Ast1 and Ast keep
            // whatever values they already hold.
            if (n != 0)
            {
                // Single-leg area of a round bar, πd²/4; e.g. dv=8 gives 50.27 mm².
                Asv1 = Math.PI * dv * dv / 4.0;
                Asv = Asv1 * n;
                Ast1 = Math.PI * dv * dv / 4.0;
                Ast = n * Ast1;
            }

            // Strength ratio ζ = fy·AstL·s / (fyv·Ast1·ucor); a zero Ast1 or ucor makes this
            // infinite, which the clamp below turns into 1.7.
            xi = (fy * AstL * s) / (fyv * Ast1 * ucor);

            // ζ is held inside [0.6, 1.7] before its square root is used in T.
            if (xi <= 0.6)
            {
                xi = 0.6;
            }
            else if (xi >= 1.7)
            {
                xi = 1.7;
            }

            // Wt uses the actual short and long sides regardless of which of b or h is larger.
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

            // Wt = s²(3L − s)/6; for 250×500 this is 250²×1250/6 ≈ 1.302e7 mm³.
            Wt = shortSide * shortSide * (3 * longSide - shortSide) / 6.0;
            // k is 0.25 up to h0/b=4, 0.2 from 6, linear between; e.g. h0/b=5 gives 0.225.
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
            // Reinforcement ratios use the full section b·h, not b·h0.
            pstL = AstL / (b * h);
            psv = Ast / (b * s);

            // Recomputes k with the same inputs, so the result equals the one just above.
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
        /// 计算配筋计算系数βt
        /// </summary>
        /// <returns>配筋计算系数βt</returns>
        public double beta_tCalculation()
        {
            // Local variable shadows the beta_t field; the result reaches the field only through
            // the caller's assignment.
            double beta_t;
            // 均布荷载为主
            if (loadJudge == LoadType.DistributedLoad)
            {
                // V is in N and T in N·mm here, so the ratio V·Wt/(T·b·h0) is dimensionless.
                beta_t = 1.5 / (1 + 0.5 * V * Wt / T / (b * h0));
            }
            else
            {
                // Point-load form replaces the 0.5 with 0.2(λ+1); at λ=1.5 that is 0.5, matching
                // the distributed case.
                beta_t = 1.5 / (1 + 0.2 * (lambda + 1) * V * Wt / T / (b * h0));
            }

            // βt is limited to [0.5, 1] before it is used to split concrete capacity between shear
            // and torsion.
            if (beta_t <= 0.5)
            {
                beta_t = 0.5;
            }
            else if (beta_t >= 1)
            {
                beta_t = 1;
            }

            return beta_t;
        }

        /// <summary>
        /// 确定抗扭配筋强度比值后进行迭代计算。
        /// 设定初值：
        /// beta_t=1
        /// 计算：
        /// V = (1.5 - beta_t) * alpha_cv * ft * b * h0 + fyv * Asv / s * h0;
        /// T = 0.35 * beta_t * ft * Wt + 1.2 * Math.Sqrt(xi) * fyv * Ast1 * Acor / s;
        /// beta_t = beta_tCalculation();
        /// 迭代结束：
        /// |△beta_t|＜tol，或达到最大迭代次数
        /// </summary>
        public override void calculation()
        {
            // Derived values must be refreshed first; the loop below reads alpha_cv, xi, Wt, Acor
            // and Asv.
            parameterCalculate();

            // Each run starts from a properly reinforced case and the first iteration.
            caseJudge = CalculationType.ProperlyReinforcedBeam;
            iter = 1;
            warning = "计算成功";
            // Starting guess βt=1 gives the concrete share of shear the factor (1.5 − 1)=0.5.
            beta_t = 1;
            V = (1.5 - beta_t) * alpha_cv * ft * b * h0 + fyv * Asv / s * h0;
            T = 0.35 * beta_t * ft * Wt + 1.2 * Math.Sqrt(xi) * fyv * Ast1 * Acor / s;
            // beta_t2 keeps the previous βt so the loop condition compares successive estimates.
            beta_t2 = beta_t;
            beta_t = beta_tCalculation();

            // 迭代流程
            // 迭代误差小于预设值，或超过最大迭代次数后
            // 迭代终止
            while (Math.Abs(beta_t2 - beta_t) >= tol)
            {
                V = (1.5 - beta_t) * alpha_cv * ft * b * h0 + fyv * Asv / s * h0;
                T = 0.35 * beta_t * ft * Wt + 1.2 * Math.Sqrt(xi) * fyv * Ast1 * Acor / s;
                beta_t2 = beta_t;
                beta_t = beta_tCalculation();
                iter += 1;
                if (iter >= iterMax)
                {
                    this.warning = "迭代错误：达到最大迭代次数";
                    break;
                }
            }

            // The ratio T/(V·b) is capped at 2 for the minimum longitudinal torsion ratio; T/V
            // is in mm, so T/(V·b) is dimensionless.
            if (T / V / b < 2)
            {
                pstL_min = 0.6 * Math.Sqrt(T / V / b) * ft / fy;
            }
            else
            {
                pstL_min = 0.6 * Math.Sqrt(2) * ft / fy;
            }

            pstL = AstL / b / h;

            // Each check below may overwrite caseJudge; the overload check runs last, so
            // overLoaded wins over UnderReinforcedBeam.
            if (pstL < pstL_min)
            {
                caseJudge = CalculationType.UnderReinforcedBeam;
            }
            // Minimum stirrup ratio uses the combined shear and torsion stirrup area against
            // 0.28·ft/fyv.
            if ((Ast + Asv) / b / s < 0.28 * ft / fyv)
            {
                caseJudge = CalculationType.UnderReinforcedBeam;
            }
            // 截面最大承载力校核
            if (V / b / h0 + T / 0.8 / Wt > k * beta_c * fc)
            {
                caseJudge = CalculationType.overLoaded;
            }
        }

        /// <summary>
        /// 结果输出
        /// </summary>
        /// <returns>string[]各种参数的结果表述</returns>
        public override string[] resultOutput()
        {
            // Slot 3 stays null when pstL < pstL_min, and slot 4 stays null for an
            // under-reinforced result; callers must accept null entries.
            string[] resultOut = new string[5];
            resultOut[0] = "假定βt=1\n通过迭代，\n计算截面极限抗剪承载力V和极限抗扭承载力T";
            resultOut[1] = "经过" + iter + "次迭代，"
                + "\n考虑安全系数后截面极限抗剪承载力为" + Math.Round(V / 1000 / safetyFactor, MathTools.Decimal) + "kN，"
                + "\n截面极限抗扭承载力为" + Math.Round(T / 1e6 / safetyFactor, MathTools.Decimal) + "kN·m";

            resultOut[2] = "验算抗扭纵筋最小配筋率：\n";
            // 验算最小抗扭纵筋配筋率
            if (pstL > pstL_min)
            {
                resultOut[2] += "＞0.6×[T/(V×b)]^0.5×ft/fy\n满足条件";
            }
            else
            {
                resultOut[2] += "≤0.6×[T/(V×b)]^0.5×ft/fy，" +
                    "\n少筋梁" +
                    "\n截面最大承载力满足V/(b×h0)+T/Wt=0.7×ft×v";
            }
            // 验算最小箍筋配筋率
            if (pstL >= pstL_min)
            {
                resultOut[3] = "验算箍筋最小配筋率：\n";
                if ((Ast + Asv) / b / s >= 0.28 * ft / fyv)
                {
                    resultOut[3] += "(Ast+Asv)/(b×s)≥0.28×ft×fyv\n满足条件";
                }
                else
                {
                    resultOut[3] += "(Ast+Asv)/(b×s)＜0.28×ft×fyv，" +
                        "\n少筋梁" +
                        "\n截面最大承载力满足V/(b×h0)+T/Wt=0.7×ft×v";
                }
            }
            // 验算截面最大承载力校核
            if (caseJudge != CalculationType.UnderReinforcedBeam)
            {
                resultOut[4] = "验算截面最大承载力：\n";
                if (V / b / h0 + T / 0.8 / Wt <= k * beta_c * fc)
                {
                    resultOut[4] += "V/(b×h0)+T/(0.8×Wt)≤" + Math.Round(k, MathTools.Decimal) + "βc×fc\n满足条件";
                }
                else
                {
                    resultOut[4] += "V/(b×h0)+T/(0.8×Wt)＞" + Math.Round(k, MathTools.Decimal) + "βc×fc，" +
                        "截面极限承载力取V/(b×h0)+T/(0.8×Wt)=" + Math.Round(k, MathTools.Decimal) + "βc×fc×v";
                }
            }

            return resultOut;
        }

        /// <summary>
        /// 简洁版的结果输出
        /// </summary>
        /// <returns>string[]各种参数的结果表述</returns>
        public override string[] simpleResultOutput()
        {
            // Slot 1 is filled only in the normal case; the other two cases leave it null.
            string[] resultOut = new string[2];
            if (caseJudge == CalculationType.overLoaded)
            {
                resultOut[0] = "配筋强度超过截面最大承载力\n" +
                        "截面极限承载力满足\n" +
                        "V/(b×h0)+T/(0.8×Wt)=" + Math.Round(k, MathTools.Decimal) + "βc×fc×v";
            }
            else if (caseJudge == CalculationType.UnderReinforcedBeam)
            {
                resultOut[0] = "少筋梁\n" +
                        "截面最大承载力满足\n" +
                        "V/(b×h0)+T/Wt=0.7×ft×v";
            }
            else
            {
                resultOut[0] = "截面极限抗剪承载力为：" + Math.Round(V / 1000 / safetyFactor, MathTools.Decimal) + "kN";
                resultOut[1] = "截面极限抗扭承载力为：" + Math.Round(T / 1e6 / safetyFactor, MathTools.Decimal) + "kN·m";
            }
            return resultOut;
        }
    }
}
