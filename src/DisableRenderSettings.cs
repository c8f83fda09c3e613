/*
 * Before each camera render, unless an object tagged LoadingScreen exists, Disable mode turns fog
 * off and sets ambient light to white. Revert mode restores the saved scene values, or the
 * inspector's preferred ones when UsePreferredSettings is set. The saved values are static, so all
 * instances share them.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DisableRenderSettings : MonoBehaviour {
	
	public enum SettingsMode
	{
		Disable,
		Revert
	}
	
	public bool UsePreferredSettings;
	public Color PreferredAmbientLight;
	public bool PreferFog;
	public float FogDensity;
	public Color FogColor;
	
	static Color sceneAmbient;
	static bool fogEnabledInScene = false;
	
	
	public SettingsMode settingsMode;
	
	static bool defaultSettingsRead;
	
	void Start () {
		// Each Start clears the shared flag, so the next Disable render records the current
		// scene's fog and ambient light again.
		defaultSettingsRead = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnPreRender()
	{
		if (null == GameObject.FindGameObjectWithTag("LoadingScreen"))
		{
			if (SettingsMode.Disable == settingsMode)
			{
				// The values are recorded only once, so later Disable renders don't save the
				// forced white light as the scene value.
				if (!defaultSettingsRead)
				{
					defaultSettingsRead = true;
					fogEnabledInScene = RenderSettings.fog;
					sceneAmbient = RenderSettings.ambientLight;
				}
			
				RenderSettings.fog = false;
				RenderSettings.ambientLight = Color.white;
			}
			else
			{
				if (!UsePreferredSettings)
				{
					RenderSettings.ambientLight = sceneAmbient;
					RenderSettings.fog = fogEnabledInScene;
				}
				else
				{
					RenderSettings.ambientLight = PreferredAmbientLight;
					RenderSettings.fog = PreferFog;
					RenderSettings.fogColor = FogColor;
					RenderSettings.fogDensity = FogDensity;
				}
			}	
		}
	}
	
	void OnPostRender()
	{
	}
	
}
