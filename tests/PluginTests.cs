// The plug-in's jobs; one class, as the tests share the stand-ins' world.
using System;
using System.IO;
using GlueFix;
using LevelGeneration;
using UnityEngine;
using Xunit;
using Land = GlueGunProjectile.eGlueLandingType;
using Object = UnityEngine.Object;

public class PluginTests
{
	/// <summary>
	/// Runs Load once, before the first test; every test shares the stubs' static objects, clock
	/// and coroutine list.
	/// </summary>
	static PluginTests() => new Plugin().Load();

	static GlueGunProjectile Blob(Land land, GameObject hit, eDoorStatus? door = null)
	{
		if (door is eDoorStatus status)
			(hit.parent = new()).AddComponent<LG_WeakDoor>().LastStatus = status;
		var blob = new GameObject().AddComponent<GlueGunProjectile>();
		blob.m_collisionLandingType = land;
		blob.m_projLastRayHitCollider = hit?.AddComponent<Collider>();
		return blob;
	}

	[Fact]
	public void LoadPatchesBlobsAndHooksExpeditionStart()
	{
		var blob = Blob(Land.Hovering, null);
		// Counted first, as earlier tests may have added watchers; each raise should add one.
		var count = Object.FindObjectsOfType<Plugin.GlueFix>().Length;
		GTFO.API.EventAPI.RaiseExpeditionStarted();
		Assert.Equal(count + 1, Object.FindObjectsOfType<Plugin.GlueFix>().Length);
		CoroutineManager.Advance(6);
		Assert.True(blob == null);
	}

	[Fact]
	public void WatcherRemovesStrayBlobsRecyclingEachSoundOnce()
	{
		var gone = new GameObject();
		var blobs = new[] { Blob(Land.Hovering, null), Blob(Land.Shutter, gone), Blob(Land.Shutter, new()), Blob(Land.Shutter, new(), eDoorStatus.Open_Destroyed) };
		// Sounds are kept aside because the blobs' own references are expected to be cleared.
		var sounds = Array.ConvertAll(blobs, b => b.m_sound);
		var kept = Blob(Land.Shutter, new(), eDoorStatus.Closed);
		var ghost = Blob(Land.Hovering, new());
		// Destroying the object also destroys its collider, so CollisionCheck on that shutter blob
		// turns false.
		Object.Destroy(gone);
		// 257.75 s is 1031 frames; the ghost, a hovering blob whose hit still exists, should
		// outlast them and go in the next frame.
		CoroutineManager.Advance(257.75f);
		Assert.All(blobs, b => Assert.True(b == null && b.m_sound == null));
		Assert.All(sounds, s => Assert.Equal(1, s.Recycles));
		Assert.True(kept != null && ghost != null);
		CoroutineManager.Advance(0.25f);
		Assert.True(ghost == null);
	}

	[Fact]
	public void GameDestroyRecyclesTheSoundAndStillRuns()
	{
		var blob = Blob(Land.Hovering, null);
		var sound = blob.m_sound;
		// The game's own destroy path, which should recycle the sound too.
		ProjectileManager.WantToDestroyGlue(blob.SyncID);
		Assert.True(blob == null);
		Assert.Equal(1, sound.Recycles);
	}

	[Fact]
	public void SpittersAwayFromThePlayerStopPurringOnce()
	{
		var log = new StringWriter();
		// Captured so the log line from Debug.Log can be checked.
		Console.SetOut(log);
		var player = Player.PlayerManager.LocalPlayer = new() { m_courseNode = new(new(1), new(1)) };
		var far = new GameObject().AddComponent<InfectionSpitter>();
		var near = new GameObject().AddComponent<InfectionSpitter>();
		(far.m_courseNode, near.m_courseNode) = (new(new(3), new(7)), player.m_courseNode);
		far.m_purrLoopPlaying = near.m_purrLoopPlaying = true;
		GTFO.API.EventAPI.RaiseExpeditionStarted();
		Assert.Contains($"removed audio from spitter {far.GetInstanceID()} in zone 3 area 7", log.ToString());
		Assert.True(near.m_purrLoopPlaying);
		// Zone 4 area 4 puts both spitters away from the player; the total of 2 recycles shows far
		// was not recycled a second time.
		player.m_courseNode = new(new(4), new(4));
		CoroutineManager.Advance(3);
		Assert.False(far.m_purrLoopPlaying || near.m_purrLoopPlaying);
		Assert.Equal(2, far.m_sound.Recycles + near.m_sound.Recycles);
	}
}
