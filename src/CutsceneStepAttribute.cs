/*
 * Attribute that names a cutscene step type for display. GetName reads it from the type itself,
 * not from base classes, and falls back to the type's plain name when the attribute is absent.
 */
using System;
using System.Linq;

[AttributeUsage(AttributeTargets.Class)]
public class CutsceneStepAttribute : Attribute
{
    public string DisplayName { get; }

    public CutsceneStepAttribute(string displayName)
    {
        DisplayName = displayName;
    }
    public static string GetName(Type type)
    {
        var attr = type.GetCustomAttributes(typeof(CutsceneStepAttribute), false)
                       .FirstOrDefault() as CutsceneStepAttribute;
        return attr != null ? attr.DisplayName : type.Name;
    }
}
