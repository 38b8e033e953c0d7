/*
 * Static helpers shared across the game: lazily loaded config and language tables, experience and
 * PvP rating math, skill-point totals from the save archive, grid and physics checks for movement,
 * sprite tinting and time formatting. The two table getters read their text resource once on first
 * access and keep the result in a static field for the rest of the run. Many methods read
 * GameManager.archive, GameInitConfigUtil.config or MapGridFactory.instance directly rather than
 * taking them as parameters. CanDirectMove reuses one static one-element hit buffer for its
 * linecasts instead of allocating one per call.
 */
using UnityEngine;
using System.Collections.Generic;
using Syrivel;

public class GlobalUtil
{
    public const string DEVICE_ID = "device_id";
    private static Dictionary<string, string> _properties;
    private static Dictionary<string, string> _languages;

    public GlobalUtil()
    {

    }
    /// <summary>
    /// Single-slot buffer reused by every LinecastNonAlloc call in CanDirectMove; only the returned
    /// hit count is read, never the stored hit.
    /// </summary>
    private static RaycastHit2D[] _rh = new RaycastHit2D[1];
    public static bool IsMine(Component cp)
    {
        return true;
    }

    /// <summary>
    /// Loaded from the "config" text resource on first access and cached, so every later call
    /// returns the same dictionary and changes to the resource during a run are not seen.
    /// </summary>
    public static Dictionary<string, string> properties
    {
        get
        {
            if (_properties == null)
                _properties = KeyValueUtil.Read("config");
            return _properties;
        }
    }
    
    /// <summary>
    /// Returns null instead of throwing when the key is absent; the first call triggers the table
    /// load.
    /// </summary>
    public static string GetLanguageValue(string key)
    {
        if (languages.ContainsKey(key))
        {
            return languages[key];
        }
        return null;
    }
    
    /// <summary>
    /// Same lazy, load-once pattern as properties, reading the fixed language table.
    /// </summary>
    public static Dictionary<string, string> languages
    {
        get
        {
            if (_languages == null)
                _languages = KeyValueUtil.Read("Languages/zh-cn");
            return _languages;
        }
    }

    #region 角色，经验相关
    public static int CalculateExp(BaseCharactor target)
    {
        return CalculateExp(target, target.property.level);
    }
    /// <summary>
    /// Quadratic in level, A·L² + B·L + C, truncated to int, then scaled by the target's bonus rate
    /// and rounded up. Example with A=2, B=3, C=5 and L=4: 32+12+5=49, and with dropExpAddRate 0.1,
    /// 49×1.1=53.9 becomes 54. A null target yields 0.
    /// </summary>
    public static int CalculateExp(BaseCharactor target, int level)
    {
        if (target == null)
        {
            return 0;
        }
        // The cast truncates before the bonus is applied, so any fraction in the base value is
        // dropped, not rounded.
        int rv = (int)(GameInitConfigUtil.config.dropExpA * level * level + GameInitConfigUtil.config.dropExpB * level + GameInitConfigUtil.config.dropExpC);
        return Mathf.CeilToInt(rv * (1 + target.dropExpAddRate));
    }

    #endregion

    #region 金钱相关的
    public static int CalculateItemCost(ItemEntity item)
    {
        return ItemInitUtil.CalculateItemCost(item);
    }
    #endregion

