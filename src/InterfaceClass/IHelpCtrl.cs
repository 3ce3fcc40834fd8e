namespace InterfaceClass
{
    /// <summary>
    /// 帮助接口：GameManager 实现此接口时，场景配置中的帮助图片才会生成并显示帮助按钮
    /// </summary>
    public interface IHelpCtrl
    {
    }
}
