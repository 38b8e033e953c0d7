/*
 * Drops an object from height above a ground point with a speed that grows each frame, snaps it
 * onto the point, plays an optional impact effect, calls OnArriveEvent with itself, and destroys
 * itself stayTime seconds later.
 */
using UnityEngine;
using System;
using System.Collections;

public class DropStone : RectSize
{
    public float height = 4;

    public float g = 10f;

    public float stayTime = 1;

    public float startSpeed;

    public SoundData dropSound;

    public SkillEffectAni effectAniPre;

    public Action<DropStone> OnArriveEvent;

    public void DropTo(Vector2 pos)
    {
        StartCoroutine(DoDrop(pos));
    }

    private IEnumerator DoDrop(Vector2 pos)
    {
        GlobalSoundManager.instance.PlaySound(dropSound);
        // z is fixed to the landing y for the whole fall.
        Vector3 currentPos = new Vector3(pos.x, pos.y + height, pos.y);
        transform.position = currentPos;
        yield return new WaitForEndOfFrame();
        float speed = startSpeed;

        float startTime = Time.time;
        // The fall stops once the remaining gap is no more than one frame's step, and the stone is
        // then snapped to pos rather than overshooting.
        while (currentPos.y - pos.y > speed * Time.deltaTime)
        {
            float eTime = Time.time - startTime;
            // The increment is elapsed time times g: with g 10, a frame 0.1 s into the fall adds 1
            // to speed.
            speed += eTime * g;
            currentPos.y -= speed * Time.deltaTime;
            transform.position = currentPos;
            yield return new WaitForEndOfFrame();
        }

        currentPos = pos;
        currentPos.z = currentPos.y;
        transform.position = currentPos;

        if (effectAniPre != null)
        {
            SkillEffectAni ani = Instantiate(effectAniPre) as SkillEffectAni;
            ani.transform.position = transform.position;
            if (!ani.autoActive)
            {
                ani.Active();
            }
            ani.Remove(1.5f);
        }

        if (OnArriveEvent != null)
        {
            OnArriveEvent(this);
        }

        Invoke("RemoveSelf", stayTime);
    }

    private void RemoveSelf()
    {
        Destroy(this.gameObject);
    }
}
