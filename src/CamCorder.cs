/*
 * Records the pose of every rigidbody in the scene at a fixed rate into a rolling buffer, then
 * replays that buffer in a loop once playback is requested. Update does nothing until AllowStart
 * is set. The first allowed frame collects the rigidbody transforms, and from then on each frame
 * either records or, once isRecording is false, plays back. StartPlayback stops recording and sets
 * playBack. The first playback frame moves the buffer into an indexed list and rewinds to its
 * start, which also makes every recorded body kinematic so physics stops moving it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CamCorder : MonoBehaviour
{
		/// <summary>
		/// Set in Start; the static StartPlayback reaches the component through it, so it fails if
		/// no CamCorder has started yet.
		/// </summary>
		private static CamCorder instance;
	
		public int FPS;
		public int MaxTime;
		private int maxFrameCount;
		private float frameTime;
		private float currentFrameTime;
		/// <summary>
		/// Seconds of footage in the buffer: grows by frameTime per captured frame and shrinks by
		/// the same amount when the oldest frame is dropped.
		/// </summary>
		public float ClipLength;
		
		private LinkedList<List<frameData>> frames;
		
		private Transform[] followedTransforms;
		public int FollowedObjectCount;
		
		public bool isRecording;
		bool _playback;
		
		public bool playBack;
		public float playbackSpeed;
	
		public float playBackCurrentTime;
		public int playBackCurrentFrame;
		public float interpolateValue;
	
		public static bool AllowStart
		{
				get;set;
		}
		
		/// <summary>
		/// One snapshot of a followed transform: its pose, plus whether its limb was bleeding or
		/// blocking at capture time. Because it is a struct, loops that change allowBleed must
		/// write the copy back into its list.
		/// </summary>
		private struct frameData
		{
				public frameData(Transform followed)
				{
						allowBleed = true;
						transform = followed;
						position = followed.position;
						rotation = followed.rotation;
			
						bleed = false;
						block = false;
						
	
						// Bodies without a Limb keep bleed and block false and a null limb, so
						// playback never triggers effects for them.
						limb = followed.GetComponent<Limb>();
						if (null != limb) 
						{
								if (limb.bleedTimer > 0)
								{
										bleed = true;
								}
								if (limb.isBlocking)
								{
										block = true;
								}
									
						}
				}
				
				public Vector3 position;
				public Quaternion rotation;
				
				public Transform transform;
				
				public bool bleed;
				public bool block;
				
				public Limb limb;
				public bool allowBleed;
		}

		private List<List<frameData>> playbackData;
		private List<frameData> currentFrame;
		private List<frameData> nextFrame;

		/// <summary>
		/// Only the first call acts. It needs the recorder's parent to carry a CameraController,
		/// and it lowers that camera's smoothing so the view drifts slowly during the replay.
		/// </summary>
		public static void StartPlayback()
		{
				if (!instance.playBack) 
				{
							Debug.Log("Starting playback");
						instance.isRecording = false;
							instance.playBack = true; 
	
						instance.transform.parent.GetComponent<CameraController>().MovementSmoothness = 0.01f; 
				}
			
		}

		// Use this for initialization
		void Start ()
		{
				instance = this;
			
				// Overrides the inspector value, so the buffer holds about two seconds at the
				// configured FPS.
				MaxTime = 2;
			
				AllowStart = false;
		}
		
		void findRigidBodies (Transform root, ref List<Transform>foundTransforms) 
		{
				if (null != root.GetComponent<Rigidbody>() && !foundTransforms.Contains(root)) 
				{
						foundTransforms.Add(root);
				}
					
				foreach (Transform child in root)
				{
						findRigidBodies(child, ref foundTransforms);
				}
		}
		
		// Update is called once per frame
		void Update ()
		{
				if (AllowStart) 
				{

						// Runs once: the set of tracked bodies is fixed when recording is first
						// allowed, so rigidbodies created later are not captured.
						if (followedTransforms == null) 
						{
								frames = new LinkedList<List<frameData>>();
								
								UnityEngine.Object[] bodies = FindObjectsOfType(typeof(Rigidbody));
								Debug.Log(string.Format("found {0} rigidbodies", bodies.Length)); 
								List<Transform> temp = new List<Transform>();
								for (int i=0; i<bodies.Length; ++i) 
								{
										temp.Add( ((Rigidbody)bodies[i]).GetComponent<Transform>());
								}
									
								
								followedTransforms = temp.ToArray();
								FollowedObjectCount = followedTransforms.Length;
								
								frameTime = 1f/FPS;
								maxFrameCount = FPS * MaxTime;
								
								ClipLength = 0;
						}
		
		
						if (isRecording) 
						{
								// Counts down by frame time and takes one snapshot each time it
								// crosses zero, so at most one frame is recorded per Update and
								// slow frame rates record fewer than FPS.
								currentFrameTime -= Time.deltaTime;
				
				
								if (currentFrameTime <= 0) 
								{
										currentFrameTime = frameTime;
				
										// Trimming happens before the add, so the count settles at
										// maxFrameCount + 1. With FPS 30 and MaxTime 2, the count
										// stops at 61: at 61 one frame is dropped and one is
										// added.
										if (frames.Count > maxFrameCount) 
										{						
												frames.RemoveFirst();
							
												ClipLength -= frameTime;
										}
					
										List<frameData> data = new List<frameData>();
					
										foreach (Transform followed in followedTransforms) 
										{
												data.Add(new frameData(followed));
						
												// Blocking is cleared right after capture, so a
												// block appears only in the snapshot taken while the
												// limb had it set.
												if (null != followed.GetComponent<Limb>()) 
												{
														followed.GetComponent<Limb>().isBlocking = false;
												}
										}
					
					
										frames.AddLast(data);
										ClipLength += frameTime;
								}
						} 
						else 
						{
								updatePlayBack_new();
						}
				}
		}
		
		
		void  updatePlayBack_new ()
		{
				
				
				if (playBack) 
				{
						// Rewritten on every playback frame; at playbackSpeed 1 the whole game
						// runs three times faster.
						Time.timeScale = 3*playbackSpeed;
			
						if (!_playback) 
						{
								_playback = true;
								
								playbackData = new List<List<frameData>>();
								// Drains the linked list into an indexed list so frames can be
								// looked up by number, leaving the recording buffer empty.
								while (frames.Count != 0) 
								{
										playbackData.Add(frames.First.Value);
										frames.RemoveFirst();
								}
								
								setToFirstFrame();
						}
						
					
						// The clock advances playbackSpeed frames per Update, regardless of real
						// time. With FPS 30 and speed 0.5, after three updates the time is 0.05,
						// the frame is (int)1.5 = 1, t is about 0.0333 and interpolateValue is
						// about 0.5, so each body sits halfway between its frame 1 and frame 2
						// poses.
						playBackCurrentTime += (playbackSpeed*frameTime);
						playBackCurrentFrame = (int)(FPS*playBackCurrentTime);
						float t = playBackCurrentFrame*frameTime;
						interpolateValue = (playBackCurrentTime - t)/frameTime;
						
						// Stopping two frames short keeps frame + 1 in range; reaching that point
						// rewinds to the first frame, which makes the replay loop.
						if (playBackCurrentFrame < playbackData.Count-2) 
						{
								int i;
								frameData fd;
							
								for (i=0; i<playbackData[playBackCurrentFrame].Count; ++i) 
								{
										fd = playbackData[playBackCurrentFrame][i];
										// The index is reused to find the same body in the next
										// frame, which works because every frame was built by
										// walking followedTransforms in the same order.
										int index = playbackData[playBackCurrentFrame].IndexOf(fd);

										fd.transform.position = Vector3.Lerp(playbackData[playBackCurrentFrame][index].position, playbackData[playBackCurrentFrame+1][index].position, interpolateValue);
										fd.transform.rotation = Quaternion.Slerp(playbackData[playBackCurrentFrame][index].rotation, playbackData[playBackCurrentFrame+1][index].rotation, interpolateValue);
										
										// Effects fire once per pass through a frame: allowBleed
										// is cleared on the stored copy and only set again when
										// setToFirstFrame rewinds.
										if ((fd.bleed || fd.block) && fd.allowBleed) 
										{
												fd.allowBleed = false; // We want to allow only once
												
												if (fd.bleed) 
												{
														fd.limb.Bleed();
												}
												if (fd.block) 
												{
														fd.limb.Block();
												}
										}
										
										playbackData[playBackCurrentFrame][i] = fd;
								}
						} 
						else 
						{
								setToFirstFrame();
						}
				}
		} 
	
		/// <summary>
		/// Incremented on every rewind, including the first one when playback begins.
		/// </summary>
		int playCount = 0;
		/// <summary>
		/// Rewinds the replay. Trails are first shrunk to zero width so snapping bodies back to
		/// frame 0 draws no streak, then their start width is restored to 0.33. Bodies become
		/// kinematic so physics no longer fights the replay. Every limb's effect flag and blood
		/// particles are reset for the next loop.
		/// </summary>
		void setToFirstFrame()
		{
				playBackCurrentFrame = 0;
				playBackCurrentTime = 0;
				
				int i;
				frameData fd;
				for (i=0; i<playbackData[0].Count; ++i) 
				{
						fd = playbackData[0][i];
						if (null != fd.transform.GetComponentInChildren<TrailRenderer>()) 
						{
								fd.transform.GetComponentInChildren<TrailRenderer>().startWidth = 0;
								fd.transform.GetComponentInChildren<TrailRenderer>().endWidth = 0;
						}
				}
				for (i=0; i<playbackData[0].Count; ++i) 
				{
						fd = playbackData[0][i];
						fd.transform.rigidbody.isKinematic = true;
						
						fd.transform.position = fd.position;
						fd.transform.rotation = fd.rotation;
						
						playbackData[0][i] = fd;
				}
				for (i=0; i<playbackData[0].Count; ++i) 
				{
						fd = playbackData[0][i];
						if (null != fd.transform.GetComponentInChildren<TrailRenderer>()) 
						{
								fd.transform.GetComponentInChildren<TrailRenderer>().startWidth = .33f;
						}
				}
				
				
				for (i=0; i<playbackData.Count; ++i) 
				{
						for (int j=0; j<playbackData[i].Count; ++j) 
						{
								fd = playbackData[i][j];
								if (null != fd.limb) 
								{
									fd.allowBleed = true;
									fd.limb.bloodParticleSystem.gameObject.transform.localPosition = Vector3.zero;
									fd.limb.bloodParticleSystem.Clear();
								}
								
								playbackData[i][j] = fd;
						}
							
				}
				
				
				
				playCount++;
		}
}
