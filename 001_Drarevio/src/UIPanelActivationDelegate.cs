/*
 * Flips the enabled state of whichever UIPanel is passed in.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIPanelActivationDelegate : MonoBehaviour
{
	public void OnActivationToggle(UIPanel panel)
    {
        panel.enabled = !panel.enabled;
    }
}
