/*
 * Removes stray foam blobs and silences far-away spitter purring during an expedition. Harmony
 * patches on the projectile start one watcher coroutine per blob when it wakes, and recycle its
 * sound before its synced destroy. Each expedition start adds a GlueFix component, and its
 * Initialize starts a one-second polling coroutine for each spitter present at that moment. Every
 * removal path recycles the blob's sound, clears m_sound and asks ProjectileManager to destroy the
 * blob by SyncID.
 */
using BepInEx;
using BepInEx.Unity.IL2CPP;
using BepInEx.Unity.IL2CPP.Utils.Collections;
using BepInEx.Logging;
using GTFO.API;
using HarmonyLib;
using UnityEngine;

namespace GlueFix;

[BepInPlugin("GlueFix", "GlueFix", "0.0.4")]
[BepInDependency("dev.gtfomodding.gtfo-api", BepInDependency.DependencyFlags.HardDependency)]
public class Plugin : BasePlugin
{

	[HarmonyPatch(typeof(GlueGunProjectile), "Awake")]
	private class CfoamDebugPatches
	{
		[HarmonyPostfix]
		private static void Postfix(GlueGunProjectile __instance)
		{
			GlueFix.GlueKiller(__instance);
		}

		[HarmonyPatch(typeof(GlueGunProjectile), "SyncDestroy")]
		[HarmonyPrefix]
		private static bool Prefix(GlueGunProjectile __instance)
		{
			if(__instance.m_sound!=null)
			{
			Debug.Log("GlueFix: blob destroyed, m_sound recycled");
			__instance.m_sound.Recycle();
			}
			// Returning true still lets the game's own SyncDestroy run after the sound is
			// recycled.
			return true;
		}
	}
	public override void Load()
	{
		new Harmony("GlueFix").PatchAll();
		// Runs on every expedition start, so each start adds another component and a fresh set of
		// spitter coroutines.
		EventAPI.OnExpeditionStarted += delegate
		{
		this.AddComponent<GlueFix>().Initialize();
		};
	}
	public class GlueFix : MonoBehaviour
	{
		public void Initialize()
		{
		var spitters = FindObjectsOfType<InfectionSpitter>();
		foreach (InfectionSpitter spit in spitters)
		CoroutineManager.StartCoroutine(SpitterKiller(spit).WrapToIl2Cpp(), null);
		}
		public static void GlueKiller(GlueGunProjectile blob)
		{

		CoroutineManager.StartCoroutine(GlueFixer(blob).WrapToIl2Cpp(), null);
		}
		public static System.Collections.IEnumerator SpitterKiller(InfectionSpitter spit)
		{
			// The spitter's node and the local player agent are captured once, and only the
			// player's current node is read again each second.
			var node = spit.m_courseNode;
			var id = spit.GetInstanceID();
			var plr = Player.PlayerManager.GetLocalPlayerAgent();

			while(spit!=null && plr!=null)
			{
				// Purring stops only while the player is in a different course node; clearing the
				// flag keeps later passes from calling CleanupSound again.
				if(plr.m_courseNode != node && spit.m_sound != null && spit.m_purrLoopPlaying)
				{
				spit.m_purrLoopPlaying = false;
				spit.CleanupSound();
				Debug.Log($"GlueFix - removed audio from spitter {id} in zone {spit.m_courseNode.m_zone.ID} area {spit.m_courseNode.m_area.UID}");
				}
				yield return new WaitForSeconds(1f);
			}
		}
		public static System.Collections.IEnumerator GlueFixer(GlueGunProjectile blob)
		{
			// The start time is taken before the 6 s wait, so alivetime already includes it: the
			// first pass sees about 6 s, and the ghost rule first fires on the pass after 257 s.
			float alku = Clock.Time;
			yield return new WaitForSeconds(6f);
			if(blob!=null)
			{
				while(blob!=null)
				{
					float alivetime = Clock.Time - alku;
					if(blob.m_collisionLandingType == GlueGunProjectile.eGlueLandingType.Hovering && blob.CollisionCheck(false)==false)
					{
						Debug.Log("GlueFix: destroy hovering blob " + blob.SyncID);
						if(blob.m_sound!=null)
							blob.m_sound.Recycle();
						// Nulling m_sound keeps later passes and the SyncDestroy prefix from
						// recycling the same sound twice.
						blob.m_sound = null;
						ProjectileManager.WantToDestroyGlue(blob.SyncID);
					}

					if(blob.m_collisionLandingType == GlueGunProjectile.eGlueLandingType.Shutter)
					{
						// A Shutter blob whose last hit collider or its gameObject is gone is removed.
						if(blob.m_projLastRayHitCollider==null || blob.m_projLastRayHitCollider.gameObject==null)
						{
							Debug.Log("a true orphan is found and removed " + blob.SyncID);
							if(blob.m_sound!=null)
								blob.m_sound.Recycle();
							blob.m_sound = null;
							ProjectileManager.WantToDestroyGlue(blob.SyncID);
						}
						if(blob.m_projLastRayHitCollider!=null && blob.m_projLastRayHitCollider.gameObject!=null)
						{
						LevelGeneration.LG_WeakDoor door = blob.m_projLastRayHitCollider.gameObject.GetComponentInParent<LevelGeneration.LG_WeakDoor>();
						// A Shutter blob is kept only while an LG_WeakDoor exists in the
						// collider's parents and that door is not Open_Destroyed.
						if(door==null)
						{
							if(blob.m_sound!=null)
								blob.m_sound.Recycle();
							blob.m_sound = null;							
							ProjectileManager.WantToDestroyGlue(blob.SyncID);
						}
						if(door!=null && door.LastStatus == LevelGeneration.eDoorStatus.Open_Destroyed)
						{
							if(blob.m_sound!=null)
								blob.m_sound.Recycle();
							blob.m_sound = null;						
							ProjectileManager.WantToDestroyGlue(blob.SyncID);
							Debug.Log("GlueFix: destroy blob of destroyed door " + blob.SyncID);
						}
						}
					}
	

					// Non-Shutter blobs are removed on age alone, whatever they landed on.
					if(alivetime > 257f && blob.m_collisionLandingType != GlueGunProjectile.eGlueLandingType.Shutter)
					{
					Debug.Log("GlueFix: destroy ghost blob " + blob.SyncID);
					if(blob.m_sound!=null)
						blob.m_sound.Recycle();
					blob.m_sound = null;
					ProjectileManager.WantToDestroyGlue(blob.SyncID);
					}
				yield return new WaitForSeconds(1f);
				}
			}
			yield break;
		}
	}
}
