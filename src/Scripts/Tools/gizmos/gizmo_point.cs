/*
 * Marker component whose gizmo drawing hook is empty, so it draws nothing.
 */
using UnityEngine;

public class gizmo_point : MonoBehaviour {
	
	
	public gizmo_point() { }


	void  OnDrawGizmos (){
	}
}
