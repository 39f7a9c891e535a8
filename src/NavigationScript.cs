using UnityEngine;
using System;

public class NavigationScript : MonoBehaviour {

	public class StartRoute
	{
		private int current;
		/// <summary>
		/// Holds at most MaxStartRoutes waypoints. Each AddTransform call fills the next slot in
		/// child order.
		/// </summary>
		public Vector3[] waypoints = new Vector3[MaxStartRoutes];

		public StartRoute()
		{

		}

		public void Init()
		{
			for (int i = 0; i < waypoints.Length; i++)
			{
				waypoints[i] = new Vector3(0, 0, 0);
			}
		}

		public void AddTransform(Vector3 waypoint)
		{
			waypoints[current] = waypoint;
			current++;
		}
	}

	public struct Node
	{
		public bool CW;
		public int id;
		public int parent; // node we came from
	}

	public struct MiniBossSpawnPosition
	{
		public Vector3 position;
		public string inRoom;
	}

	// Nodes available
	private NavigationNode[] _nodes;

	// Used for pathfinding algorithm
	private Node[] _path;
	private int _pathIndex;
	private int _pathLength;

	// Raycast operation to see if enemy can walk straight to a waypoint
	private Ray ray;
	private RaycastHit rayCastHit;
	
	private bool hasRunInit = false;

	public Transform[] spawnPositions = new Transform[TotalSpawnPositions];
	public StartRoute[] EntryRoutes = new StartRoute[MaxStartRoutes];
	public DoorScript[] EntryRouteDoor = new DoorScript[MaxStartRoutes];

	private MiniBossSpawnPosition[] miniBossSpawnPositions;

	private GameObject player;

	public const int MaxStartRoutes = 4;
	public const int TotalSpawnPositions = 4;

	void Start()
	{
		if (!hasRunInit)
		{
			player = LevelSpawnController.PlayerInformationInstance.gameObject;

			ray = new Ray(new Vector3(0, 0, 0), new Vector3(0, 0, 0));
			hasRunInit = true;

			AddStartRoutes();
			AddMiniBossSpawns();
			AddNodes();
		}
	}

	public void Restart()
	{
			
	}
	
	//Add nodes for pathfinding algorithm.
	public void AddNodes()
	{
		_nodes = (NavigationNode[])FindObjectsOfType(typeof(NavigationNode));

		int i = 0;

		foreach (NavigationNode node in _nodes)
		{
			// Ids are the node's index in _nodes, so `_nodes[id]` in the path search finds that
			// node again.
			node.id = i;
			i++;
		}

		_path = new Node[_nodes.Length];
	}

	private void AddStartRoutes()
	{
		int count = 1;

		// Find the starting routes
		for (int i = 0; i < MaxStartRoutes; i++)
		{
			EntryRoutes[i] = new StartRoute();
			EntryRoutes[i].Init();

			// Scene objects are looked up as EntryRoute1 to EntryRoute4, so count starts at 1
			// while i starts at 0.
			GameObject go = GameObject.Find("EntryRoute" + count.ToString());

			Transform[] transforms = go.GetComponentsInChildren<Transform>();

			// Starts at 1 because GetComponentsInChildren puts the route object's own transform
			// first. Only its children become waypoints.
			for (int j = 1; j < transforms.Length; j++)
			{
				EntryRoutes[i].AddTransform(transforms[j].position);
			}

			count++;
		}
	}

	private void AddMiniBossSpawns()
	{
		GameObject[] objects = GameObject.FindGameObjectsWithTag("MiniBossSpawn");

		if (objects == null)
		{
			Debug.LogError("No MiniBossSpawns in scene");

			return;
		}

		miniBossSpawnPositions = new MiniBossSpawnPosition[objects.Length];

		for (int i = 0; i < objects.Length; i++)
		{
			Transform transform = objects[i].transform;

			// Should always have a parent
			if (transform.parent == null)
			{
				Debug.LogError("Invalid MiniBossSpawnPositions in scene");
			}

			miniBossSpawnPositions[i] = new MiniBossSpawnPosition();
			
			miniBossSpawnPositions[i].position = transform.position;
			miniBossSpawnPositions[i].inRoom = transform.parent.name;
		}
	}

