/*
 * Keeps the main camera's height on the pigeon, clamped between minYCamera and maxYCamera with x
 * and z unchanged. It then pins each registered RelativeToCamera object at the camera position
 * plus that object's margins; objects join and leave through AddRelativeObject and
 * RemoveRelativeObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraController : MonoBehaviour {

	Camera cam;
	Pigeon pigeon;
	
	public float maxYCamera = 1597.4f;
	public float minYCamera = -2.6f;

	private List<RelativeToCamera> relativeObjects = new List<RelativeToCamera>();

	private static CameraController instance;
    public static CameraController Instance
    {
		get 
		{
			if (instance  == null) 
			{
				Debug.LogError("CameraController instance does not exist");
			}
			return instance;
		}
    }

    void Awake(){
        instance = this;
    }

	// Use this for initialization
	void Start () {
		cam = Camera.main;
		pigeon = Pigeon.Instance;
	}
	
	// Update is called once per frame
	void Update () {
		// If the camera or pigeon is missing, it is looked up again and the frame is skipped. The
		// camera moves first so attached objects follow its new position in the same frame; for
		// example, a pigeon at y 2000 puts the camera at 1597.4.
		if(cam!=null){
			if(pigeon!=null) {
				var posCam = cam.transform.position;
				posCam.y = pigeon.transform.position.y;
		
				if(posCam.y < minYCamera){
					posCam.y = minYCamera;
				} else if(posCam.y > maxYCamera){
					posCam.y = maxYCamera;
				}
				cam.transform.position = posCam;
			
				foreach (RelativeToCamera relativeObject in relativeObjects) {

					// Destroyed objects that were never removed are skipped but stay in the list.
					if(relativeObject == null){
						continue;
					} 

					var pos = relativeObject.transform.position;
					pos.x = posCam.x + relativeObject.marginX;
					pos.y = posCam.y + relativeObject.marginY;
					relativeObject.transform.position = pos;
				}
			} else {
				pigeon = Pigeon.Instance;
			}	
		} else {
			cam = Camera.main;
		}
	}

	public void AddRelativeObject(RelativeToCamera relativeObject){
		relativeObjects.Add (relativeObject);
	}

	public void RemoveRelativeObject(RelativeToCamera relativeObject){
		relativeObjects.Remove (relativeObject);
	}
}
