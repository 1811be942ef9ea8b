/*
 * Adds a "Memory" panel to the RRDebug GUI that lists loaded textures, shaders and lightmap-named
 * textures, and shows camera assignments, heap figures and collect and unload buttons. Each list
 * section has its own toggle flag, scroll position and cached list in static fields. A list is
 * rebuilt by a FindObjectsOfTypeAll scan only when it is null. It is nulled by its Refresh button,
 * by a level load for shaders and lightmaps, and, for lightmaps, once a second has passed.
 * Registration happens only in editor or debug builds.
 */
using BradaNo.Tools;
using System;
using System.Collections.Generic;
using UnityEngine;

[RRDebug.GUI.EntryAttribute]
public static class MemoryTracker 
{
	#region Static variables

	private static bool isInitialized;
	private static bool doDrawMemoryUsage;

	private static bool doDrawShaders;
	private static List<AssetInfo> loadedShaders;
	private static Vector2 shaderScrollPos;

	private static bool doDrawLightmaps;
	/// <summary>
	/// Holds the realtime seconds of the last lightmap scan; each draw compares it with the current
	/// time to force a rescan after one second.
	/// </summary>
	private static float lastLightmapRefreshTime;
	private static List<AssetInfo> loadedLightmaps;
	private static Vector2 lightmapScrollPos;

	private static bool doDrawTextures;
	private static List<AssetInfo> loadedTextures;
	private static Vector2 textureScrollPos;

	#endregion

	#region Styles

	private static GUIStyle listStyle;
	/// <summary>
	/// Built on first use inside a GUI pass, since GUI.skin can only be read during OnGUI; it
	/// copies the label style with 10-point text, no padding and no bottom margin so rows pack
	/// tightly.
	/// </summary>
	private static GUIStyle ListStyle
	{
		get
		{
			if ( listStyle == null )
			{
				listStyle = new GUIStyle( GUI.skin.label );
				listStyle.fontSize = 10;
				listStyle.padding = new RectOffset();
				listStyle.margin.bottom = 0;
				listStyle.clipping = TextClipping.Overflow;
			}

			return listStyle;
		}
	}

	private static GUIStyle fixedWidthStyle;
	private static GUIStyle FixedWidthStyle
	{
		get
		{
			if ( fixedWidthStyle == null )
			{
				fixedWidthStyle = new GUIStyle( GUI.skin.label );
				fixedWidthStyle.fontSize = 12;
			}

			return fixedWidthStyle;
		}
	}

	#endregion

	/// <summary>
	/// Pairs a name with a second string. Textures keep their formatted size in folder, while
	/// shaders and lightmaps leave it empty, so their Path is "/" plus the name, e.g. "MyLightmap"
	/// gives "/MyLightmap".
	/// </summary>
	struct AssetInfo 
	{
		public readonly string name;
		public readonly string folder;

		public string Path 
		{ 
			get 
			{ 
				return folder + "/" + name; 
			} 
		}

		public AssetInfo(string name, string folder = "")
		{
			this.name = name;
			this.folder = folder;
		}
	}

	#region Static constructor

	static MemoryTracker() 
	{
		if ( !RRDebug.IsEditorOrDebugBuild )
		{
			return;
		}

		RRDebug.GUI.RegisterOnGUI( DrawGUI, "Memory" );
		MonoBehaviourProxy.onLevelWasLoaded += LevelWasLoadedHandler;
	}

	#endregion

	#region Callbacks

	/// <summary>
	/// Drops the shader and lightmap caches so the next draw rescans for the new level; the texture
	/// cache is kept until its Refresh button is pressed.
	/// </summary>
	private static void LevelWasLoadedHandler( int levelIndex )
	{
		loadedShaders = null;
		loadedLightmaps = null;
	}

	#endregion

	#region GUI Management

	private static void DrawGUI()
	{
        DrawLoadedTextures();
		DrawLoadedShaders();
		DrawLoadedLightmaps();
		DrawMemoryUsage();
		DrawButtons();
	}

