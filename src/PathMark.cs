/*
 * A node in a path chain; a null next marks the end.
 */
using UnityEngine;

public class PathMark : MonoBehaviour {
	public PathMark next;
}
