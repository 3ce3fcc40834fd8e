/*
 * Designs the tension bars of a rectangular slab for a given moment M in kN·m.
 * parameterCalculate() finds h0, ξb, the ρ limits and Mu, the largest moment in N·mm that the
 * section carries at ξ = ξb. calculation() then solves the compression depth x and the area As.
 * The output methods compare 1e6·M with Mu and report As bounded by ρmin·b·h and ρmax·b·h.
 * resultOutput() also writes that bounded value back into As.
 */
using System;

//一般梁受弯计算公式，设定按0.2%计算

namespace Algorithm
{
	public class SlabDesign:BasicClass
    {
        //混凝土等级
        public ConcreteType concreteType = ConcreteType.C30;
        //钢筋等级
        public SteelBarType steelBarType = SteelBarType.HRB335;
        public SteelBarType stirrupType = SteelBarType.HRB335;
        //矩形截面宽度
        public double b = 1000;
        //截面高度
        public double h = 500;

        //受拉边缘到纵向受拉钢筋合力点的距离
        public double a = 35;
        //调节后参数
        //混凝土轴心抗压强度设计值
        public double fc = 14.3;
        //系数
        public double alpha1 = 1;
        //混凝土等级
        public ConcreteType setConcreteParameter
        {
            // Sets seven concrete values from MaterialTable, βc among them.
            set
            {
                concreteType = value;
                fc = MaterialTable.getFcOfConcrete(concreteType);
                ft = MaterialTable.getFtOfConcrete(concreteType);
                Ec = MaterialTable.getEcOfConcrete(concreteType);
                alpha1 = MaterialTable.getAlpha1OfConcrete(concreteType);
                beta1 = MaterialTable.getBeta1OfConcrete(concreteType);
                e_cu = MaterialTable.getE_cuOfConcrete(concreteType);
                beta_c = MaterialTable.getBetacOfConcrete(concreteType);
            }
            get
            {
                return concreteType;
            }
        }
        //钢筋等级，抗拉钢筋抗拉屈服强度
        public SteelBarType setSteelBarParameter
        {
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
        //砼受拉抗拉强度设计值
        //砼弹性模量
        //砼相对受压区高度界限系数，砼极限压应变
        //抗拉钢筋抗拉屈服强度
        //计算面积，弹性模量
        public double ft = 1.43;
        public double Ec = 30000;
        public double beta1 = 0.8;
        public double e_cu = 0.0033;
        public double fy = 300;
        public double As = 1;
        public double Es = 200000;



        //截面有效高度，相对受压区高度
        public double h0;
        public double ex_b;
        //混凝土强度影响系数
        //最小配筋率，最大配筋率,配筋率
        //受压区高度，截面最大弯矩
        //截面抵抗矩系数，设计弯矩
        public double beta_c;
        public double p_min;
        public double p_max;
        public double p;
        public double x;
        public double Mu;
        public double alpha_s;
        public double M;
        public double safetyFactor=1;

        //内力计算
        public override void parameterCalculate()
        {
            h0 = h - a;
            ex_b = beta1 / (1 + fy / (e_cu * Es));
            p_max = ex_b * alpha1 * fc / fy;
            if (0.45 * ft / fy > 0.002)
                p_min = 0.45 * ft / fy;
            else
                p_min = 0.002;
            // αs is the moment coefficient at ξ = ξb: 0.55 × (1 − 0.275) ≈ 0.399 with the default
            // materials. That gives Mu ≈ 0.399 × 14.3 × 1000 × 465² ≈ 1.23e9 N·mm, about 1233
            // kN·m.
            alpha_s = ex_b * (1 - 0.5 * ex_b);
            Mu = alpha_s * alpha1 * fc * b * h0 * h0;
        }
        //计算过程
        public override void calculation()
        {
            //计算关键点
            parameterCalculate();
            // Smaller root of 1e6·M = α1·fc·b·x·(h0 − x/2). For M = 100 kN·m and h0 = 465, x = 465
            // − √(216225 − 13986) ≈ 15.3 mm. A moment too large for the section makes the root's
            // argument negative, and x becomes NaN.
            x = h0 - Math.Sqrt(h0 * h0 - 2e6 * M / (alpha1 * fc * b));
            As = alpha1 * fc * b * x / fy;
            // ρ divides by the full h here. In the example As ≈ 729 mm² gives 0.146 %, which is
            // below ρmin = 0.2145 %, so the outputs report 0.002145 × 1000 × 500 ≈ 1073 mm².
            p = As / (b * h);
        }
        //计算结果输出
        public override string[] resultOutput()
        {
            string[] output = new string[4];
            // All four lines are filled only when M ≤ Mu; otherwise only output[0] is set and the
            // others stay null.
            if (1e6 * M <= Mu)
            {
                //验算截面最大承载力
                output[0] = "验算截面最大承载力：Mu=αs×α1×fc×b×h0²=";
                output[0] += Math.Round(Mu / 1e6, MathTools.Decimal) + "kN·m＞M，截面尺寸满足要求";
                //截面受压区高度计算
                output[1] = "截面受压区高度计算：M=α1×fc×b×x×(h0-0.5x)，解得：x=";
                output[1] += Math.Round(x, MathTools.Decimal) + "mm";
                //受弯纵筋配筋计算
                output[2] = "受弯纵筋配筋计算：As=α1×fc×b×x/fy=";
                output[2] += Math.Round(As, MathTools.Decimal) + "mm²";
                if (p > p_max)
                {
                    output[3] = "校核受弯纵筋配筋率：ρ=As/bh＞ξ×α1×fc/fy，超筋板，取ρ=ξ×α1×fc/fy=";
                    output[3] += Math.Round(p_max * 100, MathTools.Decimal) + "%";
                    // Overwrites the field As, so a later read of As returns the bounded area.
                    As = p_max * b * h;
                }
                else if (p > p_min)
                {
                    output[3] = "校核受弯纵筋配筋率：max{0.45×ft/fy，0.002}＜ρ=As/bh＜ξ×α1×fc/fy，适筋板，满足条件";
                }
                else
                {
                    output[3] = "校核受弯纵筋配筋率：ρ=As/bh＜max{0.45×ft/fy，0.002}，少筋板，取ρ=max{0.45×ft/fy，0.002}=";
                    output[3] += Math.Round(p_min * 100, MathTools.Decimal) + "%";
                    As = p_min * b * h;
                }
            }
            if (1e6 * M > Mu)
            {
                //验算截面最大承载力
                output[0] = "验算截面最大承载力：M＞Mu，应加大截面尺寸";

            }
            return output;
        }
        //简易计算结果输出
        public override string[] simpleResultOutput()
        {
            string[] output = new string[1];
            if (1e6 * M <= Mu)
            {
                output[0] = "受弯纵筋配筋面积：As=";
                // Tests p rather than As, so it gives the same bounded area whether or not
                // resultOutput() ran first.
                if (p < p_min)
                    output[0] += Math.Round(p_min * b * h, MathTools.Decimal) + "mm²";
                else if (p < p_max)
                    output[0] += Math.Round(As, MathTools.Decimal) + "mm²";
                else
                    output[0] += Math.Round(p_max * b * h, MathTools.Decimal) + "mm²";
            }
            else
            {
                output[0] = "截面承载力不足，请增大截面尺寸";
            }
            return output;
        }
    }
}
