namespace InterfaceClass
{
    /// <summary>
    /// 返回按钮接口：标题栏的返回按钮和手机返回键都调用 returnBtnClicked
    /// </summary>
    public interface IReturnCtrl
    {
        /// <summary>
        /// 返回上一级
        /// </summary>
        void returnBtnClicked();
    }
}
