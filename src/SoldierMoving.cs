/*
 * Makes a soldier wander inside a fixed local box. Each loop waits one second and picks a random
 * point. The soldier then faces it by flipping around Y and tweens there at a random constant
 * speed. StartMoving stops every coroutine on this component before starting a new loop.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoldierMoving : MonoBehaviour
{
    public MovingArea movingArea;
    public Random random;

    public float targetX;
    public float targetY;
    public float moveX;
    public float moveY;

    private int i;
    public Transform tr;

    Tweener moveTween;

    public void StartMoving()
    {
        StopAllCoroutines();
        StartCoroutine(Moving());
    }

    IEnumerator Moving()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            // z is set to y here and in the tween target below, so depth follows height: a lower
            // local y gives a smaller z.
            tr.transform.localPosition = new Vector3(tr.localPosition.x, tr.localPosition.y, tr.localPosition.y);
            targetX = UnityEngine.Random.Range(-280f, 280f);
            targetY = UnityEngine.Random.Range(-120f, 150f);

            if (targetX > tr.localPosition.x)
            {
                tr.rotation = Quaternion.Euler(0, 0, 0);
            }
            else
            {
                tr.rotation = Quaternion.Euler(0, 180, 0);
            }

            // SetSpeedBased makes 30 to 50 a speed rather than a duration, so longer trips take
            // longer.
            moveTween = tr.DOLocalMove(new Vector3(targetX, targetY, targetY), UnityEngine.Random.Range(30f, 50f)).SetSpeedBased().SetEase(Ease.Linear);
            yield return moveTween.WaitForCompletion();
        }
    }
}
