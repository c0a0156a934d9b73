/// <summary>
/// UI_LoopScrollText that first shows the text from its left end, then loops as the first one.
/// </summary>
public class UI_LoopScrollTextV2 : UI_LoopScrollText
{
    protected override float StartPosX()
    {
        return 0f;
    }
}
