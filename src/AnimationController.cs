/*
 * Drives the on-screen miners and the mine background. Start collects the slot objects under
 * UncleContent, binds them to the saved uncle entries, restores the miner for each working shovel
 * and fills the count label. SetUncles and CloseUncle put a shovel into the first free slot and
 * take it out again, keeping WorkCount and MoneyPerSec in step. SpeedUp and SetAnim switch all
 * miner animators together. PlayTransitionAnim swaps in a random background scene by coroutine,
 * and ChangeMineSprite changes the mine art behind each active miner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AnimationController : MonoSingleton<AnimationController> {

    public GameObject[]    Scenes;
    public Transform       BgContent;

    public Transform       UncleContent;
    private Transform      CurrentBg;
    public Transform       Black;
    public Transform       AngelContent;

    public Sprite[]        Golds;
    public Sprite[]        Crystals;

    /// <summary>
    /// Filled in Start from UncleContent's children in child order, so an index here matches a key
    /// of dataModel.uncles, and slots 0 to 2 line up with CurrentBg's first three children.
    /// </summary>
    private List<Transform>   Uncles      = new List<Transform>();
    private List<Transform>   RightUncles = new List<Transform>();
    private List<Animator>    UnclesAnim  = new List<Animator>();

    private GamePlayerDataModel  dataModel;

    public Text                   Count;

    /// <summary>
    /// Per-slot count of ChangeMineSprite calls since the last transition, reset to zeros by
    /// PlayTransitionAnim.
    /// </summary>
    public int[]               spriteIndex = new int[3];
    private void Start()
    {
        dataModel = GamePlayerDataModel.Instance;
        for (int i = 0; i < UncleContent.childCount; i++)
        {
            Uncles.Add(UncleContent.GetChild(i));
            UnclesAnim.Add(UncleContent.GetChild(i).Find("Uncle").GetComponent<Animator>());
            // A slot turned about the Y axis has a nonzero quaternion y, so it counts as
            // right-facing and SetAnim flips it while walking.
            if(UncleContent.GetChild(i).rotation.y != 0)
            {
                RightUncles.Add(UncleContent.GetChild(i));
            }
        }
        // UpdateUncles must run first, because InitUncles reads the Uncle and Fog references it
        // assigns.
        UpdateUncles();
        InitUncles();
        UpdateCount();
    }

    public void UpdateUncles()
    {
        foreach (KeyValuePair<int,UncleContainer> kv in dataModel.uncles)
        {
            // Passing true lets the search find the Uncle component even while its object is
            // inactive, which is the normal state for an idle slot.
            kv.Value.Uncle = Uncles[kv.Key].GetComponentInChildren<Uncle>(true);
            kv.Value.Fog = Uncles[kv.Key].Find("UncleFog").gameObject;
        }
        UpdateCount();
    }
    private void InitUncles()
    {
        // Rebuilds the scene saved in CurrentBgIndex, so the game resumes on the same background
        // it was left on.
        CurrentBg = Instantiate(Scenes[dataModel.CurrentBgIndex], BgContent).transform;
 
        foreach (ShovelContainer shovel in dataModel.shovels.Values)
        {
            // Only shovels saved as working get their miner shown again; the sprite path uses the
            // level, so level 4 loads Sprite/Shovels/4.
            if (shovel.IsWorking)
            {
                dataModel.uncles[shovel.UncleIndex].Uncle.gameObject.SetActive(true);
                shovel.Uncle = dataModel.uncles[shovel.UncleIndex];
                shovel.Uncle.Uncle.transform.Find("lv").GetComponent<Text>().text = string.Format("Lv.{0}", shovel.Data.Level.ToString());
                shovel.Uncle.Uncle.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/Shovels/" + shovel.Data.Level.ToString());
                shovel.Uncle.Uncle.transform.Find("Image").GetComponent<Image>().SetNativeSize();
            }
        }
        // Any remaining speed-up time means the animators restart at triple speed.
        SpeedUp(dataModel.SpeedUpTotalTime != 0 ? true : false);
        MiningUncleFacade.Instance.SendNotification("UpdateMoneyPerSec");
    }
    public void SpeedUp(bool state)
    {
        foreach (var anim in UnclesAnim)
        {
            anim.speed = state == true ? 3 : 1;
        }
    }
    public void SetUncles(ShovelContainer container)
    {
       
        // Takes the first entry with IsWork false, in dictionary enumeration order.
        foreach (KeyValuePair<int,UncleContainer> kv in dataModel.uncles)
        {
            if(!kv.Value.IsWork)
            {
                kv.Value.Uncle.gameObject.SetActive(true);
                kv.Value.Uncle.levelText.text = string.Format("Lv.{0}", container.Data.Level.ToString());
                kv.Value.Uncle.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/Shovels/" + container.Data.Level.ToString());
                kv.Value.Uncle.transform.Find("Image").GetComponent<Image>().SetNativeSize();
                kv.Value.Fog.gameObject.SetActive(true);
                container.Uncle = kv.Value;
                container.Grid.Work(true);
                container.Grid.GameTime = 0;
                // Adds reward over time to the income rate, e.g. a reward of 30 every 5 seconds
                // adds 6 per second.
                GamePlayerDataModel.Instance.MoneyPerSec += container.Data.Reward / (float)container.Data.Time;
                MiningUncleFacade.Instance.SendNotification("UpdateMoneyPerSec");
                kv.Value.IsWork = true;
                container.UncleIndex = kv.Key;
                dataModel.WorkCount++;
                UpdateCount();
                // Returning here stops after one slot; reaching the code after the loop means
                // every slot is busy, so the tip is shown instead.
                return;
            }
        }
        SpeedUp(dataModel.SpeedUpTotalTime != 0 ? true : false);
        MiningUncleFacade.Instance.SendNotification("ShowTips", MonoSingleton<LanguageManager>.Instance[19]);
    }
    public void CloseUncle(ShovelContainer container)
    {
        if (dataModel.IsFirstPlay)
        {
            MonoSingleton<TeachController>.Instance.NextStep(TeachType.Normal);
        }
        container.Uncle.Uncle.gameObject.SetActive(false);
        container.Uncle.Fog.SetActive(true);
        container.Uncle.IsWork = false;
        container.Uncle = null;
        container.Grid.CannotDrag = true;
        container.Grid.Work(false);
        dataModel.WorkCount--;
        UpdateCount();
        // Subtracts the same amount SetUncles added for this shovel, so the rate returns to what
        // it was before.
        dataModel.MoneyPerSec -= container.Data.Reward / (float)container.Data.Time;
        MiningUncleFacade.Instance.SendNotification("UpdateMoneyPerSec");
    }
    private void UpdateCount()
    {
        // Shows busy slots over total slots, e.g. "2/5".
        Count.text = string.Format("{0}/{1}", dataModel.WorkCount, dataModel.uncles.Count);
    }

    public void PlayTransitionAnim()
    {
        bool state = false;
        // The state becomes true as soon as any slot's miner object is active.
        foreach (var uncle in Uncles)
        {
            state = (state || uncle.Find("Uncle").gameObject.activeSelf == true);
        }
        // The transition is skipped while a speed-up is running or when no miner is working.
        if(state && dataModel.SpeedUpTotalTime == 0)
        {
            spriteIndex = new int[3];
            StartCoroutine(PlayAnim());
        }
    }
    public void ChangeMineSprite()
    {
        for (int i = 0; i < 3; i++)
        {
            if(Uncles[i].Find("Uncle").gameObject.activeSelf == true)
            {
                // The index is capped at 1: the first call after a transition shows sprite 0, and
                // every later call shows sprite 1.
                int index = spriteIndex[i] > 1 ? 1 : spriteIndex[i];
                // Background index 1 uses the crystal sprites, any other index uses gold.
                CurrentBg.GetChild(i).GetComponent<Image>().sprite = dataModel.CurrentBgIndex == 1 ? Crystals[index] : Golds[index];
                spriteIndex[i]++;
            }
        }
    }

    private IEnumerator PlayAnim()
    {
        // The integer Range excludes its upper bound, so any scene index can come up, including
        // the current one.
        int index = UnityEngine.Random.Range(0, Scenes.Length);
        Transform     newBg = Instantiate(Scenes[index], BgContent).transform;
        // The new scene starts 1080 units to the right and becomes the first sibling, so it is
        // drawn behind the current one.
        newBg.localPosition = new UnityEngine.Vector3(1080f, newBg.localPosition.y, 0);
        newBg.SetAsFirstSibling();

        // Same scene: both backgrounds slide left together. Different scene: a black panel covers
        // the swap while the miners walk back in.
        if (index == dataModel.CurrentBgIndex)
        {
            SetAnim(true);
            newBg.DOLocalMoveX(0, 1).SetEase(Ease.Linear).ChangeStartValue(1080);
            CurrentBg.DOLocalMoveX(-1080f, 1).SetEase(Ease.Linear);
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.Move);
            // Waiting 1.1 seconds lets the 1-second tweens finish before the old background is
            // destroyed.
            yield return new WaitForSeconds(1.1f);
            Destroy(CurrentBg.gameObject);
            CurrentBg = newBg;
            SetAnim(false);

        }
        else
        {
            // Saving the new index here makes ChangeMineSprite and a later InitUncles use the new
            // scene's art.
            dataModel.CurrentBgIndex = index;
            Black.DOLocalMoveX(0, 1).SetEase(Ease.Linear);
            yield return new WaitForSeconds(1.1f);
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.Move);

            // The miners jump 1080 units left, off screen, then walk back to 0 while the black
            // panel slides out to the right.
            UncleContent.localPosition = new UnityEngine.Vector3(-1080f, UncleContent.localPosition.y, 0);
            newBg.localPosition = new UnityEngine.Vector3(0, newBg.localPosition.y, 0);
            SetAnim(true);
            
            Destroy(CurrentBg.gameObject);
            CurrentBg = newBg;
            UncleContent.DOLocalMoveX(0, 1).SetEase(Ease.Linear).OnComplete(() =>
            {
                // The walk animation stops only when the miners have arrived.
                SetAnim(false);
            });
            Black.DOLocalMoveX(1080, 1).SetEase(Ease.Linear);
        }
    }

    public void SetAnim(bool state)
    {
        foreach (var anim in UnclesAnim)
        {
            anim.SetBool("Move", state);
        }
        foreach (var uncle in RightUncles)
        {
            // While walking, every right-facing slot faces forward; when it stops, it turns back
            // 180 degrees.
            uncle.localEulerAngles = state == true ? Vector3.zero : new Vector3(0,180,0);
            // The progress child gets the same local angle, so with its parent at 180 its total
            // turn is 360 and it reads unflipped.
            uncle.Find("Uncle").Find("progress").localEulerAngles = state == true ? Vector3.zero : new Vector3(0, 180, 0);
        }
    }

   

    public void CreateAngel()
    {
        // Turns on one random angel child; if that child is already active, nothing new appears.
        int index = UnityEngine.Random.Range(0, AngelContent.childCount);
        AngelContent.GetChild(index).gameObject.SetActive(true);
    }
}
