/*
 * Computes the torsional capacity of a rectangular reinforced-concrete section and formats the
 * steps as text. The setter properties refresh ft, fc, betac, fy and fyv from MaterialTable;
 * assigning the enum fields directly leaves those strengths unchanged. calculation runs
 * parameterCalculate to derive the core dimensions, the strength ratio xi, the plastic modulus Wt,
 * the section limit Tu_max and the two reinforcement ratios. It then picks one of two capacity
 * formulas, caps the result at Tu_max and divides by safetyFactor. The output methods only read
 * these fields and must follow calculation.
 */
using System;
using UnityEngine;
namespace Algorithm
{
    /// <summary>
    /// 梁受扭构件
    /// </summary>
    public class BeamTwist : BasicClass
    {
        /// <summary>
        /// 计算类型
        /// </summary>
        public enum CalculationType
        {
            /// <summary>
            /// 少筋梁
            /// </summary>
            UnderReinforcedBeam,
            /// <summary>
            /// 适筋梁
            /// </summary>
            ProperlyReinforcedBeam,
        }
        #region 输入参数
        /// <summary>
        /// 混凝土类型
        /// </summary>
        public ConcreteType concreteType = ConcreteType.C30;

        /// <summary>
        /// 纵筋钢筋类型
        /// </summary>
        public SteelBarType longitudinalBarType = SteelBarType.HRB335;

        /// <summary>
        /// 箍筋钢筋类型
        /// </summary>
        public SteelBarType stirrupType = SteelBarType.HRB335;

        /// <summary>
        /// 截面宽
        /// </summary>
        public double b = 250;

        /// <summary>
        /// 截面高
        /// </summary>
        public double h = 500;

        /// <summary>
        /// 受拉区纵向筋合力点至截面近边的距离
        /// </summary>
        public double a = 25;

        /// <summary>
        /// 箍筋肢数
        /// </summary>
        public double n;

        /// <summary>
        /// 箍筋竖放直径
        /// </summary>
        public double dv = 1;

        /// <summary>
        /// 箍筋间距
        /// </summary>
        public double s = 1;

        /// <summary>
        /// 箍筋范围内角纵筋中心线之间的水平距离
        /// </summary>
        public double bcor = 200;

        /// <summary>
        /// 箍筋范围内角纵筋中心线之间的垂直距离
        /// </summary>
        public double hcor = 450;
        #endregion

        #region 中间参数
        /// <summary>
        /// 混凝土抗拉强度设计值
        /// </summary>
        public double ft = 1.43;

        /// <summary>
        /// 混凝土抗压强度设计值
        /// </summary>
        public double fc = 14.3;

        /// <summary>
        /// 混凝土强度影响系数
        /// </summary>
        public double betac = 1;

        /// <summary>
        /// 钢筋抗拉强度设计值
        /// </summary>
        public double fy = 300;

        /// <summary>
        /// 抗扭单肢箍筋的截面面积
        /// </summary>
        public double AstL = 1;

        /// <summary>
        /// 箍筋屈服强度设计值
        /// </summary>
        public double fyv = 300;
        #endregion

        #region 计算参数
        /// <summary>
        /// 截面有效高度
        /// </summary>
        public double h0;

        /// <summary>
        /// 箍筋单肢面积
        /// </summary>
        public double Ast1;

        /// <summary>
        /// 箍筋同一截面面积
        /// </summary>
        public double Ast;

        /// <summary>
        /// 截面核心部分的面积
        /// </summary>
        public double Acor;

        /// <summary>
        /// 截面核心部分的周界长度
        /// </summary>
        public double ucor;

        /// <summary>
        /// 抗扭纵筋和抗扭箍筋的配筋强度比
        /// </summary>
        public double xi;

        /// <summary>
        /// 截面塑性抵抗矩
        /// </summary>
        public double Wt;

        /// <summary>
        /// 相关系数
        /// </summary>
        public double k;

        /// <summary>
        /// 截面总大扭矩
        /// </summary>
        public double Tu_max;

        /// <summary>
        /// 纵筋配筋率
        /// </summary>
        public double pd;

        /// <summary>
        /// 纵筋最小配筋率
        /// </summary>
        public double pd_min;

        /// <summary>
        /// 箍筋配筋率
        /// </summary>
        public double psv;

        /// <summary>
        /// 箍筋最小配筋率
        /// </summary>
        public double psv_min;

        /// <summary>
        /// 短边
        /// </summary>
        private double shortSide;

        /// <summary>
        /// 长边
        /// </summary>
        private double longSide;

        /// <summary>
        /// 计算截面容许最大扭矩
        /// </summary>
        public double Ta;

        /// <summary>
        /// 计算截面容许最大扭矩
        /// </summary>
        public double Tb;

        /// <summary>
        /// 安全系数
        /// </summary>
        public double safetyFactor = 1;

