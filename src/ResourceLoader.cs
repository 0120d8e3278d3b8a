/*
 * Loads prefabs, lightmaps, light probes and sprite sets from Resources by joining a fixed folder
 * for each asset kind with a file name. A missing or wrongly typed asset gives null. Instancing
 * the prefabs is left to the caller.
 */
using UnityEngine;

public class ResourceLoader {

	private string stadiumDefaultPath = "Prefabs/Stadiums/";
	private string lightmapDefaultPath = "Lightmap/";
	private string characterDefaultPath = "Prefabs/Character/Player/New/";
	private string characterAvatarPath = "Prefabs/Character/Player/Avatar/";
	private string aiDefaultPath = "Prefabs/Character/AI/New/";
	private string aiAvatarPath = "Prefabs/Character/AI/Avatar/";

	private string flagPath = "Textures/InGame/flags";
	private string tourneyLogoPath = "Textures/InGame/logos";

	public ResourceLoader() {

	}

	public LightmapData[] LoadLightmap(string _fileName, int _count) {
		// Fills _count slots with the same texture as their far lightmap; a _count of 0 returns an
		// empty array.
		LightmapData[] lightMapData = new LightmapData[_count];

		for(int i = 0; i < _count; i++) {					
			lightMapData[i] = new LightmapData();
			lightMapData[i].lightmapFar = Resources.Load(lightmapDefaultPath+_fileName, typeof(Texture2D)) as Texture2D;
		}

		return lightMapData;
	} 

	public LightProbes LoadLightProbes(string _fileName) {
		// Light probes are read from the lightmap folder.
		return Resources.Load(lightmapDefaultPath+_fileName, typeof(LightProbes)) as LightProbes;
	}

	public GameObject LoadCharacter(string _fileName) {
		return Resources.Load(characterDefaultPath+_fileName, typeof(GameObject)) as GameObject;
	}

	public GameObject LoadCharacterAvatar(string _fileName) {
		return Resources.Load(characterAvatarPath+_fileName, typeof(GameObject)) as GameObject;
	}

	public GameObject LoadAI(string _fileName) {
		return Resources.Load(aiDefaultPath+_fileName, typeof(GameObject)) as GameObject;
	}

	public GameObject LoadAIAvatar(string _fileName) {
		return Resources.Load(aiAvatarPath+_fileName, typeof(GameObject)) as GameObject;
	}

	public GameObject LoadStadium(string _fileName) {
		return Resources.Load(stadiumDefaultPath+_fileName, typeof(GameObject)) as GameObject;
	}

	public Sprite[] LoadAllFlagSprite() {
		// Loads every sprite under the flags folder, or an empty array when there are none.
		return Resources.LoadAll<Sprite>(flagPath);
	}
	
	public Sprite[] LoadAllTourneyLogoSprite() {
		return Resources.LoadAll<Sprite>(tourneyLogoPath);
	}
}
