using UnityEngine;

/// <summary>
/// Concrete step with no behaviour of its own.
/// </summary>
public class BaseTutorialStep : TutorialStep
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
