/*
 * Records each save-state object's instance ID with its activated flag. On load, it applies each
 * flag to the object whose StateInstanceID matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = System.Object;

[Serializable]
public class ObjectActiveStateData
{
   public int InstanceID;
   public bool IsObjectActivated;
   
   public ObjectActiveStateData(int instanceID, bool isObjectActivated)
   {
      this.InstanceID = instanceID;
      this.IsObjectActivated = isObjectActivated;
   }
}

[Serializable]
public class ObjectActiveStateListData
{
   public ObjectActiveStateData[] ObjectActiveStateData;

   public ObjectActiveStateListData(IEnumerable<ISaveState> StateObjects)
   {
      // The array's length and order follow the enumeration of StateObjects at save time.
      ObjectActiveStateData = new ObjectActiveStateData[StateObjects.Count()];

      for (int i = 0; i < ObjectActiveStateData.Length; i++)
      {
         ISaveState saveObject = StateObjects.ToArray()[i];

         ObjectActiveStateData[i] = new ObjectActiveStateData(saveObject.StateInstanceID,saveObject.IsObjectActivated);
      }
   }

   public void Load(IEnumerable<ISaveState> StateObjects)
   {
      foreach (ISaveState stateObject in StateObjects)
      {
         // Every saved entry is checked for every object. Objects with no matching ID keep their
         // current state, and SetState is called once per matching entry, in array order.
         for (int i = 0; i < ObjectActiveStateData.Length; i++)
         {
            if (ObjectActiveStateData[i].InstanceID == stateObject.StateInstanceID)
            {
               stateObject.SetState(ObjectActiveStateData[i].IsObjectActivated);
            }
            
         }
      }
   }
}
