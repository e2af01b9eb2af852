/// <summary>
/// Opens a fixed web address in the platform's default handler when OpenLink runs.
/// </summary>
public class Link : UnityEngine.MonoBehaviour
{
    public void OpenLink()
    {
        UnityEngine.Application.OpenURL("https://chat.example/invite");
    }
}
