/*
 * Flies ten coin sprites from the view's start point to its end point while moving pending money
 * into the player's money, then destroys its own object. Start reads both points from the
 * mediator's view and starts the coroutine, which shows one coin per step.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GoldController : MonoBehaviour {

	public Transform[] golds;
	public Transform startPos;
	public Transform endPos;

	private int index = 0;

	private void Start() {
		startPos = GameManager.Instance.Mediator.View.StartPos;
		endPos = GameManager.Instance.Mediator.View.EndPos;
		StartCoroutine(StartMove());
	}
	private void Update() {}
	private IEnumerator StartMove() {
		// All ten coins start at zero scale so each one pops in on its own step, which means golds
		// must hold at least ten entries.
		for (int i = 0; i < 10; i++) {
			golds[i].transform.localScale = new Vector3(0, 0, 0);
		}

		while(index < 10) {
			golds[index].transform.DOScale(Vector3.one, 0.2f).SetEase(DG.Tweening.Ease.OutBack);
			golds[index].transform.DOMove(endPos.position , Random.Range(0.2f, 0.4f)).ChangeStartValue(startPos.position).OnComplete(() => {
				AudioController.Instance.PlaySound(AudioType.Gather);
			});

			++index;

			// Steps one to nine each move half of what is still pending, and step ten moves the
			// whole rest, so pending ends at zero. With 800 pending, the steps move 400, 200, 100
			// and so on.
			Number money = index == 10 ? GamePlayerDataModel.Instance.MoneyCollection : GamePlayerDataModel.Instance.MoneyCollection / 2f;
			GameManager.Instance.Mediator.UpdateMoneyCollection(money, OperationMode.Subtract);
			GameManager.Instance.Mediator.UpdateMoney(money, OperationMode.Add);

			yield return new WaitForSeconds(0.03f);
		}

		// This wait lets the last coin tweens, which take at most 0.4 s, finish before the object
		// is destroyed.
		yield return new WaitForSeconds(0.6f);
		Destroy(gameObject);
	}
}