	private static void DrawMemoryUsage()
	{
		if ( GUILayout.Button( "Toggle Memory Usage" ) )
		{
			doDrawMemoryUsage = !doDrawMemoryUsage;
		}

		if ( !doDrawMemoryUsage )
		{
			return;
		}

		// 1 << 20 is 1,048,576 bytes, so for example 52,428,800 bytes becomes 50.0 MB.
		const float ToMegaBytes = 1f / ( 1 << 20 );
		float monoTotal = Profiler.GetMonoHeapSize() * ToMegaBytes;
		float monoFull = Profiler.GetMonoUsedSize() * ToMegaBytes;
		float totalAllocated = Profiler.GetTotalAllocatedMemory() * ToMegaBytes;
		float totalReserved = Profiler.GetTotalReservedMemory() * ToMegaBytes;
		float totalUnused = Profiler.GetTotalUnusedReservedMemory() * ToMegaBytes;
		float appUsed = Profiler.usedHeapSize * ToMegaBytes;

		// Right-aligns the caption in 15 characters and the value in 7 with one decimal, e.g.
		// "Mono Heap" gets 6 leading spaces and 50.0 gets 3.
		const string Template = "{0,15}: {1,7:N1} MB";
		GUILayout.Label( string.Format( Template, "Mono Heap", monoTotal ), FixedWidthStyle );
		GUILayout.Label( string.Format( Template, "Mono Used Heap", monoFull ), FixedWidthStyle );
		GUILayout.Label( string.Format( Template, "App Used Heap", appUsed ), FixedWidthStyle );
		GUILayout.Label( string.Format( Template, "Total Allocated", totalAllocated ), FixedWidthStyle );
		GUILayout.Label( string.Format( Template, "Total Reserved", totalReserved ), FixedWidthStyle );
		GUILayout.Label( string.Format( Template, "Total Unused", totalUnused ), FixedWidthStyle );
	}

	private static void DrawLoadedTextures()
	{
		if ( GUILayout.Button( "Toggle Loaded Textures" ) )
		{
			doDrawTextures = !doDrawTextures;
		}

		if ( !doDrawTextures )
		{
			return;
		}

		if ( loadedTextures == null )
		{
			Debug.Log ("FINDING ALL TEXTURES IN SCENE!");
			Texture2D[] allTextures = Resources.FindObjectsOfTypeAll<Texture2D>();
			loadedTextures = new List<AssetInfo>( allTextures.Length );
			for ( int i = 0; i < allTextures.Length; i++ )
			{
				// Dividing bytes by 1024 twice gives megabytes, e.g. 4,194,304 bytes gives 4.0;
				// the formatted size is stored in the folder slot.
				float memsize = Profiler.GetRuntimeMemorySize( allTextures[i] ) / 1024f / 1024f;
				string size = string.Format( "{0:N1 MB}", memsize );
				loadedTextures.Add( new AssetInfo( allTextures[i].name, size ) );
			}
			// string.CompareTo is culture-sensitive, so the list is alphabetical under the current
			// culture.
			loadedTextures.Sort( (AssetInfo a, AssetInfo b) => { return a.name.CompareTo( b.name ); } );
		}
		
		GUILayout.Label("Textures (" + loadedTextures.Count + "):");
		
		// BeginScrollView returns the new offset, which is stored back in the static field so the
		// scroll position holds between draws.
		textureScrollPos = GUILayout.BeginScrollView( textureScrollPos );
		for ( int i = 0; i < loadedTextures.Count; i++ )
		{
			GUILayout.Label("\t" + loadedTextures[i].name, ListStyle);
		}
		GUILayout.EndScrollView();
		
		if ( GUILayout.Button( "Refresh Loaded Textures" ) )
		{
			loadedTextures = null;
		}
	}
	
	private static void DrawLoadedShaders()
	{
		if ( GUILayout.Button( "Toggle Loaded Shaders" ) )
		{
			doDrawShaders = !doDrawShaders;
		}

		if ( !doDrawShaders )
		{
			return;
		}

		if ( loadedShaders == null )
		{
			Debug.Log ("FINDING ALL SHADERS IN THE SCENE.");
			Shader[] allShaders = Resources.FindObjectsOfTypeAll<Shader>();
			loadedShaders = new List<AssetInfo>( allShaders.Length );
			for ( int i = 0; i < allShaders.Length; i++ )
			{
				loadedShaders.Add( new AssetInfo( allShaders[i].name, string.Empty ) );
			}
			loadedShaders.Sort( (AssetInfo a, AssetInfo b) => { return a.name.CompareTo( b.name ); } );
		}

		GUILayout.Label("Shaders (" + loadedShaders.Count + "):");

		shaderScrollPos = GUILayout.BeginScrollView( shaderScrollPos );
		for ( int i = 0; i < loadedShaders.Count; i++ )
		{
			GUILayout.Label("\t" + loadedShaders[i].name, ListStyle);
		}
		GUILayout.EndScrollView();

		if ( GUILayout.Button( "Refresh Shaders" ) )
		{
			loadedShaders = null;
		}
	}

