/*
 * Static helpers for angles and right triangles: conversions between degrees, radians and
 * degree-minute-second triples, rounding, summing and side lengths. Every string variant goes
 * through RoundStr or SimplifyRoundStr, so the static Decimal field controls how many decimals all
 * formatted results get. The degree-minute-second conversions chain through Sexagesimal2Decimal
 * and Decimal2Sexagesimal, which both put the sign on the first non-zero part.
 */
namespace Algorithm
{
	/// <summary>
	/// 数学计算工具类
	/// </summary>
	public static class MathTools
	{
		/*
		 * 数学函数说明:
		 * 提供对角度弧度转换, 角度十进制与六十进制转换, 求和, 勾股定理等计算
		 */

		/// <summary>
		/// 结果保留小数位数, 此属性手动改变(方便全局设置精度)
		/// </summary>
		public static int Decimal = 1;
		
		#region 基本计算
		/// <summary>
		/// 四舍五入
		/// </summary>
		public static double Round(double num)
		{
			// Midpoints go away from zero rather than to even, so with Decimal = 1, 2.25 gives 2.3
			// and -2.25 gives -2.3.
			return System.Math.Round(num, Decimal, System.MidpointRounding.AwayFromZero);
		}
		/// <summary>
		/// 四舍五入(扩展)
		/// </summary>
		public static double Round(double num, int Decimal)
		{
			// The Decimal parameter hides the static field, so this overload ignores the shared
			// setting.
			return System.Math.Round(num, Decimal, System.MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// 四舍五入并返回字符串
		/// </summary>
		public static string RoundStr(double num, bool isSimplify=false)
		{
			if (isSimplify)
			{
				return SimplifyRoundStr(num);
			}

			// The "f" format keeps trailing zeros: with Decimal = 2, 3.1 becomes "3.10". Digit and
			// separator characters follow the current culture.
			return num.ToString("f" + Decimal);
		}
		/// <summary>
		/// 四舍五入并返回正负号字符串
		/// </summary>
		public static string RoundStrWithSymbol(double num)
		{
			// Zero gets no added sign, and negative numbers keep their own minus.
			if (num>0)
			{
				return "+" + num.ToString("f" + Decimal);
			}

			return num.ToString("f" + Decimal);
		}
		/// <summary>
		/// 四舍五入(简易模式)
		/// </summary>
		public static string SimplifyRoundStr(double num)
		{
			// Rounds first, then uses the default ToString, which drops trailing zeros: with
			// Decimal = 2, 3.1 gives "3.1" and 2.999 gives "3".
			return System.Math.Round(num, Decimal, System.MidpointRounding.AwayFromZero).ToString();
		}
		#endregion
		#region 度,弧度,六十进制
		/// <summary>
		/// 度转弧度
		/// </summary>
		public static double Deg2Rad(double deg)
		{
			return deg * System.Math.PI / 180;
		}

		/// <summary>
		/// 度转弧度(字符串模式)
		/// </summary>
		public static string Deg2RadStr(double deg, bool isSimplify = false)
		{
			if (isSimplify)
			{
				return SimplifyRoundStr(Deg2Rad(deg));
			}

			return RoundStr(Deg2Rad(deg));
		}

		/// <summary>
		/// 六十进制角度转弧度
		/// </summary>
		public static double Deg2Rad(double a, double b, double c)
		{
			return Deg2Rad(Sexagesimal2Decimal(a, b, c));
		}

		/// <summary>
		/// 六十进制角度转弧度(字符串模式)
		/// </summary>
		public static string Deg2RadStr(double a, double b, double c, bool isSimplify = false)
		{
			return Deg2RadStr(Sexagesimal2Decimal(a, b, c), isSimplify);
		}

		/// <summary>
		/// 弧度转度
		/// </summary>
		public static double Rad2Deg(double rad)
		{
			return rad * 180 / System.Math.PI;
		}

		/// <summary>
		/// 弧度转度(字符串模式)
		/// </summary>
		public static string Rad2DegStr(double rad, bool isSimplify = false)
		{
			if (isSimplify)
			{
				return SimplifyRoundStr(Rad2Deg(rad));
			}

			return RoundStr(Rad2Deg(rad));
		}

		/// <summary>
		/// 弧度转六十进制角度
		/// </summary>
		public static int[] Rad2SexagesimalDeg(double rad)
		{
			return Decimal2Sexagesimal(Rad2Deg(rad));
		}

		/// <summary>
		/// 弧度转六十进制角度(字符串模式)
		/// </summary>
		public static string Rad2SexagesimalDegStr(double rad)
		{
			return Decimal2SexagesimalStr(Rad2Deg(rad));
		}

		/// <summary>
		/// 六十进制角度转十进制
		/// </summary>
		public static double Sexagesimal2Decimal(double a, double b, double c)
		{
			// The first non-zero part carries the sign. A degree of 0 lets the minutes, or then
			// the seconds, decide it, so (0, -30, 36) gives -(0.5 + 0.01) = -0.51. With a positive
			// degree, minutes and seconds are taken as absolute values.
			bool isNegative = false; //值是否为负
			if (a < 0)
			{
				a = -a;
				isNegative = true;
			}
			else if (a == 0)
			{
				if (b < 0)
				{
					isNegative = true;
					b = -b;
					c = System.Math.Abs(c);
				}
				else if (b == 0)
				{
					if (c < 0)
					{
						isNegative = true;
						c = -c;
					}
				}
				else
				{
					c = System.Math.Abs(c);
				}
			}
			else
			{
				b = System.Math.Abs(b);
				c = System.Math.Abs(c);
			}

			if (isNegative)
			{
				return -(a + b / 60 + c / 3600);
			}

			return a + b / 60 + c / 3600;
		}

		/// <summary>
		/// 六十进制角度转十进制(字符串模式)
		/// </summary>
		public static string Sexagesimal2DecimalStr(double a, double b, double c, bool isSimplify = false)
		{
			//简易模式
			if (isSimplify)
			{
				return SimplifyRoundStr(Sexagesimal2Decimal(a, b, c));
			}
			else
			{
				return RoundStr(Sexagesimal2Decimal(a, b, c));
			}
		}

		/// <summary>
		/// 六十进制角度转弧度
		/// </summary>
		public static double Sexagesimal2Rad(double a, double b, double c)
		{
			return Deg2Rad(Sexagesimal2Decimal(a, b, c));
		}

		/// <summary>
		/// 十进制小数度转换为六十进制数
		/// <para>返回一个长度为3的int数组</para>
		/// <para>{度,分,秒}</para>
		/// </summary>
		/// <param name="value"> 十进制小数度</param>
		public static int[] Decimal2Sexagesimal(double value)
		{
			bool isNegative = false; //值是否为负
			if (value < 0)
			{
				isNegative = true;
				value = -value;
			}

			int[] sexagesimal = new int[3];
			// Works on the absolute value. Degrees and minutes are floored, and the seconds are
			// rounded away from zero, so the seconds can reach 60 and must be carried upward.
			sexagesimal[0] = (int)System.Math.Floor(value);
			sexagesimal[1] = (int)System.Math.Floor((value - sexagesimal[0]) * 60);
			// Example 30.9999: 30 degrees; 0.9999 × 60 = 59.994, so 59 minutes; 0.994 × 60 =
			// 59.64, which rounds to 60 seconds. The two carries below turn this into {31, 0, 0}.
			sexagesimal[2] = (int)System.Math.Round((((value - sexagesimal[0]) * 60) - sexagesimal[1]) * 60, System.MidpointRounding.AwayFromZero);
			//修正
			if (sexagesimal[2] == 60)
			{
				sexagesimal[1]++;
				sexagesimal[2] = 0;
			}
			if (sexagesimal[1] == 60)
			{
				sexagesimal[0]++;
				sexagesimal[1] = 0;
			}

			if (isNegative)
			{
				// Only the first non-zero part gets the minus sign, so -0.5 becomes {0, -30, 0}.
				if (sexagesimal[0] != 0)
				{
					sexagesimal[0] *= -1;
				}
				else if (sexagesimal[1] != 0)
				{
					sexagesimal[1] *= -1;
				}
				else
				{
					sexagesimal[2] *= -1;
				}
			}

			return sexagesimal;
		}

		/// <summary>
		/// 十进制小数度转换为六十进制数(字符串模式)
		/// </summary>
		/// <param name="value"> 十进制小数度</param>
		public static string Decimal2SexagesimalStr(double value)
		{
			int[] sexagesimal = Decimal2Sexagesimal(value);
			// A negative value below one degree reads as 0°-30′0″.
			return sexagesimal[0] + "°" + sexagesimal[1] + "′" + sexagesimal[2] + "″";
		}
		#endregion
		#region 求和计算
		/// <summary>
		/// 求和
		/// </summary>
		public static double Sum(double[] nums)
		{
			double result = 0;
			// An empty array gives 0, and a null array throws inside foreach.
			foreach (var num in nums)
			{
				result += num;
			}
			return result;
		}
		#endregion
		#region 勾股定理
		/// <summary>
		/// 已知两直角边长度求斜边长度
		/// </summary>
		public static double SqrtSumOfSquares(double x, double y)
		{
			// (3, 4) gives 5.
			return System.Math.Sqrt((x * x) + (y * y));
		}

		/// <summary>
		/// 已知斜边和直角边长度求其余直角边长度
		/// </summary>
		public static double SqrtDifferenceOfSquares(double x, double y)
		{
			// x is the hypotenuse, so (5, 3) gives 4. If y exceeds x, the square root of a
			// negative number returns NaN.
			return System.Math.Sqrt((x * x) - (y * y));
		}
		#endregion
		
		/// <summary>
		/// 将浮点数转换为分式, 返回分式的字符串
		/// <para>(默认取所输入的值的整数结果)</para>
		/// </summary>
		public static string FractionStr(double num)
		{
			return "1/" + (int)num;
		}
	}
}
