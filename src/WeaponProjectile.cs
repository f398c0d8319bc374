/*
 * Holds one attack callback; OnEndAttack invokes it, if set, then destroys this GameObject.
 */
using System;
using UnityEngine;

public class WeaponProjectile : MonoBehaviour
{
    private System.Action Attack;

    public void SetAttackEvent(System.Action Attack)
    {
        this.Attack = Attack;
    }

    public void OnEndAttack()
    {
        Attack?.Invoke();
        Destroy(gameObject);
    }
}
