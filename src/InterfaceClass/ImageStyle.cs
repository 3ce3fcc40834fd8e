/*
 * Four image kinds, three game image formats and one help image format, chosen when an image is
 * built from bytes.
 */
namespace InterfaceClass
{
    /// <summary>
    /// 由字节文件生成图片时使用的图片规格
    /// </summary>
    public enum ImageStyle
    {
        GameImage1,
        GameImage2,
        GameImage3,
        HelpImage
    }
}
