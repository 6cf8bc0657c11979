/*
 * Declares a behaviour with no fields and no message methods.
 */
using UnityEngine;

public class MaterialFlash : MonoBehaviour {
}
