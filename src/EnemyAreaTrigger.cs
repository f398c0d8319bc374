/*
 * Adds its encounter area to BattleAreaManager when a 2D collider enters the trigger, and removes
 * one copy of it when a collider leaves.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class EnemyAreaTrigger : MonoBehaviour
{
    [SerializeField] EnemyAreaSO EnemyArea;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Singleton<BattleAreaManager>.Instance.AddArea(EnemyArea);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Singleton<BattleAreaManager>.Instance.DeselectArea(EnemyArea);
    }
}