	private static void DrawLoadedLightmaps() 
	{
		if ( GUILayout.Button( "Toggle Loaded Lightmaps" ) )
		{
			doDrawLightmaps = !doDrawLightmaps;
		}

		if ( !doDrawLightmaps )
		{
			return;
		}

		// While the section is open, this forces a rescan whenever more than one realtime second
		// has passed, e.g. a scan at 10.0 s followed by a draw at 11.2 s triggers another.
		if ( Time.realtimeSinceStartup > lastLightmapRefreshTime + 1.0f )
			loadedLightmaps = null;

		if ( loadedLightmaps == null )
		{
			lastLightmapRefreshTime = Time.realtimeSinceStartup;

			Debug.Log ("FINDING ALL TEXTURES IN THE SCENE.");
			Texture2D[] allTextures = Resources.FindObjectsOfTypeAll<Texture2D>();
			loadedLightmaps = new List<AssetInfo>( 20 );
			for ( int i = allTextures.Length - 1; i >= 0 ; i-- )
			{
				// String.Contains is ordinal and case-sensitive, so only names containing
				// "Lightmap" in exactly that casing are kept; the later sort makes the reverse
				// loop order irrelevant.
				if ( allTextures[i].name.Contains( "Lightmap" ) )
				{
					loadedLightmaps.Add( new AssetInfo( allTextures[i].name, string.Empty ) );
				}	
			}
			loadedLightmaps.Sort( (AssetInfo a, AssetInfo b) => { return a.Path.CompareTo( b.Path ); } );
		}

		// Lightmap Reference Debug
		string currentCameraName = "null";
		// Both checks must pass before the camera's name is read; otherwise the label shows
		// "null".
		if( Manager<RRCameraManager>.Instance != null && RRCameraManager.CurrentCamera != null )
			currentCameraName = RRCameraManager.CurrentCamera.name;
		GUILayout.Label("Current Camera: " + currentCameraName);
		
		// Shows all the Player Cameras if a RR Game Mode exists
		GUILayout.Label("Player Cameras");
		if (RRGameMode.Current != null) 
		{
			var players = RRGameMode.Current.Players;
			
			for (int i = 0; i < players.Count; i++) {
				
				currentCameraName = "null";
				if( players[i].rrCamera != null )
					currentCameraName = players[i].rrCamera.name;
				
				GUILayout.Label(string.Format("\tPlayer {0} Camera: {1}", i, currentCameraName) );
				
			}
			
		}
		else
		{
			GUILayout.Label ("\tNo active GameMode");
		}
		
		GUILayout.Label("Lightmaps (" + loadedLightmaps.Count + "):");
		
		lightmapScrollPos = GUILayout.BeginScrollView( lightmapScrollPos );
		// Names and folders go in two side-by-side columns with one row per entry in list order,
		// and each Begin below is closed by its End in reverse order.
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
		for ( int i = 0; i < loadedLightmaps.Count; i++ )
		{
			GUILayout.Label("\t" + loadedLightmaps[i].name, ListStyle);
		}
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		for ( int i = 0; i < loadedLightmaps.Count; i++ )
		{
			GUILayout.Label(loadedLightmaps[i].folder, ListStyle);
		}
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.EndScrollView();

		if ( GUILayout.Button( "Refresh Lightmaps" ) )
		{
			loadedLightmaps = null;
		}

		if ( GUILayout.Button( "Unload Unused Lightmaps" ) )
		{
			// Unloads lightmaps through each scene camera's settings except the current camera,
			// then nulls the cache so the next draw rescans.
			var sceneCameras = RRCameraManager.SceneCameraEntries;
			for ( int i = 0; i < sceneCameras.Count; i++ )
			{
				var camera = sceneCameras[i].camera;
				if ( camera != RRCameraManager.CurrentCamera )
				{
					camera.Settings.UnloadLightmaps();
				}
			}
			
			loadedLightmaps = null;
		}
	}

	public static void DrawButtons()
	{
		if ( GUILayout.Button( "Collect Garbage" ) )
		{
			GC.Collect();
		}

		if ( GUILayout.Button( "Unload Unused Resources" ) )
		{
			// UnloadUnusedAssets runs asynchronously and its operation is not waited on, so the
			// figures above may only drop on later draws.
			Resources.UnloadUnusedAssets();
		}	

	}
	#endregion
}
