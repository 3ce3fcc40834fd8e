/*
 * Maps a dropdown index to a material grade or a cover thickness. Each method is a fixed switch,
 * so the options in the matching dropdown must follow the same order as the cases. Any index
 * outside the listed cases falls back to a default instead of failing: UserDefine for the grade
 * lookups and 25 for the thickness lookups.
 */
using Algorithm;

namespace InterfaceClass
{
    /// <summary>
    /// <para>材料类型管理类,当下拉菜单单元发生变化时查询对应的材料属性。</para>
    /// <para>如果是自定义类型则返回UserDefine。</para>
    /// </summary>
    public static class MaterialClass
    {
        /// <summary>
        /// <para>根据index获取混凝土类型</para>
        /// </summary>
        public static ConcreteType getConcreteType(int index)
        {
            // Starts as UserDefine, so any index other than 0 to 13, such as 14 or -1, returns it;
            // index 3 gives C30.
            var result = ConcreteType.UserDefine;
            switch (index)
            {
                case 0:
                    result = ConcreteType.C15;
                    break;
                case 1:
                    result = ConcreteType.C20;
                    break;
                case 2:
                    result = ConcreteType.C25;
                    break;
                case 3:
                    result = ConcreteType.C30;
                    break;
                case 4:
                    result = ConcreteType.C35;
                    break;
                case 5:
                    result = ConcreteType.C40;
                    break;
                case 6:
                    result = ConcreteType.C45;
                    break;
                case 7:
                    result = ConcreteType.C50;
                    break;
                case 8:
                    result = ConcreteType.C55;
                    break;
                case 9:
                    result = ConcreteType.C60;
                    break;
                case 10:
                    result = ConcreteType.C65;
                    break;
                case 11:
                    result = ConcreteType.C70;
                    break;
                case 12:
                    result = ConcreteType.C75;
                    break;
                case 13:
                    result = ConcreteType.C80;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// <para>根据index获取钢筋类型</para>
        /// </summary>
        public static SteelBarType getBarType(int index)
        {
            // Only indices 0 to 3 name a grade; every other index, including 4, returns
            // UserDefine.
            var result = SteelBarType.UserDefine;
            switch (index)
            {
                case 0:
                    result = SteelBarType.HPB300;
                    break;
                case 1:
                    result = SteelBarType.HRB335;
                    break;
                case 2:
                    result = SteelBarType.HRB400;
                    break;
                case 3:
                    result = SteelBarType.HRB500;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// <para>获取梁类型下的保护层厚度</para>
        /// </summary>
        public static double getCInBeams(int index)
        {
            // Index 2 gives 35, and any index outside 0 to 4 keeps 25, which is also what index 1
            // returns, so an out-of-range index cannot be told apart from index 1.
            var result = 25.0;
            switch (index)
            {
                case 0:
                    result = 20;
                    break;
                case 1:
                    result = 25;
                    break;
                case 2:
                    result = 35;
                    break;
                case 3:
                    result = 40;
                    break;
                case 4:
                    result = 50;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// <para>获取板类型下的保护层厚度</para>
        /// </summary>
        public static double getCInSlabs(int index)
        {
            // Same fallback of 25 as the beam table, but the values per index differ: index 2
            // gives 25 here against 35 for beams, and index 0 gives 15 against 20.
            var result = 25.0;
            switch (index)
            {
                case 0:
                    result = 15;
                    break;
                case 1:
                    result = 20;
                    break;
                case 2:
                    result = 25;
                    break;
                case 3:
                    result = 30;
                    break;
                case 4:
                    result = 40;
                    break;
                default:
                    break;
            }
            return result;
        }
    }
}