    #region 界面相关的
    /// <summary>
    /// Strict comparisons mean a point exactly on a screen edge counts as outside; only screen x
    /// and y are tested, not depth.
    /// </summary>
    public static bool InMainCameraView(Vector2 pos)
    {
        Vector2 screenPo = (Vector2)Camera.main.WorldToScreenPoint(pos);
        if (screenPo.x > 0 && screenPo.x < Screen.width && screenPo.y > 0 && screenPo.y < Screen.height)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region PVP获得
    //用于计算胜利所能获得的积分
    //w为赢的概率,attackerScore为攻击方分数,具体见http://baike.baidu.com/view/2531265.htm#sub3149170
    public static int calBattleWinScore(int attackerScore, int defenderScore,float w)
    {
        // The base multiplier falls linearly from 300 at score 800 to 30 at score 2000
        // (−0.225·800+480=300, −0.225·2000+480=30), so it joins both flat ranges without a jump
        // and higher-rated attackers move less per match.
        int baseNum = 0;
        if (attackerScore < 800)
        {
            baseNum = 300;
        }
        else if (attackerScore > 2000)
        {
            baseNum = 30;
        }
        else
        {
            baseNum = (int)(-0.225f * attackerScore + 480);
        }
        // Result is baseNum·(w − expected). Example: 1200 against 1200 gives base 210 and expected
        // 0.5, so w=1 adds 105 and w=0 gives −105. The int cast truncates toward zero.
        float P = calWinPossibility(attackerScore - defenderScore);
        int addScore = (int)(baseNum * (w - P));
        return addScore;
    }

    /// <summary>
    /// Logistic expectation from a rating difference d: 1/(1+10^(−d/400)). d=0 gives 0.5, d=400
    /// gives 1/1.1 ≈ 0.909, and a negative d gives the mirror value.
    /// </summary>
    private static float calWinPossibility(int score)
    {
        float Rab = Mathf.Pow(10, -score / 400f);
        return 1 / (1 + Rab);
    }

    #endregion

    /// <summary>
    /// 获取档案中已经发现过的怪物
    /// </summary>
    /// <returns></returns>
    public static List<string> GetAllSawEnemies()
    {
        // Each name appears once, in the order first met across the archived maps; a null archive
        // yields an empty list.
        List<string> charactors = new List<string>();
        if (GameManager.archive != null)
        {
            for (int i = 0; i < GameManager.archive.maps.Count; i++)
            {
                MapLevelEntity mapEntity = GameManager.archive.maps[i];
                MapTipEntity mapTip = MapsInfoConfig.GetMapTipEntity(mapEntity.mapName);
                // Only maps whose archive entry has normal set and that have a tip entry add their
                // normal-mode character list.
                if (mapTip != null && mapEntity.normal)
                {
                    for (int j = 0; j < mapTip.normal.charactors.Count; j++)
                    {
                        if (!charactors.Contains(mapTip.normal.charactors[j].charactor))
                        {
                            charactors.Add(mapTip.normal.charactors[j].charactor);
                        }
                    }
                }
            }
        }
        return charactors;
    }

    #region 玩家主动技{方法
    /// <summary>
    /// Base points from config plus one per archived map with normal set whose tip's normal mode is
    /// not flagged noSkull, clamped to at least 1. Example: base 2 and three such maps gives 5. In
    /// debug mode, or when no archive is loaded, a flat 200 is returned instead.
    /// </summary>
    public static int GetTotalPSkillPoints()
    {
        int playerNum = GameInitConfigUtil.config.basePSkillPoint;
        if (!GameManager.instance.IsDebug() && GameManager.archive != null)
        {
            for (int i = 0; i < GameManager.archive.maps.Count; i++)
            {
                MapTipEntity mapTip = MapsInfoConfig.GetMapTipEntity(GameManager.archive.maps[i].mapName);
                if (mapTip != null && GameManager.archive.maps[i].normal && !mapTip.normal.noSkull)
                {
                    playerNum++;
                }
            }
            playerNum = playerNum < 1 ? 1 : playerNum;
        }else
        {
            playerNum = 200;
        }
        return playerNum;
    }

    /// <summary>
    /// Each learned skill costs one point per level, so the sum of levels is the spent total; with
    /// no archive nothing counts as spent.
    /// </summary>
    public static int GetUsedPSkillPoints()
    {
        int num = 0;
        if (GameManager.archive != null)
        {
            for (int i = 0; i < GameManager.archive.playerSkills.Count; i++)
            {
                num += GameManager.archive.playerSkills[i].level;
            }
        }
        return num;
    }
    /// <summary>
    /// Goes below zero when spent levels exceed the current total.
    /// </summary>
    public static int GetRestPSkillPoints()
    {
        return GetTotalPSkillPoints() - GetUsedPSkillPoints();
    }
    #endregion

    public static string GetDeviceId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// Only three runtime platforms map to names; every other platform returns an empty string.
    /// </summary>
    public static string GetCurrentPlatformName()
    {
        string rv = string.Empty;
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
                rv = "WindowsEditor";
                break;
            case RuntimePlatform.Android:
                rv = "Android";
                break;
            case RuntimePlatform.IPhonePlayer:
                rv = "Iphone";
                break;
            default:
                break;
        }
        return rv;
    }
    public static int GetRefreshNormalShopGold()
    {
        return 100;
    }

    /// <summary>
    /// Appends a fixed suffix to the input, hashes its UTF-8 bytes with MD5 and returns the 16-byte
    /// digest as 32 uppercase hex characters with the separator dashes removed; the same input
    /// always gives the same string.
    /// </summary>
    public static string EncryptCode(string originalCode)
    {
        string plainText = originalCode + "king";
        byte[] _buffer = System.Text.UTF8Encoding.UTF8.GetBytes(plainText);
        var hash = System.Security.Cryptography.MD5.Create();
        var hashBytes = hash.ComputeHash(_buffer);
        string md5 = System.BitConverter.ToString(hashBytes).Replace("-", string.Empty); ;
        return md5;
    }

