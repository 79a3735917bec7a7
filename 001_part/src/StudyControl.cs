/*
 * Drives the study room's furniture and decoration slots. Start records where each furniture piece
 * begins, PlayObjectsIn and PlayObjectsOut animate the whole set on and off stage, and
 * PositionFurnitureItem swaps in a new piece with particles, a sparkle sound and a scale bounce.
 * ImplementNewDecoration fills one decoration slot. The sceneIsSet flag is raised only after the
 * in-animation has run its length, and it is lowered as soon as the out-animation begins. Swapped
 * furniture is hidden when this room is not the current setup or the front curtains are closed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class StudyControl : RoomControl
  {
    public Transform armChairGO;
    public Transform bookCaseGO;
    public Transform computerChairGO;
    public Transform deskGO;
    public Transform[] decorations;
    public Transform chairParticles;
    public Transform bookCaseParticles;
    public Transform computerChairParticles;
    public Transform deskParticles;
    public FurnitureItem current_armChair;
    public FurnitureItem current_bookCase;
    public ObjectInit init_armChair;
    public ObjectInit init_bookCase;
    public ObjectInit init_desk;
    public ObjectInit init_compChair;
    /// <summary>
    /// Becomes true once PlayObjectsIn has waited out the computer chair clip, and false at the
    /// start of PlayObjectsOut.
    /// </summary>
    public bool sceneIsSet;

    public override void Start()
    {
      // Each ObjectInit captures a child's transform, position, rotation and parent as they are at
      // startup. Find returns null when a child name is missing, and the next line would then
      // throw.
      Transform armChair = armChairGO.Find("ArmChair01");
      init_armChair = new ObjectInit(armChair, armChair.position, armChair.rotation, armChair.parent);
      Transform bookCase = bookCaseGO.Find("DIY Bookshelf");
      init_bookCase = new ObjectInit(bookCase, bookCase.position, bookCase.rotation, bookCase.parent);
      Transform desk = deskGO.Find("Desk01");
      init_desk = new ObjectInit(desk, desk.position, desk.rotation, desk.parent);
      Transform computerChair = computerChairGO.Find("ComputerChair");
      init_compChair = new ObjectInit(computerChair, computerChair.position, computerChair.rotation, computerChair.parent);

      ((ScaleEffect)armChairGO.GetComponent(typeof(ScaleEffect))).SetScaleAnimationCurve(0.5F, 1.2F);
      ((ScaleEffect)bookCaseGO.GetComponent(typeof(ScaleEffect))).SetScaleAnimationCurve(0.5F, 1.2F);
      ((ScaleEffect)computerChairGO.GetComponent(typeof(ScaleEffect))).SetScaleAnimationCurve(0.5F, 1.2F);
      ((ScaleEffect)deskGO.GetComponent(typeof(ScaleEffect))).SetScaleAnimationCurve(0.5F, 1.2F);
    }

    public override IEnumerator ImplementNewDecoration(GameObject go, int slot, float sec)
    {
      // Waits one frame before touching the slot, so a negative slot ends the coroutine with no
      // effect after that frame.
      yield return null;
      if (slot >= 0)
      {
        // Activates the slot, hands it the new object and turns on its NewItemParticle child.
        // After sec seconds it asks the DecorationControl to play its effect. The slot must be a
        // valid index into decorations.
        this.decorations[slot].active = true;
        ((DecorationControl)this.decorations[slot].GetComponent(typeof(DecorationControl))).InitializeNewDecoration(go);
        this.decorations[slot].Find("NewItemParticle").gameObject.SetActiveRecursively(true);
        yield return new WaitForSeconds(sec);
        ((DecorationControl)this.decorations[slot].GetComponent(typeof(DecorationControl))).PlayParticleEffect();
      }
    }

    /// <summary>
    /// Passing true shows, and false hides, all four furniture roots and every decoration, together
    /// with their children.
    /// </summary>
    public override void HideFurniture(bool b)
    {
      armChairGO.gameObject.SetActiveRecursively(b);
      bookCaseGO.gameObject.SetActiveRecursively(b);
      computerChairGO.gameObject.SetActiveRecursively(b);
      deskGO.gameObject.SetActiveRecursively(b);
      foreach (Transform decoration in decorations)
        decoration.gameObject.SetActiveRecursively(b);
    }

    public override IEnumerator PlayObjectsIn()
    {
      // The slide sound plays only while the front curtains are open, whereas PlayObjectsOut
      // always plays it.
      if (EnvControl.instance.FrontCurtainsOpen())
        EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.PlayFXAudio("slide_alt2", false, 0));
      armChairGO.animation.Play("arm_chair_in");
      bookCaseGO.animation.Play("book_case_in");
      computerChairGO.animation.Play("computer_chair_in");
      deskGO.animation.Play("desk_in");
      foreach (Transform decoration in decorations)
        ((MoveEffect)decoration.GetComponent(typeof(MoveEffect))).MoveIn();
      // Only the computer chair clip's length is waited on, so sceneIsSet turns true when that
      // clip would end, even if another clip is longer.
      yield return new WaitForSeconds(this.computerChairGO.animation["computer_chair_in"].clip.length);
      this.sceneIsSet = true;
    }

    public override IEnumerator PlayObjectsOut()
    {
      EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.PlayFXAudio("slide_alt2", false, 0));
      this.sceneIsSet = false;
      armChairGO.animation.Play("arm_chair_out");
      bookCaseGO.animation.Play("book_case_out");
      computerChairGO.animation.Play("computer_chair_out");
      deskGO.animation.Play("desk_out");
      foreach (Transform decoration in decorations)
        ((MoveEffect)decoration.GetComponent(typeof(MoveEffect))).MoveOut();
      // All the work happens during the call itself, and the empty enumerator lets a caller yield
      // on it without waiting for the animations.
      return UnityRuntimeServices.EmptyEnumerator;
    }

    // position the new object to its new location
    public override void PositionFurnitureItem(StudyFurnitureTypes furnitureType, GameObject go)
    {
      // Each branch runs the slot's particle coroutine, passes the new object and the slot's
      // recorded ObjectInit to InitializeNewFurniture, plays the sparkles and sends
      // PlayScaleUpDown. An unmatched type skips all of this but still reaches the hide check.
      if (furnitureType == StudyFurnitureTypes.studyChair)
      {
        // StartCoroutine runs PlayParticleEffect immediately up to its first yield, so when there
        // is no delay the particles start before InitializeNewFurniture.
        StartCoroutine_Auto(this.PlayParticleEffect(chairParticles, init_armChair));
        InitializeNewFurniture(init_armChair, go);
        PlaySparklesSound();
        armChairGO.SendMessage("PlayScaleUpDown", SendMessageOptions.DontRequireReceiver);
      }
      else if (furnitureType == StudyFurnitureTypes.bookCase)
      {
        StartCoroutine_Auto(this.PlayParticleEffect(bookCaseParticles, init_bookCase));
        InitializeNewFurniture(init_bookCase, go);
        PlaySparklesSound();
        bookCaseGO.SendMessage("PlayScaleUpDown", SendMessageOptions.DontRequireReceiver);
      }
      else if (furnitureType == StudyFurnitureTypes.desk)
      {
        StartCoroutine_Auto(this.PlayParticleEffect(deskParticles, init_desk));
        InitializeNewFurniture(init_desk, go);
        PlaySparklesSound();
        deskGO.SendMessage("PlayScaleUpDown", SendMessageOptions.DontRequireReceiver);
      }
      else if (furnitureType == StudyFurnitureTypes.computerChair)
      {
        StartCoroutine_Auto(this.PlayParticleEffect(computerChairParticles, init_compChair));
        // Only a computer chair swap makes the object named "Garsadex" jump; with no receiver the
        // message is ignored.
        GameObject.Find("Garsadex").SendMessage("JumpAtRoomChange", SendMessageOptions.DontRequireReceiver);
        InitializeNewFurniture(init_compChair, go);
        PlaySparklesSound();
        computerChairGO.SendMessage("PlayScaleUpDown", SendMessageOptions.DontRequireReceiver);
      }
      // A piece swapped while this room is off stage, or while the curtains are closed, is hidden
      // together with the rest of the furniture.
      if (EnvControl.instance.currentRoom.setup != base.gameObject || EnvControl.instance.FrontCurtainsClosed())
        HideFurniture(false);
    }

    private IEnumerator PlayParticleEffect(Transform particles, ObjectInit furnitureInit)
    {
      // Particles are skipped when this room is inactive or the front curtains are not open. If
      // the room is active but not the current setup, they start after 4 seconds.
      if (base.gameObject.active && EnvControl.instance.FrontCurtainsOpen())
      {
        if (EnvControl.instance.currentRoom.setup != base.gameObject)
          yield return new WaitForSeconds(4f);
        ((ParticleSystem)particles.GetComponent(typeof(ParticleSystem))).Play();
      }
    	// Reached whether or not particles played, and after the delay if there was one. It
    	// re-enables the mesh of the piece recorded in furnitureInit.
    	StartCoroutine_Auto(EnableMeshRenderer(furnitureInit.initTransform.gameObject, true));
    }

    public override Transform FindObjectInScene(string obName)
    {
      Transform temp = null;
      // Only arm_chair and book_case are mapped, to the same children Start looked up. Any other
      // name returns null.
      switch (obName)
	  {
	  case "arm_chair":
	    temp = armChairGO.Find("ArmChair01");
	    break;

	  case "book_case":
	    temp = bookCaseGO.Find("DIY Bookshelf");
	    break;
	  }
      
      return temp;
    }

}
