namespace InterfaceClass
{
    /// <summary>
    /// 清除接口：结果栏的清除按钮
    /// </summary>
    public interface IClearCtrl
    {
        /// <summary>
        /// 清除按钮点击调用的方法
        /// </summary>
        void clearBtnClicked();
    }
}
