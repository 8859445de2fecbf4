/*
 * Shows a worker's progress bar and floating reward text. ShovelGrid writes fillingAmount each
 * frame and calls ShowReward when a cycle ends, and ShowReward restarts the reward coroutine, so a
 * new reward replaces one still fading.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Uncle : MonoBehaviour {
	private GameObject reward;
	private Image progressImage;
	public Text levelText;
	public float fillingAmount;

	private void Awake() {
		progressImage = transform.Find("progress").GetChild(0).gameObject.GetComponent<Image>();
		reward = transform.Find("Reward").gameObject;
		levelText = transform.Find("lv").gameObject.GetComponent<Text>();
	}

	public IEnumerator Reward(Number money){
		// No reward is shown while the animator's Move flag is set.
		if (GetComponent<Animator>().GetBool("Move")) {
			yield break;
		}
		reward.SetActive(true);
		var text = reward.transform.Find("Text").GetComponent<Text>();
		var icon = reward.transform.Find("Icon").GetComponent<Image>();
		// Killing the tweens before fading in stops an earlier fade-out from hiding the new text.
		text.DOKill();
		icon.DOKill();
		text.DOFade(1, 0.1f);
		icon.DOFade(1, 0.1f);
		text.text = money.ToString();
		// The text rises from y 40 to 80 in 0.5 s, and fades after the wait.
		reward.transform.DOLocalMoveY(80, 0.5f).ChangeStartValue(new Vector3(0, 40, 0));
		yield return new WaitForSeconds(0.5f);
		text.DOFade(0, 0.5f);
		icon.DOFade(0, 0.5f);
	}

	public void ShowReward(Number money) {
		StopAllCoroutines();
		AudioController.Instance.PlaySound(AudioType.Get);
		StartCoroutine(Reward(money));
	}
	public void Update() {
		// Below 0.1 the bar is hidden, so a cycle that has just restarted at zero shows no empty
		// bar.
		if(fillingAmount < 0.1f) {
			progressImage.transform.parent.gameObject.SetActive(false);
		} else {
			progressImage.fillAmount = fillingAmount;
			progressImage.transform.parent.gameObject.SetActive(true);
		}
	}
}