    /// <summary>
    /// Probes the eight cells around (x, y) at offset addNum·mulX horizontally and addNum·mulY
    /// vertically, in the order +x, +x+y, +y, −x+y, −x, −x−y, −y, +x−y, and returns the first that
    /// exists, is walkable and holds no character; the centre cell itself is never tested. Example:
    /// (5,5) with addNum 2 and both multipliers 1 tries (7,5), then (7,7). Returns null when all
    /// eight fail.
    /// </summary>
    public static Syrivel.plugins.GridNode GetNearWalkableNode(int x,int y,int addNum ,int mulX, int mulY)
    {
        Syrivel.plugins.GridNode node = Syrivel.plugins.MapGridFactory.instance.grid.GetNode(x+addNum*mulX, y);
        if (node != null && node.walkable && node.chaCount == 0)
        {
            return node;
        }
        node = Syrivel.plugins.MapGridFactory.instance.grid.GetNode(x + addNum*mulX, y + addNum * mulY);
        if (node != null && node.walkable && node.chaCount == 0)
        {
            return node;
        }
        node = Syrivel.plugins.MapGridFactory.instance.grid.GetNode(x, y + addNum * mulY);
        if (node != null && node.walkable && node.chaCount == 0)
        {
            return node;
        }
        node = Syrivel.plugins.MapGridFactory.instance.grid.GetNode(x - addNum*mulX, y + addNum * mulY);
        if (node != null && node.walkable && node.chaCount == 0)
        {
            return node;
        }
        node = Syrivel.plugins.MapGridFactory.instance.grid.GetNode(x - addNum*mulX, y);
        if (node != null && node.walkable && node.chaCount == 0)
        {
            return node;
        }
        node = Syrivel.plugins.MapGridFactory.instance.grid.GetNode(x - addNum*mulX, y - addNum * mulY);
        if (node != null && node.walkable && node.chaCount == 0)
        {
            return node;
        }
        node = Syrivel.plugins.MapGridFactory.instance.grid.GetNode(x , y - addNum * mulY);
        if (node != null && node.walkable && node.chaCount == 0)
        {
            return node;
        }
        node = Syrivel.plugins.MapGridFactory.instance.grid.GetNode(x + addNum*mulX, y - addNum * mulY);
        if (node != null && node.walkable && node.chaCount == 0)
        {
            return node;
        }
        return null;
    }

    /// <summary>
    /// Passing true also returns renderers on inactive objects, and the target's own renderer is
    /// included; only renderers tagged ShaderStay are left out.
    /// </summary>
    public static List<SpriteRenderer> GetCanSwitchSpriteRendersFromChildren(Transform target)
    {
        SpriteRenderer[] spriteRends = target.GetComponentsInChildren<SpriteRenderer>(true);
        List<SpriteRenderer> rv = new List<SpriteRenderer>();
        for (int i = 0; i < spriteRends.Length; i++)
        {
            if (spriteRends[i].tag != "ShaderStay")
            {
                rv.Add(spriteRends[i]);
            }
        }
        return rv;
    }

    /// <summary>
    /// 更改颜色，保留透明度
    /// </summary>
    /// <param name="spriteRenders"></param>
    /// <param name="color"></param>
    public static void ChangeColorIgnorAlpha(SpriteRenderer[] spriteRenders, Color color)
    {
        // Color is a struct, so c is a local copy whose alpha is overwritten for each renderer,
        // giving each one the new RGB with its own alpha. Null entries are skipped.
        Color c = color;
        for (int i = 0; i < spriteRenders.Length; i++)
        {
            if (spriteRenders[i] != null)
            {
                c.a = spriteRenders[i].color.a;
                spriteRenders[i].color = c;
            }
        }
    }
    /// <summary>
    /// List overload with the same per-renderer alpha handling as the array version.
    /// </summary>
    public static void ChangeColorIgnorAlpha(List<SpriteRenderer> spriteRenders, Color color)
    {
        Color c = color;
        for (int i = 0; i < spriteRenders.Count; i++)
        {
            if (spriteRenders[i] != null)
            {
                c.a = spriteRenders[i].color.a;
                spriteRenders[i].color = c;
            }
        }
    }

