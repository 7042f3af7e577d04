/// <summary>
/// Static description of a chapter: its id, display name and how many levels it has, which bounds
/// the level indices used elsewhere.
/// </summary>
public class ChapterDataBase
{
    public int chapterId;
    public string chapterName;
    public int levelCount;

    public ChapterDataBase(int cId, string cName, int cLevelCount)
    {
        chapterId = cId;
        chapterName = cName;
        levelCount = cLevelCount;
    }
}
