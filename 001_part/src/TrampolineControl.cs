/*
 * Registers itself with Controller.instance and replays the trampoline's SmallBounce animation on
 * request.
 */
using System;
using UnityEngine;

[Serializable]
public class TrampolineControl : MonoBehaviour
  {
    private Transform trampGO;

    public virtual void Start()
    {
      this.trampGO = this.transform.Find("trampo2");
      Controller.instance.tControl = this;
      this.trampGO.animation["SmallBounce"].wrapMode = WrapMode.Default;
    }

    public virtual void DoSmallJump()
    {
      // Calling Stop and Rewind before Play makes the bounce restart from its first frame, even if
      // one is still playing.
      this.trampGO.animation.Stop();
      this.trampGO.animation.Rewind();
      this.trampGO.animation.Play("SmallBounce");
    }

}
