/*
 * Tutorial step for building the restaurant's walls and door. It completes when the grid reports a
 * restaurant cell and the wall placer reports a door. The highlight goes to the build button, then
 * the wall button, then the door button.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildExteriourState : TutorialState
{
    public GameObject buildButton, wallButton, doorButton;
    public override bool StateCompleted()
    {
        return Grid.Instance.GetRandomCellInRestaurant(0)!=null && Grid.Instance.gameObject.GetComponent<WallPlacer>().HasDoor();
    }

    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        textbox.text = "首先需要进行餐厅的室外布置。把墙放好，别忘了加一扇门";
        if (wallButton.activeInHierarchy)
        {
            flasher.targetObject = wallButton;
        }
        else
        {
            flasher.targetObject = buildButton;
        }

        // A non-null restaurant cell means walls already enclose an area, so the door button
        // overrides the earlier wall and build highlights.
        if (Grid.Instance.GetRandomCellInRestaurant(0) != null)
        {
            flasher.targetObject = doorButton;
        }
    }
}
