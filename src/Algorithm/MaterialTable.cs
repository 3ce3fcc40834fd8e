/*
 * Looks up GB 50010 design values for concrete and steel bars by indexing fixed arrays with the
 * enum's integer value. It also gives the axial column stability factor and the beam stirrup
 * spacing limit. The concrete arrays hold 14 grades and the steel arrays 4, both in enum order, so
 * reordering or adding a grade in ConcreteType or SteelBarType needs every array changed in step.
 * Every lookup first passes the type through index, which maps UserDefine to a standard grade.
 */
namespace Algorithm
{
	/// <summary>
	/// 材料参数表(GB 50010-2010), 强度与模量单位N/mm²
	/// <para>UserDefine按C30与HRB335取值(界面随后会写入自定义强度), 不返回0</para>
	/// </summary>
	public static class MaterialTable
	{
		// 混凝土参数, 下标为ConcreteType的C15..C80
		private static readonly double[] fc = { 7.2, 9.6, 11.9, 14.3, 16.7, 19.1, 21.1, 23.1, 25.3, 27.5, 29.7, 31.8, 33.8, 35.9 };
		private static readonly double[] ft = { 0.91, 1.10, 1.27, 1.43, 1.57, 1.71, 1.80, 1.89, 1.96, 2.04, 2.09, 2.14, 2.18, 2.22 };
		private static readonly double[] Ec = { 2.20e4, 2.55e4, 2.80e4, 3.00e4, 3.15e4, 3.25e4, 3.35e4, 3.45e4, 3.55e4, 3.60e4, 3.65e4, 3.70e4, 3.75e4, 3.80e4 };
		private static readonly double[] alpha1 = { 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 0.99, 0.98, 0.97, 0.96, 0.95, 0.94 };
		private static readonly double[] beta1 = { 0.80, 0.80, 0.80, 0.80, 0.80, 0.80, 0.80, 0.80, 0.79, 0.78, 0.77, 0.76, 0.75, 0.74 };
		private static readonly double[] e_cu = { 0.0033, 0.0033, 0.0033, 0.0033, 0.0033, 0.0033, 0.0033, 0.0033, 0.00325, 0.0032, 0.00315, 0.0031, 0.00305, 0.0030 };
		private static readonly double[] betac = { 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 0.967, 0.933, 0.9, 0.867, 0.833, 0.8 };

		// 钢筋参数, 下标为SteelBarType的HPB300..HRB500
		private static readonly double[] fy = { 270, 300, 360, 435 };
		private static readonly double[] Es = { 2.1e5, 2.0e5, 2.0e5, 2.0e5 };

		// 稳定系数φ(表6.2.15), l0/b = 8, 10, ..., 50
		private static readonly double[] phi = { 1.0, 0.98, 0.95, 0.92, 0.87, 0.81, 0.75, 0.70, 0.65, 0.60, 0.56,
			0.52, 0.48, 0.44, 0.40, 0.36, 0.32, 0.29, 0.26, 0.23, 0.21, 0.19 };

		/// <summary>
		/// UserDefine takes C30's slot, index 3, so its fc is 14.3. A value outside 0 to 13 makes
		/// the array lookup throw IndexOutOfRangeException.
		/// </summary>
		private static int index(ConcreteType type)
		{
			return type == ConcreteType.UserDefine ? (int)ConcreteType.C30 : (int)type;
		}

		/// <summary>
		/// UserDefine takes HRB335's slot, index 1, so its fy is 300.
		/// </summary>
		private static int index(SteelBarType type)
		{
			return type == SteelBarType.UserDefine ? (int)SteelBarType.HRB335 : (int)type;
		}

		#region 混凝土
		/// <summary>
		/// 混凝土轴心抗压强度设计值fc
		/// </summary>
		public static double getFcOfConcrete(ConcreteType type)
		{
			return fc[index(type)];
		}

		/// <summary>
		/// 混凝土轴心抗拉强度设计值ft
		/// </summary>
		public static double getFtOfConcrete(ConcreteType type)
		{
			return ft[index(type)];
		}

		/// <summary>
		/// 混凝土弹性模量Ec
		/// </summary>
		public static double getEcOfConcrete(ConcreteType type)
		{
			return Ec[index(type)];
		}

		/// <summary>
		/// 系数α1
		/// </summary>
		public static double getAlpha1OfConcrete(ConcreteType type)
		{
			return alpha1[index(type)];
		}

		/// <summary>
		/// 系数β1
		/// </summary>
		public static double getBeta1OfConcrete(ConcreteType type)
		{
			return beta1[index(type)];
		}

		/// <summary>
		/// 混凝土极限压应变εcu
		/// </summary>
		public static double getE_cuOfConcrete(ConcreteType type)
		{
			return e_cu[index(type)];
		}

		/// <summary>
		/// 混凝土强度影响系数βc
		/// </summary>
		public static double getBetacOfConcrete(ConcreteType type)
		{
			return betac[index(type)];
		}
		#endregion

		#region 钢筋
		/// <summary>
		/// 钢筋抗拉强度设计值fy
		/// </summary>
		public static double getFyOfSteelBar(SteelBarType type)
		{
			return fy[index(type)];
		}

		/// <summary>
		/// 钢筋弹性模量Es
		/// </summary>
		public static double getEsOfSteelBar(SteelBarType type)
		{
			return Es[index(type)];
		}
		#endregion

		#region 构件
		/// <summary>
		/// 轴心受压稳定系数φ
		/// </summary>
		/// <param name="L0">计算长度, m</param>
		/// <param name="b">截面短边, mm</param>
		public static double getPhiOfColumn(double L0, double b)
		{
			// L0 is in metres and b in millimetres, hence the factor 1000: L0 = 4.5 and b = 400
			// give a ratio of 11.25. b = 0 with L0 > 0 gives infinity, which falls to 0.19 below.
			double ratio = 1000 * L0 / b;
			// 写成!(ratio > 8), 使0/0得到的NaN也取1.0
			if (!(ratio > 8))
			{
				return 1.0;
			}
			// At 50 and above the last tabulated value is returned. This also keeps i + 1 inside
			// the 22-entry array below, since ratio < 50 gives i ≤ 20.
			if (ratio >= 50)
			{
				return 0.19;
			}
			// 相邻两列间线性插值
			int i = (int)((ratio - 8) / 2);
			double t = (ratio - 8 - 2 * i) / 2;
			return phi[i] + (phi[i + 1] - phi[i]) * t;
		}

		/// <summary>
		/// 梁箍筋最大间距smax, mm(表9.2.9)
		/// </summary>
		/// <param name="h">截面高度, mm</param>
		/// <param name="vAbove">V＞0.7×ft×b×h0时为true</param>
		public static double getSmaxOfBeam(double h, bool vAbove)
		{
			// Each band includes its upper bound: h = 500 falls in the 300 to 500 band and gives
			// 200 or 300.
			if (h <= 300)
			{
				return vAbove ? 150 : 200;
			}
			if (h <= 500)
			{
				return vAbove ? 200 : 300;
			}
			if (h <= 800)
			{
				return vAbove ? 250 : 350;
			}
			return vAbove ? 300 : 400;
		}
		#endregion
	}
}
