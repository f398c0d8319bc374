/*
 * Empty serializable class with no fields or methods.
 */
using UnityEngine;
using UnityEngine.Localization;

[System.Serializable]
public class UnitEffects
{

}
