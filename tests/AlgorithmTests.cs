/*
 * Checks the Algorithm calculation classes against hand-worked section results. Each test builds a
 * design object, sets its fields and material grades, runs calculation(), then reads numeric
 * fields and the text lines of simpleResultOutput() or resultOutput(). The MaterialTable lookups
 * are checked directly across their table bands and boundaries. Output strings depend on the
 * static MathTools.Decimal, which the constructor sets. xUnit builds a fresh instance for every
 * test, so each test starts at two decimals. The Static collection keeps this class from running
 * in parallel with other classes in that collection, since they share that static value.
 */
using System;
using Algorithm;
using Xunit;

namespace Tests
{
	/// <summary>
	/// 计算类(Algorithm)测试, 数值均按GB 50010-2010公式手算核对
	/// </summary>
	[Collection("Static")]
	public class AlgorithmTests
	{
		public AlgorithmTests()
		{
			// 输出文字按两位小数取整
			MathTools.Decimal = 2;
		}

		#region 板
		[Fact]
		public void SlabDesign_GivesTensionSteelForMoment()
		{
			var slab = new SlabDesign { b = 1000, h = 120, a = 20, M = 10 };
			slab.setConcreteParameter = ConcreteType.C30;
			slab.setSteelBarParameter = SteelBarType.HRB335;
			slab.calculation();

			// x = h0 - √(h0² - 2M/(α1·fc·b)) = 7.256 mm, As = α1·fc·b·x/fy
			Assert.Equal(345.88, slab.As, 0.005);
			// With h0 = 120 − 20 = 100, the area 345.876 prints as 345.88 because Decimal is 2.
			Assert.Equal("受弯纵筋配筋面积：As=345.88mm²", slab.simpleResultOutput()[0]);
		}

		[Theory]
		// Vc = 0.7×1.43×1000×275 = 275.275 kN, Vs = 300×6×π×8²/4×275/150 = 165.876 kN
		[InlineData(150, 441.15, SlabShear.CalculationType.NormalBeam)]
		// s = 180 > smax = 150 (h ≤ 300): the stirrups do not count
		[InlineData(180, 275.275, SlabShear.CalculationType.SShortageBeam)]
		public void SlabShear_CountsStirrupsOnlyUpToSmax(double s, double expectedV, SlabShear.CalculationType expectedCase)
		{
			var slab = new SlabShear { b = 1000, h = 300, a = 25, n = 6, dv = 8, s = s, Asb = 0 };
			slab.loadJudge = SlabShear.LoadType.DistributedLoad;
			slab.setConcreteParameter = ConcreteType.C30;
			slab.setStirrupParameter = SteelBarType.HRB335;
			slab.setBendUpBarParameter = SteelBarType.HRB335;
			slab.calculation();

			// s_max depends only on h: h = 300 falls in the lowest band, so both rows get 150.
			Assert.Equal(150, slab.s_max);
			Assert.Equal(expectedCase, slab.caseJudge);
			Assert.Equal(expectedV, slab.V, 0.005);
			// Both rows print the same class text even when the stirrups are left out; only
			// caseJudge and V tell the two cases apart.
			Assert.Equal("适箍板", slab.simpleResultOutput()[0]);
		}

