using UnityEngine;

/// <summary>
/// Builds a row of node prefabs joined by horizontal parts, centred on this transform. It then
/// moves the marker with the scroller's position and highlights the node under it.
/// </summary>
[System.Serializable]             									// so that it can be seen inside the editor

public class ScrollBarBuilder : MonoBehaviour 
{

	// variables available in the inspector as public (w/o being asked or needed to be referred)

	public ScrollGUIElements scroller;									// needed to check scroller connectivity and scrolling or not for instant replacement of marker to each node position...
	public Transform markerTransform;									// where to keep the marker...								
	/// <summary>
	/// Taken from the marker's starting localPosition and added to a node's position to place the
	/// marker over that node.
	/// </summary>
	Vector3 markerOffset;												// initial offset of the marker above the node, also used for correctly aligning the marker with the node...

	public GameObject node;                       						// a node with a border and spacing between the previous node (see below)...
	public GameObject horizontalPart;									// there's definitely a same piece of middle part that joins two nodes horizontally...
	public Vector3 scrollDirection = new Vector3(1, 0, 0);				// direction of the scrollbar, horizontal or vertical or comination of the two... relative to world space
	public float spaceBetweenNodes;										// a calculated units of space to add to form a continuous bar...
 	/// <summary>
 	/// Index 0 is an end node off, 1 an end node on, 2 a middle node off, 3 a middle node on.
 	/// </summary>
 	public Texture2D[] nodeTextures; 			   						// normal, active, offNode, onActive node state textures...
  	public Texture2D horizontalTexture; 			   					// texture of the horizontal parts between nodes...
	
	// 'private' variables (not shown in the editor)

	bool running;														// are we generating nodes or no?
	int totalNodes;														// how many nodes to generate as given by the scroller
	bool constructed;													// is the bar built or not?
	GameObject[] nodes;													// store all nodes to obtain live positions to update the marker...
	int currentNode = -1;												// keep track of which node is currently selected, if any...

	public virtual void Start ()
	{
		if(!scroller) 													// if scroller isn't assigned via editor, disable...
		{
			Debug.Log("Scroll bar not linked to scroller. Disabling");  
			enabled = false;
			return;
		}
			
		markerOffset = markerTransform.localPosition;					// offset the marker to both beginning and end points but with additional Y offset as given by the inspector...
		// One node per scroller button.
		BuildScroller(scroller.buttons.Length);							// give the total number of nodes required, from the scroller, and start building...
	}

	

	public virtual void Update()
	{
    	// The marker moves only while the scroller is running and scrolling.
    	if(constructed && scroller.running && scroller.GetScrolling())									// if at least constructed...
    	{
    		Vector3 begin = nodes[0].transform.position + markerOffset;								// marker pos initial, adapted for the node...	
    		Vector3 end = nodes[nodes.Length - 1].transform.position + markerOffset;				// marker pos the final, adapted for the node...	
    	
    		// 0 puts the marker on the first node and 1 on the last. Lerp clamps, so values
    		// outside 0..1 stay at the ends.
    		markerTransform.position = Vector3.Lerp(begin, end, scroller.GetPositionPercentage());	// direct the marker at a percentage of before mentioned values...
    	
    		CheckActiveNode();																		// is the node overlapped over by the marker? perform that actions, no action without a change in scene...
    	}
    }
    
    
    
    
        
