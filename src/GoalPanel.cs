/*
 * Shows guest-count goals by level and celebrates reaching one. currentlevel counts how many
 * entries of levels the best guest count has met, and maxReached is set once all are met.
 * UpdateWindow does one-time setup. When the next threshold is met, it opens the parent window
 * with a congratulation object, a sound and a blur target, and OnClose then recomputes the level.
 * Update draws the viewed level, which is currentlevel shifted by a viewer offset and clamped to
 * 0..2, as a count, a fill bar and text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoalPanel : MonoBehaviour, IActiveWindow
{
    public GameObject next;
    public GameObject prev;
    public SoundDef reward;
    public Text goalGuests;
    public Text reachText;
    public Text levelText;
    public Image bar;
    public int[] levels;
    public GameObject[] levelsObjects;
    public GameObject window;
    public GameObject concratz;
    public GameObject buyLandLock;
    public Button buyLandButton;
    public Material blurShader;
    private bool nextLevel;
    public int currentlevel;
    private int levelViewModivier = 0;
    private float targetBlur = 0, currentBlur, refBlur;
    private Vector3 targetSize, refSize;
    private bool loaded;
    private bool maxReached;

    void Init()
    {
        loaded = true;
        SetCurrentLevel();
        if (currentlevel > 0)
        {
            buyLandButton.enabled = true;
            buyLandLock.SetActive(false);
        }
    }

    void Update()
    {
        // Indexing levels and levelsObjects up to 2 needs at least three entries in each.
        // currentlevel itself can reach levels.Length.
        int level = Mathf.Clamp(currentlevel + levelViewModivier, 0, 2);
        next.SetActive((level < 2));
        prev.SetActive(level > 0);
        goalGuests.text = GuestManager.Instance.amountOfGuest + " / " + levels[level].ToString();
        // Example: 30 guests against a goal of 50 fills 0.6 of the bar. The float casts avoid
        // integer division giving 0.
        bar.fillAmount = (float)GuestManager.Instance.amountOfGuest / (float)levels[level];
        reachText.text = "Reach "+levels[level] + " guest's";
        levelText.text = "Level " + (level + 1);
        for (int i = 0; i < levelsObjects.Length; i++)
        {
            if (i == level && i < levelsObjects.Length)
            {
                levelsObjects[i].SetActive(true);
            }
            else
            {
                levelsObjects[i].SetActive(false);
            }
        }
        if (currentlevel > 0)
        {
            buyLandButton.enabled = true;
            buyLandLock.SetActive(false);
        }
        window.transform.localScale = Vector3.SmoothDamp(window.transform.localScale, Vector3.one, ref refSize, 0.1f);
    }

    public void UpdateWindow()
    {
        if (!loaded)
        {
            Init();
        }
        // nextLevel blocks a repeat celebration until OnClose recomputes the level.
        if (!maxReached && GuestManager.Instance.maxGuests >= levels[currentlevel] && !nextLevel)
        {
            concratz.SetActive(true);
            nextLevel = true;
            targetBlur = 0.01f;
            Audio.Instance.Play(reward, false);
            transform.parent.gameObject.SetActive(true);
            GetComponentInParent<Window>().Open();
        }

        currentBlur = Mathf.SmoothDamp(currentBlur, targetBlur, ref refBlur, 0.1f);
        blurShader.SetFloat("_BlurSize", currentBlur);
    }

    public void OnClose()
    {
        concratz.SetActive(false);
        targetBlur = 0;
        if (nextLevel)
        {
            SetCurrentLevel();
            nextLevel = false;
            
        }
    }

    public void SetCurrentLevel()
    {
        currentlevel = 0;
        // maxReached is tested first, so levels[currentlevel] is not read once currentlevel equals
        // levels.Length. Example with levels {10, 50, 100} and 60 max guests: the loop passes 10
        // and 50, then stops at 100, leaving currentlevel at 2.
        while (!maxReached && GuestManager.Instance.maxGuests >= levels[currentlevel] && currentlevel < levels.Length)
        {
            currentlevel++;
            if (currentlevel == levels.Length)
                maxReached = true;
        }
    }

    public void OnOpen()
    {
        levelViewModivier = 0;
        Update();
    }

    public void ChangeModifier(int delta)
    {
        int nl = currentlevel + levelViewModivier + delta;
        // Keeps the viewed level within 0..2 by refusing any delta that would leave that range.
        if (nl >= 0 && nl < 3)
        {
            levelViewModivier += delta;
        }
    }
}