		[Theory]
		// ρ = 0.005 ≥ ρmin: x = fy×As/(α1×fc×b), M = fy×As×(h0 - x/2)
		[InlineData(ConcreteType.C30, 500, "适筋板", 10.49, 14.21)]
		// ρ = 0.001 < ρmin = 0.2145%: cracking moment of the transformed section, n = Es/Ec
		[InlineData(ConcreteType.C30, 100, "少筋板", 60.33, 6.13)]
		// C60 (β1 = 0.78, ξb = 0.531), ρ = 6% > ρmax: x = β1×h0/(1 + α1×fc×b×h0×(β1 - ξb)/(fy×As)),
		// σs = fy×(x/h0 - β1)/(ξb - β1) = 255.2
		[InlineData(ConcreteType.C60, 6000, "超筋板", 56.82, 109.63)]
		public void SlabBending_GivesCapacityByReinforcementClass(ConcreteType grade, double As, string kind, double x, double M)
		{
			// design values (C30: fc = 14.3), HRB335
			var slab = new SlabBending { b = 1000, h = 120, a = 20, As = As };
			slab.setConcreteParameter = grade;
			slab.setSteelBarParameter = SteelBarType.HRB335;
			slab.calculation();

			string[] result = slab.simpleResultOutput();
			// result[0] names the reinforcement class, and result[1] and result[3] are the x and M
			// lines; result[2] is not checked.
			Assert.Equal(kind, result[0]);
			Assert.Equal("极限状态受压区高度为：x=" + x + "mm", result[1]);
			Assert.Equal("截面受弯极限承载力为：M=" + M + "kN·m", result[3]);
		}
		#endregion

		#region 材料表
		[Theory]
		[InlineData(1.5, 300, 1.0)]     // l0/b = 5, below 8
		[InlineData(2.4, 300, 1.0)]     // l0/b = 8
		[InlineData(3.3, 300, 0.965)]   // l0/b = 11, between 0.98 and 0.95
		[InlineData(5.1, 300, 0.84)]    // l0/b = 17, between 0.87 and 0.81
		[InlineData(14.7, 300, 0.20)]   // l0/b = 49, between 0.21 and 0.19
		[InlineData(15.0, 300, 0.19)]   // l0/b = 50
		[InlineData(18.0, 300, 0.19)]   // l0/b = 60, past 50
		public void PhiOfColumn_InterpolatesTable(double L0, double b, double expected)
		{
			// L0 is in metres and b in millimetres, so 2.4 and 300 give l0/b = 8. Between table
			// ratios the factor is interpolated: 0.965 is the mean of 0.98 and 0.95. Past 50 it
			// stays at 0.19.
			Assert.Equal(expected, MaterialTable.getPhiOfColumn(L0, b), 1e-9);
		}

		[Theory]
		[InlineData(120, 150, 200)]
		[InlineData(300, 150, 200)]
		[InlineData(301, 200, 300)]
		[InlineData(500, 200, 300)]
		[InlineData(501, 250, 350)]
		[InlineData(800, 250, 350)]
		[InlineData(801, 300, 400)]
		public void SmaxOfBeam_FollowsHeightBands(double h, double whenVAbove, double otherwise)
		{
			// The heights 300, 500 and 800 belong to the lower band, so 301, 501 and 801 are the
			// first heights of the next one. A false second argument gives the larger spacing of
			// the band.
			Assert.Equal(whenVAbove, MaterialTable.getSmaxOfBeam(h, true));
			Assert.Equal(otherwise, MaterialTable.getSmaxOfBeam(h, false));
		}

		[Fact]
		public void UserDefine_GivesC30AndHRB335Values()
		{
			// UserDefine of either enum returns the C30 and HRB335 design values.
			var c = ConcreteType.UserDefine;
			Assert.Equal(14.3, MaterialTable.getFcOfConcrete(c));
			Assert.Equal(1.43, MaterialTable.getFtOfConcrete(c));
			Assert.Equal(3.0e4, MaterialTable.getEcOfConcrete(c));
			Assert.Equal(1.0, MaterialTable.getAlpha1OfConcrete(c));
			Assert.Equal(0.8, MaterialTable.getBeta1OfConcrete(c));
			Assert.Equal(0.0033, MaterialTable.getE_cuOfConcrete(c));
			Assert.Equal(1.0, MaterialTable.getBetacOfConcrete(c));
			Assert.Equal(300, MaterialTable.getFyOfSteelBar(SteelBarType.UserDefine));
			Assert.Equal(2.0e5, MaterialTable.getEsOfSteelBar(SteelBarType.UserDefine));
		}
		#endregion

