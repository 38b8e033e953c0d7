/*
 * Main-scene-only achievement that completes the first time the mystic shop reports a magic bean
 * use after this component has attached its handler.
 */
using UnityEngine;
/// <summary>
/// 第一次在奇力舍使用魔豆
/// </summary>
public class FirstUseMagicBeanCJ : CJItem
{
    private bool _finish;

    private bool _init;

    void Awake()
    {
        if (!GameManager.inMainScene)
        {
            gameObject.SetActive(false);
        }
    }

    protected override bool DoCheck()
    {
        // DoCheck also does the setup: it attaches the handler once, as soon as the shop exists,
        // because Update keeps polling until completion.
        if(!_init && MainUIMysticShop.instance != null)
        {
            _init = true;
            MainUIMysticShop.instance.OnUseMagicBeanEvent += OnUseMagicBean;
        }
        return _finish;
    }

    private void OnUseMagicBean(int count)
    {
        _finish = true;
    }
}
