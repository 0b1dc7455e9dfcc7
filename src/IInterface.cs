/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

namespace SylaLio
{
public class IInterface : MonoBehaviour
{
	void Start ()
  {
	
	}
	
	void Update ()
  {
	
	}
}
}
