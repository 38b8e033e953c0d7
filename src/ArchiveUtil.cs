using UnityEngine;

/// <summary>
/// Converts between the old single archive and the split share and sub archives.
/// </summary>
public class ArchiveUtil {
    /// <summary>
    /// 将老的存档转成新的存档
    /// </summary>
    /// <param name="oldArchive"></param>
    /// <param name="shareArchive"></param>
    /// <param name="subArchive"></param>
	public static void ChangeOldToNew(GameArchiveEntity oldArchive, ref ShareArchiveEntity shareArchive, ref SubArchiveEntity subArchive)
    {
        shareArchive.InitByOldArchive(oldArchive);
        subArchive.InitByOldArchive(oldArchive);
    }

    /// <summary>
    /// 将新的存档转成老的存档
    /// </summary>
    /// <param name="shareArchive"></param>
    /// <param name="subArchive"></param>
    /// <param name="oldArchive"></param>
    public static void ChangeNewToOld(ShareArchiveEntity shareArchive,SubArchiveEntity subArchive, ref GameArchiveEntity oldArchive)
    {
        shareArchive.InitOldArchive(ref oldArchive);
        subArchive.InitOldArchive(ref oldArchive);
    }

    /// <summary>
    /// 只从subArchive中初始化oldArchive
    /// </summary>
    /// <param name="oldArchive"></param>
    /// <param name="subArchive"></param>
    public static void InitOldArchiveBySubArchive(GameArchiveEntity oldArchive, SubArchiveEntity subArchive)
    {
        subArchive.InitOldArchive(ref oldArchive);
    }
}