	// Provides the next nodes from a starting point
	public Vector3 GetNextStartRoute(int routeID, int nodeID, out bool last)
	{
		// Once past the last waypoint this returns a unit direction, not a position. It points
		// from the route's door toward the last waypoint.
		if (nodeID >= 4)
		{
			last = true;

			Vector3 direction = -( EntryRouteDoor[routeID].transform.position - EntryRoutes[routeID].waypoints[nodeID - 1]);

			return direction.normalized;
		}

		last = false;

		return EntryRoutes[routeID].waypoints[nodeID];
	}

	public Vector3 GetClosestEntryPoint(Vector3 enemyPosition, out int routeToFollowID)
	{
		// Makes sure the routes exist even if this runs before Unity calls Start. The hasRunInit
		// guard keeps that setup to a single run.
		Start();
		routeToFollowID = 0;
		
		float dist = float.MaxValue;
		int index = 0;

		for (int i = 0; i < MaxStartRoutes; i++)
		{
			if ((enemyPosition - EntryRoutes[i].waypoints[0]).sqrMagnitude < dist) 
			{
				dist = (enemyPosition - EntryRoutes[i].waypoints[0]).sqrMagnitude;
				index = i;
			}
		}

		routeToFollowID = index;

		return EntryRoutes[index].waypoints[0];
	}

	public DoorScript GetActiveDoorScript(int index)
	{
		return EntryRouteDoor[index];
	}

	// Get a random spawn position
	public Vector3 GetSpawnPosition(bool miniBoss)
	{
		// Normal spawn position
		if (!miniBoss)
		{
			return spawnPositions[UnityEngine.Random.Range(0, NavigationScript.TotalSpawnPositions)].position;
		}
		
		// Miniboss spawn position
		return FindMiniBossSpawnPoint();
	}

	public Vector3 GetSpawnPosition(int routeID)
	{
		return spawnPositions[routeID].position;
	}

	public Vector3 FindMiniBossSpawnPoint()
	{
		int startPoint = UnityEngine.Random.Range(0, miniBossSpawnPositions.Length);

		for (int i = 0; i < miniBossSpawnPositions.Length; i++)
		{
			// Wraps around from a random start so every spawn is tried once. For example, with
			// length 3 and start 2 it checks 2, 0, 1.
			int index = startPoint % miniBossSpawnPositions.Length;

			var t = miniBossSpawnPositions[index];

			if (LevelSpawnController.PlayerInformationInstance.InRoom != t.inRoom)
			{
				return t.position;
			}

			startPoint++;
		} 

		Debug.LogError("Couldn't find any miniboss spawn positions for the miniboss");

		// Hopefully this shouldn't happen
		return new Vector3();
	}

	//Performs a raycast to see if there are any obstacles between these two vectors.
	public bool Collision(Vector3 start, Vector3 direction, float length, int layerMask)
	{
		ray.direction = direction;
		
		// Always casts at height 0.1, whatever the height of start.
		start.y = 0.1f;
		ray.origin = start;

		// A zero length is raised to a tiny positive distance before the raycast.
		if (length == 0) 
		{
			length = 0.0001f;
		}

		if (Physics.Raycast (ray, out rayCastHit, length, layerMask))
		{
			// Returns true only when the first thing hit is the player. A hit on anything else
			// counts as false.
			if (rayCastHit.collider.gameObject == player)
			{
				return true;
			}
		}

		return false;
	}

	//Get next or previous node from current index.
	public NavigationNode GetNextNode (int index, int forwardOrBackward)
	{
		return (_nodes [index].GetNextNode (forwardOrBackward));
	}
	
	// Gets the closest node to an enemy point.
	public NavigationNode GetClosestNode (Vector3 enemyPoint)
	{
		float min = float.MaxValue;
		float mag = 0;
		int index = 0;
		
		// Find the closest node
		for (int i = 0; i < _nodes.Length; i++) 
		{
			mag = (enemyPoint - _nodes[i].position).magnitude;
			
			if (mag < min) 
			{
				min = mag;
				index = i;
			}
		}
		
		// Return the closest node
		return _nodes[index];
		
	}
	
