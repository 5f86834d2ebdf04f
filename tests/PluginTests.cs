// The plug-in's jobs, loaded once as the host does; the tests share the stand-ins' world, so this
// one class runs them one at a time.
using System;
using System.IO;
using GlueFix;
using LevelGeneration;
using Player;
using UnityEngine;
using Xunit;
using Land = GlueGunProjectile.eGlueLandingType;

public class PluginTests
{
	static PluginTests() => new Plugin().Load();

	static GlueGunProjectile Blob(Land land, GameObject hit)
	{
		var blob = new GameObject().AddComponent<GlueGunProjectile>();
		blob.m_collisionLandingType = land;
		blob.m_projLastRayHitCollider = hit?.AddComponent<Collider>();
		return blob;
	}

	static GameObject OnDoor(eDoorStatus status)
	{
		var door = new GameObject();
		door.AddComponent<LG_WeakDoor>().LastStatus = status;
		return new GameObject { parent = door };
	}

	[Fact]
	public void LoadWatchesNewBlobsAndAddsAComponentOnExpeditionStart()
	{
		var components = UnityEngine.Object.FindObjectsOfType<Plugin.GlueFix>().Length;
		var blob = Blob(Land.Hovering, null);
		CoroutineManager.Advance(5.75f);
		Assert.True(blob != null);
		CoroutineManager.Advance(0.25f);
		Assert.True(blob == null);
		GTFO.API.EventAPI.RaiseExpeditionStarted();
		Assert.Equal(components + 1, UnityEngine.Object.FindObjectsOfType<Plugin.GlueFix>().Length);
	}

	[Fact]
	public void WatcherRemovesStrayBlobsRecyclingEachSoundOnce()
	{
		var orphanHit = new GameObject();
		var blobs = new[] { Blob(Land.Hovering, null), Blob(Land.Shutter, orphanHit), Blob(Land.Shutter, new GameObject()), Blob(Land.Shutter, OnDoor(eDoorStatus.Open_Destroyed)) };
		var sounds = Array.ConvertAll(blobs, b => b.m_sound);
		var kept = Blob(Land.Shutter, OnDoor(eDoorStatus.Closed));
		UnityEngine.Object.Destroy(orphanHit);
		CoroutineManager.Advance(10);
		Assert.All(blobs, b => Assert.True(b == null && b.m_sound == null));
		Assert.All(sounds, s => Assert.Equal(1, s.Recycles));
		Assert.True(kept != null);
		Assert.Equal(0, kept.m_sound.Recycles);
	}

	[Fact]
	public void WatcherRemovesNonShutterBlobsOnlyAfter257Seconds()
	{
		var blob = Blob(Land.Hovering, new GameObject());
		var sound = blob.m_sound;
		CoroutineManager.Advance(257.75f);
		Assert.True(blob != null);
		CoroutineManager.Advance(0.25f);
		Assert.True(blob == null);
		Assert.Equal(1, sound.Recycles);
	}

	[Fact]
	public void GameDestroyRecyclesTheSoundAndStillDestroysTheBlob()
	{
		var blob = Blob(Land.Hovering, null);
		var sound = blob.m_sound;
		ProjectileManager.WantToDestroyGlue(blob.SyncID);
		Assert.True(blob == null);
		Assert.Equal(1, sound.Recycles);
	}

	[Fact]
	public void SpittersAwayFromThePlayerStopPurringOnce()
	{
		var log = new StringWriter();
		Console.SetOut(log);
		var here = new CourseNode(new(1), new(1));
		var player = PlayerManager.LocalPlayer = new PlayerAgent { m_courseNode = here };
		InfectionSpitter Spitter(CourseNode node)
		{
			var spitter = new GameObject().AddComponent<InfectionSpitter>();
			spitter.m_courseNode = node;
			spitter.m_purrLoopPlaying = true;
			return spitter;
		}
		var far = Spitter(new(new(3), new(7)));
		var near = Spitter(here);
		GTFO.API.EventAPI.RaiseExpeditionStarted();
		Assert.False(far.m_purrLoopPlaying);
		Assert.Contains($"removed audio from spitter {far.GetInstanceID()} in zone 3 area 7", log.ToString());
		Assert.True(near.m_purrLoopPlaying);
		player.m_courseNode = new(new(4), new(4));
		CoroutineManager.Advance(3);
		Assert.False(near.m_purrLoopPlaying);
		Assert.Equal(1, near.m_sound.Recycles);
		Assert.Equal(1, far.m_sound.Recycles);
	}
}
