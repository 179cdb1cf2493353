/*
 * Turns GL.wireframe on just before this camera renders and off right after.
 */
using UnityEngine;

public  class WireframeMode : MonoBehaviour  
{
 	
  void OnPreRender() 
  {
    GL.wireframe = true;
  }
	
  void OnPostRender() 
  { 
    GL.wireframe = false; 
  }
}
