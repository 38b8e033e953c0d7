/*
 * Health bar that runs in edit mode as well as play mode. Each frame it scales the child bar on x
 * to the owning character's health fraction and sets its colour by camp, using colours from the
 * game config. The owner and the two sprite renderers come either from Init or, lazily, from the
 * charactor getter, which looks them up in the parent hierarchy and a child named "Bar".
 */
using UnityEngine;

[ExecuteInEditMode]
public class HealthBar : MonoBehaviour {
    public Transform bar;

    private Vector3 tempScale;

    private SpriteRenderer sr;

    private SpriteRenderer barsr;

    private BaseCharactor _charactor;
    public BaseCharactor charactor { get { 
        // The lookup repeats on every access while no BaseCharactor is found among the parents.
        if (_charactor == null) {
            _charactor = GetComponentInParent<BaseCharactor>();
            if (bar == null) {
                bar = transform.FindChild("Bar");
            }
            sr = GetComponent<SpriteRenderer>();
            // Precondition: a "Bar" child must exist when bar is unassigned.
            barsr = bar.GetComponent<SpriteRenderer>();
        }
        return _charactor; 
    } }

    public void Init(BaseCharactor cha) {
        _charactor = cha;
        if (bar == null)
        {
            bar = transform.FindChild("Bar");
        }
        sr = GetComponent<SpriteRenderer>();
        barsr = bar.GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // Reading charactor here also fills sr and barsr on first use, which the code below needs.
        if (charactor == null) { return; }
        //血量增减变化
        if (charactor.property != null && charactor.property.maxHealth > 0)
        {
            tempScale = bar.localScale;
            // The bar's x scale becomes the health fraction, e.g. 30 of 120 gives 0.25; a
            // maxHealth of zero skips the update.
            tempScale.x = charactor.property.currentHealth / charactor.property.maxHealth;
            bar.localScale = tempScale;
        }
        if (charactor.camp == CampType.Alliance)
        {
            // The colour is written only when it differs from the configured one.
            if (barsr.color != GameInitConfigUtil.config.allianceHPBarColor)
            {
                barsr.color = GameInitConfigUtil.config.allianceHPBarColor;
            }
        }
        else if (charactor.camp == CampType.Tribe) {
            if (barsr.color != GameInitConfigUtil.config.tribeHPBarColor) {
                barsr.color = GameInitConfigUtil.config.tribeHPBarColor;
            }
        }
        else
        {
            if (barsr.color != GameInitConfigUtil.config.neutralHPBarColor)
            {
                barsr.color = GameInitConfigUtil.config.neutralHPBarColor;
            }
        }
    }

    void OnDie()
    {
        Hide();
    }

    void OnRelive()
    {
        Show();
    }

    public void Hide()
    {
       // Hides both the frame sprite and the bar sprite; isShow is true only when both are
       // enabled.
       sr.enabled = false;
       barsr.enabled = false;
    }

    public void Show()
    {
        sr.enabled = true;
        barsr.enabled = true;
    }

    public bool isShow { get { return sr.enabled && barsr.enabled; } }
}
