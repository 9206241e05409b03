/// <summary>
/// Shows or hides the Interface overlay whenever the web view's visibility changes, writing the
/// resolved portal endpoint into its label each time it appears, and relays clicks on the closing
/// button to a static event. The first instance to wake registers itself as _instance and starts
/// hidden; event subscriptions exist only while the component is enabled.
/// </summary>
public class UniWebViewInterfaceController : DrarevioMonoBehaviour {
	public UnityEngine.GameObject Interface;
	public UISprite Bar;
	public UILabel Label;
	public UIButton ClosingButton;
	private static UniWebViewInterfaceController _instance;
	public static event System.Action OnUserRequestedClosingBrowser;
	internal void Awake() {
		// Later instances leave _instance alone and skip the initial hide.
		if (_instance == null) {
			_instance = this;
			HandleWebViewChangedVisibility(false);
		}
	}
	internal void OnDestroy() {
		if (_instance == this) {
			_instance = null;
		}
	}
	protected override void HandleEnabled() {
		UnityToWebViewManager.OnWebViewChangedVisibility += HandleWebViewChangedVisibility;
		EventDelegate.Add(ClosingButton.onClick, HandleClickOnButton);
		base.HandleEnabled();
	}
	protected override void HandleDisabled() {
		UnityToWebViewManager.OnWebViewChangedVisibility -= HandleWebViewChangedVisibility;
		EventDelegate.Remove(ClosingButton.onClick, HandleClickOnButton);
		base.HandleDisabled();
	}
	private void HandleClickOnButton() {
		// With no subscribers the click is ignored.
		if (OnUserRequestedClosingBrowser != null) {
			OnUserRequestedClosingBrowser.Invoke();
		}
	}
	private void HandleWebViewChangedVisibility(bool visible) {
		Interface.SetActive(visible);
		if (visible) {
			UpdateLabel();
		}
	}
	private void UpdateLabel() {
		// Kept if the lookup throws; an empty or null endpoint becomes "Unknown Portal" instead.
		string portalEndpoint = "n/a default";
		try {
			portalEndpoint = GameData.LionRush.PortalCountryExtension.GetPortalEndpoint(ConnectionController.ResolvedPortalCountry);
			if (string.IsNullOrEmpty(portalEndpoint)) {
				portalEndpoint = "Unknown Portal";
			}
		} catch (System.Exception) {
		}
		Label.text = portalEndpoint;
	}
}
