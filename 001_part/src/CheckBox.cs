using UnityEngine;

/// <summary>
/// Swaps the whole renderer material to show one of three states. No state is stored, so the last
/// call wins.
/// </summary>
[System.Serializable] 

 public class CheckBox : MonoBehaviour 
{										

		// variables available in editor
	public Material emptyMaterial;                  		// a material that is empty
	public Material tickMaterial;                  		// a material that is ticked
	public Material crossMaterial;                  		// a material that is crossed...


	public virtual void EmptyCheckBox()	
	{
		renderer.material = emptyMaterial;
	} 



	public virtual void TickCheckBox()	
	{
		renderer.material = tickMaterial;
	}



	public virtual void CrossCheckBox()	
	{
		renderer.material = crossMaterial;
	}


}																											// end of class
