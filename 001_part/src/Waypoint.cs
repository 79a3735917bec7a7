/*
 * Marks a waypoint in the editor with a red wire sphere of radius 0.2.
 */
using System;
using UnityEngine;

[Serializable]
public class Waypoint : MonoBehaviour
  {
    public Waypoint()
    {
    }

    public virtual void OnDrawGizmos()
    {
      Gizmos.color=Color.red;
      Gizmos.DrawWireSphere(transform.position , 0.2F);
    }
}
