/*
 * Shows a bot's planned attacks as a list of UI entries that is visible only while the battle unit
 * is selected. UpdateAttackList collapses runs of the same action into one entry with a count.
 * CreateAttackUI reuses hidden pooled entries before instantiating new ones, so the pool grows to
 * the longest list seen and is never destroyed.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class BotBattleUnit : BattleUnit
{
    [Header("AttackListUI")]
    [SerializeField] GameObject attackUIPrefab;
    [SerializeField] RectTransform attackListTransform;
    List<GameObject> uiAttackList = new List<GameObject>();

    protected override void Start()
    {
        base.Start();
    }

    public override void Select()
    {
        base.Select();
        attackListTransform.gameObject.SetActive(true);
    }

    public override void Deselect()
    {
        base.Deselect();
        attackListTransform.gameObject.SetActive(false);
    }

    public void UpdateAttackList(List<IBotUnitAction> actions)
    {
        // Hides every pooled entry first so entries from the previous plan never linger.
        for (int i = 0; i < uiAttackList.Count; i++)
        {
            uiAttackList[i].SetActive(false);
        }

        if (actions.Count == 0)
        {
            return;
        }

        int count = 1;
        // Groups neighbours by reference, comparing only adjacent entries: [A, A, B, A] gives A×2,
        // B×1, A×1.
        for (int i = 0; i < actions.Count - 1; i++)
        {
            if (actions[i] == actions[i + 1])
            {
                count++;
            }
            else
            {
                CreateAttackUI(actions[i],count);
                count = 1;
            }
        }
        // The last run is never closed inside the loop, so it is emitted here.
        CreateAttackUI(actions[actions.Count - 1], count);
    }

    void CreateAttackUI(IBotUnitAction attack, int count = 1)
    {
        for (int i = 0; i < uiAttackList.Count; i++)
        {
            if (!uiAttackList[i].activeSelf)
            {
                uiAttackList[i].SetActive(true);
                SetInformation(uiAttackList[i], attack, count);
                return;
            }
        }

        GameObject attackUIGO = Instantiate(attackUIPrefab, attackListTransform);
        uiAttackList.Add(attackUIGO);
        SetInformation(attackUIGO, attack, count);
    }

    private void SetInformation(GameObject attackUIObj, IBotUnitAction attack, int count)
    {
        BotAttackUI attackUI = attackUIObj.GetComponent<BotAttackUI>();
        attackUI.AttackImage.sprite = attack.AttackSprite;
        attackUI.AttackCountText.text = count.ToString();
        attackUI.AttackNameText.text = attack.AttackName;
        attackUI.AttackNameObject.SetActive(false);
    }
}
