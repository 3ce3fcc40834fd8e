/*
 * Shared UI helpers that build sprites from assets in Resources, set InputField content and
 * keyboard types, split hyphen-joined multi-field values and set label text on the three input
 * item types. Every helper is static and works only on its arguments.
 */
using UnityEngine;
using UnityEngine.UI;

namespace InterfaceClass
{
    public static class StaticFunctions
    {
        /// <summary>
        /// 从Resources资源文件夹里获取一个Sprite实例
        /// </summary>
        public static Sprite getSpriteInResources(string url)
        {
            // The path is relative to a Resources folder and has no extension. The sprite covers
            // the whole texture, with its pivot at the centre.
            var texture = (Texture2D)Resources.Load(url);
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        public static void setInputType(InputField input, string value)
        {
            // Any string other than the two listed, including null, falls through to a standard
            // text field with the default keyboard.
            switch (value)
            {
                case "DecimalNumber":
                    input.contentType = InputField.ContentType.DecimalNumber;
                    input.keyboardType = TouchScreenKeyboardType.NumbersAndPunctuation;
                    break;
                case "IntegerNumber":
                    input.contentType = InputField.ContentType.IntegerNumber;
                    input.keyboardType = TouchScreenKeyboardType.NumberPad;
                    break;
                default:
                    input.contentType = InputField.ContentType.Standard;
                    input.keyboardType = TouchScreenKeyboardType.Default;
                    break;
            }
        }

        /// <summary>
        /// 拆分多输入框以"-"连接的值; a part left empty by a minus sign joins the part after it, so
        /// "-12--30-45" gives {"-12", "-30", "45"}.
        /// </summary>
        public static string[] splitInputsValue(string value)
        {
            var parts = new System.Collections.Generic.List<string>(value.Split('-'));
            // Merging only runs while more than three parts remain, so "1--2" splits into {"1",
            // "", "2"} and comes back unchanged, with an empty middle part.
            for (int i = 0; parts.Count > 3 && i < parts.Count - 1; i++)
            {
                if (parts[i] == string.Empty && parts[i + 1] != string.Empty)
                {
                    parts[i] = "-" + parts[i + 1];
                    // i is not moved back after the removal, so the next check starts at the part
                    // that followed the merged one.
                    parts.RemoveAt(i + 1);
                }
            }
            return parts.ToArray();
        }

        public static void setGameInputLb1Content(GameItem item,string value)
        {
            // Items that are none of the three input types are left untouched.
            var input1 = item as GameInput1;
            if (input1 != null)
            {
                input1.label1.text = value;
            }
            var input2 = item as GameInput2;
            if (input2 != null)
            {
                input2.label1.text = value;
            }
            var input3 = item as GameInput3;
            if (input3 != null)
            {
                input3.label1.text = value;
            }
        }

        public static Sprite convertBytesToSprite(string url,ImageStyle imageStyle)
        {
            var textAsset = Resources.Load(url) as TextAsset;
            Texture2D texture=null;
            switch (imageStyle)
            {
                case ImageStyle.GameImage1:
                    // The starting size depends on the style; LoadImage below then resizes the
                    // texture to the decoded image.
                    texture = new Texture2D(1060, 869);
                    break;
                case ImageStyle.GameImage2:
                    texture = new Texture2D(1060, 1304);
                    break;
                case ImageStyle.GameImage3:
                    texture = new Texture2D(1060, 1736);
                    break;
                case ImageStyle.HelpImage:
                    texture = new Texture2D(635, 700);
                    break;
                default:
                    break;
            }
            // The TextAsset holds an encoded image file, and the sprite is built from the
            // texture's size after loading, with a centre pivot.
            texture.LoadImage(textAsset.bytes);
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
