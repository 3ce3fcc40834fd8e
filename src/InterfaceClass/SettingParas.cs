/*
 * Holds app-wide settings as static fields. The persistent ones write through to PlayerPrefs in
 * their setters and are read back once by loadPlayerPrefs. Booleans are stored as the text from
 * bool.ToString(), so loading compares against "True" and any other stored text counts as false.
 * Loading assigns the backing fields directly, so it writes nothing back, and a missing key keeps
 * the field's initial value.
 */
using UnityEngine;
using System;
using Algorithm;

namespace InterfaceClass
{
    public static class SettingParas
    {
        /// <summary>
        /// 高级账号
        /// </summary>
        private static bool m_isSeniorAccount;
        /// <summary>
        /// Besides holding its own value, this flag gates isAutoSave and the paid paths checked in
        /// MainManager.
        /// </summary>
        public static bool isSeniorAccount
        {
            get
            {
                return m_isSeniorAccount;
            }
            set
            {
                m_isSeniorAccount = value;
                PlayerPrefs.SetString("isSeniorAccount", value.ToString());
            }
        }

        private static bool m_isAutoSave;
        /// <summary>
        /// 是否自动保存
        /// </summary>
        public static bool isAutoSave
        {
            get
            {
                // The stored flag is kept but reads as false while the account is not senior, and
                // reads as stored again once isSeniorAccount becomes true.
                if (isSeniorAccount)
                {
                    return m_isAutoSave;
                }
                return false;
            }
            set
            {
                m_isAutoSave = value;
                PlayerPrefs.SetString("isAutoSave", value.ToString());
            }
        }

        /// <summary>
        /// Defaults to true, so units show until a saved "False" is loaded.
        /// </summary>
        private static bool m_isShowUnit=true;
        /// <summary>
        /// 显示单位
        /// </summary>
        public static bool isShowUnit
        {
            get
            {
                return m_isShowUnit;
            }
            set
            {
                m_isShowUnit = value;
                PlayerPrefs.SetString("isShowUnit", value.ToString());
            }
        }

        /// <summary>
        /// 保留小数位数
        /// </summary>
        public static int Decimal
        {
            get
            {
                // No field of its own: the value lives in MathTools.Decimal and is only mirrored
                // to PlayerPrefs as an int.
                return MathTools.Decimal;
            }
            set
            {
                MathTools.Decimal = value;
                PlayerPrefs.SetInt("Decimal", value);
            }
        }

        public static string officialUrl = "http://social.example/app-author";

        /// <summary>
        /// MainManager multiplies this by each item's position to stagger start delays; at its
        /// default of 0, every item gets a delay of 0.
        /// </summary>
        public static float delayInterval;
        /// <summary>
        /// MainManager sets this to 0 while it builds the first screen of items and restores 0.5
        /// afterwards.
        /// </summary>
        public static float duration = 0.5f;
        public static float fadeTime = 20;
        public static string fileName = string.Empty;
        public static string versionName = ".v1";

        public static void loadPlayerPrefs()
        {
            if (PlayerPrefs.HasKey("isSeniorAccount"))
            {
                if (PlayerPrefs.GetString("isSeniorAccount")=="True")
                {
                    m_isSeniorAccount = true;
                }
                else
                {
                    m_isSeniorAccount = false;
                }
            }

            if (PlayerPrefs.HasKey("isAutoSave"))
            {
                if (PlayerPrefs.GetString("isAutoSave") == "True")
                {
                    m_isAutoSave = true;
                }
                else
                {
                    m_isAutoSave = false;
                }
            }

            if (PlayerPrefs.HasKey("isShowUnit"))
            {
                if (PlayerPrefs.GetString("isShowUnit") == "True")
                {
                    m_isShowUnit = true;
                }
                else
                {
                    m_isShowUnit = false;
                }
            }

            if (PlayerPrefs.HasKey("Decimal"))
            {
                MathTools.Decimal= PlayerPrefs.GetInt("Decimal");
            }
        }

        public static string lengthUnitStr
        {
            get
            {
                // Both unit suffixes become empty strings when units are hidden, so callers can
                // append them unconditionally.
                if (isShowUnit)
                {
                    return "m";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public static string lengthUnit2Str
        {
            get
            {
                if (isShowUnit)
                {
                    return "mm";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public static string alertStr(string value)
        {
            // Wraps the text in a rich-text color tag for opaque red.
            return "<color=#ff0000ff>" + value + "</color>";
        }
    }
}
