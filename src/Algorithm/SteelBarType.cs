namespace Algorithm
{
	/// <summary>
	/// 钢筋种类
	/// </summary>
	public enum SteelBarType
	{
		HPB300, HRB335, HRB400, HRB500,
		/// <summary>
		/// 自定义, 查表时按HRB335取值
		/// </summary>
		UserDefine
	}
}
