/*
 * On Start, gives this object's Renderer the configured sorting layer name.
 */
using UnityEngine;

public class SortingLayerSetter : MonoBehaviour {

	public string _sortingLayerName = "Default";

	void Start() {

		GetComponent<Renderer> ().sortingLayerName = _sortingLayerName;
	}
}
