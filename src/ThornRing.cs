/*
 * Moves a UI ring in an endless cycle started by Init: it slides to a target point, wobbles
 * sideways there for stayTime seconds, then slides back to its start and repeats until destroyed.
 */
using UnityEngine;
using System.Collections;

public class ThornRing : MonoBehaviour
{
    public float moveSpeed = 400f;
    public float returnSpeed = 300f;
    private RectTransform rect;
    private Vector2 startPos;
    private Vector2 targetPos;
    public float stayTime = 3f;
    public float wobbleAmplitude = 15f;
    public float wobbleSpeed = 2f;

    public void Init(Vector2 from, Vector2 target)
    {
        rect = GetComponent<RectTransform>();
        startPos = from;
        targetPos = target;
        rect.anchoredPosition = from;
        StartCoroutine(RingRoutine());
    }

    IEnumerator RingRoutine()
    {
        while (true)
        {
            // Подъем к целевой точке
            while (Vector2.Distance(rect.anchoredPosition, targetPos) > 1f)
            {
                rect.anchoredPosition = Vector2.MoveTowards(
                    rect.anchoredPosition,
                    targetPos,
                    moveSpeed * Time.deltaTime
                );
                yield return null;
            }

            // Wobble is centred on the exact target, so the ring snaps the last fraction of a
            // unit.
            Vector2 basePos = targetPos;
            float t = 0;
            // A random phase makes each stay begin at a different point of the swing; amplitude 15
            // moves the ring up to 15 units either side.
            float wobbleTime = Random.Range(0f, 2f * Mathf.PI);

            while (t < stayTime)
            {
                // Колебание по X
                wobbleTime += Time.deltaTime * wobbleSpeed;
                float xOffset = Mathf.Sin(wobbleTime) * wobbleAmplitude;
                rect.anchoredPosition = basePos + new Vector2(xOffset, 0);
                t += Time.deltaTime;
                yield return null;
            }

            // Движение обратно
            while (Vector2.Distance(rect.anchoredPosition, startPos) > 1f)
            {
                rect.anchoredPosition = Vector2.MoveTowards(
                    rect.anchoredPosition,
                    startPos,
                    returnSpeed * Time.deltaTime
                );
                yield return null;
            }
        }
    }
}
