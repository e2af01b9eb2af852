/*
 * Slides a panel between a hidden position, its own height below the shown one, and a shown
 * position at width and height. Open, Close and Toggle only set the target state, and Update moves
 * toward it at a fixed speed. While the panel is shown, a left click outside the UI toggles it
 * closed. That needs no placement under way and no mixer, oven, cabinet or waiter under the click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RennoTo
{
    public class Foldout : MonoBehaviour
    {
        [SerializeField]
        private float foldoutTime;
        private RectTransform trans;
        private bool foldedOut;
        public float height = 0;
        public float width = 0;


        void Start()
        {
            trans = GetComponent<RectTransform>();
            // Snaps to hidden at start, so the panel slides in only on the first Open rather than
            // animating away from its layout position.
            trans.anchoredPosition = new Vector3(width, -trans.rect.height + height);
        }

        // Update is called once per frame
        void Update()
        {
            if (foldedOut)
            {
                // Unscaled time keeps the slide speed at foldoutTime * 80 units per real second
                // when the game speed changes or the game is paused.
                trans.anchoredPosition = Vector3.MoveTowards(trans.anchoredPosition, new Vector3(width, height, 0f), foldoutTime * 80f * Time.unscaledDeltaTime);

                var interactable = MouseInput.IsInteractable();
                if (ObjectManager.placementMode == PlacementMode.None && Input.GetMouseButtonDown(0) &&
                    !EventSystem.current.IsPointerOverGameObject() && interactable != InteractableType.Mixer &&
                    interactable != InteractableType.Oven && interactable != InteractableType.Cabinet
                    && interactable != InteractableType.Waiter)
                {

                    Toggle();
                }
            }
            else
            {
                trans.anchoredPosition = Vector3.MoveTowards(trans.anchoredPosition, new Vector3(width, -trans.rect.height + height, 0f), foldoutTime * 80f * Time.unscaledDeltaTime);
            }
        }

        public void Close()
        {
            foldedOut = false;
        }

        public void Open()
        {
            foldedOut = true;
        }

        public void Toggle()
        {
            foldedOut = !foldedOut;
        }
    }
}
