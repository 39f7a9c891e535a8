/*
 * Spawns extra enemies at child spawn markers that match a room name. Initialize gathers the
 * AddSpawnPosition children and the shared wave and enemy managers, so it must run before
 * SpawnEnemy. SpawnEnemy gets a marker's route and direction from GetSpawnRouteID, activates the
 * enemy on that route, and raises the wave's max count display on success. _lastSpawnPositionID
 * carries over between calls so that back-to-back spawns avoid the same marker, and Restart clears
 * it.
 */
using UnityEngine;

internal class AddSpawnController : MonoBehaviour
{
    private AddSpawnPosition[] _spawnPositions;
    private EnemyManager enemyManager;
    
	private WaveController waveController;
    /// <summary>
    /// Index into _spawnPositions of the marker used last, or -1 after Restart, which matches no
    /// marker.
    /// </summary>
    private int _lastSpawnPositionID;
    
    public void Initialize()
    {
        waveController = LevelSpawnController.WaveControllerInstance;
        enemyManager = LevelSpawnController.EnemyManagerInstance;
        _spawnPositions = gameObject.GetComponentsInChildren<AddSpawnPosition>();
    }
    
    public void Restart()
    {
        _lastSpawnPositionID = -1;
    }

    private int GetSpawnRouteID(string room, out int direction)
    {
        direction = 0;
        if (_spawnPositions.Length == 0)
        {
            return -1;
        }
        int candidateCount = 0;
        // Only the first five markers in the room become candidates; any later matches are
        // ignored.
        int[] candidateIndices = new int[5];
        for (int i = 0; i < _spawnPositions.Length; i++)
        {
            if (_spawnPositions[i].room == room)
            {
                if(candidateCount >= candidateIndices.Length)
                {
                    break;
                }
                candidateIndices[candidateCount] = i;
                candidateCount++;
            }
        }
        if (candidateCount <= 0)
        {
            return -1;
        }
        int pickIndex = UnityEngine.Random.Range(0, candidateCount);
        int spawnIndex = candidateIndices[pickIndex];
        // A repeat of the last marker moves to the next candidate, wrapping round. With candidates
        // [2,6,7], last 7 and slot 2 picked, slot 0 gives marker 2. With a single candidate the
        // same marker is reused.
        if (spawnIndex == this._lastSpawnPositionID)
        {
            spawnIndex = candidateIndices[(++pickIndex) % candidateCount];
        }
        this._lastSpawnPositionID = spawnIndex;
        direction = _spawnPositions[spawnIndex].direction;
        return _spawnPositions[spawnIndex].routeID;
    }
    
    public void SpawnEnemy(int enemyType, string room)
    {
        int direction = 0;
        int spawnRouteID = GetSpawnRouteID(room, out direction);
        // -1 means no marker matched the room, so nothing spawns. The max text rises only when
        // ActivateEnemy returns an enemy.
        if (spawnRouteID >= 0 && (this.enemyManager.ActivateEnemy(enemyType, spawnRouteID, direction)) != null)
        {
            this.waveController.AddOneToMaxText();
        }
    }
}