        /// <summary>
        /// 受扭承载力设计值
        /// </summary>
        public double T;

        /// <summary>
        /// 计算类型
        /// </summary>
        public BeamTwist.CalculationType caseJudge;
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
                // ft feeds Ta and both minimum ratios; fc and betac feed Tu_max.
                this.ft = MaterialTable.getFtOfConcrete(concreteType);
                this.fc = MaterialTable.getFcOfConcrete(concreteType);
                this.betac = MaterialTable.getBetacOfConcrete(concreteType);
            }
        }

        /// <summary>
        /// 设置纵筋参数
        /// </summary>
        public SteelBarType setLongitudinalBarParameter
        {
            get { return this.longitudinalBarType; }
            set
            {
                longitudinalBarType = value;                
                // fy enters xi and the longitudinal minimum ratio pd_min.
                this.fy = MaterialTable.getFyOfSteelBar(longitudinalBarType);
            }
        }

        /// <summary>
        /// 设置箍筋参数
        /// </summary>
        public SteelBarType setStirrupParameter
        {
            get { return this.stirrupType; }
            set
            {
                stirrupType = value;
                // fyv enters xi, the stirrup term of Ta and psv_min.
                this.fyv = MaterialTable.getFyOfSteelBar(stirrupType);                
            }
        }
        #endregion

        #region 日常计算
        /// <summary>
        /// 参数计算
        /// </summary>
        public override void parameterCalculate()
        {
            h0 = h - a;
            // Core area and perimeter come from the corner-bar spacings; the defaults 200 × 450
            // give Acor = 90000 and ucor = 1300.
            Acor = bcor * hcor;
            ucor = 2 * (bcor + hcor);
            // With n = 0 this block is skipped, so Ast1 and Ast keep their earlier values, and xi
            // below uses that Ast1.
            if (n != 0)
            {
                Ast1 = Math.PI / 4 * dv * dv;
                Ast = n * Ast1;
            }
            // The ratio of longitudinal to stirrup strength uses the single-leg area Ast1 rather
            // than the total Ast, and is then clamped to [0.6, 1.7].
            xi = fy * AstL * s / (fyv * Ast1 * ucor);
            if (xi <= 0.6)
            {
                xi = 0.6;
            }
            if (xi >= 1.7)
            {
                xi = 1.7;
            }
            //短边
            if (b >= h)
            {
                // The side lengths are kept in fields because resultOutput prints them in the Wt
                // formula; a square section takes this branch with both sides equal.
                longSide = b;
                shortSide = h;
            }
            else
            {
                longSide = h;
                shortSide = b;
            }
            //塑性抵抗矩
            Wt = shortSide * shortSide * (3 * longSide - shortSide) / 6;
            //计算截面最大承载力
            if (h0 / b <= 4)
            {
                // The defaults give Wt = 250² × (3 × 500 − 250) / 6 ≈ 13,020,833 mm³ and h0/b =
                // 475 / 250 = 1.9, so k = 0.2 here.
                this.k = 0.2;
            }
            else if (h0 / b >= 6)
            {
                this.k = 0.16;
            }
            else
            {
                // Linear between 0.2 at h0/b = 4 and 0.16 at 6; h0/b = 5 gives 0.18.
                this.k = 0.2 - 0.02 * (h0 / b - 4);
            }
            // Dividing by 10⁶ turns N·mm into kN·m; the defaults give 0.2 × 14.3 × 13,020,833 /
            // 10⁶ ≈ 37.24 kN·m.
            this.Tu_max = this.k * this.betac * this.fc * Wt / 1000000;
            //计算纵筋配筋率
            this.pd = AstL / (b * h);
            // pd is taken over the full height h, not h0. With ft = 1.43 and fy = 300 the minimum
            // is about 0.00405.
            this.pd_min = 0.85 * this.ft / this.fy;

            //計算箍筋配筋率
            this.psv = Ast / (b * s);
            // psv uses the total stirrup area Ast; the same strengths give a minimum of about
            // 0.00133.
            this.psv_min = 0.28 * this.ft / this.fyv;
        }
        /// <summary>
        /// 计算
        /// </summary>
        public override void calculation()
        {
            // All derived values are rebuilt first so that the case test below sees the current
            // inputs.
            parameterCalculate();
            //判断计算类型
            if (this.pd >= this.pd_min && this.psv >= this.psv_min)
            {
                // Both ratios must reach their minimums for the reinforced formula; failing either
                // one selects the concrete-only case.
                this.caseJudge = CalculationType.ProperlyReinforcedBeam;
                // The concrete term is added to a stirrup term scaled by the square root of the
                // clamped xi; for the defaults, the concrete part alone is 0.35 × 1.43 ×
                // 13,020,833 / 10⁶ ≈ 6.52 kN·m.
                this.Ta = 0.35 * this.ft * this.Wt + 1.2 * Math.Sqrt(this.xi) * this.fyv * this.Ast1 * this.Acor / this.s;
                this.Ta /= 1000000;
            }
            else
            {
                this.caseJudge = CalculationType.UnderReinforcedBeam;
                // Under-reinforced capacity is taken from concrete alone, 0.7·ft·Wt.
                this.Ta = 0.7 * this.ft * this.Wt;
                // The defaults give 0.7 × 1.43 × 13,020,833 / 10⁶ ≈ 13.03 kN·m.
                this.Ta /= 1000000;
            }

            // Tb is the smaller of Ta and Tu_max, and safetyFactor is applied only after this cap.
            if (this.Ta > this.Tu_max)
            {
                this.Tb = this.Tu_max;
            }
            else
            {
                this.Tb = this.Ta;
            }
            this.T = this.Tb / this.safetyFactor;
        }
        /// <summary>
        /// 结果输出
        /// </summary>
        /// <returns></returns>
        public override string[] resultOutput()
        {
            // All ten slots are filled; slot 7 follows caseJudge and the rest come from the stored
            // values.
            string[] str = new string[10];
            str[0] = "计算截面塑性抵抗矩：Wt\n=" + this.shortSide + "×" 
                + this.shortSide + "×(3×" + this.longSide + "-"
                + this.shortSide + ")/6" + "\n=" + Math.Round(this.Wt,MathTools.Decimal) + "mm³";
            str[1] = "计算纵筋配筋率：ρd\n=AstL/(bh)=" + Math.Round(100 * this.pd,MathTools.Decimal) + "%";
            str[2] = "计算纵筋最小配筋率：ρdmin\n=0.85×ft/fy=" + Math.Round(100 * this.pd_min,MathTools.Decimal) + "%";
            str[3] = "计算箍筋配筋率：ρsv\n=Ast/(bs)=" + Math.Round(100 * this.psv,MathTools.Decimal) + "%";
            str[4] = "计算箍筋最小配筋率：ρsvmin\n=0.28×ft/fyv=" + Math.Round(100 * this.psv_min,MathTools.Decimal) + "%";
            // Slot 5 reports both comparisons and calls the beam under-reinforced unless both
            // pass, which matches the test in calculation.
            if (this.pd < this.pd_min)
            {
                str[5] = "ρd＜ρdmin,";
                if (this.psv < this.psv_min)
                {
                    str[5] += "ρsv＜ρsvmin" + "\n为少筋梁";
                }
                else
                {
                    str[5] += "ρsv≥ρsvmin" + "\n为少筋梁";
                }
            }
            else
            {
                str[5] = "ρd≥ρdmin,";
                if (this.psv < this.psv_min)
                {
                    str[5] += "ρsv＜ρsvmin" + "\n为少筋梁";
                }
                else
                {
                    str[5] += "ρsv≥ρsvmin" + "\n为适筋梁";
                }
            }
            str[6] = "计算ζ：ζ\n=fy×AstL×s/(fyv*Ast1*ucor)\n="+ Math.Round(this.xi,MathTools.Decimal);
            if (this.caseJudge == CalculationType.ProperlyReinforcedBeam)
            {
                str[7] = "计算截面容许最大扭矩：T\n=" + "0.35×ft×Wt+1.2×ζ^0.5×fyv×Ast1×Acor/s"
                    + "\n=" + Math.Round(this.Ta,MathTools.Decimal) + "kN·m";
            }
            else if (this.caseJudge == CalculationType.UnderReinforcedBeam)
            {
                str[7] = "计算截面容许最大扭矩：T\n=" + "0.7×ft×Wt"
                    + "\n=" + Math.Round(this.Ta,MathTools.Decimal) + "kN·m";
            }
            str[8] = "计算截面最大承载力：Tu,max\n="  + Math.Round(this.k,MathTools.Decimal)
                + "×βc×ft×Wt="+ Math.Round(this.Tu_max,MathTools.Decimal) + "kN·m";
            str[9] = "T=min{T,Tu,max}/γ0 " 
                + "\n=" + Math.Round(this.T,MathTools.Decimal) + "kN·m";
            return str;
        }

        /// <summary>
        /// 结果简要输出
        /// </summary>
        /// <returns></returns>
        public override string[] simpleResultOutput()
        {
            string[] resultOut = new string[2];
            if (this.caseJudge == CalculationType.UnderReinforcedBeam)
            {
                resultOut[0] = "少筋梁";
            }
            else if (this.caseJudge == CalculationType.ProperlyReinforcedBeam)
            {
                resultOut[0] = "适筋梁";
            }
            resultOut[1] = "极限抗扭承载力为：T=" + Math.Round(this.T, MathTools.Decimal) + "kN·m";
            return resultOut;
        }
        #endregion
    }
}
