/// <summary>
/// A window that WindowManagerNew tells when it opens and closes and updates every frame.
/// </summary>
public interface IActiveWindow
{
    void OnOpen();
    void OnClose();
    void UpdateWindow();
}
