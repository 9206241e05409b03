using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class PlayerPrefsTests
    {
        [Fact]
        public void ValuesSurviveAReloadOfTheirFile()
        {
            var folder = Path.Combine(Path.GetTempPath(), "playerprefs-" + Guid.NewGuid().ToString("N"));
            PlayerPrefs.Folder = folder;
            PlayerPrefs.SetInt("PlayCount", 3);
            PlayerPrefs.SetString("Options", "{\"OptionMusic\":true}");
            PlayerPrefs.SetInt("Gone", 1);
            PlayerPrefs.DeleteKey("Gone");
            PlayerPrefs.Folder = folder;
            Assert.Equal(3, PlayerPrefs.GetInt("PlayCount"));
            Assert.Equal("{\"OptionMusic\":true}", PlayerPrefs.GetString("Options", null));
            Assert.False(PlayerPrefs.HasKey("Gone"));
            Directory.Delete(folder, true);
        }
    }
}
