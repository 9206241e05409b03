using UnityEngine;

/// <summary>
/// Manages the loading scene sliding bar.
/// </summary>
public class LoadingSceneBar : MonoBehaviour
{
    /// <summary>
    /// Size of the width of the bar at loading complete
    /// </summary>
    public float SizeFull;
    /// <summary>
    /// Size of the width of the bar at loading beginning
    /// </summary>
    public float SizeEmpty;
    /// <summary>
    /// Sprite that is overlaid on top for the bar
    /// </summary>
    public UISprite BarFill;

    /// <summary>
    /// Subscribe to loading progress event.
    /// </summary>
    void OnEnable()
    {
        SceneLoader.OnLoadingProgress += HandleSceneLoadingProgress;
    }

    /// <summary>
    /// Unsubscribe to loading progress event.
    /// </summary>
    void OnDisable()
    {
        SceneLoader.OnLoadingProgress -= HandleSceneLoadingProgress;
    }

    /// <summary>
    /// Handle the loading progress event.
    /// Pass it to the <see cref="UpdateBar"/> method.
    /// </summary>
    void HandleSceneLoadingProgress(float progress)
    {
        UpdateBar(progress);
    }

    /// <summary>
    /// Updates the loading bar.
    /// </summary>
    /// <param name="progress"></param>
    protected void UpdateBar(float progress)
    {
        // Width runs linearly from SizeEmpty at progress 0 to SizeFull at 1. With 20 and 220,
        // progress 0.5 gives 120.
        if (BarFill != null)
        {
            BarFill.width = Mathf.FloorToInt(SizeEmpty + (SizeFull - SizeEmpty) * progress);
        }
    }
}
