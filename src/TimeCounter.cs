/*
 * Counts elapsed seconds, one per scaled-time second since Start; LoadData replaces the count and
 * counting continues from that value.
 */
using System.Collections;
using UnityEngine;

public class TimeCounter : Singleton<TimeCounter>
{
    [SerializeField] private int seconds;

    public int Seconds
    {
        get { return seconds; }
    }

    void Start()
    {
        StartCoroutine(TimeCount());
    }

    private IEnumerator TimeCount()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            seconds++;
        }
    }

    public void LoadData(int seconds)
    {
        this.seconds = seconds;
    }
}