	// Pathfind to the closest node to the player. Returns an index to the next node for the enemy to travel to.
	//The clockwise and counter clockwise bool decides the direction in the node circle.
	public NavigationNode GetBestNode (Vector3 targetPosition, Vector3 currentPosition, ref int direction)
	{
		//Get closest node from current enemy position.
		NavigationNode currentNode = GetClosestNode (currentPosition);
		//Get closest node from targeted position.
		NavigationNode targetNode = GetClosestNode(targetPosition);
		
		// Slot 0 holds the start node. The first neighbours are queued from slot 1, so expansion
		// begins there.
		_pathLength = 1;
		_pathIndex = 1;

		//Set the first node as the start path node.
		_path [0].id = currentNode.id;
		_path [0].parent = -1;
		
		AddSearchableNodesCW(currentNode, -1);
		AddSearchableNodesCCW(currentNode, -1);
		
		// _path works as a breadth-first queue. It stops when the queue is empty or when it has
		// grown to the node count.
		while (_pathIndex < _pathLength && _pathLength < _path.Length) 
		{
			//Get the latest travelled node for more path finding.
			NavigationNode current = _nodes [_path [_pathIndex].id];

			//If the current node is the target node then we found a path towards it.
			if (current.id == targetNode.id) 
			{
				//Set direction to move in to enemy script.
				if (_path[_pathIndex].CW)
				{
					// 0 means the target was reached going clockwise and 1 counter clockwise.
					direction = 0;
				}
				else
				{
					direction = 1;
				}
				
				// Walks parent links back toward the start. The first node the enemy can see
				// directly wins, so the farthest visible node along the path is chosen. The first
				// queued entries have parent -1, which ends the walk.
				while (_pathIndex != -1)
				{
					//Get the look path node.
					NavigationNode node = _nodes [_path [_pathIndex].id];
					
					//Get the direction to the look path node from current enemy position.
					Vector3 d = node.position - currentPosition;

					//If the node isn't where the enemy currently is standing.
					if (d.sqrMagnitude != 0) 
					{
						d.Normalize();
						ray.origin = currentPosition;
						ray.direction = d;

						//If the enemy can walk a straight path towards the look node then that node will be the next node.
						if (Physics.Raycast(ray, out rayCastHit, 1000, 65792))
						{
							if (rayCastHit.collider.gameObject == node.gameObject)
							{
								return node;
							}
						}
					} 
					else 
					{
						//The node is the same position as the enemy is standing, no need to raycast.
						return node;
					}
					
					//Jump to the parent node for more pathfinding.
					_pathIndex = _path[_pathIndex].parent;
				}
				
				//Nothing was found, just return the closest node.
				return currentNode;
			}
			
			//Find all clockwise and counter clockwise nodes from the latest travelled node.
			if (_path[_pathIndex].CW)
			{
				// A branch keeps expanding only in the direction it was first entered with.
				AddSearchableNodesCW(current, _pathIndex);	
			}
			else
			{
				AddSearchableNodesCCW(current, _pathIndex);	
			}
			
			_pathIndex += 1;
		}
		
		//Out of nodes to travel to. Just return the closest node.
		return currentNode;
	}
	
	//Add all nodes we can travel to from the current node in clockwise direction.
	// Parent is used to retrace the path from target node to origin node afterwards.
	public void AddSearchableNodesCW (NavigationNode currentNode, int parent)
	{
		// Used for pathfinding.
		foreach (NavigationNode node in currentNode.neighborsCW) 
		{
			// The queue is as long as the node count; neighbours past its end are left out.
			if (_pathLength >= _path.Length)
				return;
			// Nodes are queued without a visited check, so one node can appear several times.
			_path[_pathLength].CW = true;
			_path [_pathLength].id = node.id;
			_path [_pathLength].parent = parent;
			
			_pathLength += 1;
		}
	}
	
	//Add all nodes we can travel to from the current node in counter clockwise direction.
	// Parent is used to retrace the path from target node to origin node afterwards.
	public void AddSearchableNodesCCW (NavigationNode currentNode, int parent)
	{		
		// Used for pathfinding.
		foreach (NavigationNode node in currentNode.neighborsCCW) 
		{
			// The queue is as long as the node count; neighbours past its end are left out.
			if (_pathLength >= _path.Length)
				return;
			_path[_pathLength].CW = false;
			_path [_pathLength].id = node.id;
			_path [_pathLength].parent = parent;
			
			_pathLength += 1;
		}
	}
}
