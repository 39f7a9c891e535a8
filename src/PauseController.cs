/*
 * Pausing stops game time and deactivates every PauseComponent found in the scene. Unpausing
 * reactivates that cached set and restores a time scale of 1.
 */
using UnityEngine;

public class PauseController {
    PauseComponent[] pauseComponents;
    private bool paused;
    
    public void Pause(bool val)
    {
        // If unpause is called with nothing cached, the scene is searched first.
        if (val || pauseComponents == null)
        {
            Time.timeScale = 0;
            pauseComponents = GameObject.FindSceneObjectsOfType(typeof(PauseComponent)) as PauseComponent[];
        }

        foreach (PauseComponent c in pauseComponents)
        {
            c.Pause(val);
        }

        if (!val)
        {
            pauseComponents = null;
            Time.timeScale = 1;
        }
        paused = val;
    }

    public void Restart()
    {
        Time.timeScale = 1;
        if (paused)
        {
            Pause(false);
        }
    }
}
