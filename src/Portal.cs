/*
 * Empty component with no startup or per-frame behavior.
 */
using UnityEngine;

public class Portal : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}
}
