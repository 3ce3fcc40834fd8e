/*
 * Computes the shear capacity of a rectangular reinforced-concrete beam section from its concrete,
 * stirrups and bent-up bars, then formats the working as text. The material strengths ft, fc,
 * betac, fyv and fy are refreshed only through the three setter properties, which look them up in
 * MaterialTable; writing the enum fields directly leaves the old strengths in place. calculation
 * first runs parameterCalculate to derive h0, the stirrup areas, the ratios and alpha_cv. It then
 * picks a case, sums the force terms, divides by safetyFactor and caps the result at the section
 * limit. resultOutput and simpleResultOutput only read the fields left by calculation, so they
 * must run after it.
 */
using System;
using UnityEngine;

namespace Algorithm
{
    public class BeamShear : BasicClass
    {
        /// <summary>
        /// 计算类型
        /// </summary>
        public enum CalculationType
        {
            /// <summary>
            /// 适筋梁
            /// </summary>
            NormalBeam,
            /// <summary>
            /// 少箍梁
            /// </summary>
            StirrupShortageBeam,
            /// <summary>
            /// s大于smax
            /// </summary>
            SShortageBeam,
        }

        /// <summary>
        /// 荷载类型
        /// </summary>
        public enum LoadType
        {
            /// <summary>
            /// 主要以集中荷载为主
            /// </summary>
            PointLoad,
            /// <summary>
            /// 主要以均布荷载为主
            /// </summary>
            DistributedLoad,
        }

        #region 输入参数
        /// <summary>
        /// 混凝土类型
        /// </summary>
        public ConcreteType concreteType = ConcreteType.C30;

        /// <summary>
        /// 箍筋钢筋类型
        /// </summary>
        public SteelBarType stirrupType = SteelBarType.HRB335;

        /// <summary>
        /// 弯起筋钢筋类型
        /// </summary>
        public SteelBarType bendUpBarType = SteelBarType.HRB335;

        /// <summary>
        /// 截面宽
        /// </summary>
        public double b = 500;

        /// <summary>
        /// 截面高
        /// </summary>
        public double h = 250;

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
        /// 配置弯起钢筋计算
        /// </summary>
        public double Asb = 1;

        /// <summary>
        /// 弯起筋和梁纵轴线夹角
        /// </summary>
        public double alpha = 45;

        /// <summary>
        /// 安全系数
        /// </summary>
        public double safetyFactor = 1;

        /// <summary>
        /// 计算截面的剪跨
        /// </summary>
        public double av = 1;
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
        /// 箍筋屈服强度设计值
        /// </summary>
        public double fyv = 300;

        /// <summary>
        /// 钢筋抗拉强度设计值
        /// </summary>
        public double fy = 300;
        #endregion

        #region 计算参数
        /// <summary>
        /// 截面有效高度
        /// </summary>
        public double h0;

        /// <summary>
        /// 箍筋最大间距
        /// </summary>
        public double s_max;

        /// <summary>
        /// 箍筋单肢面积
        /// </summary>
        public double Asv1;

        /// <summary>
        /// 箍筋同一截面面积
        /// </summary>
        public double Asv;

        /// <summary>
        /// 第一个配箍率因子
        /// </summary>
        public double k;

        /// <summary>
        /// 第二个配箍率因子
        /// </summary>
        public double alpha_cv = 0.7;

        /// <summary>
        /// 配箍率
        /// </summary>
        public double psv;

        /// <summary>
        /// 最小配箍率
        /// </summary>
        public double psv_min;

        /// <summary>
        /// 计算截面最大承载力
        /// </summary>
        public double Vu_max;

        /// <summary>
        /// 荷载剪跨比系数
        /// </summary>
        public BeamShear.LoadType loadJudge;

        /// <summary>
        /// 剪跨比
        /// </summary>
        public double lambda;

        /// <summary>
        /// 剪力纯砼
        /// </summary>
        public double Vc;

        /// <summary>
        /// 剪力箍筋
        /// </summary>
        public double Vs;

        /// <summary>
        /// 剪力弯起筋
        /// </summary>
        public double Vb;

        /// <summary>
        /// 受剪承载力
        /// </summary>
        public double V;

        /// <summary>
        /// 计算类型
        /// </summary>
        public BeamShear.CalculationType caseJudge;

