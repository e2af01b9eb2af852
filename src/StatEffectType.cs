public enum StatEffectType
{
    Hygene
}
