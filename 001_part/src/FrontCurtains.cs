using System;
using UnityEngine;

	// Script that controls the opening and closing of the front curtain
	[Serializable]
	public class FrontCurtains : MonoBehaviour
	{
		public bool isFullyClosed = true;
		public FrontCurtains(){isFullyClosed = true;}
		/// <summary>
		/// The flag is inverted: closing clears isFullyClosed and opening sets it, so true means
		/// opened here.
		/// </summary>
		public virtual void SetToClose(){isFullyClosed = false;}
		public virtual void SetToOpen(){isFullyClosed = true;}
		public virtual void Main(){}
	}
