namespace InterfaceClass
{
    /// <summary>
    /// 扩展按钮接口：各场景结果栏的展开/收起按钮由场景自己绑定
    /// </summary>
    public interface IExtendCtrl
    {
    }
}
