/*
 * Lazily creates one persistent GameObject that hosts the captor and registers HandleLog as
 * Unity's log callback. Each log entry's text, stack trace and type are then passed to the
 * LogCaptured subscribers, and nothing happens when there are none.
 */
using UnityEngine;

public class GlobalLogCaptor : MonoBehaviour
{
    public System.Action<string, string, LogType> LogCaptured;

    private static GlobalLogCaptor _instance;
    private float lastCaptured;

    public static GlobalLogCaptor Instance
    {
        get
        {
            if (_instance != null)
                return _instance;

            var go = new GameObject("GlobalLogCaptor");
            _instance = go.AddComponent<GlobalLogCaptor>();
            DontDestroyOnLoad(go);
            return _instance;
        }
    }

    void Awake()
    {
        CaptureLog();
    }

    void Update()
    {
        // RegisterLogCallback keeps a single handler. Registering again about once a second
        // therefore restores HandleLog if other code has replaced it.
        float sinceCaptureLog = Time.realtimeSinceStartup - lastCaptured;
        if (sinceCaptureLog > 1)
            CaptureLog();
    }

    public void CaptureLog()
    {
        lastCaptured = Time.realtimeSinceStartup;
        Application.RegisterLogCallback(HandleLog);
    }

    private void HandleLog(string condition, string stackTrace, LogType type)
    {
        if (LogCaptured != null)
            LogCaptured(condition, stackTrace, type);
    }

}
