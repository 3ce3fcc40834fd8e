namespace Algorithm
{
	/// <summary>
	/// 计算类基类, 各计算界面通过此类调用计算与结果输出
	/// </summary>
	public abstract class BasicClass
	{
		/// <summary>
		/// 参数计算(由calculation调用)
		/// </summary>
		public abstract void parameterCalculate();

		/// <summary>
		/// 执行计算
		/// </summary>
		public abstract void calculation();

		/// <summary>
		/// 详细计算结果输出(计算后调用)
		/// </summary>
		public abstract string[] resultOutput();

		/// <summary>
		/// 简易计算结果输出(计算后调用)
		/// </summary>
		public abstract string[] simpleResultOutput();
	}
}
