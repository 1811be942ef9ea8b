/*
 * On Start, spawns one copy of the assigned prefab, sets its position and rotation, and parents it
 * under parentObj when one is given; the spawned instance is kept in a private field.
 */
using UnityEngine;

public class InstantiatePrefab : MonoBehaviour {

    public GameObject myPrefab;
    public Vector3 StartPosition;
    public Vector3 StartRotation;

    public Transform parentObj;

    private GameObject myGameObject;

	void Start ()
    {
        myGameObject = GameObject.Instantiate(myPrefab);
        AssignPositionAndRotation();
        if(parentObj != null)
        {
            AssignParent();
        }
	}

    void AssignPositionAndRotation()
    {
        // A zero vector counts as unset and falls back to this spawner's own transform, so the
        // world origin or an identity rotation can't be chosen explicitly here.
        if(StartPosition != Vector3.zero)
        {
            myGameObject.transform.position = StartPosition;
        }
        else
        {
            myGameObject.transform.position = this.transform.position;
        }

        if(StartRotation != Vector3.zero)
        {
            myGameObject.transform.rotation = Quaternion.Euler(StartRotation);
        }
        else
        {
            myGameObject.transform.rotation = this.transform.rotation;
        }
    }

    void AssignParent()
    {
        myGameObject.transform.parent = parentObj;
    }
}
