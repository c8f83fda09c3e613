/*
 * Plays spoken announcements as short sequences of clips. The static calls add clips to a shared
 * buffer and then try to play it. A new sequence starts only when the announcer is enabled and
 * nothing is blocking; otherwise the clips stay buffered and are spoken with the next sequence
 * that does start. AnnouncerQueue plays each clip after the previous clip's length plus wordPause.
 */
using UnityEngine;
using System.Collections.Generic;

public class VocalAnnouncer : MonoBehaviour {
	
	public AudioSource audioSource;
	public float wordPause;
	
	public AudioClip[] numbers;
	public AudioClip[] characters;
	public AudioClip[] common;
	
	public bool enable = true;
	
	public enum CommonAudioClip{
		Fight,
		Overtime,
		Round,
		Splendid,
		Versus,
	}
	
	static VocalAnnouncer instance;

	static List<AudioClip> words = new List<AudioClip>();
	static List<float> wordLengths = new List<float>();
	
	AnnouncerQueue currentQueue;
	
	// Use this for initialization
	void Start () 
	{		
		instance = this;
	}
	
	/// <summary>
	/// Set when a sequence starts and cleared by Update, which happens as soon as the last clip has
	/// begun, not when it ends.
	/// </summary>
	bool isBlocking;
	// Update is called once per frame
	void Update () {
		if (enable){
			if (currentQueue != null){
				if (currentQueue.IsPlaying){
					currentQueue.Update();
				}else{
					isBlocking = false;
				}
			}
		}
	}
	
	static void addWord(AudioClip clip){
		words.Add(clip);
		wordLengths.Add(clip.length + instance.wordPause);
	}
	
	public static void StartRound(int round, bool overtime){
		// Rounds above 9 use the Overtime clip instead, so numbers is indexed only up to 9 here.
		if (overtime || round > 9){
			addWord(instance.common[(int)CommonAudioClip.Overtime]);
		}else{
			addWord(instance.common[(int)CommonAudioClip.Round]);
			addWord(instance.numbers[round]);
		}
		play();
	}
	
	public static void AnnouncePlayers(){
		addWord(instance.characters[GameController.Players[1]]);
		addWord(instance.common[(int)CommonAudioClip.Versus]);
		addWord(instance.characters[GameController.Players[0]]);
		play();	
	}
	
	public static void SoundCheck(){
		
		// Speaks the first nine number clips, indices 0 to 8.
		for(int i = 0; i < 9; i ++){
			addWord(instance.numbers[i]);
		}
		play();
	}
	
	public static void Fight(){
		addWord(instance.common[(int)CommonAudioClip.Fight]);
		play();
	}
        
	private static void play(){
		if(!instance.isBlocking && instance.enable){
        	instance.currentQueue = new AnnouncerQueue(instance, words.ToArray(), wordLengths.ToArray());
			instance.currentQueue.Play();
			words.Clear();
			wordLengths.Clear();
			instance.isBlocking = true;
		}
	}		
}

class AnnouncerQueue{
	VocalAnnouncer announcer;
	public bool IsPlaying {get;private set;}
	public AudioClip[] clips;
	public float[] clipTimes;
		
	public AnnouncerQueue(VocalAnnouncer announcer, AudioClip[] clips, float[] times){
		this.announcer = announcer;
		this.clips = clips;
		this.clipTimes = times;
		this.currentClip = 0;
	}
	
	int currentClip = 0;
	float currentTime = 0f;
	
	public void Play(){
		currentClip = 0;
		currentTime = 0f;
		// A single clip is already the last one, so the queue stops playing at once.
		IsPlaying = clips.Length > 1;
		announcer.audioSource.PlayOneShot(clips[currentClip]);
	}
	
	public void Update(){
		currentTime += Time.deltaTime;				
		
		// The next clip waits for the current one's time.
		if (currentClip < clips.Length - 1 && currentTime > clipTimes[currentClip]){			
			currentClip ++;
			currentTime = 0f;
			announcer.audioSource.PlayOneShot(clips[currentClip]);
			if (currentClip == clips.Length - 1){
				IsPlaying = false;
			}
		}
	}
}
