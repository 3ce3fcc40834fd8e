namespace InterfaceClass
{
    /// <summary>
    /// 计算接口：计算按钮
    /// </summary>
    public interface ICalculateCtrl
    {
        /// <summary>
        /// 场景生成时调用一次，用于设置说明元素
        /// </summary>
        void setInstructElements();

        /// <summary>
        /// 计算按钮点击调用的方法
        /// </summary>
        void calculateBtnClicked();
    }
}
