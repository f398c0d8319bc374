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
        records = new List<TutorialData>();
        if (tutorials == null)
        {
            return;
        }

        foreach (Tutorial tutorial in tutorials)
        {
            if (tutorial != null)
            {
                records.Add(tutorial.getData());
            }
        }
    }

    /// <summary>
    /// Offers every record to every tutorial; each tutorial takes only the one with its ID.
    /// </summary>
    public void LoadData(Tutorial[] tutorials)
    {
        if (tutorials == null || records == null)
        {
            return;
        }

        foreach (Tutorial tutorial in tutorials)
        {
            if (tutorial == null)
            {
                continue;
            }

            foreach (TutorialData data in records)
            {
                if (data != null)
                {
                    tutorial.LoadTutorialData(data);
                }
            }
        }
    }
}
