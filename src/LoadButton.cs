/*
 * Hands the first child Text's string and this object's Image to the loading panel singleton's
 * SelectButton.
 */
using RennoTo;

public class LoadButton : UnityEngine.MonoBehaviour
{
    public void Load()
    {
        Singleton<global::RennoTo.LoadingPanel>.Instance.SelectButton(base.GetComponentInChildren<UnityEngine.UI.Text>().text, base.GetComponent<UnityEngine.UI.Image>());
    }
}
