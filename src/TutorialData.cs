using System;

/// <summary>
/// The saved state of one tutorial: whether it can still start.
/// </summary>
[Serializable]
public class TutorialData
{
    public int tutorialID;
    public bool actived;
}
