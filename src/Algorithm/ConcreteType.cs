namespace Algorithm
{
	/// <summary>
	/// 混凝土强度等级
	/// </summary>
	public enum ConcreteType
	{
		C15, C20, C25, C30, C35, C40, C45, C50, C55, C60, C65, C70, C75, C80,
		/// <summary>
		/// 自定义, 查表时按C30取值
		/// </summary>
		UserDefine
	}
}
