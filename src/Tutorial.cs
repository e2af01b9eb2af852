/*
 * Runs the guided tutorial in a level. When enabled, it opens its window, adds 200 money, removes
 * most dish buttons and shortens delivery times. Each frame it executes the first unfinished child
 * TutorialState, and once all are done it shows the completion message. ContinuePlaying ends the
 * tutorial and restores the menu buttons and delivery times.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : Singleton<Tutorial>
{
    public bool tutorailEnabled;
    public TutorialState[] states;
    public GameObject tutorialWindow;
    public Window tutorail;
    public GameObject kitchenTabButton;
    public Text titleBox;
    public Text textBox;
    public RawImage imageSpace;
    public GameObject tutorailBlockerObject;
    ButtonFlasher buttonFlasher;
    public Button backToMenuButton;
    public Button continuePlaying;
    public GameObject normalButtonBlockers;
    public Color backgroundColor;
    public GameObject rotateThing;

    protected override void Awake()
    {
        base.Awake();
        tutorail.Init();
    }

    void Start()
    {
        buttonFlasher = GetComponent<ButtonFlasher>();
        // States come from child objects in hierarchy order, which is the order they run in.
        states = GetComponentsInChildren<TutorialState>();

        if (tutorailEnabled)
        {
            tutorail.Open();
            Destroy(normalButtonBlockers);
            tutorailBlockerObject.SetActive(true);
            Singleton<MoneyManager>.Instance.money += 200;

            // Dish values 1 through 8 are removed from the menu.
            for (int j = 1; j < 9; j++)
            {
                Singleton<MenuWindow>.Instance.RemoveDishButton((Dish)j);
            }

            // 0.4 and 0.3 are undone in ContinuePlaying by 2.5 and by dividing by 0.3.
            Singleton<StorageManager>.Instance.DeliveryTimeSeconds *= 0.4f;
            Singleton<StorageManager>.Instance.DeliveryTimeUtillitySeconds *= 0.3f;
        }
        else
        {
            Destroy(tutorailBlockerObject);
        }
    }

    void Update()
    {
        if (!tutorailEnabled)
            return;

        // The rotate hint is visible only in item placement mode and is destroyed once R is
        // pressed there.
        if(rotateThing != null)
        {
            rotateThing.gameObject.SetActive(false);
            if(ObjectManager.placementMode == PlacementMode.Item)
            {
                rotateThing.gameObject.SetActive(true);
                if (rotateThing.activeSelf && Input.GetKeyDown(KeyCode.R))
                    Destroy(rotateThing);
            }
        }

        tutorail.UpdateDragBar();

        if(!kitchenTabButtonFound)
        {
            // This is resolved once: the third Button under the assigned object's parent replaces
            // the reference.
            kitchenTabButton = kitchenTabButton.transform.parent.GetComponentsInChildren<Button>()[2].gameObject;
            kitchenTabButtonFound = true;
        }

        // Only the first incomplete state executes each frame, and once the back button is
        // showing, the states are no longer checked.
        if (!backToMenuButton.gameObject.activeInHierarchy)
        {
            for (int i = 0; i < states.Length; i++)
            {
                if (!states[i].StateCompleted())
                {
                    states[i].Execute(buttonFlasher, textBox, titleBox, imageSpace);
                    return;
                }
            }
        }

        // This is reached when every state is complete or the back button is already active, so
        // after that the completion view is set again each frame.
        titleBox.text = "恭喜！";
        textBox.text = "你已完成教程。你要学的还有很多，不过你已经也开始自己开餐馆了。";
        imageSpace.texture = null;
        imageSpace.color = backgroundColor;
        backToMenuButton.gameObject.SetActive(true);
        continuePlaying.gameObject.SetActive(true);

    }

    public void GoBackToMenu()
    {
        GameManager.RetrunToMenu();
    }

    public void ContinuePlaying()
    {
        // Clearing the flag makes Update return at once, which stops the tutorial logic.
        tutorailEnabled = false;
        tutorialWindow.SetActive(false);
        Destroy(tutorailBlockerObject);
        buttonFlasher.gameObject.SetActive(false);
        Singleton<MenuWindow>.Instance.ResetMenuButtons();
        Singleton<StorageManager>.Instance.DeliveryTimeSeconds *= 2.5f;
        Singleton<StorageManager>.Instance.DeliveryTimeUtillitySeconds /= 0.3f;
    }
    bool kitchenTabButtonFound;
}
