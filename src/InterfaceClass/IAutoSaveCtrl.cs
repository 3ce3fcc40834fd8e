namespace InterfaceClass
{
    /// <summary>
    /// 自动保存接口：切到后台时保存，再次进入场景时询问是否载入
    /// </summary>
    public interface IAutoSaveCtrl
    {
        /// <summary>
        /// 是否存在自动保存的文件
        /// </summary>
        bool isAutoFileExist { get; }

        /// <summary>
        /// 载入自动保存的文件
        /// </summary>
        void autoLoadFile();

        /// <summary>
        /// 不载入，开始新的文件
        /// </summary>
        void createNewFile();

        /// <summary>
        /// 自动保存当前输入
        /// </summary>
        void autoSaveFile();
    }
}
