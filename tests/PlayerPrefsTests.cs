/*
 * Writes two keys and deletes a third, then assigns PlayerPrefs.Folder between the writes and the
 * reads. The reads must therefore find what was stored in that folder, with the deleted key still
 * absent.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class PlayerPrefsTests : EngineTest
    {
        [Fact]
        public void ValuesSurviveAReloadOfTheirFile()
        {
            PlayerPrefs.SetInt("PlayCount", 3);
            PlayerPrefs.SetString("Options", "{\"OptionMusic\":true}");
            PlayerPrefs.SetInt("Gone", 1);
            PlayerPrefs.DeleteKey("Gone");
            PlayerPrefs.Folder = Folder;
            Assert.Equal(3, PlayerPrefs.GetInt("PlayCount"));
            Assert.Equal("{\"OptionMusic\":true}", PlayerPrefs.GetString("Options", null));
            Assert.False(PlayerPrefs.HasKey("Gone"));
        }
    }
}