    public virtual void BuildScroller(int n)  													// build scroller with n nodes
    {
    	totalNodes = n;																// hence, store the required number of nodes...
    
    		int i;
    
    		// Nodes end up 2 * spaceBetweenNodes apart, so starting at -(n-1) * space centres the
    		// row. With n = 3 and space = 1: nodes at -2, 0, 2 and parts at -1, 1.
    		float startPoint = (Mathf.Floor(totalNodes) - 1) * spaceBetweenNodes;		// start far enough back so that the bar is centred...
    		nodes = new GameObject[totalNodes];
    		// scrollDirection isn't normalised, so its length scales all spacing.
    		Vector3 offsetPosition = -scrollDirection * startPoint;
    				
    		for(i = 0; i < totalNodes; i++) 			   								// keep creating one node after another...
			{      
        		// Created at the origin, then parented; setting localPosition afterwards places it
        		// relative to the builder.
        		GameObject nodeObj = Instantiate(node,Vector3.zero, node.transform.rotation) as GameObject;	   // directly as a copy 'orignally' little weird...
        		nodeObj.name = i + " Node";
        	
        		nodeObj.transform.parent = transform;										// directly assign the nodes as children to the builder...
        		nodeObj.transform.localPosition = offsetPosition;							// so that we can offset them to local positions relative to this
	
	   	        nodes[i] = nodeObj;															// store it to the node array here for future parsing...
	   	        // SendMessage's default needs a receiver, so the node prefab must have SetID and
	   	        // SetScroller methods.
	   	        nodeObj.SendMessage("SetID", i); 											// assing components id...
	   	        nodeObj.SendMessage("SetScroller", scroller); 								// so that the node can know which gui scroller it's controlled by...
	   	        
    		if(i == 0 || i == totalNodes - 1)  								  			// if the node is extremity then apply differenct textures, make the other end direct upwards...
    			{
    				nodeObj.renderer.material.mainTexture =  nodeTextures[0];
    				// The last node is turned 180 degrees about the builder's forward axis, so the
    				// end cap faces the other way.
    				if(i == totalNodes - 1) 
    					nodeObj.transform.RotateAround (nodeObj.transform.position, transform.forward, 180); // turn the last end node around so that it faces the other way...
    			}
    			
    								     
		        if(i < totalNodes - 1)  											        // if the node is not the last one, add space between so that we can add a horizontal part between nodes...
		           	{
			        	offsetPosition += spaceBetweenNodes * scrollDirection;					// increment position...
        	    		nodeObj = Instantiate(horizontalPart,Vector3.zero, horizontalPart.transform.rotation) as GameObject; // directly as a copy 'orignally' little weird...
	        			nodeObj.name = i + " Horizontal Part";
	        			
	        			nodeObj.transform.parent = transform;										// directly assign the nodes as children to the builder...
        				nodeObj.transform.localPosition = offsetPosition;							// so that we can offset them to local positions relative to this
	        			nodeObj.renderer.material.mainTexture = horizontalTexture;					// and no ID needed...
		         	}
		      			        
      	        // This second step is what puts nodes two spacings apart, with the horizontal part
      	        // at the midpoint.
      	        offsetPosition += spaceBetweenNodes * scrollDirection;	// so that next raw will be populated with nodes leaving space for...
			}
			
			
		markerTransform.position = nodes[0].transform.position + markerOffset;						// initial marker position is the begin node position + offset...
		CheckActiveNode();																			// is there a node to check at the beggining?
			
		// Set only after nodes is filled, so Update never indexes an empty array.
		constructed = true;																			// it 'should' be	
    }
    
    

    

    /// <summary>
    /// The selection radius is half a spacing while nodes are two spacings apart. Between nodes the
    /// marker can be over none, and currentNode becomes -1. With space 1, a node is selected within
    /// 0.5 of it.
    /// </summary>
    public virtual void CheckActiveNode()							// check if any of the node is selected, then change the node appearance and texture, make sure to reset it for other ones...
    {
    	int i;														// loop index	
   		
   		for(i = 0; i < totalNodes; i++)   							// run for every node
 			{
				float distance = (markerTransform.position - (nodes[i].transform.position + markerOffset)).magnitude;	// get the current node's distance from the maker (relative to both positions0...)
				
				if(distance < spaceBetweenNodes * 0.5f)				    // if within half of the node's radius/diameter, select/deselect...
					{
						if(currentNode != i)							// if it's a new seletion...
						{
							NodeDeselected(currentNode);		 		// reset the previous one
							
							currentNode = i;							// store the spotted node...
							NodeSelected(currentNode); 
						}
					}
					
				else													// if marker isn't over this node...
					if(currentNode == i) 								// reset if didn't find...
					{
						NodeDeselected(currentNode);
						currentNode = -1;								// since no active node!
					}
			}
    }
   		
    
    
    public virtual void NodeSelected(int n)						// 'only' change the appearance of the selected node...
    {
    		if(n == 0 || n == totalNodes - 1)  								  			// if the node is extremity then apply differenct textures...
    				nodes[currentNode].renderer.material.mainTexture =  nodeTextures[1];	// on tex
    			else
    				nodes[currentNode].renderer.material.mainTexture =  nodeTextures[3];	// on tex
    }
    
    
    
    public virtual void NodeDeselected(int n)						// 'only' change the appearance of the deselected node...
    {
    		// -1 means nothing is selected, so there is nothing to reset.
    		if(n > -1)													// if -1, no selection... no neeed to search further...
    			if(n == 0 || n == totalNodes - 1)  								  			// if the node is extremity then apply differenct textures...
    				nodes[currentNode].renderer.material.mainTexture =  nodeTextures[0];	// off tex
    			else
    				nodes[currentNode].renderer.material.mainTexture =  nodeTextures[2];	// off tex
    }
    

	    
	public virtual bool isEven(int n)
	{
		return ((n % 2) == 0);
	}	
	
	

}																						// end of class
