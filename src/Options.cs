/*
 * Saves and loads controller thumbstick settings in a binary file under
 * Application.persistentDataPath. Options.Init builds Controls, fills in defaults and then loads
 * the file. Each layer writes its own version int before its data: Options, then Controls with the
 * current steering index, then each Thumbstick with its row count, row lengths and floats. Load
 * must read in exactly this order. Every layer reports failure by returning false rather than
 * throwing. Save and Load return false until Init has run.
 */
using System.IO;

using UnityEngine;

public class Options {

	public class Controls
	{
		public class Thumbstick
		{
			/*
			 * 0 = sensitivity
			 * 1 = deadZone
			 * 2 = scale
			 * 3 = offset
			 */ 
			public const int Acc = 0, MaxX = 1, MaxY = 2, Deadzone = 3;

			private int _id;
			/// <summary>
			/// Two rows, one per steering index, each holding four floats addressed by index 0 to
			/// 3; both rows stay null until Init allocates them.
			/// </summary>
			private float[][] _data = new float[2][];

			private static int SAVE_VERSION = 1;

			public Thumbstick()
			{
				
			}

			/// <summary>
			/// There is no bounds check: a steering or index out of range throws
			/// IndexOutOfRangeException, and a call before Init throws NullReferenceException.
			/// </summary>
			public float GetData(int stearing, int index)
			{
				return _data[stearing][index];
			}

			public void SetData(int stearing, int index, float val)
			{
				_data[stearing][index] = val;
			}

			public void Init(int id)
			{
				_id = id;
				_data[0] = new float[4];
				_data[1] = new float[4];
			}

			public void Defaults(int id)
			{
				// Init reallocates both rows as zeros, so values from an earlier Load are
				// discarded before the defaults are written.
				Init(id);

				for (int i = 0; i < _data.Length; i++)
				{
					Default(i);
				}
			}

			public void Default(int stearing)
			{
				// Only ids 0 and 1 have preset values; any other id, or any steering other than 0
				// or 1, leaves the zeros from Init.
				switch(_id)
				{
				case 0:
					{
						if (stearing == 0)
						{
							_data[0][0] = 0.75f;
							_data[0][1] = 1.0f;
							_data[0][2] = 1.0f;
							_data[0][3] = 0.0f;
						}
						else if (stearing ==1)
						{
							_data[1][0] = 1.2f;
							_data[1][1] = 0.0f;
							_data[1][2] = 0.0f;
							_data[1][3] = 0.3f;
						}
					} break;
				case 1:
					{
						if (stearing == 0)
						{ 
							_data[0][0] = 0f;
							_data[0][1] = 0.4f;
							_data[0][2] = 0.1666f;
							_data[0][3] = 0f;
						}
						else if (stearing ==1)
						{
							_data[1][0] = 0.58f;
							_data[1][1] = 0.4f;
							_data[1][2] = 0.4f;
							_data[1][3] = 0.14f;
						}
					} break;
				}
			}

			public bool Save(BinaryWriter writer)
			{

				try 
				{
					// With two rows of four floats the block is 4 + 4 + 2 × (4 + 16) = 48 bytes,
					// because every int and float takes four bytes.
					writer.Write(SAVE_VERSION);
					writer.Write(_data.Length);
					
					// Write both thumbstick settings per controller
					for (int i = 0; i < _data.Length; i++)
					{
						// Data length shall always be 4 in this case
						writer.Write(_data[i].Length);
						
						for (int j = 0; j < _data[i].Length; j ++)
						{
							writer.Write(_data[i][j]);
						}
					}
				} 
				catch 
				{
					return false;
				}
				
				return true;
			}
			
			public bool Load(BinaryReader reader)
			{

				try 
				{
					int saveVersion = reader.ReadInt32();
					
					switch (saveVersion) 
					{
						case 1:
						{
							int size = reader.ReadInt32();
							
							// Row count and row lengths come from the stream, so a loaded
							// Thumbstick takes the shape stored in the file.
							_data = new float[size][];
							
							for (int i = 0; i < _data.Length; i++)
							{
								// Data length shall always be 4 in this case
								int size1 = reader.ReadInt32();
								_data[i] = new float[size1];
								
								for (int j = 0; j < _data[i].Length; j++)
								{
									_data[i][j] = reader.ReadSingle();
								}								
							}
						} break;
						default:
							{
								return false;
							}
					}
				} 
				catch 
				{
					// A read that fails partway leaves _data partly filled; Controls.Load then
					// restores the defaults.
					return false;
				}
				return true;
			}
		}

