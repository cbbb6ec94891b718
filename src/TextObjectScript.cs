/*
 * Empty component whose only effect is forcing a Localizer onto its object.
 */
using UnityEngine;

/// <summary>
/// Unity adds a missing Localizer whenever this component is attached.
/// </summary>
[RequireComponent(typeof(Localizer))]

public class TextObjectScript : MonoBehaviour{
	
}
