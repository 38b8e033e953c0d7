/*
 * A 2D character body that lazily finds and caches its parent character, its animator, its
 * animation-event script and its animation root. It also plays a short vertical hop by moving the
 * character's animation root along a gravity curve in a coroutine. During the hop the character's
 * buff manager is reparented under the animation root, the shadow is hidden and the health bar is
 * offset. All three are restored when the body lands. In the editor, while not playing, it
 * repeatedly recolours the child sprites with the default colour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[ExecuteInEditMode]
public class CharactorBody:MonoBehaviour
{
    public Transform shootPoint;
    private BaseCharactor _charactor;
    public BaseCharactor charactor
    {
        get
        {
            // The lookup runs on first access and is cached; if nothing is found the field stays
            // null, so the search repeats on every access.
            if (_charactor == null)
            {
                _charactor = GetComponentInParent<BaseCharactor>();
            }
            return _charactor;
        }
    }
    private NPCAnimationEvent _aniEvent;
    public NPCAnimationEvent aniEvent
    {
        get
        {
            if (_aniEvent == null)
            {
                _aniEvent = GetComponentInChildren<NPCAnimationEvent>();
            }
            return _aniEvent;
        }
    }
    private Animator _ani;
    public Animator ani
    {
        get
        {
            if (_ani == null)
            {
                _ani = GetComponentInChildren<Animator>();
            }
            return _ani;
        }
    }
    private Transform _bodyAniRoot;
    public Transform bodyAniRoot
    {
        get
        {
            if (_bodyAniRoot == null)
            {
                // Only a direct child with this exact name is found; nested paths are not
                // searched.
                _bodyAniRoot = transform.FindChild("BodyAniRoot");
            }
            return _bodyAniRoot;
        }
    }
    
    public Transform shadow;

    public bool lockColor = false;
    public Color defualtColor = Color.white;

    public bool inEditor = true;

    public AnimationClip[] attackClips;
    private bool _up = false;
    float g = 20.0f;
    float upSpeed = 5.0f;

    public SpriteRenderer[] alphaDynamicSpriteRenders;
    
    void Update()
    {

        // ExecuteInEditMode makes Update run in the editor too; this branch limits the recolouring
        // to edit mode so play-mode colours are left alone.
        if (inEditor)
        {
            if (Application.isEditor && (!Application.isPlaying))
            {
                
                List<SpriteRenderer> sprites = GlobalUtil.GetCanSwitchSpriteRendersFromChildren(this.transform);
                GlobalUtil.ChangeColorIgnorAlpha(sprites.ToArray(), defualtColor);

            }
        }
    }

    void Awake()
    {
        if (shadow == null)
        {
            // Falls back to a fixed child path only when no shadow was assigned in the inspector.
            shadow = transform.Find("BodyAniRoot/Body/shadow");
        }
    }

    public void SetDynamicSpriteRendersAlpha(float a)
    {
        // While the character is mirroring, the alpha of these sprites is left unchanged.
        if (charactor.iSMirroring)
        {
            return;
        }
        
        for (int i = 0;i< alphaDynamicSpriteRenders.Length ;i++)
        {
            // The colour is copied, edited and written back because only the alpha should change;
            // the RGB values are kept.
            Color c = alphaDynamicSpriteRenders[i].color;
            c.a = a;
            alphaDynamicSpriteRenders[i].color = c;
        }
    }
    public void UpAndDown()
    {
        // The _up flag prevents a second hop from starting while one is running.
        if (!_up)
        {
            StartCoroutine("DoUpAndDown");
        }
    }

    private IEnumerator DoUpAndDown()
    {
        _up = true;
        
        // Parenting the buff manager under the animation root makes buff effects rise and fall
        // with the body; it is put back under the character at the end.
        charactor.buffManager.transform.SetParent(charactor.bodyAniRoot);
        if (shadow!=null)
        {
            shadow.gameObject.SetActive(false);
        }
       
        Vector3 oldHpPos = charactor.healthBar.transform.localPosition;
        yield return new WaitForEndOfFrame();
       
        float speedY = upSpeed;
        float startTime = Time.time;
        

        float dis = 0;
        Vector3 pos = Vector3.zero; 

        // With upSpeed 5 and g 20, the height 5t - 10t² peaks at 0.625 when t = 0.25 and returns
        // to 0 at t = 0.5. The loop ends on the first frame after that, when the height is
        // negative and the speed is not positive.
        while (dis >= 0 || speedY > 0)
        {
            float t = Time.time -  startTime;
            speedY = upSpeed - g * t;
            dis = upSpeed * t - 0.5f * g * t * t; 
            pos.y = dis;
            charactor.bodyAniRoot.localPosition = pos;
            charactor.healthBar.transform.localPosition = oldHpPos + pos;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        // Snaps the body and health bar back to their exact rest positions, because the last frame
        // of the loop leaves them slightly below zero.
        charactor.bodyAniRoot.localPosition = Vector3.zero;
        charactor.healthBar.transform.localPosition = oldHpPos;
        if (shadow!=null)
        {
            shadow.gameObject.SetActive(true);
        }
        
        _up = false;
        charactor.buffManager.transform.SetParent(charactor.transform);
    }
}
