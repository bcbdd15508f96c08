/*
 * Checks the zombies that the enemy manager clones from the prefab: spawning, skins, chasing,
 * chainsaw damage and respawning. Zombies are found through Example's scene queries, and Scene.Run
 * rebuilds the scene for each test. Contacts are fed as the ground and saw words, or by calling
 * the zombie's handlers directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ZombieTests
{
	static ZombieScript[] Zombies => Example.Zombies().ToArray();

	[Fact]
	public void ThirtyZombiesSpawnAroundZeroAtTheSpawnsHeightAndAreLogged()
	{
		// The opening frame's first 30 printed lines are expected to be the spawn positions, in
		// scene order.
		string[] log = Scene.Run("").Split('\n');
		ZombieScript[] zombies = Zombies;
		Assert.Equal(30, zombies.Length);
		for(int i = 0; i < 30; i++)
		{
			Vector3 p = zombies[i].transform.position;
			Assert.Equal($"{p.x}, 5, {p.z}", log[i]);
			Assert.True(p.y == 5 && new Vector3(p.x, 0, p.z).magnitude <= 100);
		}
	}

	[Fact]
	public void EachZombieWearsOneOfTheThreeSkinsAtFullHealth()
	{
		Scene.Run("");
		string[] skins = { "Textures/zombie_tex", "Textures/zombie_tex_01", "Textures/zombie_tex_02" };
		Assert.All(Zombies, zombie => Assert.Contains(zombie.transform.Find("zombie").Find("Armature").Find("Master").renderer.material.mainTexture.name, skins));
		ZombieScript z = Zombies[0];
		z.hitWithChainsaw(99);
		z.transform.position = new Vector3(0, 50, 0);
		Scene.Frame("");
		Assert.Equal(50, z.transform.position.y);
	}

	[Fact]
	public void GroundedZombiesChaseThePlayerWithinRangeAndAirborneOnesFall()
	{
		Scene.Run("");
		ZombieScript near = Zombies[0], far = Zombies[1];
		Assert.Equal(new Vector3(0, -2, 0), near.rigidbody.velocity);
		near.transform.position = new Vector3(0, 1, 30);
		near.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
		far.transform.position = new Vector3(150, 1, 0);
		Scene.Frame("ground");
		// Velocities are cleared after the ground frame, so the assertions see only what the next
		// frame sets.
		near.rigidbody.velocity = far.rigidbody.velocity = Vector3.zero;
		Scene.Frame("");
		Assert.True(near.rigidbody.velocity.x > 0 && Mathf.Abs(near.rigidbody.velocity.z) < 0.001F && near.rigidbody.velocity.y == 0);
		Assert.True(near.rigidbody.angularVelocity.y > 0);
		// far, 150 away, is expected to stay still.
		Assert.Equal(Vector3.zero, far.rigidbody.velocity);
	}

	[Fact]
	public void ChainsawDamageDependsOnContact()
	{
		Scene.Run("");
		ZombieScript z = Example.Nearest();
		Vector3 before = z.transform.position;
		Scene.Bike.rigidbody.velocity = new Vector3(0, 60, 10);
		// The first saw frame sends OnTriggerEnter and the held second one sends OnTriggerStay.
		// The counts 11 and 13 are expected after each.
		Scene.Frame("saw");
		Assert.Equal(11, z.particleEmitter.particleCount);
		Vector3 moved = z.transform.position - before;
		Assert.True(Mathf.Abs(moved.x) <= 0.15F && Mathf.Abs(moved.y) <= 0.15F && Mathf.Abs(moved.z) <= 0.15F);
		Scene.Bike.rigidbody.velocity = new Vector3(0, 60, 10);
		Scene.Frame("saw");
		Assert.Equal(13, z.particleEmitter.particleCount);
		Collider chainsaw = Scene.Part<Collider>("Chainsaw"), other = Scene.Part<Collider>("FrontWheelCollider");
		// Collision contacts are tried by calling the handlers directly: the chainsaw adds one,
		// and any other collider adds nothing.
		z.OnCollisionEnter(new Collision { contacts = new[] { new ContactPoint { otherCollider = chainsaw } } });
		Assert.Equal(14, z.particleEmitter.particleCount);
		z.OnCollisionEnter(new Collision { contacts = new[] { new ContactPoint { otherCollider = other } } });
		z.OnTriggerEnter(other);
		Assert.Equal(14, z.particleEmitter.particleCount);
	}

	[Fact]
	public void DeadOrFallenZombiesRespawnInTheCityAtFullHealth()
	{
		Scene.Run("");
		ZombieScript z = Zombies[0];
		z.hitWithChainsaw(100);
		Scene.Frame("");
		Vector3 p = z.transform.position;
		Assert.True(p.y == 3 && Mathf.Abs(p.x) <= 300 && Mathf.Abs(p.z) <= 300);
		// 99 damage leaves the zombie alive where it was put. One more point kills it, and it
		// respawns at height 3.
		z.hitWithChainsaw(99);
		z.transform.position = new Vector3(0, 50, 0);
		Scene.Frame("");
		Assert.Equal(50, z.transform.position.y);
		z.hitWithChainsaw(1);
		Scene.Frame("");
		Assert.Equal(3, z.transform.position.y);
		// At height -1001 it respawns too, with no damage dealt.
		z.transform.position = new Vector3(0, -1001, 0);
		Scene.Frame("");
		Assert.Equal(3, z.transform.position.y);
	}
}
