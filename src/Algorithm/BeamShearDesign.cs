/*
 * Designs the shear stirrups of a rectangular concrete beam. From the design shear it finds the
 * stirrup area per spacing Asv/s, checks it against the minimum ratio, and checks the section
 * against its maximum shear capacity. The setters copy fc, ft, betac and the bar strengths from
 * MaterialTable. parameterCalculate scales V by safetyFactor and derives h0, psv_min, lambda,
 * alpha_cv, k, Vu_max and Vc. calculation calls parameterCalculate and then solves for Asv_s. The
 * two output methods read these fields to build text, choosing the case by comparing 1000·Vd with
 * Vc and Vu_max.
 */
using System;

namespace Algorithm
{
   /// <summary>
   /// 根据《混凝土结构设计规范》（GB50010-2010）
   /// 第6.3章 斜截面承载力计算
   /// 进行矩形截面混凝土斜截面承载力计算（材料选用C35、C40、C45、C50、C55、C60、C65、C70、C75、C80、HRB335、HRB335、HRB400、HRB500）
   /// 
   /// 依照《规范》说明：受弯构件一般要进行两方面的斜截面承载力计算：①斜截面受剪承载力计算；②斜截面受弯承载力计算。
   /// 受弯构件斜裂缝出现后，钢筋混凝土简支梁的受力状态产生很大变化：（1）梁内应力产生内力重分布；（2）沿斜截面受剪时，会剪坏；③沿斜截面受弯时，会弯坏；④沿斜截面受拉时，会拉坏。
   /// 荷载较小时斜截面处于稳定状态，荷载较大时斜截面不稳定。
   /// 因此抗剪指标的主要控制类型是剪坏，故《规范》采用剪跨比和配箍率作为剪坏判定依据。
   /// 为了防止剪坏故有必要进行斜截面抗剪承载力计算，主要控制抗剪配筋量。抗弯承载力的计算有时在纵向钢筋确定及布置中进行。本文只进行梁抗剪承载力计算。
   /// 
   /// 父类：BasicClass
   /// </summary>
   public class BeamShearDesign : BasicClass
   {
       /// <summary>
       /// 荷载类型，以集中荷载为主时考虑剪跨比
       /// </summary>
       public enum LoadType
       {
           /// <summary>
           /// PointLoad makes alpha_cv depend on lambda, while DistributedLoad fixes it at 0.7. As
           /// the first member, PointLoad is loadJudge's initial value.
           /// </summary>
           PointLoad,      // 集中荷载
           DistributedLoad // 均布荷载
       }

       /// <summary>
       /// 混凝土材料类型
       /// </summary>
       public ConcreteType concreteType = ConcreteType.C30;

       /// <summary>
       /// 箍筋筋材料类型
       /// </summary>
       public SteelBarType stirrupType = SteelBarType.HRB335;

       /// <summary>
       /// 弯起筋材料类型
       /// </summary>
       public SteelBarType bendUpBarType = SteelBarType.HRB335;

       /// <summary>
       /// 梁截面宽度，单位mm
       /// </summary>
       public double b = 500;

       /// <summary>
       /// 梁截面高度，单位mm
       /// </summary>
       public double h = 250;

       /// <summary>
       /// 纵筋合力作用点到截面近边的距离
       /// </summary>
       public double a = 25;

       /// <summary>
       /// 梁截面有效高度，单位mm
       /// </summary>
       public double h0;

       /// <summary>
       /// 混凝土轴心抗压强度设计值，单位Mpa
       /// </summary>
       public double fc = 14.3;

       /// <summary>
       /// 混凝土轴心抗拉强度设计值，单位Mpa
       /// </summary>
       public double ft = 1.43;

       /// <summary>
       /// 屈服强度折减系数
       /// 当混凝土强度等级不超过C50时，取βc = 1.0
       /// 当混凝土强度等级为C80时，取βc = 0.8
       /// 其间按线性内插法确定
       /// </summary>
       public double betac = 1.0;

       /// <summary>
       /// 受剪箍筋抗拉强度设计值，单位Mpa
       /// </summary>
       public double fyv = 300;

       /// <summary>
       /// 弯起筋抗拉强度设计值，单位Mpa
       /// </summary>
       public double fy = 300;

       /// <summary>
       /// 受剪箍筋配筋面积与间距之比，单位mm
       /// </summary>
       public double Asv_s;

       /// <summary>
       /// 梁抗剪最大箍筋间距
       /// </summary>
       public double s_max;

       /// <summary>
       /// 受剪箍筋配筋率
       /// </summary>
       public double psv;

       /// <summary>
       /// 受剪箍筋最小配筋率
       /// </summary>
       public double psv_min;

