/*
 * Passes ad results to the mediator: a completed ad runs its ad callback, and a failed one shows a
 * tip.
 */
using UnityEngine;

public class AdController : MonoBehaviour {

	public static void PlayAd() {
	}

	public static void AdCompleteCallback() {
		GameManager.Instance.Mediator.AdCallback();
	}

	public static void AdFailedCallback() {
		GameManager.Instance.Mediator.ShowTips("播放失败");
	}
}
