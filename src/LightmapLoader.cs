/*
 * Loads one named lightmap texture and optional light probes from Resources and installs them into
 * the scene's lightmap settings when Init is called.
 */
using UnityEngine;

public class LightmapLoader : MonoBehaviour {

	private LightmapData[] lightMapData;
	private LightProbes lightProbes;

	private string defaultLightMapPath = "Lightmap/";
	private string defaultLightProbePath = "Lightmap/";

	private int lightMapNumber = 1;

	void Start () {
	}

	public void Init(string _lightmapName, string _lightProbeName) {
		lightProbes = Resources.Load(defaultLightProbePath+_lightProbeName, typeof(LightProbes)) as LightProbes;

		if(lightProbes != null) {
			LightmapSettings.lightProbes = lightProbes;
		}

		lightMapData = new LightmapData[lightMapNumber];
		
		for(int i = 0; i < lightMapNumber; i++) {					
			lightMapData[i] = new LightmapData();
			// Every slot gets the same texture as its far lightmap; lightMapNumber is 1, so there
			// is one slot.
			lightMapData[i].lightmapFar = Resources.Load(defaultLightMapPath+_lightmapName, typeof(Texture2D)) as Texture2D;
		}
		
		if(lightMapData.Length > 0) {
			LightmapSettings.lightmaps = lightMapData;
		}
	}
}
