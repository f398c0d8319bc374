using UnityEngine;

/// <summary>
/// Keeps a character's animator in step with its movement: "Horizontal" and "Vertical" hold the
/// facing, "Magnitude" the movement (0 = idle).
/// </summary>
public class Mover : MonoBehaviour
{
    public Animator animator;

    /// <summary>
    /// Faces direction and sets Magnitude to its length; the object itself does not move.
    /// A zero direction keeps the facing and sets Magnitude 0.
    /// </summary>
    public void UpdateMovement(Vector2 direction)
    {
        SetAnimation(direction, direction.magnitude);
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