       /// <summary>
       /// 截面尺寸影响系数
       /// 当h0/b≤4时，k= 0.25
       /// 当h0/b≥6时，k=0.2
       /// 其间按线性内插法确定
       /// </summary>
       public double k;

       /// <summary>
       /// 可求得不同截面尺寸要求下计算出的最大承载力，单位N
       /// </summary>
       public double Vu_max;

       /// <summary>
       /// 剪跨比参数
       /// </summary>
       public double lambda;
       
       /// <summary>
       /// 剪力设计值，单位kN
       /// </summary>
       public double V;

       /// <summary>
       /// 剪跨
       /// </summary>
       public double av = 1;

       /// <summary>
       /// 弯剪扭构件条件下受剪承载力系数
       /// </summary>
       public double alpha_cv = 0.7;

       /// <summary>
       /// Scales V into Vd in parameterCalculate; the default 1 leaves them equal.
       /// </summary>
       public double safetyFactor = 1;

       /// <summary>
       /// 考虑安全系数后的剪力设计值γ0×V，单位kN
       /// </summary>
       public double Vd;

       /// <summary>
       /// 集中荷载还是均布荷载
       /// </summary>
       public LoadType loadJudge;

       /// <summary>
       /// 构件混凝土斜截面抗剪承载力计算
       /// </summary>
       public double Vc;

       /// <summary>
       /// set混凝土参数
       /// </summary>
       public ConcreteType setConcreteParameter
       {
           get { return concreteType; }
           set
           {
               this.concreteType = value;

               // Only ft, fc and betac are refreshed, since these are the concrete constants the
               // shear formulas here use.
               ft = MaterialTable.getFtOfConcrete(concreteType);
               fc = MaterialTable.getFcOfConcrete(concreteType);
               betac = MaterialTable.getBetacOfConcrete(concreteType);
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
               // fyv is the steel strength that enters Asv_s and psv_min.
               fyv = MaterialTable.getFyOfSteelBar(stirrupType);
           }
       }

       /// <summary>
       /// set弯起筋材料类型
       /// </summary>
       public SteelBarType setBendUpBarParameter
       {
           get { return bendUpBarType; }
           set
           {
               this.bendUpBarType = value;
               fy = MaterialTable.getFyOfSteelBar(bendUpBarType);
           }
       }

       /// <summary>
       /// 计算参数
       /// </summary>
       public override void parameterCalculate()
       {
           // With the defaults b = 500, h = 250 and a = 25, h0 = 225 mm and psv_min =
           // 0.24×1.43/300 ≈ 0.00114.
           h0 = h - a;
           this.Vd = this.V * safetyFactor;
           psv_min = 0.24 * ft / fyv;
           // Shear span ratio clamped to 1.5–3; the default av = 1 gives 1/225, which is raised to
           // 1.5.
           lambda = av / h0;
           if (lambda < 1.5)
           {
               lambda = 1.5;
           }
           else if (lambda > 3)
           {
               lambda = 3;
           }
           if (loadJudge == LoadType.DistributedLoad)
           {
               alpha_cv = 0.7;
           }
           else if (loadJudge == LoadType.PointLoad)
           {
               // 1.75/(1+λ) runs from 0.7 at λ = 1.5 down to 0.4375 at λ = 3, so a point load
               // never gives more concrete shear than the distributed-load value of 0.7.
               alpha_cv = 1.75 / (1 + lambda);
           }

           // k is 0.25 up to h0/b = 4 and 0.2 from 6, linear in between, and Vu_max = k·βc·fc·b·h0
           // in N. With the defaults h0/b = 0.45, k = 0.25 and Vu_max = 0.25×14.3×500×225 ≈ 402.2
           // kN.
           if (h0 / b <= 4)
           {
               k = 0.25;
               Vu_max = k * betac * fc * b * h0;
           }
           else if (h0 / b >= 6)
           {
               k = 0.2;
               Vu_max = k * betac * fc * b * h0;
           }
           else
           {
               k = 0.25 - (((h0 / b) - 4) / 2) * 0.05;
               Vu_max = k * betac * fc * b * h0;
           }

           // Concrete shear capacity in N; the defaults give 0.7×1.43×500×225 ≈ 112.6 kN. The
           // outputs compare it and Vu_max with 1000·Vd, because Vd is in kN.
           Vc = alpha_cv * ft * b * h0;
       }

