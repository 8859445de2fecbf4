/*
 * Runs one cell of the shovel merge grid: it shows its container's shovel, advances that shovel's
 * work timer, and handles press, drag and drop. Pressing a filled, idle cell spawns a drag copy
 * under ItemContent and highlights cells of the same level. The drop arrives on the target cell,
 * which finds the source cell through pointerPress and then merges equal levels, swaps the data,
 * or restores the source. Update adds Reward to pending money each time a working cycle completes,
 * and InitState rebuilds the visuals after each change.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using UnityEngine.EventSystems;

public class ShovelGrid : MonoBehaviour, IPointerDownHandler, IDragHandler, IDropHandler, IPointerClickHandler, IPointerUpHandler {
	public ShovelContainer Container;
	public bool HasGift;
	/// <summary>
	/// Seconds spent in the current work cycle; set back to 0 once it reaches Data.Time.
	/// </summary>
	public float GameTime;

	private GameObject Select;
	private GameObject Icon;
	private GameObject Fog;
	private Text Level;
	public Sprite ChangeImage;
	public Sprite NormalImage;
	private GameObject DragItem;
	private Vector2 DragPos;
	/// <summary>
	/// Set by ShowFog. Presses on this cell are then refused, and drops onto it only restore the
	/// source cell.
	/// </summary>
	public bool CannotPress = false;
	/// <summary>
	/// Marks a press that was refused, so the drop that follows from this cell is ignored and the
	/// flag is cleared there.
	/// </summary>
	public bool CannotDrag = false;
	private Image gridImage;
	private Image Bottom;

	public GameObject testPrefab;
	public Image image;
	private void Awake() {
		Icon = transform.Find("Icon").gameObject;
		gridImage = transform.GetComponent<Image>();
		Select = transform.Find("Select").gameObject;
		Fog = transform.Find("ShovelFog").gameObject;
		Level = transform.Find("Level").GetComponent<Text>();
		Bottom = transform.Find("Bottom").GetComponent<Image>();
	}
	private void Start() {
		InitState();
		// The fog pulses by +0.2 scale relative to its size, back and forth without end.
		Fog.transform.DOScale(0.2f, 0.3f).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
	}

	/// <summary>
	/// Dims the cell, its bottom and its icon while working, and stores the flag in the container,
	/// where Update reads it.
	/// </summary>
	public void Work(bool state) {
		if (state) {
			gridImage.sprite = ChangeImage;
			gridImage.color = new Color(0.72156864f, 0.72156864f, 0.72156864f, 1);
			Bottom.color = new Color(0.5529412f, 0.5176471f, 0.5176471f, 1);
		} else {
			gridImage.sprite = NormalImage;
			gridImage.color = new Color(1, 1, 1, 1);
			Bottom.color = new Color(1, 1, 1, 1);
		}
		Icon.GetComponent<Image>().color = state ? new Color(1, 1, 1, 0.5f) : Color.white;
		Container.IsWorking = state;
	}
	public void SelectGrid(bool state) {
		Select.SetActive(state);
	}

	private void ShowIcon(bool state) {
		// The pop-in runs only when the icon goes from hidden to shown, so repeated calls while it
		// is visible don't restart it.
		if (state && !Icon.gameObject.activeSelf) {
			Icon.transform.localScale = Vector3.zero;
			Icon.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
		}
		Icon.gameObject.SetActive(state);
	}

	/// <summary>
	/// Locks the cell, hides the icon behind the fog, and passes State to the Fog component's
	/// UpdateLevel.
	/// </summary>
	public void ShowFog(bool State) {
		AudioController.Instance.PlaySound(AudioType.Create);
		CannotPress = true;
		ShowIcon(false);
		Fog.gameObject.SetActive(true);
		Fog.GetComponent<Fog>().UpdateLevel = State;
	}

	public void ShowIconAnim() {
		Icon.transform.DOScale(2.0f, 0.2f).SetEase(Ease.OutBack).ChangeStartValue(Vector3.zero);
	}

	public void ShowLevelAnim(bool state) {
		// Killing the running fade stops an earlier hide from deactivating the label through its
		// OnComplete after a show has started.
		Level.DOKill();
		if (state) {
			Level.gameObject.SetActive(true);
			Level.transform.GetComponent<Text>().DOColor(Color.yellow, 0.2f).ChangeStartValue(Color.clear);
		} else {
			Level.transform.GetComponent<Text>().DOColor(Color.clear, 0.2f).OnComplete(() => {
				Level.gameObject.SetActive(false);
			});
		}
	}

	/// <summary>
	/// The icon sprite is loaded by level from Resources, and the working state is applied again.
	/// An empty container only hides the icon, and every call removes the selection.
	/// </summary>
	public void InitState() {
		if (Container.HasData) {
			ShowIcon(true);
			var icon = Icon.GetComponent<Image>(); 
			icon.sprite = Resources.Load<Sprite>("Sprite/Shovels/" + Container.Data.Level);
			Debug.Log(Container.Data.Level);
			Work(Container.IsWorking);
			Level.text = string.Format("Lv." + Container.Data.Level);
			icon.SetNativeSize();
		} else {
			ShowIcon(false);
		}
		SelectGrid(false);
	}

	public void ClearDragItem() {
		if (DragItem != null) {
			Destroy(DragItem);
			DragItem = null;
		}
	}

	private void Update() {

		// Empty, idle cells don't advance the timer.
		if (!Container.HasData && !Container.IsWorking) {
			return;
		}

		// While speed-up time remains, the timer runs twice as fast, so a Data.Time of 10 finishes
		// in 5 s.
		if (GamePlayerDataModel.Instance.SpeedUpTotalTime != 0) {
			GameTime += Time.deltaTime * 2;
		} else {
			GameTime += Time.deltaTime;
		} 

		if (Container.IsWorking && Container.Uncle != null) {
			// Sends progress as a fraction: 3 s into a 10 s cycle gives 0.3.
			Container.Uncle.Uncle.fillingAmount = GameTime / Container.Data.Time;
		}

		// Each finished cycle resets the timer and adds Reward to pending money.
		if (Container.IsWorking && GameTime >= Container.Data.Time) {
			// Setting the timer to 0 drops any time past Data.Time.
			GameTime = 0;
			Number money = Container.Data.Reward;
			GameManager.Instance.Mediator.UpdateMoneyCollection(money, OperationMode.Add);
			if (Container.Uncle != null) {
				Container.Uncle.Uncle.ShowReward(money);
			}
		}
	}

	public void OnPointerDown(PointerEventData eventData) {
		// A press is refused when the cell is locked or ItemContent already holds a drag copy;
		// CannotDrag records this so the later drop is ignored.
		if (CannotPress || GameManager.Instance.GameView.ItemContent.childCount != 0) {
			CannotDrag = true;
			return;
		} else if (CannotDrag) { 
			CannotDrag = false;
		}
		// Pressing a working cell calls CloseUncle and starts no drag.
		if (Container.IsWorking) {
			AnimationController.Instance.CloseUncle(Container);
			return;
		}

		if (Container.HasData) {
			// Putting the drag copy under ItemContent is what makes the childCount check block a
			// second press while it exists.
			DragItem = Instantiate(Resources.Load<GameObject>("Prefabs/Item/DragItem"), GameManager.Instance.GameView.ItemContent);
			DragItem.transform.DOScale(0.5f, 0.2f).SetEase(Ease.OutBack);
			var dragIcon = DragItem.GetComponentInChildren<Image>();
			dragIcon.sprite = Resources.Load<Sprite>("Sprite/Shovels/" + Container.Data.Level);
			dragIcon.SetNativeSize();
			var level = DragItem.GetComponentInChildren<Text>();
			level.text = string.Format("Lv.{0}", Container.Data.Level);
			level.DOColor(Color.yellow, 0.2f);

			// Turns the screen point into the GameView rect's local space through the main camera,
			// so the copy sits under the pointer.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(GameManager.Instance.GameView.transform as RectTransform, eventData.position, Camera.main, out DragPos);
			DragItem.transform.localPosition = DragPos;

			// Hides this cell's own icon while its copy is dragged.
			ShowIcon(false);

			// Shows the level label on the other filled cells. It highlights every unlocked cell
			// of the same level as a merge target, this one included.
			foreach (var shovel in GamePlayerDataModel.Instance.shovels.Values) {
				if (!shovel.HasData) { 
					continue;
				}
				if(shovel.Grid != this) {
					shovel.Grid.ShowLevelAnim(true);
				}
				if (shovel.Data.Level == Container.Data.Level && !shovel.Grid.CannotPress) {
					shovel.Grid.SelectGrid(true);
				}
			}
		}
	}

	public void OnDrag(PointerEventData eventData) {
		if (DragItem != null) {
			RectTransformUtility.ScreenPointToLocalPointInRectangle(GameManager.Instance.GameView.transform as RectTransform, eventData.position, Camera.main, out DragPos);
			DragItem.transform.localPosition = DragPos;
		}
	}
	public void OnDrop(PointerEventData eventData) {
		if (DragItem != null) {
			DragItem.transform.DOScale(1, 0.2f).SetEase(Ease.InBack);
		}
		if (eventData.pointerPress == null) {
			return;
		}
		// pointerPress is the cell where the press began, so oGrid is the source and this cell is
		// the target.
		var oGrid = eventData.pointerPress.GetComponent<ShovelGrid>();
		if (oGrid == null) {
			return;
		}
		if (!oGrid.Container.HasData || oGrid.CannotPress) { 
			return;
		}

		// During the first play, drops onto the first sibling cell only restore the source.
		if (GamePlayerDataModel.Instance.IsFirstPlay && this.transform.GetSiblingIndex() == 0) {
			oGrid.InitState();
			return;
		}
		// A working target refuses the drop: a tip is shown and the source is restored.
		if (Container.IsWorking) {
			GameManager.Instance.Mediator.ShowTips("正在工作");
			AudioController.Instance.PlaySound(AudioType.Put);
			oGrid.InitState();

			return;
		}
		
		if (oGrid.CannotDrag) {
			oGrid.CannotDrag = false;
			return;
		}

		if (CannotPress) {
			oGrid.InitState();
			return;
		}

		// A drop back onto the same cell only removes the copy and restores the cell.
		if (eventData.pointerPress == gameObject) {
			ClearDragItem();
			InitState();
			return;
		}

		AudioController.Instance.PlaySound(AudioType.Put);

		// Equal levels merge. The target takes ShovelDatas indexed by its current level, so that
		// list must have an entry at index Level, and the source is emptied.
		if (Container.HasData && Container.Data.Level == oGrid.Container.Data.Level) {
			//新增等级限制
			if(Container.Data.Level <= 201) {
				Container.SetData(DataManager.ShovelDatas[Container.Data.Level]);
				oGrid.Container.Clear();
				if (GamePlayerDataModel.Instance.IsFirstPlay) {
					TeachController.Instance.NextStep(TeachType.Normal);
				}
				// The fog locks the target and hides its icon; the extra object is spawned one
				// unit toward the camera and destroyed after 1 s.
				ShowFog(true);
				var testObj = Instantiate(testPrefab, transform.position + Vector3.back, Quaternion.identity);
				Destroy(testObj, 1);
			} else {
				// Above level 201, a tip is shown and the source is restored.
				GameManager.Instance.Mediator.ShowTips("已是最高等级，无法合成");
				oGrid.InitState();
			}
		} else {
			// Otherwise the cells swap data: the target's old data moves to the source, or the
			// source is emptied if the target was empty, and both are redrawn.
			ShovelData oData = Container.Data;
			Container.Data = oGrid.Container.Data;
			if (oData != null) {
				oGrid.Container.SetData(oData);
			} else {
				oGrid.Container.Clear();
			}
			InitState();
			oGrid.InitState();
			Icon.transform.DOScale(1f, 0.3f).ChangeStartValue(Vector3.zero).SetEase(Ease.OutBack);
		}
	}

	/// <summary>
	/// A click restores the cell unless it is locked, and plays a sound if the cell holds a shovel.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData) {
		if (!CannotPress) {
			ClearDragItem();
			InitState();
		}

		if (Container.HasData) {
			AudioController.Instance.PlaySound(AudioType.Put);
		}
	}
	/// <summary>
	/// Removes the drag copy and clears the highlights on every cell, so each container must have
	/// Grid set. A release outside GridContent restores this cell's icon.
	/// </summary>
	public void OnPointerUp(PointerEventData eventData) {
		ClearDragItem();
		foreach (var shovel in GamePlayerDataModel.Instance.shovels.Values) {
			shovel.Grid.SelectGrid(false);
			if (shovel.HasData) {
				shovel.Grid.ShowLevelAnim(false);
			}
		}
		if (!RectTransformUtility.RectangleContainsScreenPoint(GameManager.Instance.GameView.GridContent as RectTransform, eventData.position, Camera.main)) {
			InitState();
		}
	}
}
