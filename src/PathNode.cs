using UnityEngine;

/*
 * 
 * Node for a 3D path. Has a reference to the path object that it is on. Includes descriptions of camera and character rotations as they pass the node.
 * */
public class PathNode : MonoBehaviour {
	public Vector3 cameraPos;
	public float tangentYRotOffset;
	public int pathIndex = -1;
	public float tangentScale = 1.0f;
	private LevelPath path = null;
	private float curvePos;
	
	//Retrieve the path object
	public LevelPath GetPath() {
		return path;
	}
	
	//Set the node's path
	public void SetPath(LevelPath p, float pos) {
		path = p;
		curvePos = pos;
		
		//Put the node on the path as well
		PathMover[] moveObjects = GetComponentsInChildren<PathMover>();

        for(int i = 0; i < moveObjects.Length; i++) {
			moveObjects[i].SetPath(path, curvePos);
		}
	}
	
	//Retrieve the node's current curve position (in number of curve segments over 0)
	public float GetNodeCurvePosition() {
		return curvePos;
	}

	//Retrieve the node's position
	public Vector3 GetNodePosition() {
		if(path)
			return path.ComputePoint(curvePos);
		else
			return transform.position;
	}
	
	//Retrieve the direction of the node
	public Vector3 GetNodeDirection() {
		// The node's local right axis is taken as its direction.
		return transform.TransformDirection(Vector3.right);
	}
}
