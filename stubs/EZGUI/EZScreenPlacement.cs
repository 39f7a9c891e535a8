// Small working replacement for the EZ GUI package: the screen placement component.
using UnityEngine;

/// <summary>
/// Marks an object that is placed relative to the screen. The scripts only hold a reference to it,
/// so it has no members of its own.
/// </summary>
public class EZScreenPlacement : MonoBehaviour
{
}
