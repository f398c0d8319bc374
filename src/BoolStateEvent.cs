/*
 * Forwards a call to the true or false event listener, depending on the current value of a
 * BoolState.
 */
using UnityEngine;

public class BoolStateEvent : MonoBehaviour
{

    [SerializeField]
    private BoolState boolState;
    [SerializeField]
    private GameEventListener gameEventListenerOnTrue;
    [SerializeField]
    private GameEventListener gameEventListenerOnFalse;

    public void RaiseEventOnTrue()
    {
        if (boolState.Bool)
        {
            gameEventListenerOnTrue.OnEventRaised();
        }
    }

    public void RaiseEventOnFalse()
    {
        if (!boolState.Bool)
        {
            gameEventListenerOnFalse.OnEventRaised();
        }
    }

    /// <summary>
    /// Bool is read again after the first branch, so if the true listener sets it to false, the
    /// false listener also fires in this same call.
    /// </summary>
    public void RaiseEvent()
    {

        if (boolState.Bool)
        {
            
            RaiseEventOnTrue();

        }

        if (!boolState.Bool)
        {
            
            RaiseEventOnFalse();

        }

    }
}
