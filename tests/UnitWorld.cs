using UnityEngine;
using static GameTest;

/// <summary>Effect assets as their files hold them, and putting an effect on a unit as the game's callers do.</summary>
public static class UnitWorld
{
    private static string L(string key) => "{m_TableReference:{m_TableCollectionName:'Effects'},m_TableEntryReference:{m_Key:'" + key + "'}}";

    /// <summary>An asset whose `effect` field is read from JSON: name (also the "Effects" table keys name and name + "Info"), then fields.</summary>
    public static S Fx<S>(string name, string fields) where S : BaseUnitEffectSO
    {
        S so = Asset<S>();
        JsonUtility.FromJsonOverwrite($"{{EffectName:'{name}',effectNameString:{L(name)},effectDescriptionString:{L(name + "Info")},{fields}}}", typeof(S).GetField("effect").GetValue(so));
        return so;
    }

    public static UnitEffectSO Fx(string name, string fields) => Fx<UnitEffectSO>(name, fields);

    public static void Put(this Unit unit, BaseUnitEffectSO so) => unit.AddEffect(so.GetEffect(null, unit));
}
