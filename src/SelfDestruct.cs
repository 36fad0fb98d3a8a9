/*
 * Removes its GameObject a configurable number of seconds after Start.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour
{
    public float selfdestruct_in = 4f;

	private void Start(){
		// The delay is read once here, so later edits to the field don't reschedule it.
		Destroy (gameObject, selfdestruct_in);
	}
}
