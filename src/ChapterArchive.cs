/*
 * Holds one chapter's per-level scores, loaded from PlayerPrefs when the archive is built and
 * written back whenever a level's score improves. Scores are star counts keyed by zero-based level
 * index, and the star total and pass count are sums over that dictionary.
 */
using System.Collections.Generic;

public class ChapterArchive
{
    public int chapterId;
    public Dictionary<int, int> levelScoreDic;

    /// <summary>
    /// The chapter's metadata must already exist in GameCtrl, because its levelCount bounds the
    /// load loop; level i is read under the key built from chapterId and i, defaulting to 0.
    /// </summary>
    public ChapterArchive(int cid)
    {
        chapterId = cid;
        levelScoreDic = new Dictionary<int, int>();
        
        ChapterDataBase tempDamtaBase= Singleton<GameCtrl>.Instance.GetChapterDataBaseById(chapterId);
        for (int i = 0; i < tempDamtaBase.levelCount; i++)
        {
            int score = UnityEngine.PlayerPrefs.GetInt(string.Format(UConst.KEY_LEVEL_SCORE, chapterId, i), 0);
            levelScoreDic.Add(i, score);
        }

    }
    /// <summary>
    /// 获取关卡的得分
    /// </summary>
    /// <param name="levelId"></param>
    /// <returns></returns>
    public int GetLevelScore(int levelId)
    {
        int score = 0;
        // Unknown level ids and an empty dictionary both give 0.
        if (levelScoreDic != null && levelScoreDic.Count > 0)
        {
            levelScoreDic.TryGetValue(levelId, out score);
        }
        return score;
    }

    /// <summary>
    /// 更新关卡的星星数
    /// </summary>
    /// <param name="levelId"></param>
    /// <param name="score"></param>
    public void UpdateLevelScore(int levelId, int score)
    {
        // Only a higher score is kept and saved, so replaying a level with fewer stars never
        // lowers the record; e.g. stored 2, new 1 changes nothing, new 3 overwrites and persists.
        if (score > GetLevelScore(levelId))
        {
            if (levelScoreDic.ContainsKey(levelId))
            {
                levelScoreDic[levelId] = score;
            }
            else
            {
                levelScoreDic.Add(levelId, score);
            }//本地持久化
            UnityEngine.PlayerPrefs.SetInt(string.Format(UConst.KEY_LEVEL_SCORE, chapterId, levelId), score);
        }
    }
    /// <summary>
    /// 获取总的星星数
    /// </summary>
    public int GetTotalStar()
    {
        int star = 0;

        // Sums the raw scores, so this is a star total only while scores are star counts.
        foreach (var item in levelScoreDic)
        {
            star += item.Value;
        }

        return star;
    }
    /// <summary>
    /// 获得当前通关关卡数
    /// </summary>
    /// <returns></returns>
    public int GetLevelPassCount()
    {
        int passCount = 0;
        foreach (var item in levelScoreDic)
        {
            // A level counts as passed once any positive score is stored for it.
            if(item.Value> 0)
            {
                passCount++;
            }
        }

        return passCount;
    }
}