		public enum PlayerAction { Movement, Rotation }

		public bool _initialized = false;

		private int currentStearing = 0;
		public Thumbstick[] thumbsticks = new Thumbstick[2];

		private static int SAVE_VERSION = 1;

		public Controls()
		{

		}
	
		public int CurrentStrearing
		{
			get
			{
				return currentStearing;
			}
			set
			{
				currentStearing = value;
			}
		}

		public void Init()
		{
			// The guard keeps a second Init call from overwriting settings that were already
			// loaded.
			if (!_initialized)
			{
				for(int i = 0; i < thumbsticks.Length; i++)
				{
					thumbsticks[i] = new Thumbstick();
				}

				Defaults();

				_initialized = true;
			}
		}

		public void Defaults()
		{
			currentStearing = 0;

			for(int i = 0; i < thumbsticks.Length; i++)
			{
				thumbsticks[i].Defaults(i);
			}
		}

		public bool Save(BinaryWriter writer)
		{
			if (!_initialized)
			{
				return false;
			}
			
			try 
			{
				writer.Write(SAVE_VERSION);
				
				writer.Write(currentStearing);
				
				for (int i = 0; i < thumbsticks.Length; i++)
				{
					if (!thumbsticks[i].Save(writer))
					{
						return false;
					}
				}
			} 
			catch 
			{
				return false;
			}
			return true;
		}
		
		public bool Load(BinaryReader reader)
		{
			if (!_initialized)
			{
				return false;
			}
			
			try 
			{
				int saveVersion = reader.ReadInt32();
				
				switch (saveVersion) 
				{
				case 1:
					{
							currentStearing = reader.ReadInt32();

							for (int i = 0; i < thumbsticks.Length; i++)
							{
								if (!thumbsticks[i].Load(reader))
								{
									// A failure on the second thumbstick also resets the first
									// one, even though it loaded successfully.
									Defaults();
									return false;
								}
							}
					} break;
				default:
					{
						Defaults();
						return false;
					}
				}
			} 
			catch 
			{
				Defaults();
				return false;
			}

			return true;
		}
	}

	private bool _initialized = false;

	public Controls controls;

	string saveFileName = string.Empty;

	private static int SAVE_VERSION = 1;

	public Options()
	{
		
	}

	public void Init()
	{
		if (!_initialized) 
		{
			saveFileName = Application.persistentDataPath + "/" + "options.bin";

			controls = new Controls();
			controls.Init();

			_initialized = true;

			Load();
		}
	}
	
	public bool Save()
	{
		if (!_initialized)
		{
			return false;
		}
  	
		// The old file is deleted first so that a shorter new write cannot leave stale trailing
		// bytes from OpenOrCreate.
		File.Delete(saveFileName);
		FileStream file = new FileStream(saveFileName,FileMode.OpenOrCreate);
		BinaryWriter writer = new BinaryWriter(file);
		
        bool success = false;

		try 
		{
			// The file therefore begins with two version ints: this one, followed by the one
			// Controls writes.
			writer.Write(SAVE_VERSION);
			
			success = controls.Save(writer);
				
			writer.Close();
		} 
		catch 
		{
			writer.Close();
			return false;
		}	
		return success;
	}
	
	public bool Load()
	{
		if (!_initialized) 
		{
			return false;
		}
		
		// When there is no file, the defaults set by Controls.Init stay in place.
		if (!File.Exists(saveFileName)) 
		{
			return false;
		}
		
		BinaryReader reader = null;
		try 
		{
			FileStream file = new FileStream(saveFileName,FileMode.Open);
			reader = new BinaryReader(file);
				
			int saveVersion = reader.ReadInt32 ();
			
			bool success = false;

			switch (saveVersion) 
			{
			case 1:
				{
                    success = controls.Load(reader);
				} break; 
			default:
				{
					Debug.LogError("Load failed");
					break;
				}
			}

			reader.Close();

			// A file that fails to load or has an unknown version is deleted, so later starts keep
			// the defaults instead of retrying it.
			if (!success)
			{
				File.Delete(saveFileName);
			}

			return success;
				
		} 
		catch 
		{
			Debug.LogError("Load failed");
			// If opening the stream throws, reader is still null and the file is kept.
			if (reader != null)
			{
				// A file that breaks off while it is read is removed too.
				reader.Close();
				File.Delete(saveFileName);
			}
			return false;
		}
	}
}