		#region 柱, 梁
		[Fact]
		public void ColumnCompression_CapsOutOfPlaneCapacityByPhi()
		{
			ColumnCompression column = NewColumn(2.4);
			column.calculation();
			// 大偏心受压, Ncu = 0.9×φ×(fc×A + fy1×As1 + fy2×As2), φ = 1 at l0/b = 8
			Assert.Equal(903.04, column.N, 0.005);
			// Ncu = 0.9 × (14.3 × 300 × 500 + 2 × 300 × 1256) N = 2608.74 kN with φ = 1. With φ =
			// 0.75 below it falls to 1956.56.
			Assert.Equal(2608.74, column.Ncu, 0.005);
			Assert.Equal("极限承载力为：N=903.04kN", column.simpleResultOutput()[1]);

			// 6.0 m over b = 300 mm gives l0/b = 20. Only L0 differs from the first column, so the
			// change in Ncu comes from φ alone.
			column = NewColumn(6.0);
			column.calculation();
			// l0/b = 20 gives φ = 0.75
			Assert.Equal(0.75, column.phi);
			Assert.Equal(1956.56, column.Ncu, 0.005);
		}

		[Fact]
		public void Calculation_RunAgainOnTheSameObjectGivesTheResultOfANewOne()
		{
			// γ0 1.2 scales the design loads once per run: two runs give the result of loads 1.2 times
			// as large with γ0 1
			Func<double, BasicClass>[] designs =
			{
				k => new BeamBendingDesign { safetyFactor = 1.2 / k, M = 150 * k },
				k => new BeamDesign { safetyFactor = 1.2 / k, M = 100 * k, V = 100 * k, T = 10 * k, xi = 1.2, setConcreteParameter = ConcreteType.C30 },
				k => new BeamShearDesign { safetyFactor = 1.2 / k, V = 150 * k, av = 1000 },
				k => new BeamTwistDesign { safetyFactor = 1.2 / k, T = 20 * k, xi = 1.2 },
				k => new ColumnDesign { safetyFactor = 1.2 / k, N = 1000 * k, M = 300 * k, b = 400, h = 600, a1 = 40, a2 = 40, L0 = 4.8 },
				k => new ColumnCompression
				{
					caseJudge = ColumnCompression.CalculationType.SolveE0, safetyFactor = 1.2 / k, N = 800 * k,
					b = 400, h = 600, a1 = 40, a2 = 40, As1 = 1256, As2 = 1256, L0 = 4.8,
				},
			};
			// Each factory gives γ0 = 1.2/k and loads times k. With k = 1, M = 150 and γ0 = 1.2
			// make 180 on every run, the same as M = 180 with γ0 = 1. Applying γ0 again to an
			// already scaled 180 would give 216. The twice-run object therefore has to start each
			// run from the entered loads.
			foreach (var design in designs)
			{
				BasicClass twice = design(1);
				twice.calculation();
				twice.calculation();
				BasicClass scaled = design(1.2);
				scaled.calculation();
				Assert.Equal(scaled.simpleResultOutput(), twice.simpleResultOutput());
			}

			// an overloaded section, then one that passes after 6 iterations of βt
			Func<double, double, BeamShearTwist> beam = (s, Ast1) => new BeamShearTwist
			{
				n = 0, s = s, Asv1 = 78.5, Asv = 157, Ast1 = Ast1, Ast = 2 * Ast1, AstL = 300,
				b = 250, h = 500, a = 25, bcor = 200, hcor = 450, loadJudge = BeamShearTwist.LoadType.DistributedLoad,
				setConcreteParameter = ConcreteType.C30, setStirrupParameter = SteelBarType.HRB335,
				setLongitudinalBarParameter = SteelBarType.HRB335,
			};
			// The same object first fails as overloaded, then gets new spacing and areas and is
			// run again. Its texts, iteration count included, must equal a fresh object's, so
			// nothing from the failed run may carry over.
			BeamShearTwist again = beam(100, 78.5);
			again.calculation();
			Assert.StartsWith("配筋强度超过截面最大承载力", again.simpleResultOutput()[0]);
			again.s = 150;
			again.Ast1 = 50.3;
			again.Ast = 100.6;
			again.calculation();
			BeamShearTwist fresh = beam(150, 50.3);
			fresh.calculation();
			Assert.Equal(fresh.simpleResultOutput(), again.simpleResultOutput());
			Assert.Equal(fresh.resultOutput(), again.resultOutput());
			Assert.StartsWith("经过6次迭代", again.resultOutput()[1]);
		}