        /// <summary>
        /// 计算类型
        /// </summary>
        public string typeOutput;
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
                // The enum is stored first so the three lookups below read the new grade; ft feeds
                // psv_min and Vc, while fc and betac feed Vu_max.
                concreteType = value;
                this.ft = MaterialTable.getFtOfConcrete(concreteType);
                this.fc = MaterialTable.getFcOfConcrete(concreteType);
                this.betac = MaterialTable.getBetacOfConcrete(concreteType);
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
                // fyv drives both the minimum stirrup ratio psv_min and the stirrup force term Vs.
                this.fyv = MaterialTable.getFyOfSteelBar(stirrupType);
            }
        }

        /// <summary>
        /// 设置弯起筋参数
        /// </summary>
        public SteelBarType setBendUpBarParameter
        {
            get { return this.bendUpBarType; }
            set
            {
                bendUpBarType = value;
                // fy here is used only by the bent-up bar term Vb.
                this.fy = MaterialTable.getFyOfSteelBar(bendUpBarType);
            }
        }
        #endregion

        /// <summary>
        /// 参数计算
        /// </summary>
        public override void parameterCalculate()
        {
            // Effective depth; the defaults h = 250 and a = 25 give h0 = 225.
            h0 = h - a;
            // When n is 0 this block is skipped, and Asv1 and Asv keep whatever values they
            // already held instead of being reset.
            if (n != 0)
            {
                // Area of one circular stirrup leg from its diameter; for dv = 8, Asv1 = π/4 × 64
                // ≈ 50.27, and two legs give Asv ≈ 100.53.
                Asv1 = Math.PI / 4 * dv * dv;
                Asv = Asv1 * n;
            }
            // Stirrup ratio over width times spacing; the example above with b = 500 and s = 200
            // gives 100.53 / 100000 ≈ 0.00101.
            psv = Asv / (b * s);
            // With ft = 1.43 and fyv = 300 the minimum is 0.001144, so the example stirrups fall
            // short of it.
            psv_min = 0.24 * ft / fyv;

            //计算剪跨比lambda
            this.lambda = av / h0;
            // The shear-span ratio is clamped to [1.5, 3]; the default av = 1 over h0 = 225 gives
            // about 0.0044, which becomes 1.5.
            if (this.lambda < 1.5)
            {
                this.lambda = 1.5;
            }
            else if (this.lambda > 3)
            {
                this.lambda = 3;
            }

            //选择剪跨比类型
            //均布荷载为主
            if (loadJudge == LoadType.DistributedLoad)
            {
                // Distributed load uses a fixed coefficient that does not depend on lambda.
                this.alpha_cv = 0.7;
            }
            //集中荷载为主
            else if (loadJudge == LoadType.PointLoad)
            {
                // The coefficient falls as lambda grows: 1.75 / 2.5 = 0.7 at the lower clamp and
                // 1.75 / 4 = 0.4375 at the upper. An unassigned loadJudge holds its zero value,
                // PointLoad, so this branch is the default.
                this.alpha_cv = 1.75 / (1 + this.lambda);
            }
        }

        /// <summary>
        /// 力学计算
        /// </summary>
        public override void calculation()
        {
            //参数计算
            parameterCalculate();

            // k depends on h0/b: 0.25 up to 4, 0.2 from 6, linear between. For the defaults h0/b =
            // 0.45, so Vu_max = 0.25 × 1 × 14.3 × 500 × 225 / 1000 ≈ 402.19 kN.
            if (this.h0 / this.b <= 4)
            {
                this.k = 0.25;
                this.Vu_max = this.k * this.betac * this.fc * this.b * this.h0 / 1000;                
            }
            else if (this.h0 / this.b >= 6)
            {
                this.k = 0.2;
                this.Vu_max = this.k * this.betac * this.fc * this.b * this.h0 / 1000;
            }
            else
            {
                // Linear interpolation between the end values; h0/b = 5 gives 0.25 − 0.5 × 0.05 =
                // 0.225.
                this.k = 0.25 - (this.h0 / this.b - 4) / 2 * 0.05;
                this.Vu_max = this.k * this.betac * this.fc * this.b * this.h0 / 1000;
            }

            // Each force term is in N before the division by 1000, matching the kN label in the
            // output; all three terms are computed whichever case is chosen below.
            this.Vc = this.alpha_cv * this.ft * this.b * this.h0 / 1000;
            // For the example, 300 × 100.53 × 225 / 200 / 1000 ≈ 33.93 kN.
            this.Vs = this.fyv * Asv * this.h0 / s / 1000;
            // alpha is in degrees and is converted to radians for Math.Sin; Asb = 1 at 45° gives
            // about 0.17 kN.
            this.Vb = 0.8 * this.fy * this.Asb * Math.Sin(Math.PI * alpha / 180) / 1000;

            // Below the minimum ratio, the stirrup term Vs is left out of V entirely.
            if (this.psv < this.psv_min)
            {
                this.caseJudge = CalculationType.StirrupShortageBeam;
                this.V = this.Vc + this.Vb;
                this.V /= this.safetyFactor;
            }
            else
            {
                this.caseJudge = CalculationType.NormalBeam;
                this.V = this.Vc + this.Vs + this.Vb;
                this.V /= this.safetyFactor;
                //计算最大箍筋间距
                s_max = MaterialTable.getSmaxOfBeam(h, true);
                // s_max is looked up from the section height only on this branch, so after a
                // stirrup-short result it keeps its previous value. A spacing wider than s_max
                // discards Vs, overwriting the V just computed.
                if (s > s_max)
                {
                    this.caseJudge = CalculationType.SShortageBeam;
                    this.V = this.Vc + this.Vb;
                    this.V /= safetyFactor;
                }
            }

            // V has already been divided by safetyFactor, so the limit is divided by the same
            // factor before comparing, and the smaller value is kept.
            if (this.V > this.Vu_max / this.safetyFactor)
            {
                this.V = this.Vu_max / this.safetyFactor;
            }
        }
        public override string[] resultOutput()
        {
            // There are ten fixed slots. Slots 5 to 7 stay null for StirrupShortageBeam and slot 7
            // stays null for NormalBeam, so callers must accept null entries.
            string[] str = new string[10];
            //以均布荷载为主
            if (loadJudge == LoadType.DistributedLoad)
            {
                str[0] = "以均布荷载为主，αcv=0.7";
            }
            //集中荷载为主
            else if (loadJudge == LoadType.PointLoad)
            {
                str[0] = "以集中荷载为主，αcv\n=" + "1.75/(1+λ)="
                    + Math.Round(alpha_cv, MathTools.Decimal);
            }


            str[1] = "计算最小配筋率：";
            // Ratios are multiplied by 100 to show percentages and rounded to MathTools.Decimal
            // places.
            str[1] += "ρsv,min\n=0.24×ft/fyv=" + Math.Round(this.psv_min * 100, MathTools.Decimal) + "%";

            str[2] = "计算配箍率：";
            str[2] += "ρsv\n=Asv/(b×s)"
                + "\n=n×π×d²/(4×b×s)" + "=" + Math.Round(this.psv * 100, MathTools.Decimal) + "%";

            str[3] = "判断配筋类型：\n";
            if (this.caseJudge == BeamShear.CalculationType.StirrupShortageBeam)
            {
                str[3] += "ρsv＜ρsv,min，为少箍梁";
            }
            else
            {
                str[3] += "ρsv≥ρsv,min，为适箍梁";
            }
            
            str[4] = "极限承载力计算：";
            if (this.caseJudge == BeamShear.CalculationType.StirrupShortageBeam)
            {
                // This shows the sum before safetyFactor and before the Vu_max cap; the final
                // value appears in slot 9.
                str[4] += "V\n=Vc+Vb" + "\n=αcv×ft×b×h0+0.8×fy×Asb×sinα"
                    + "\n=" + Math.Round(this.Vc + this.Vb, MathTools.Decimal) + "kN";
            }
            else
            {
                str[4] += "V\n=Vc+Vs+Vb" + "\n=αcv×ft×b×h0+fyv×Asv×h0/s+0.8×fy×Asb×sinα"
                    + "\n=" + Math.Round(this.Vc + this.Vs + this.Vb, MathTools.Decimal) + "kN";

                str[5] = "检验最大箍筋间距：";
                // s_max is printed without rounding.
                str[5] += s_max + "mm";
                if (caseJudge == BeamShear.CalculationType.SShortageBeam)
                {
                    str[6] = "s＞smax，箍筋承载能力作废";
                    str[7] = "V\n=Vc+Vb" + "\n=αcv×ft×b×h0+0.8×fy×Asb×sinα"
                        + "\n=" + Math.Round(this.Vc + this.Vb, MathTools.Decimal) + "kN";
                }
                else
                {
                    str[6] = "s≤smax，满足要求";
                }
            }

            str[8] = "计算截面最大承载力：";
            str[8] += "Vu,max\n=" + Math.Round(this.k, MathTools.Decimal) + "×βc×fc×b×h0"
                + "\n=" + Math.Round(this.Vu_max, MathTools.Decimal) + "kN";

            str[9] = "V=min{Vu,max,V}/γ0"
                + "\n=" + Math.Round(this.V, MathTools.Decimal) + "kN";
            return str;
        }

        /// <summary>
        /// 结果简要输出
        /// </summary>
        /// <returns></returns>
        public override string[] simpleResultOutput()
        {
            string[] resultOut = new string[2];
            // Only StirrupShortageBeam gets the first label; NormalBeam and SShortageBeam both get
            // the second.
            if (this.caseJudge == BeamShear.CalculationType.StirrupShortageBeam)
            {
                resultOut[0] = "少箍梁";
            }
            else
            {
                resultOut[0] = "适箍梁";
            }
            resultOut[1] = "受剪极限承载力为：V=" + Math.Round(this.V, MathTools.Decimal) + "kN";
            return resultOut;
        }

    }
}
