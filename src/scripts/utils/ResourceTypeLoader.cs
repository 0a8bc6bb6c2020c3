/// <summary>
/// Three load options, None, LowRes and HighRes, valued 0, 1 and 2.
/// </summary>
public enum ResourceTypeLoader
{
    None,
    LowRes,
    HighRes
}
