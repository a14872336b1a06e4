/*
 * Declares an empty MonoBehaviour component with no fields or behavior.
 */
using UnityEngine;
using System.Xml.Serialization;

public class MantisLODEditorOnline : MonoBehaviour {

}
