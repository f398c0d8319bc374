/*
 * A timed target in the core minigame: its circle shrinks over its lifetime and its line shows the
 * angle to match. A click counts as a hit only within MaxDiff degrees of the cursor; a wider click
 * or expiry counts as a miss, and the target then destroys itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ThornCoreMinigameButton : MonoBehaviour, IPointerClickHandler
{
    ThornCoreMinigame game;
    float lifeTime;
    float timer;
    RectTransform circleRect;
    RectTransform lineRect;
    public float angle;

    public float MaxDiff;
    public void Init(ThornCoreMinigame g, float lifeTime, float angle, float MaxDiff)
    {
        game = g;
        this.angle = angle;
        this.lifeTime = lifeTime;
        // Child 0 must be the shrinking circle and child 1 the angle line.
        circleRect = transform.GetChild(0).GetComponent<RectTransform>();
        lineRect = transform.GetChild(1).GetComponent<RectTransform>();
        lineRect.rotation = Quaternion.Euler(0f, 0f, angle);
        timer = lifeTime;
        this.MaxDiff = MaxDiff;
    }

    void Update()
    {
        timer -= Time.deltaTime;
        float scale = timer / lifeTime;
        circleRect.localScale = Vector3.one * scale;
        if (timer <= 0f)
        {
            game.OnButtonMissed();
            Destroy(gameObject);
        }
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        ButtonClick();
    }

    public void ButtonClick()
    {
        // Example: cursor 30 and button 40 give a difference of 10, within the default 15, so it
        // counts as a hit.
        if (Mathf.Abs(Mathf.DeltaAngle(game.CursorAngle, angle)) <= MaxDiff)
        {
            game.OnButtonClicked(lineRect.position);
        }
        else
            game.OnButtonMissed();
        Destroy(gameObject);
    }
}
