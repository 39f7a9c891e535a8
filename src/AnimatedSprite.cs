using UnityEngine;
// Simple script to animate a UV Mapped Sprite in Unity3d
//
// Usage: Apply this script on a quad mesh with UV Mapping,
//        then tweak the animationSequence and offset to make it perfect.

public class AnimatedSprite : MonoBehaviour
{
	public bool							loop 			= true;
	public struct AnimationData
    {
        public int			rows;			// number of rows of the sprite sheet
		public int			columns;		// number of columns of the sprite sheet
		public float		fps;			// animation frame per second
		public Vector2		offset;			// use this to trim the sprite sheet
		public Vector2		frameSize;		// the size of a frame
		public int[]		animationSequence; // the sequence of this animation
	}
	
	public AnimationData data = new AnimationData();
	
	
	public int							frames 		= 1;		// how many frames (cell) in animationSequence are actually used
	public delegate void				AnimationCompleteDelegate(AnimatedSprite animatedSprite);
	
	private Mesh 						mesh;					// mesh of the sprite
	private Vector2[] 					uvCoords;				// original uv coords
	private Vector2[] 					changeArray;			// uv coords that are going to send to mesh

	private float 						frameTime;				
	private float 						currentTime;			
	private int 						currentFrame;	

	private AnimationCompleteDelegate 	_animationCompleteDelegate;	// callback
	private bool 						playing;

	void OnDestroy() {
		Destroy(mesh);
	}

	void Start() {
		
    }

	/// <summary>
	/// Caches the mesh and its original UVs once, and every later frame is computed from these
	/// original UVs, so the offsets never add up over frames.
	/// </summary>
	void Awake () {
		mesh = gameObject.renderer.GetComponent<MeshFilter>().mesh; // store the mesh component
		uvCoords = mesh.uv;		// store the original uv values
		changeArray = new Vector2[uvCoords.Length];	// create a same length array to store customized uv later
		
		currentTime = 0;		// set the timer to zero
		currentFrame = 0;		// set current frame pointer to zero
		playing = false;
	}
	
	public void Play(){
		currentTime = 0;
		currentFrame = 0;
		playing = true;
		
		UpdateFrame();
		
	}

	public bool IsPlaying()
	{
		return this.playing;
	}

	public void SetAnimCompleteDelegate(AnimationCompleteDelegate del)
	{
		this._animationCompleteDelegate = del;

	}
	
	/// <summary>
	/// The offset and frame size come in as pixels and get divided by the main texture size into UV
	/// units, e.g. a 64 px frame on a 512 px sheet becomes 0.125. Call this once per data set,
	/// because a second call with the same struct divides again.
	/// </summary>
	public void SetAnimData(AnimationData data)
	{
		this.data = data;
		// An fps of zero makes frameTime infinite, so the animation never leaves its first frame.
		frameTime = 1.0f / data.fps;
		frames = data.animationSequence.Length;
		this.data.offset.x /= gameObject.renderer.material.mainTexture.width;
		this.data.offset.y /= gameObject.renderer.material.mainTexture.height;
		
		this.data.frameSize.x /= gameObject.renderer.material.mainTexture.width;
		this.data.frameSize.y /= gameObject.renderer.material.mainTexture.height;
	}
	
	// check whether to change frame and does the animation timer reset or not
	void Update(){
		
		if (!playing) { return; }
		currentTime += Time.deltaTime; 				// update the timer based on the time between each calling
		
		// Only one frame advances per Update, with the leftover time carried over. A frame hitch
		// therefore slows the animation down instead of skipping frames.
		if(currentTime >= frameTime ) {
			currentTime -= frameTime;				// update the timer based on the framerate
			currentFrame++;
			// When the animation does not loop, currentFrame wraps to 0 and UpdateFrame still runs
			// below, so it stops showing the first frame of the sequence.
			if(currentFrame >= frames ) {			// if the current frame is bigger than frames defined
				currentFrame -= frames;				// reset the current frame pointer
				if(!loop) {
					playing = false;
					if(this._animationCompleteDelegate != null) {
						this._animationCompleteDelegate(this);
					}
				}
			}
			UpdateFrame();							// update the UV based on the frame pointer
		}
   	}
	
	void UpdateFrame()
	{
		for(int i=0; i<uvCoords.Length; ++i){
			// update original UV based on the offset and current frame
			Vector2 uv = Vector2.zero;
			// The column is the sequence entry modulo columns and the row is the entry divided by
			// columns. Entry 5 with 4 columns gives column 1, row 1, which is shifted one frame
			// width and one frame height.
			uv.x += data.offset.x + uvCoords[i].x*data.frameSize.x + data.frameSize.x * (data.animationSequence[currentFrame]%data.columns) ;
			uv.y += data.offset.y + uvCoords[i].y*data.frameSize.y + data.frameSize.y * (data.animationSequence[currentFrame]/data.columns) ;
			changeArray[i] = uv;
		}
		mesh.uv = changeArray;	// send the array to mesh
		
	}
}
