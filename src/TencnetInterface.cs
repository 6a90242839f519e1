/*
 * MonoBehaviour whose Start and Update are empty, so it adds no behaviour.
 */
using UnityEngine;

public class TencnetInterface : MonoBehaviour
{

	void Start ()
	{
	
	}
	
	
	void Update ()
	{
	
	}
}
