/// <summary>
/// A remark together with the happiness value it is about.
/// </summary>
public struct ToughtMessage
{
    public float happinessValue;
    public string message;

    public ToughtMessage(float happinessValue, string message)
    {
        this.happinessValue = happinessValue;
        this.message = message;
    }
}