		private static ColumnCompression NewColumn(double L0)
		{
			var column = new ColumnCompression
			{
				b = 300, h = 500, a1 = 40, a2 = 40, As1 = 1256, As2 = 1256, L0 = L0, d = 500, e0 = 300
			};
			column.setConcreteParameter = ConcreteType.C30;
			column.setSteelBarParameter2 = SteelBarType.HRB335;
			column.setSteelBarParameter1 = SteelBarType.HRB335;
			return column;
		}

		[Fact]
		public void SingleReinforcedBeamBending_ProperlyReinforced()
		{
			var beam = new SingleReinforcedBeamBending { b = 250, h = 500, a = 35, As = 1256 };
			beam.calculation();

			// x = 300×1256/(1×14.3×250), M = 300×1256×(465 - x/2)
			Assert.Equal(SingleReinforcedBeamBending.calculationType.ProperlyReinforcedBeam, beam.caseJudge);
			Assert.Equal(105.40, beam.x, 0.005);
			Assert.Equal(155.35, beam.M, 0.005);
			Assert.Equal("适筋梁", beam.simpleResultOutput()[0]);
		}

		[Fact]
		public void BeamTwist_UnderReinforcedTakes07FtWt()
		{
			var beam = new BeamTwist { n = 2, dv = 8, s = 200, AstL = 100, b = 250, h = 500, a = 35, bcor = 200, hcor = 450 };
			beam.setConcreteParameter = ConcreteType.C30;
			beam.setLongitudinalBarParameter = SteelBarType.HRB335;
			beam.setStirrupParameter = SteelBarType.HRB335;
			beam.calculation();

			// ρd = 0.08% < 0.85×ft/fy; Wt = 250²×(3×500 - 250)/6, T = 0.7×1.43×Wt = 13.03 kN·m
			Assert.Equal(BeamTwist.CalculationType.UnderReinforcedBeam, beam.caseJudge);
			// Wt = 62500 × 1250 / 6 ≈ 13.02 × 10⁶ mm³, and 0.7 × 1.43 × Wt ≈ 13.034 × 10⁶ N·mm.
			Assert.Equal(13.034, beam.T, 0.001);
			Assert.Equal("极限抗扭承载力为：T=13.03kN·m", beam.simpleResultOutput()[1]);
			Assert.EndsWith("0.7×ft×Wt\n=13.03kN·m", beam.resultOutput()[7]);
		}

		[Theory]
		// V/(b·h0) + T/(0.8·Wt) ≈ 1.0 + 1.1 N/mm² ≤ 0.25·fc = 3.575
		[InlineData(6, 200, false)]
		// ≈ 1.9 + 2.4 N/mm² > 3.575
		[InlineData(8, 100, true)]
		public void BeamShearTwist_SectionCheckTextAgreesWithVerdict(double dv, double s, bool overloaded)
		{
			var beam = new BeamShearTwist { n = 2, dv = dv, s = s, AstL = 1000, b = 250, h = 500, a = 35, bcor = 200, hcor = 450 };
			beam.setConcreteParameter = ConcreteType.C30;
			beam.setStirrupParameter = SteelBarType.HRB335;
			beam.setLongitudinalBarParameter = SteelBarType.HRB335;
			beam.loadJudge = BeamShearTwist.LoadType.DistributedLoad;
			beam.calculation();

			// The short verdict and the section-check line of the detailed text (index 4) must
			// agree: overloaded exactly when that line does not end with 满足条件.
			Assert.Equal(overloaded, beam.simpleResultOutput()[0].StartsWith("配筋强度超过截面最大承载力"));
			Assert.Equal(overloaded, !beam.resultOutput()[4].EndsWith("满足条件"));
		}
		#endregion
	}
}
