/*
 * Spawns visual effects. Level-up and star-up effects attach to a character. One reused "go to"
 * marker is driven by animator triggers. There is a puff effect, and hit effects go to
 * NormalEffectFactory instances assigned in the inspector. Color effects swap the material on a
 * character's body through a SwitchShader component added on demand, either for a set time or
 * permanently. The static instance is set in Awake, so the manager must be in the scene before
 * use.
 */
using UnityEngine;

public class EFXManager : MonoBehaviour
{
    private static EFXManager _instance;
    public static EFXManager instance
    {
        get
        {
            return _instance;
        }
    }
    public NormalEffectFactory vampiricEffectFactory;//吸血效果
    public NormalEffectFactory bigBloodFactory;
    public NormalEffectFactory smallBloodFactory;
    public NormalEffectFactory splashFactory;
    public NormalEffectFactory magicDodgeFactory;
    public NormalEffectFactory magicHitFactory;
    public NormalEffect puffPre;

    public LevelUpEFX upLevelEFX;//升级效果
    public LevelUpEFX upStarEFX;//升星效果

    /// <summary>
    /// GO GO UP特效预制
    /// </summary>
    public GameObject goEFX;
    private GameObject goEFXInstance;
    private Animator goEFXAni;

    void Awake()
    {
        _instance = this;
    }
    #region 升级特效
    /// <summary>
    /// Spawns the level-up effect on the character and switches its body to the configured level-up
    /// material for the configured time.
    /// </summary>
    public void UpLevel(BaseCharactor cha)
    {
        Vector3 v = cha.transform.position;
        v.z = v.y - 0.01f;//在角色后面
        // The effect is parented to the character and then zeroed locally, so it follows the
        // character at its pivot and at unit scale.
        LevelUpEFX go = GameObject.Instantiate(upLevelEFX, v, Quaternion.identity) as LevelUpEFX;
        go.transform.SetParent(cha.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.Show();
        AutoDestroy ad = go.gameObject.AddComponent<AutoDestroy>();
        ad.time = 3;

        SwithMaterial(cha, GameInitConfigUtil.config.upLevelMaterial, GameInitConfigUtil.config.upLevelSwithcMaterialTime);
    }
    #endregion
    #region 升星特效
    /// <summary>
    /// Works like UpLevel but uses the star-up prefab. It does not call Show, and it reuses the
    /// level-up material and time from config.
    /// </summary>
    public void AddSoul(BaseCharactor cha)
    {
        Vector3 v = cha.transform.position;
        v.z = v.y - 0.01f;//在角色后面
        LevelUpEFX go = GameObject.Instantiate(upStarEFX, v, Quaternion.identity) as LevelUpEFX;
        go.transform.SetParent(cha.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        AutoDestroy ad = go.gameObject.AddComponent<AutoDestroy>();
        ad.time = 3;
        SwithMaterial(cha, GameInitConfigUtil.config.upLevelMaterial, GameInitConfigUtil.config.upLevelSwithcMaterialTime);
    }
    #endregion
    #region GO GO UP 特效
    public void GoTo(Vector3 pos)
    {
        DoGoTo(pos);
    }
    private void DoGoTo(Vector3 pos)
    {
        // Only one marker is ever created; later calls move it and retrigger it.
        if (goEFXInstance == null)
        {
            goEFXInstance = GameObject.Instantiate(goEFX);
            goEFXAni = goEFXInstance.GetComponentInChildren<Animator>();
        }
        pos.z = pos.y;//设置z值
        goEFXInstance.transform.position = pos;
        // Both triggers are cleared before goto is set. A pending off from an earlier GoToOff then
        // cannot fire after this move, and repeated goto calls do not stack.
        goEFXAni.ResetTrigger("off");
        goEFXAni.ResetTrigger("goto");
        goEFXAni.SetTrigger("goto");
    }
    public void GoToOff()
    {
        DoGoToOff();
    }
    private void DoGoToOff()
    {
        // Before the first GoTo there is no animator, so this call does nothing.
        if (goEFXAni)
        {
            goEFXAni.SetTrigger("off");
        }
    }
    #endregion

    #region 换色特效相关
    /// <summary>
    /// 获取特殊伤害的飘字效果
    /// </summary>
    /// <param name="cha"></param>
    public void GetSpecialHurtHighLight(BaseCharactor cha)
    {
        SwithMaterial(cha, GameInitConfigUtil.config.getSpecialHurtMaterial, GameInitConfigUtil.config.getSpecialHurtSwithcMaterialTime);
    }
    /// <summary>
    /// 获得恢复生命值的飘字效果(血量未满时)
    /// </summary>
    /// <param name="cha"></param>
    public void CureHurtHighLight(BaseCharactor cha)
    {
        SwithMaterial(cha, GameInitConfigUtil.config.cureMaterial, GameInitConfigUtil.config.cureSwithcMaterialTime);
    }

    /// <summary>
    /// 高亮效果
    /// </summary>
    /// <param name="cha"></param>
    public void HightLight(BaseCharactor cha, float time)
    {
        SwithMaterial(cha, GameInitConfigUtil.config.highLightMaterial, time);
    }
    /// <summary>
    /// 设置材质切换
    /// </summary>
    /// <param name="cha"></param>
    /// <param name="targetMaterial"></param>
    /// <param name="time">为0时无限制</param>
    public void SwithMaterial(BaseCharactor cha, Material targetMaterial, float time)
    {
        // A character that CharactorUtil.IsValid rejects gets no material change.
        if (!CharactorUtil.IsValid(cha))
        {
            return;
        }
        // The SwitchShader sits on the body animator's object and is created on first use.
        // spriteDefaultMaterial is assigned only when the component is created here.
        SwitchShader ss = cha.bodyAnimator.GetComponent<SwitchShader>();
        if (ss == null)
        {
            ss = cha.bodyAnimator.gameObject.AddComponent<SwitchShader>();
            ss.spriteDefaultMaterial = GameInitConfigUtil.config.spriteDefaultMaterial;
        }
        // A positive time gives a timed switch. Zero or a negative time uses the untimed SwitchTo
        // overload.
        if (time > 0)
            ss.SwitchTo(targetMaterial, time);
        else
            ss.SwitchTo(targetMaterial);
    }
    public void SwithMaterial(BaseCharactor cha, Material targetMaterial, bool forEver)
    {
        // The permanent path skips the validity check. When it creates the SwitchShader, it does
        // not set spriteDefaultMaterial, unlike the timed overload.
        if (forEver)
        {
            SwitchShader ss = cha.bodyAnimator.GetComponent<SwitchShader>();
            if (ss == null)
            {
                ss = cha.bodyAnimator.gameObject.AddComponent<SwitchShader>();
            }
            ss.SwitchToForEver(targetMaterial);
        }
        else
        {
            // A non-permanent request becomes an untimed switch with time 0.
            SwithMaterial(cha, targetMaterial, 0);
        }
    }
    /// <summary>
    /// 切换为默认的着色器
    /// </summary>
    /// <param name="cha"></param>
    public void SwitchMaterialToSpriteDefaultMaterial(BaseCharactor cha)
    {
        SwitchShader ss = cha.bodyAnimator.GetComponent<SwitchShader>();
        if (ss == null)
        {
            ss = cha.bodyAnimator.gameObject.AddComponent<SwitchShader>();
        }
        ss.SwitchToForEver(GameInitConfigUtil.config.spriteDefaultMaterial);
    }
    #endregion
    #region 噗噗特效
    public NormalEffect ShowPuff(Vector3 worldPoint)
    {
        // Each call creates a separate puff instance. The trigger name puff must exist in its
        // Animator controller.
        NormalEffect effect = GameObject.Instantiate(puffPre, worldPoint, Quaternion.identity) as NormalEffect;
        effect.aniEvent.afterFinishStayTime = 3;
        effect.aniEvent.autoDestrory = true;
        effect.ani.SetTrigger("puff");
        return effect;
    }
    #endregion
    #region 受伤效果

    /// <summary>
    /// The hit-effect methods below only forward to the matching factory, in world-point or
    /// character-anchored form. Each factory must be assigned in the inspector.
    /// </summary>
    public void ShowBigBlood(Vector3 worldPoint, bool faceLeft)
    {
        bigBloodFactory.Show(worldPoint, faceLeft);
    }
    public void ShowBigBlood(BaseCharactor cha, bool faceLeft)
    {
        bigBloodFactory.Show(cha, faceLeft);
    }

    public void ShowSmallBlood(Vector3 worldPoint, bool faceLeft)
    {
        smallBloodFactory.Show(worldPoint, faceLeft);
    }
    public void ShowSmallBlood(BaseCharactor cha, bool faceLeft)
    {
        smallBloodFactory.Show(cha, faceLeft);
    }

    public void ShowSplash(Vector3 worldPoint, bool faceLeft)
    {
        splashFactory.Show(worldPoint, faceLeft);
    }
    public void ShowSplash(BaseCharactor cha, bool faceLeft)
    {
        splashFactory.Show(cha, faceLeft);
    }

    public void ShowMagicDodge(Vector3 worldPoint, bool faceLeft)
    {
        magicDodgeFactory.Show(worldPoint, faceLeft);
    }
    public void ShowMagicDodge(BaseCharactor cha, bool faceLeft)
    {
        magicDodgeFactory.Show(cha, faceLeft);
    }
    public void ShowMagicHit(Vector3 worldPoint, bool faceLeft)
    {
        magicHitFactory.Show(worldPoint, faceLeft);
    }

    public void ShowMagicHit(BaseCharactor cha, bool faceLeft)
    {
        magicHitFactory.Show(cha, faceLeft);
    }

    public void ShowVampiric(Vector3 worldPoint, bool faceLeft)
    {
        vampiricEffectFactory.Show(worldPoint, faceLeft);
    }
    public void ShowVampiric(BaseCharactor cha, bool faceLeft)
    {
        vampiricEffectFactory.Show(cha, faceLeft);
    }

    #endregion
}
