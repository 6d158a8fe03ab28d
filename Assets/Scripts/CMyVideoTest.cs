/*
 * Plays a video through a native plugin and shows it on this object's material. Start registers a
 * log callback, hands the plugin a video held in memory, builds a texture at the plugin's
 * power-of-two size, and maps only the real-picture part of it onto the material. Each frame,
 * Update handles keys for pause, restart, teardown and clip swapping, then passes the frame time
 * to the plugin and raises a plugin render event. The plugin keeps both the texture pointer and
 * the callback, so both are detached before the texture or the component goes away.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class CMyVideoTest : MonoBehaviour {
	/// <summary>
	/// Sent to getSetParam as their ordinals: getPow2Width is 0, so getDuration is 8 and
	/// getReadyFrames is 12, and reordering the members changes the numbers sent.
	/// </summary>
	private enum Params {
		getPow2Width 	= 0,
		getPow2Height,
		play,
		stop,
		getRealWidth,
		getRealHeight,
		destroy,
		getDone,
		getDuration, 	// returns duration in msecs
		pause,
		restart,
		getTimePos,
		getReadyFrames
	};
	
	[DllImport ("videonator_win32_x86", EntryPoint="createVideoMem")]
	private static extern int createVideoMem(IntPtr lpLibFileName, int size);
	
	[DllImport ("videonator_win32_x86", EntryPoint="getSetParam")]
	public static extern int getSetParam(int value);
	
	[DllImport ("videonator_win32_x86", EntryPoint="assignTimeFromUnity")]
	private static extern void assignTimeFromUnity(float t);

	[DllImport ("videonator_win32_x86", EntryPoint="assignTextureFromUnity")]
	private static extern void assignTextureFromUnity(IntPtr texture);
	
	[DllImport ("videonator_win32_x86", EntryPoint="setDebugFunction")]
	public static extern void setDebugFunction(IntPtr fp);

	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	public delegate void MyDelegate(string str);

	Texture2D tex;
	/// <summary>
	/// Kept in a field so the delegate stays reachable for as long as the plugin holds the function
	/// pointer made from it.
	/// </summary>
	MyDelegate callback_delegate;
	/// <summary>
	/// Unregisters the callback and destroys the native video. It then detaches the texture before
	/// destroying it, so the plugin no longer refers to it once it is freed.
	/// </summary>
	void OnDestroy() {
		print ("Video stoped");
		setDebugFunction(System.IntPtr.Zero);
		getSetParam((int)Params.destroy);
		assignTextureFromUnity (IntPtr.Zero);
		Destroy (tex);
	}
	
	static void CallBackFunction (string str) {
		Debug.Log (str);
	}
	
	void Start ()
	{
		_start();
	}
	
	void _start ()
	{
		callback_delegate = new MyDelegate(CallBackFunction);
		IntPtr intptr_delegate = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(callback_delegate);
		setDebugFunction(intptr_delegate);

		QualitySettings.vSyncCount = 1;
		
		loadVideo("smoke.ogv");
		
		createTextureForVideo();
		
		setupMaterial(tex);

		//getSetParam 8 return duration in msecs 
		print ("video duration (sec*1000): "  + getSetParam((int)Params.getDuration));
		//play video 
		getSetParam((int)Params.play);
	}
	void loadVideo(string s) {
			print (Application.dataPath);
		// If the asset is missing or is not a TextAsset, v is null and v.bytes throws.
		TextAsset v = Resources.Load(s) as TextAsset;
		// Pinned so the byte array cannot move while its address is in use by createVideoMem. The
		// handle is freed on both the -2 error path and the normal path.
		GCHandle pinnedArray = GCHandle.Alloc(v.bytes, GCHandleType.Pinned);
		IntPtr pointer = pinnedArray.AddrOfPinnedObject();	
		
		int r = createVideoMem (pointer, v.bytes.Length);
		print ("createVideoMem: " + r);
		if (r == -2) {
			print ("Error creating video!");
			pinnedArray.Free();
			return;	
		}
		
		pinnedArray.Free();
		
		print ("Video: " + r);
			
	}
	
	void createTextureForVideo() {
		int w = getSetParam((int)Params.getPow2Width);
		int h = getSetParam((int)Params.getPow2Height);
		float rw = getSetParam((int)Params.getRealWidth);
		float rh = getSetParam((int)Params.getRealHeight);
		
		print ("Video textures: " + w + " " + h + " " + rw + " " + rh);
		// Sized to the power-of-two dimensions, which can exceed the real frame size. Apply runs
		// before the native pointer is passed on.
		tex = new Texture2D( w, h, TextureFormat.RGBA32, false);
		tex.filterMode = FilterMode.Bilinear;
		tex.wrapMode = TextureWrapMode.Clamp;
		tex.Apply();
		
		assignTextureFromUnity(tex.GetNativeTexturePtr());
	}
	
	void setupMaterial(Texture2D tex) {
		var w=getSetParam((int)Params.getPow2Width);
		var h=getSetParam((int)Params.getPow2Height);
		float rw=getSetParam((int)Params.getRealWidth);
		float rh=getSetParam((int)Params.getRealHeight);
		
		
		renderer.material.mainTexture = tex;
		
		// The negative scale flips both axes, and the matching offset keeps sampling on the real
		// picture. With rw 640 and w 1024, u is -0.625 and the offset is 0.625, so UV 0 reads
		// 0.625 and UV 1 reads 0. rw is a float, so this is not integer division.
		float u = -rw/w;
		float v = -rh/h;
		renderer.material.SetTextureScale ("_MainTex", new Vector2(u, v) );
		renderer.material.SetTextureOffset ("_MainTex", new Vector2(-u, -v));
	}
	
	void Update () {
		if ( Input.GetKeyUp(KeyCode.A) ) {
			print (getSetParam((int)Params.pause));	
		}
		
		if ( Input.GetKeyUp(KeyCode.S) ) {
			int p = getSetParam((int)Params.restart);
			print ("play res: " + p);
		}
		
		
		if ( Input.GetKeyUp(KeyCode.D) ) {
			getSetParam((int)Params.destroy);	
		}
		if ( Input.GetKeyUp(KeyCode.F) ) {
			Destroy (tex);
			assignTextureFromUnity (IntPtr.Zero);
		}
		
		
		// Swaps clips in this order: free and detach the old texture, load the new video, rebuild
		// the texture and material from the new sizes, then play.
		if ( Input.GetKeyUp (KeyCode.G) ) {
			Destroy (tex);
			assignTextureFromUnity (IntPtr.Zero);
			loadVideo("dead.ogv");
			createTextureForVideo();
			setupMaterial(tex);
			print ("video duration (sec*1000): "  + getSetParam((int)Params.getDuration));
			//play video 
			getSetParam((int)Params.play);
		}

		if ( Input.GetKeyUp (KeyCode.H) ) {
			loadVideo("dead.ogv");
		}
		
		if (Input.GetKeyUp(KeyCode.Z)) {
			Application.LoadLevel(0);
		}

		int timePos    = getSetParam((int)Params.getTimePos);
		int readyFrames = getSetParam((int)Params.getReadyFrames);
		// Runs every frame after key handling, giving the plugin the elapsed time and then raising
		// render event 1.
		assignTimeFromUnity(Time.deltaTime);
		GL.IssuePluginEvent( 1 );
	}	

	
	
}