    /// <summary>
    /// 判断点是否在椭圆内，半轴过小时视为在内
    /// </summary>
    public static bool IsInEllipse(Vector2 point, Vector2 center, float a, float b)
    {
        // When either semi-axis is below 0.0001 the point counts as inside, which also keeps the
        // division below away from a near-zero square.
        if (a < 0.0001f || b < 0.0001f)
        {
            return true;
        }
        float dx = point.x - center.x;
        float dy = point.y - center.y;
        // The boundary counts as inside. Example: a=2, b=1 and offset (1, 0.5) gives
        // 0.25+0.25=0.5, inside; offset (2, 0.5) gives 1.25, outside.
        return dx * dx / (a * a) + dy * dy / (b * b) <= 1;
    }

    /// <summary>
    /// 获取是否单位方向为真实方向
    /// </summary>
    /// <param name="direction"></param>
    /// <returns></returns>
    public static Vector2 GetRealVDirection(Vector2 direction)
    {
        // Shrinks the unit vector by up to 30% the more vertical it is: the dot with up is its y
        // component, so length becomes 1 − 0.3·|y|. Example: (1,0) stays length 1, (0,1) becomes
        // (0,0.7), and (0.6,0.8) becomes (0.456,0.608). A zero input stays zero.
        Vector2 newD = direction.normalized;
        float cou = Vector2.Dot(newD, Vector2.up);
        cou = System.Math.Abs(0.3f * cou);
        newD *= (1 - cou);
        return newD;
    }

    /// <summary>
    /// 两点之间是否可以直线移动（中心线与两侧边缘线都不经过不可行走层）
    /// </summary>
    public static bool CanDirectMove(Vector2 from, Vector2 toPoint)
    {
        Syrivel.plugins.MapGridFactory factory = Syrivel.plugins.MapGridFactory.instance;
        Syrivel.plugins.GridNode fromNode = factory.GetNode(from);
        Syrivel.plugins.GridNode toNode = factory.GetNode(toPoint);
        // Off-grid endpoints and moves inside a single cell are treated as passable without any
        // cast.
        if (fromNode == null || toNode == null || fromNode == toNode)
        {
            return true;
        }
        Syrivel.plugins.GridNode leftNode = fromNode;
        Syrivel.plugins.GridNode rightNode = toNode;
        // Ordering the pair by x makes the corner offset below depend only on whether the path
        // rises or falls from left to right.
        if (leftNode.x > rightNode.x)
        {
            leftNode = toNode;
            rightNode = fromNode;
        }
        Vector2 leftCenter = factory.GetNodeCenter(leftNode.x, leftNode.y);
        Vector2 rightCenter = factory.GetNodeCenter(rightNode.x, rightNode.y);
        int layer = factory.noWalkableLayer;
        // First cast runs centre to centre against the non-walkable layer mask; any hit blocks the
        // move.
        if (Physics2D.LinecastNonAlloc(leftCenter, rightCenter, _rh, layer) > 0)
        {
            return false;
        }
        float halfW = factory.cellSize.x / 2f;
        float halfH = factory.cellSize.y / 2f;
        // A rising path (left cell lower) uses (−halfW, +halfH) and any other path uses (+halfW,
        // +halfH); casting with +offset and −offset traces two parallel lines through opposite
        // cell corners on either side of the centre line.
        Vector2 offset = leftNode.y < rightNode.y ? new Vector2(-halfW, halfH) : new Vector2(halfW, halfH);
        if (Physics2D.LinecastNonAlloc(leftCenter + offset, rightCenter + offset, _rh, layer) > 0)
        {
            return false;
        }
        if (Physics2D.LinecastNonAlloc(leftCenter - offset, rightCenter - offset, _rh, layer) > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The absolute level gap is the index, so +3 and −3 give the same multiplier, and gaps past
    /// the table end reuse the last entry. Example: with five entries, a gap of −7 returns muls[4].
    /// </summary>
    public static float GetLevelDisExpMul(int levelDis)
    {
        var muls = GameInitConfigUtil.config.levelDisExpMuls;
        levelDis = Mathf.Abs(levelDis);
        if (levelDis < muls.Length)
        {
            return muls[levelDis];
        }
        return muls[muls.Length - 1];
    }

    /// <summary>
    /// Both time getters defer to WWWNetwork rather than reading the local clock here.
    /// </summary>
    public static int GetNowTime()
    {
        return Syrivel.Utils.WWWNetwork.GetNowTime();
    }

    public static System.DateTime GetNowDateTime()
    {
        return Syrivel.Utils.WWWNetwork.GetNowDateTime();
    }

    /// <summary>
    /// 24-hour clock, second precision, no time zone.
    /// </summary>
    public static string FormateDateTime(System.DateTime date)
    {
        return date.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// DateTime.Parse reads with the current culture and throws FormatException on text it cannot
    /// parse.
    /// </summary>
    public static System.DateTime ParsTime(string timeStr)
    {
        return System.DateTime.Parse(timeStr);
    }

}
