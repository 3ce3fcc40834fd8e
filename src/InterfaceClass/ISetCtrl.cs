namespace InterfaceClass
{
    /// <summary>
    /// 设置接口：GameManager 实现此接口时，设置按钮会打开设置容器
    /// </summary>
    public interface ISetCtrl
    {
    }
}
