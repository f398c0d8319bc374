/*
 * Sums the picked-up quantities of one item id and completes its sub-step once the total reaches
 * the required count.
 */
using UnityEngine;

public class ItemTakeTutorialStep : TutorialSubStep
{
    [SerializeField] private int NeedIdToTake;
    [SerializeField] private int needCount;

    private int currentCount;

    private void Start()
    {
        currentCount = 0;
    }

    private void OnEnable()
    {
        GameEventsManager.Instance.inventoryEvents.onItemTaked += ItemTaked;
    }

    private void OnDisable()
    {
        GameEventsManager.Instance.inventoryEvents.onItemTaked -= ItemTaked;
    }

    private void ItemTaked(ItemData data, int count)
    {
        if (data.Id == NeedIdToTake)
        {
            currentCount += count;
            // With needCount 3, picking up 2 and then 2 more gives 4 and finishes; later matching
            // pickups call FinishStep again, which the parent ignores.
            if(currentCount >= needCount)
            {
                FinishStep();
            }
        }
    }
}
