/*
 * Builds two position clips on this object's Animation at wake-up, each lasting 0.7 seconds. One
 * slides from the rest position to a point set by the child FinalPos, and the other slides back.
 * MoveIn and MoveOut just play these clips. Because the keys are read in Awake, the rest position
 * is wherever the object sits when it wakes. With debug on, the space key toggles between the two
 * clips.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Animation))]
public class MoveEffect : MonoBehaviour
{
	public bool debug;
	public AnimationCurve curveInX;
	public AnimationCurve curveInY;
	public AnimationCurve curveInZ;
	public AnimationCurve curveOutX;
	public AnimationCurve curveOutY;
	public AnimationCurve curveOutZ;
	/// <summary>
	/// Set only by the debug toggle in Update.
	/// </summary>
	private bool isIn;
	public MoveEffect()
	{
	}
	
	public virtual void Awake ()
	{
		SetInAnimation(0.7f);
		SetOutAnimation(0.7f);
	}
	
	/// <summary>
	/// The clip drives localPosition, so both ends are in the parent's space: FinalPos's offset is
	/// turned and scaled as this object is. Needs a child named FinalPos; without it, Find returns
	/// null and this throws.
	/// </summary>
	private Vector3 FinalLocalPos ()
	{
		// Example: with localPosition (1,0,0), no rotation, localScale (2,2,2) and FinalPos at
		// (0,1,0), the result is (1,2,0).
		return transform.localPosition + transform.localRotation * Vector3.Scale(transform.localScale, transform.Find("FinalPos").localPosition);
	}
	
	public virtual void  SetInAnimation (float  t)
	{
		Vector3 finalPos = FinalLocalPos();
		// Adds keys to the serialized curves: time 0 at the current localPosition and time t at
		// the end point. The empty path binds the clip to this object's own Transform.
		curveInX.AddKey(0f,transform.localPosition.x);
		curveInX.AddKey(t,finalPos.x);
		curveInY.AddKey(0f,transform.localPosition.y);
		curveInY.AddKey(t,finalPos.y);
		curveInZ.AddKey(0f,transform.localPosition.z);
		curveInZ.AddKey(t,finalPos.z);
		
		AnimationClip clip = new AnimationClip();
		clip.SetCurve(string.Empty,typeof(Transform),"localPosition.x",curveInX);
		clip.SetCurve(string.Empty,typeof(Transform),"localPosition.y",curveInY);
		clip.SetCurve(string.Empty,typeof(Transform),"localPosition.z",curveInZ);
		
		animation.AddClip(clip,"animIn");
	}
	
	public virtual void  SetOutAnimation (float  t)
	{
		Vector3 finalPos = FinalLocalPos();
		// The mirror of animIn: it starts at the end point and returns to the position read now.
		curveOutX.AddKey(0f,finalPos.x);
		curveOutX.AddKey(t,transform.localPosition.x);
		curveOutY.AddKey(0f,finalPos.y);
		curveOutY.AddKey(t,transform.localPosition.y);
		curveOutZ.AddKey(0f,finalPos.z);
		curveOutZ.AddKey(t,transform.localPosition.z);
		
		AnimationClip clip = new AnimationClip();
		clip.SetCurve(string.Empty,typeof(Transform),"localPosition.x",curveOutX);
		clip.SetCurve(string.Empty,typeof(Transform),"localPosition.y",curveOutY);
		clip.SetCurve(string.Empty,typeof(Transform),"localPosition.z",curveOutZ);
		
		animation.AddClip(clip,"animOut");
	}
	
	public virtual void  MoveIn ()
	{
		animation.Play("animIn");
	}
	
	public virtual void  MoveOut ()
	{
		animation.Play("animOut");
	}
	
	public virtual void  Update ()
	{
		if(debug && Input.GetKeyDown("space")){
			if(!isIn){
				animation.Play("animIn");
				isIn = true;
			}
			else{
				animation.Play("animOut");
				isIn = false;
			}
		}
	}

}
