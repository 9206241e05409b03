/*
 * Eases the global shader float _Dist toward TargetCurve each frame, and pushes it to shaders only
 * on frames when the eased value changes.
 */
using UnityEngine;

/// <summary>
/// <para>The curvature effect logic</para>
/// </summary>
public class CurveController : DrarevioMonoBehaviour
{
    [Range(-5, 5)]
    public float TargetCurve;

    private float _curve;

    [Range(1, 0.1f)]
    public float InterpolationTime = 0.1f;

    private ValueTracker<float> _curveTracker = new ValueTracker<float>();

    private int _curveParameterID;
    public void Start()
    {
        _curveParameterID = Shader.PropertyToID("_Dist");
    }

    public void Update()
    {
        // Moves InterpolationTime of the remaining gap each frame: with 0.1, going from 0 toward 2
        // gives 0.2, then 0.38.
        _curve = Mathf.Lerp(_curve, TargetCurve, InterpolationTime);
        _curveTracker.Update(_curve);

        if (_curveTracker.HasChanged)
        {
            Shader.SetGlobalFloat(_curveParameterID, _curveTracker.Current);
        }
    }
}
