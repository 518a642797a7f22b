using UnityEngine;

/// <summary>
/// Covers the scene from Show until the level is loaded.
/// </summary>
public class LoadingScreen : MonoBehaviour {

	public void Show(int level) {
		gameObject.SetActive(true);
	}
}
