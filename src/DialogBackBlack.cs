/*
 * A MonoBehaviour whose Awake, Start and Update methods do nothing.
 */
using UnityEngine;

public class DialogBackBlack : MonoBehaviour
{

	void Awake ()
    {
		
	}
	
	void Start ()
    {
	}

    void Update()
    {

    }

}
