using System;

namespace Algorithm
{
    /// <summary>
    /// 根据《混凝土结构设计规范》（GB50010-2010）
    /// 第6.2章 正截面受弯承载力计算
    /// 进行矩形截面对称配筋混凝土正截面受弯可承载力计算（材料选用C35、C40、C45、C50、C55、C60、C65、C70、C75、C80、HRB335、HRB335、HRB400、HRB500）
    /// 
    /// 依照《规范》说明：基本假定，不确定数据，随着工程发展可以更改
    /// 
    /// 父类：BasicClass
    /// </summary>
    public class BeamBendingDesign : BasicClass
    {
        /// <summary>
        /// 混凝土材料类型
        /// </summary>
        public ConcreteType concreteType = ConcreteType.C30;

        /// <summary>
        /// 钢筋材料类型
        /// </summary>
        public SteelBarType steelBarType = SteelBarType.HRB335;

        /// <summary>
        /// 箍筋材料类型
        /// </summary>
        public SteelBarType stirrupType = SteelBarType.HRB335;

        /// <summary>
        /// 梁截面宽度，单位mm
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
        /// 当混凝土强度等级不超过C50时，取β1 = 0.8；
        /// 当混凝土强度等级为C80时，取β1 = 0.74；
        /// 其间按线性内插法确定
        /// </summary>
        public double beta1 = 0.8;

        /// <summary>
        /// 受压边缘混凝土极限压应变
        /// 当混凝土强度等级不超过C50时，ε（cu）取0.0033；
        /// 当混凝土强度等级为C80时，ε（cu）取0.003；
        /// 其间按线性内插法确定
        /// </summary>
        public double e_cu = 0.0033;

        /// <summary>
        /// 屈服强度折减系数
        /// 当混凝土强度等级不超过C50时，取βc = 1.0
        /// 当混凝土强度等级为C80时，取βc = 0.8
        /// 其间按线性内插法确定
        /// </summary>
        public double beta_c;

        /// <summary>
        /// 受弯纵筋抗拉强度设计值，单位Mpa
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
        /// 某截面计算出的受压区高度
        /// </summary>
        public double x;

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
        /// 弯矩设计值，单位kN·m
        /// </summary>
        public double M;

        public double safetyFactor=1;

        /// <summary>
        /// 考虑安全系数后的弯矩设计值γ0×M，单位kN·m
        /// </summary>
        public double Md;

        /// <summary>
        /// set混凝土参数
        /// </summary>
        public ConcreteType setConcreteParameter
        {
            get{return concreteType;}
            set
            {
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
            get{ return steelBarType; }
            set
            {
                this.steelBarType = value;
                fy = MaterialTable.getFyOfSteelBar(steelBarType);
                Es = MaterialTable.getEsOfSteelBar(steelBarType);
            }
        }
        /// <summary>
        /// 计算系数
        /// </summary>
        public override void parameterCalculate()
        {
            h0 = h - a;
            this.Md = this.M * safetyFactor;
            // ξb for the defaults is about 0.550; the alpha_s and Mu below depend on it.
            ex_b = beta1 / (1 + fy / (e_cu * Es));
            p_max = ex_b * alpha1 * fc / fy;
            p_min = (0.45 * ft / fy)> 0.002 ? (0.45 * ft / fy) : 0.002;
            alpha_s = ex_b * (1 - 0.5 * ex_b);
            // Largest moment with x at the balanced limit; for 250×465 with C30 defaults this is
            // about 3.08e8 N·mm, i.e. 308 kN·m.
            Mu = alpha_s * alpha1 * fc * b * h0 * h0;
        }
        
        /// <summary>
        /// 计算
        /// </summary>
        public override void calculation()
        {
            this.parameterCalculate();
            // Md is in kN·m, hence 2e6; the root is NaN when Md is beyond α1·fc·b·h0²/2, which the
            // Mu check in output screens out.
            x = h0-Math.Sqrt(h0 * h0 - 2e6 * Md / alpha1 / fc / b);
            As = alpha1*fc*b*x/fy;
            // Ratio uses b·h; e.g. As=1000 mm² on 250×500 gives 0.8%.
            p = As / (b * h);
        }

        /// <summary>
        /// 结果输出
        /// </summary>
        /// <returns>string[] 各种参数的结果表述</returns>
        public override string[] resultOutput()
        {
            string[] resultOut = new string[4];
            // When Md exceeds Mu only slot 0 is set and slots 1–3 stay null.
            if (1e6 * Md <= Mu)
            {
                resultOut[0] = "验算截面最大承载力：Mu" +
                    "\n=αs×α1×fc×b×h0²" +
                    "\n=" + Math.Round(Mu / 1e6, MathTools.Decimal) + "kN·m＞M，截面尺寸满足要求";

                resultOut[1] = "截面受压区高度计算：" +
                    "\nM=α1×fc×b×x×(h0-0.5x)" +
                    "\n解得：x=" + Math.Round(x, MathTools.Decimal) + "mm";

                resultOut[2] = "受弯纵筋配筋计算：As" +
                    "\n=α1×fc×b×x/fy" +
                    "\n=" + Math.Round(As,MathTools.Decimal) + "mm²";

                resultOut[3] = "校核受弯纵筋配筋率：";
                if (p > p_max)
                {
                    resultOut[3] += "\nρ=As/bh＞ξ×α1×fc/fy" +
                        "\n超筋梁，取ρ=ξ×α1×fc/fy" +
                        "\n=" + Math.Round(p_max * 100, MathTools.Decimal) + "%";
                    // Changing As here affects every later read of As.
                    As = p_max * b * h;
                }
                else if (p > p_min)
                {
                    resultOut[3] += "\nmax{0.45×ft/fy，0.002}＜ρ=As/bh＜ξ×α1×fc/fy" +
                        "\n适筋梁，满足条件";
                }
                else
                {
                    resultOut[3] += "\nρ=As/bh＜max{0.45×ft/fy，0.002}" +
                        "\n少筋梁，取ρ" +
                        "\n=max{0.45×ft/fy，0.002}=" + Math.Round(p_min * 100, MathTools.Decimal) + "%";
                    As = p_min * b * h;
                }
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
            string[] resultOut = new string[1];
            if (1e6 * Md <= Mu)
            {
                resultOut[0] = "受弯纵筋配筋面积：\nAs=";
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
            }
            else
            {
                resultOut[0] = "截面承载力不足\n请增大截面尺寸";
            }
            return resultOut;
        }
    }
}
