/*
 * Holds an NPCState value for an NPC.
 */
using UnityEngine;

public class NPCInfo : MonoBehaviour
{

    public NPCState state;
    
}
