/*
 * Runs the tutorial as a series of child objects under this transform. In normal mode, each step
 * hides child Step-1 and shows child Step. Children 9 and 10 are the store and ad prompts, and
 * only one of them shows at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeachController : MonoSingleton<TeachController>
{
    public GameObject FirstLanguage;

    private GamePlayerDataModel dataModel;

    public Button[] nextBtns;

    public bool Store;

    public bool Ad;


    public void Language_FirstLanguage()
    {
        
        FirstLanguage.gameObject.SetActive(false);
    }
    public void OnClick_Jump()
    {
        RectTransform teach = GameObject.Find("TeachContent").GetComponent<RectTransform>();
        dataModel.IsFirstPlay = false;
        teach.gameObject.SetActive(false);
    }

    private void Start()
    {
        dataModel = GamePlayerDataModel.Instance;
        if (dataModel.IsFirstPlay)
        {
            UpdateTeach(TeachType.Normal);
        }
        foreach (var btn in nextBtns)
        {
            // Every next button advances the normal tutorial by one step.
            btn.onClick.AddListener(()=>
            {
                NextStep(TeachType.Normal);
            });
        }
    }

    public void NextStep(TeachType type)
    {
        // TeachStep goes up for every type, not only Normal; the Ad and Store flags toggle, so
        // their first call shows the prompt and the second closes it.
        dataModel.TeachStep++;
        switch(type)
        {
            case TeachType.Ad:
                Ad = !Ad;
                break;
            case TeachType.Store:
                Store = !Store;
                break;

        }
        UpdateTeach(type);
    }
    

    public void UpdateTeach(TeachType type)
    {
        int Step = dataModel.TeachStep;
        switch (type)
        {
            case TeachType.Normal:
                if (dataModel.IsFirstPlay)
                {
                    // At step 3, child 2 is hidden and child 3 is shown; at step 9, child 8 is
                    // hidden and the tutorial ends.
                    if (Step != 0)
                        transform.GetChild(Step - 1).gameObject.SetActive(false);
                    if (Step != 9)
                        transform.GetChild(Step).gameObject.SetActive(true);
                    if(Step == 9)
                        dataModel.IsFirstPlay = false;
                }
                break;
            case TeachType.Store:
                // The store prompt waits while the ad prompt is open. When the store prompt
                // closes, its data flag clears and a waiting ad prompt is shown.
                if(Store)
                {
                    if(!Ad)
                        transform.GetChild(9).gameObject.SetActive(true);
                }
                else
                {
                    transform.GetChild(9).gameObject.SetActive(false);
                    dataModel.StoreTeach = false;
                    if (Ad)
                        transform.GetChild(10).gameObject.SetActive(true);
                }
                break;
            case TeachType.Ad:
                if (Ad)
                {
                    if(!Store)
                        transform.GetChild(10).gameObject.SetActive(true);
                }
                else
                {
                    transform.GetChild(10).gameObject.SetActive(false);
                    dataModel.AdTeach = false;
                    if (Store)
                        transform.GetChild(9).gameObject.SetActive(true);
                }
                break;
        }
    }
}
