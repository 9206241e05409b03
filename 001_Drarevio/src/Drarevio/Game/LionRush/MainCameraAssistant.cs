namespace Drarevio.Game.LionRush
{
    using UnityEngine;


    /// <summary>
    /// This class fix the screen render resolution for pixel perfect, since we don't have enough time for 3D modeling.
    /// </summary>
    public class MainCameraAssistant : MonoBehaviour
    {

        private int ScreenWidthOrigin;
        private int ScreenHeightOrigin;

        private void Awake()
        {
            ScreenWidthOrigin = Screen.width;
            ScreenHeightOrigin = Screen.height;
        }

        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }

        private void OnPreCull()
        {
            // Rendering at half width and height in each dimension gives a quarter of the pixels,
            // for example 1920x1080 renders at 960x540.
            Screen.SetResolution(ScreenWidthOrigin/2, ScreenHeightOrigin/2, Screen.fullScreen);
        }

        private void OnPreRender()
        {
        }

        private void OnPostRender()
        {
            // The full resolution that Awake saved is restored after each frame renders.
            Screen.SetResolution(ScreenWidthOrigin, ScreenHeightOrigin, Screen.fullScreen);
        }
    }
}
