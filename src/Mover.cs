using UnityEngine;

/// <summary>
/// Moves a character and keeps its animator in step: "Horizontal" and "Vertical" hold the facing,
/// "Magnitude" the movement (0 = idle).
/// </summary>
public class Mover : MonoBehaviour
{
    public Animator animator;
    [SerializeField] private float moveSpeed = 2f;

    /// <summary>
    /// Moves this frame along direction (units per second scaled by moveSpeed) and faces that way.
    /// A zero direction keeps the facing and sets Magnitude 0.
    /// </summary>
    public void UpdateMovement(Vector2 direction)
    {
        SetAnimation(direction, direction.magnitude);

        Vector2 step = direction * (moveSpeed * Time.deltaTime);
        transform.position = transform.position + new Vector3(step.x, step.y, 0f);
    }

    /// <summary>
    /// Faces direction (if it is not zero) and sets Magnitude.
    /// </summary>
    protected void SetAnimation(Vector2 direction, float magnitude)
    {
        if (animator == null)
        {
            return;
        }

        if (direction.magnitude > 0f)
        {
            Vector2 facing = direction.normalized;
            animator.SetFloat("Horizontal", facing.x);
            animator.SetFloat("Vertical", facing.y);
        }
        animator.SetFloat("Magnitude", magnitude);
    }
}
