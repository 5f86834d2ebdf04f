// Stand-in for the game: only what the plug-in uses, and the host's Advance.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public class SoundPlayer
{
	public int Recycles;
	public void Recycle() => Recycles++;
}
public class GlueGunProjectile : MonoBehaviour
{
	public enum eGlueLandingType { Hovering, Shutter }
	public int SyncID;
	public SoundPlayer m_sound;
	public eGlueLandingType m_collisionLandingType;
	public Collider m_projLastRayHitCollider;
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal override void Awake()
	{
		SyncID = GetInstanceID();
		m_sound = new SoundPlayer();
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SyncDestroy() => Destroy(gameObject);
	// Whether what the blob last hit is still there.
	public bool CollisionCheck(bool force) => m_projLastRayHitCollider != null;
}
public class InfectionSpitter : MonoBehaviour
{
	public CourseNode m_courseNode;
	public SoundPlayer m_sound = new();
	public bool m_purrLoopPlaying;
	public void CleanupSound() => m_sound.Recycle();
}
public record Zone(int ID);
public record Area(int UID);
public record CourseNode(Zone m_zone, Area m_area);
namespace Player
{
	public class PlayerAgent
	{
		public CourseNode m_courseNode;
	}
	public static class PlayerManager
	{
		public static PlayerAgent LocalPlayer;
		public static PlayerAgent GetLocalPlayerAgent() => LocalPlayer;
	}
}
namespace LevelGeneration
{
	public enum eDoorStatus { Closed, Open_Destroyed }
	public class LG_WeakDoor : MonoBehaviour
	{
		public eDoorStatus LastStatus;
	}
}
public static class Clock
{
	public static float Time;
}
public static class ProjectileManager
{
	public static void WantToDestroyGlue(int syncID) => Object.FindObjectsOfType<GlueGunProjectile>().FirstOrDefault(b => b.SyncID == syncID)?.SyncDestroy();
}
public static class CoroutineManager
{
	static readonly List<(IEnumerator routine, float wake)> waiting = new();
	public static void StartCoroutine(IEnumerator routine, object owner)
	{
		if (routine.MoveNext())
			waiting.Add((routine, Clock.Time + ((WaitForSeconds)routine.Current).seconds));
	}
	// Frames of 0.25 s; a routine runs on once its wait is over.
	public static void Advance(float seconds)
	{
		for (var end = Clock.Time + seconds; Clock.Time < end;)
		{
			Clock.Time += 0.25f;
			foreach (var w in waiting.Where(w => w.wake <= Clock.Time).ToList())
			{
				waiting.Remove(w);
				StartCoroutine(w.routine, null);
			}
		}
	}
}
