namespace InterfaceClass
{
    /// <summary>
    /// 计算场景当前所处的模式
    /// </summary>
    public enum SceneMode
    {
        /// <summary>
        /// 输入数据
        /// </summary>
        InputData,

        /// <summary>
        /// 显示详细计算结果
        /// </summary>
        BigResultOutput
    }
}
