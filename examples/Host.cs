// The host's part: loads the plug-in, starts an expedition, lets time run.
#:project ../src/GlueFix.csproj
#:property Nullable=disable
#:property PublishAot=false
using System.Linq;
using BepInEx;
using BepInEx.Unity.IL2CPP;
using LevelGeneration;
using UnityEngine;
using Land = GlueGunProjectile.eGlueLandingType;

// Loads the plug-in through the first type in its assembly marked BepInPlugin, sets up a local
// player in zone 1 area 1 and a purring spitter in zone 2 area 5 before raising expedition start,
// then spawns glue blobs for each landing case, runs 260 s of frames and prints how many blobs
// remain.
var plugin = typeof(GlueFix.Plugin).Assembly.GetTypes().First(t => t.IsDefined(typeof(BepInPlugin), false));
((BasePlugin)System.Activator.CreateInstance(plugin)).Load();
Player.PlayerManager.LocalPlayer = new() { m_courseNode = new(new(1), new(1)) };
var spitter = new GameObject().AddComponent<InfectionSpitter>();
(spitter.m_courseNode, spitter.m_purrLoopPlaying) = (new(new(2), new(5)), true);
GTFO.API.EventAPI.RaiseExpeditionStarted();

// A door status puts a weak door on a new parent of the hit object; a null hit leaves the collider
// null.
GlueGunProjectile Blob(Land land, GameObject hit, eDoorStatus? door = null)
{
	if (door is eDoorStatus status)
		(hit.parent = new()).AddComponent<LG_WeakDoor>().LastStatus = status;
	var blob = new GameObject().AddComponent<GlueGunProjectile>();
	(blob.m_collisionLandingType, blob.m_projLastRayHitCollider) = (land, hit?.AddComponent<Collider>());
	return blob;
}
Blob(Land.Hovering, null);
Blob(Land.Hovering, new());
Blob(Land.Shutter, new(), eDoorStatus.Closed);
Blob(Land.Shutter, new(), eDoorStatus.Open_Destroyed);
ProjectileManager.WantToDestroyGlue(Blob(Land.Hovering, null).SyncID);
CoroutineManager.Advance(260);
Debug.Log($"blobs left: {UnityEngine.Object.FindObjectsOfType<GlueGunProjectile>().Length}");
