// Stand-in for the infinite-runner core's world (outside code): a chain of platforms cloned from one
// template that move toward the player; a platform left behind is deactivated and put at the front.
using System.Collections.Generic;
using UnityEngine;
using Drarevio.Game.LionRush;

public class InfiniteObject : MonoBehaviour
{
    public GameObject getGameObject()
    {
        return gameObject;
    }
}

public class PlatformObject : InfiniteObject
{
    public delegate void PlatformDeactivationHandler();

    public static PlatformObject CurrentPlatform { get; internal set; }

    public event PlatformDeactivationHandler onPlatformDeactivation;

    public float Length = 20f;

    /// <summary>The platform placed after this one.</summary>
    public InfiniteObject Parent { get; internal set; }

    public void DeactivateCollidableOnly()
    {
    }

    internal void Deactivate()
    {
        if (onPlatformDeactivation != null) onPlatformDeactivation();
    }
}

public class InfiniteObjectHistory : MonoBehaviour
{
    public static InfiniteObjectHistory instance { get; private set; }

    /// <summary>Active platforms, oldest first.</summary>
    internal readonly List<PlatformObject> Platforms = new List<PlatformObject>();

    void Awake()
    {
        instance = this;
    }

    public InfiniteObject getBottomInfiniteObject(ObjectLocation location)
    {
        return Platforms.Count > 0 ? Platforms[0] : null;
    }
}

public class InfiniteObjectGenerator : MonoBehaviour
{
    public static InfiniteObjectGenerator instance { get; private set; }

    public PlatformObject PlatformTemplate;
    public int PlatformCount = 4;

    void Awake()
    {
        instance = this;
    }

    /// <summary>Lays a new chain of platforms with the player on the first one.</summary>
    public void spawnObjectRun(bool activateImmediately)
    {
        var platforms = InfiniteObjectHistory.instance.Platforms;
        foreach (var platform in platforms) Destroy(platform.gameObject);
        platforms.Clear();
        float z = 0f;
        for (int i = 0; i < PlatformCount; i++)
        {
            var platform = Instantiate(PlatformTemplate);
            platform.transform.parent = transform;
            platform.transform.localPosition = new Vector3(0f, 0f, z);
            platform.gameObject.SetActive(true);
            if (i > 0) platforms[i - 1].Parent = platform;
            platforms.Add(platform);
            z += platform.Length;
        }
        SetCurrent(platforms[0]);
    }

    /// <summary>Moves the world toward the player; a negative distance moves it back.</summary>
    public void moveObjects(float moveDistance)
    {
        var platforms = InfiniteObjectHistory.instance.Platforms;
        if (platforms.Count == 0) return;
        foreach (var platform in platforms)
        {
            var position = platform.transform.localPosition;
            platform.transform.localPosition = new Vector3(position.x, position.y, position.z - moveDistance);
        }
        if (PlatformAssistant.CurrentPlatformAssistant != null) PlatformAssistant.CurrentPlatformAssistant.MoveObjects(moveDistance);
        var current = platforms.Find(each => each.transform.localPosition.z <= 0f && each.transform.localPosition.z + each.Length > 0f);
        if (current != null && current != PlatformObject.CurrentPlatform) SetCurrent(current);
        var oldest = platforms[0];
        if (oldest != PlatformObject.CurrentPlatform && oldest.transform.localPosition.z + oldest.Length < -oldest.Length)
        {
            platforms.RemoveAt(0);
            oldest.Deactivate();
            var last = platforms[platforms.Count - 1];
            oldest.transform.localPosition = new Vector3(0f, 0f, last.transform.localPosition.z + last.Length);
            oldest.Parent = null;
            last.Parent = oldest;
            platforms.Add(oldest);
        }
    }

    private static void SetCurrent(PlatformObject platform)
    {
        PlatformObject.CurrentPlatform = platform;
        PlatformAssistant.CurrentPlatformAssistant = platform.GetComponent<PlatformAssistant>();
    }
}
