namespace InterfaceClass
{
    /// <summary>
    /// 文件保存接口：文件按钮下的打开和保存
    /// </summary>
    public interface ISaveCtrl
    {
        /// <summary>
        /// 保存文件的类型名(场景标题)
        /// </summary>
        string typeStr { get; set; }

        /// <summary>
        /// 保存文件在列表中显示的图片名
        /// </summary>
        string spriteStr { get; set; }

        /// <summary>
        /// 以给定的文件名保存当前输入
        /// </summary>
        void saveFile(string fileName);
    }
}
