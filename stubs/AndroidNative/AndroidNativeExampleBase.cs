// Stand-in for the Android native plugin's base of its example scripts: a MonoBehaviour whose Awake may be overridden.
using UnityEngine;

public class AndroidNativeExampleBase : MonoBehaviour
{
	public virtual void Awake()
	{
	}
}
