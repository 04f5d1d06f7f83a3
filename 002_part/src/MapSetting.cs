/*
 * Sets up one map scene. On load it publishes mapIndex to GameData and removes its first child. It
 * then shows the water particles, applies the saved volumes, registers its music with GlobalData
 * and checks the travel achievement for this map. Update plays a random ambient clip after 5
 * seconds and then every 15 to 30 seconds.
 */
using UnityEngine;
using System;

public class MapSetting : MonoBehaviour {
	
	public int			mapIndex;
	public ParticleControl	waterParticle0;
	public ParticleControl waterParticle1;
	public AudioSource	backMusic;
	public AudioClip[] soundEffect;
	
	float soundTime;
	float nextTime = 5.0f;
	// Use this for initialization
	void Awake () {
		GameData.Instance().mapIndex = mapIndex;
		Destroy(transform.GetChild(0).gameObject);
	}
	
	void Start () {
		if (waterParticle0 != null) {
			waterParticle0.Show();
		}
		if (waterParticle1 != null) {
			waterParticle1.Show();	
		}
		soundTime = Time.time;
		audio.volume = GlobalData.Instance().option.soundVolume;
		backMusic.volume = GlobalData.Instance().option.musicVolume;
		GlobalData.Instance().BackMusic = backMusic;
		
		Achievement.CheckAchievement(ACHIEVEMENT.TRAVEL_MODE, mapIndex);
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time - soundTime > nextTime) {
			nextTime = 15.0f+(UnityEngine.Random.value*15.0f);
			// The index is the random value scaled to 0 to 100, modulo the clip count, then
			// truncated. For example, 37.5 with 4 clips gives 1.5, which truncates to 1.
			int index = (int)(UnityEngine.Random.value*100.0f%soundEffect.Length);
			audio.clip = soundEffect[index];	
			audio.volume = GlobalData.Instance().option.soundVolume;
			audio.Play();
			soundTime = Time.time;
		}
	}
}