        /// <summary>
        /// 计算
        /// </summary>
        public override void calculation()
       {
           parameterCalculate();
           // Inverts V = αcv·ft·b·h0 + fyv·(Asv/s)·h0. For Vd = 200 kN with the defaults, (200000
           // − 112612.5)/(300×225) ≈ 1.29 mm²/mm and psv ≈ 0.0026, above psv_min. When 1000·Vd is
           // below Vc the value is negative, and the outputs then skip it.
           Asv_s = (1000 * Vd - alpha_cv * ft * b * h0) / fyv / h0;
           psv = Asv_s/ b;
       }

       /// <summary>
       /// 结果输出
       /// </summary>
       /// <returns>string[] 各种参数的结果表述</returns>
       public override string[] resultOutput()
       {
           // Slot 5 stays null unless Vc ≤ 1000·Vd ≤ Vu_max, so callers must allow null entries.
           string[] resultOut = new string[6];
           if (loadJudge == LoadType.DistributedLoad)
           {
               resultOut[0] = "以均布荷载为主\nαcv=0.7";
           }
           else if (loadJudge == LoadType.PointLoad)
           {
               resultOut[0] = "以集中荷载为主\nαcv=1.75/(1+λ)=" +Math.Round(alpha_cv, MathTools.Decimal);
           }
               resultOut[1] = "计算最小配筋率：";
           resultOut[1] += "ρsv,min" +
               "\n=0.24×ft/fyv=" + Math.Round(psv_min * 100, MathTools.Decimal) + "%";

           resultOut[3] = "计算混凝土抗剪承载力：Vc" +
               "\n=αcv×ft×b×h0" +
               "\n=" + Math.Round(Vc / 1000,MathTools.Decimal) +"kN";
           if ((1000 * Vd) > Vc)
           {
               resultOut[3] += "＜V\n需要配置抗剪箍筋";
           }
           else
           {
               resultOut[3] += "≥V\n按规范配置抗剪箍筋即可";
           }
           resultOut[4] = "计算截面最大抗剪能力：Vu,max" +
               "\n=" + Math.Round(k, MathTools.Decimal) + "×βc×fc×b×h0" +
               "\n=" + Math.Round(Vu_max / 1000, MathTools.Decimal) + "kN";
           // Runs independently of slot 3, so both the concrete check and the maximum-capacity
           // check are always reported.
           if ((1000 * Vd) <= Vu_max)
           {
               resultOut[4] += "≥V\n满足条件";
           }
           else
           {
               resultOut[4] += "＜V\n应增大截面尺寸";
           }
           if ((1000 * Vd) >= (Vc) && (1000 * Vd) <= Vu_max)
           {
               resultOut[5] = "箍筋配筋计算：Asv/s" +
                   "\n=[V-αcv×ft×b×h0]/(fyv×h0)" +
                   "\n=" + Math.Round(Asv_s, MathTools.Decimal) + "mm";

               // A ratio below psv_min only changes the reported value to psv_min·b, about
               // 0.00114×500 ≈ 0.57 mm²/mm with the defaults; the Asv_s field is left as computed.
               if (psv >= psv_min)
                {
                    resultOut[5] += "\n≥ρsv,min×b" +
                        "=(0.24×ft/fyv)×b=" + Math.Round(psv_min * b, MathTools.Decimal) + "mm" +
                        "\n满足条件";
                }
                else
                {
                    resultOut[5] += "\n＜ρsv,min×b" +
                        "=(0.24×ft/fyv)×b=" + Math.Round(psv_min * b, MathTools.Decimal) + "mm" +
                        "\n取Asv/s=" + Math.Round(psv_min * b, MathTools.Decimal) + "mm";
                }
           }
           return resultOut;
       }

       /// <summary>
       /// 简洁版的结果输出
       /// </summary>
       /// <returns>string[] 各种参数的结果表述</returns>
       public override string[] simpleResultOutput()
       {
           string[] resultOut = new string[2];
           // Uses the same three cases as resultOutput, checked in order: below Vc, above Vu_max,
           // and otherwise the larger of Asv_s and psv_min·b through the psv test. Only slot 0 is
           // ever filled.
           if ((1000 * Vd) < (Vc)) 
           { 
               resultOut[0] = "V＜Vc\n不需配置抗剪箍筋，按构造配筋即可"; 
           }
           else if ((1000 * Vd) > Vu_max)
           {
               resultOut[0] = "V＞Vu,max=" + Math.Round(Vu_max / 1000, MathTools.Decimal) + "kN\n应增大截面尺寸"; 
           }
           else
           {
               if (psv >= psv_min)
               {
                    resultOut[0] = "Asv/s=" + Math.Round(Asv_s, MathTools.Decimal) + "mm";
               }
               else
               {
                    resultOut[0] = "Asv/s=" + Math.Round(psv_min * b, MathTools.Decimal) + "mm";
               }
           }
           return resultOut;
       }
   }
}
