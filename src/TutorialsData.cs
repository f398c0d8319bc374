using System;
using System.Collections.Generic;

/// <summary>
/// The saved states of all tutorials.
/// </summary>
[Serializable]
public class TutorialsData
{
    public List<TutorialData> records = new List<TutorialData>();

    public TutorialsData(Tutorial[] tutorials)
    {
        foreach (Tutorial tutorial in tutorials)
        {
            records.Add(tutorial.getData());
        }
    }

    /// <summary>
    /// Offers every record to every tutorial; each tutorial takes only the one with its ID.
    /// </summary>
    public void LoadData(Tutorial[] tutorials)
    {
        foreach (Tutorial tutorial in tutorials)
        {
            foreach (TutorialData data in records)
            {
                tutorial.LoadTutorialData(data);
            }
        }
    }
}
