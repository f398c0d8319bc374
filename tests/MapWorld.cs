using System.Linq;
using System.Reflection;
using UnityEngine;

public static class MapWorld
{
    // Runs a [ContextMenu] item as the editor does, private or not.
    public static void Menu(object target, string item) =>
        target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Single(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == item).Invoke(target, null);

    public static void Fields(Object target, params object[] nameValues)
    {
        for (int i = 0; i < nameValues.Length; i += 2)
            EngineLoop.SetField(target, (string)nameValues[i], nameValues[i + 1]);
    }
}
