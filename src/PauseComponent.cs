/*
 * Hides its game object while paused and shows it again afterwards.
 */
using UnityEngine;

class PauseComponent : MonoBehaviour
{
    public void Pause(bool val)
    {
        gameObject.active = !val;
    }
}
