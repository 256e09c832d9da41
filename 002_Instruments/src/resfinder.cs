/// <summary>
/// An empty type that Inst360's ToolboxBitmap attribute names to find its embedded toolbox image.
/// </summary>
internal class resfinder
{
    public resfinder()
    {
    }
}
