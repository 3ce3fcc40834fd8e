using System;
using System.IO;
using Algorithm;
using InterfaceClass;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests that touch the engine's or the app's static state run one at a time.
    /// </summary>
    [CollectionDefinition("Static", DisableParallelization = true)]
    public class StaticCollection
    {
    }

    /// <summary>
    /// Starts the player on a fresh persistentDataPath with the static settings reset, and drives
    /// it through the same calls the player makes for a user's commands.
    /// </summary>
    [Collection("Static")]
    public abstract class PlayerTest : IDisposable
    {
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "rc-test-" + Guid.NewGuid().ToString("N"));

        protected PlayerTest()
        {
            Host.SetPersistentDataPath(dataPath);
            SettingParas.isSeniorAccount = false;
            SettingParas.isAutoSave = false;
            SettingParas.isShowUnit = true;
            SettingParas.fileName = string.Empty;
            MathTools.Decimal = 1;
            Player.Start(dataPath);
        }

        /// <summary>Opens a calculation screen as a menu item does.</summary>
        protected void OpenScreen(string script)
        {
            SettingParas.fileName = string.Empty;
            GameManagerHelper.ScriptName = "GameManager" + script;
            Host.LoadScene("GameScene");
            Host.RunUntilIdle();
        }

        protected void Do(string command)
        {
            Assert.Null(Player.Execute(command));
        }

        /// <summary>The text at path when it is on the screen, else null.</summary>
        protected static string TextAt(string path)
        {
            var go = Player.Find(path);
            return go != null && go.activeInHierarchy ? go.GetComponent<UnityEngine.UI.Text>().text : null;
        }

        protected string Screen
        {
            get { return Player.Screen(); }
        }

        protected const string Row = "Canvas/MainContainer/ScrollRect/Content/#";

        public void Dispose()
        {
            Assert.Empty(Host.Errors);
            Directory.Delete(dataPath, true);
        }
    }
}
