/*
 * Runs a physics-driven enemy that gets a random skin at start. When grounded and within 100 units
 * of the player, it pushes forward and turns toward the player in pulses. Chainsaw contact lowers
 * its health, scaled by the player's speed for triggers. When health falls below 1 or its height
 * drops below -1000, it respawns at a random point with full health.
 */
using UnityEngine;

using System;
using UnityScript.Lang;
using Boo.Lang.Runtime;


[Serializable]
public class ZombieScript : MonoBehaviour
{

	public float speed = 2000F;
	public float anglerSpeed = 2300F;
	public float gravity = 100F;
	public float health = 100;
	private float speedWave;
	private float angleWave;
	private CharacterController character;
	private bool isKnockdown;
	private bool isGrounded;
	private bool isDead;
	private GameObject player;
	private float currentHealth;
	private UnityScript.Lang.Array skins;
	
	public virtual void Start()
	{
		currentHealth = health;
		player = GameObject.FindWithTag("Player");
		skins = new UnityScript.Lang.Array();
		skins.Push(Resources.Load(("Textures/zombie_tex")));
		skins.Push(Resources.Load(("Textures/zombie_tex_01")));
		skins.Push(Resources.Load(("Textures/zombie_tex_02")));
		// Scaling by length - 0.001 keeps Random.value = 1 from giving index 3 on a three-item list.
		int index = Mathf.FloorToInt(UnityEngine.Random.value * (skins.length - 0.001F));
		transform.Find("zombie").transform.Find("Armature").transform.Find("Master").renderer.material.mainTexture = (RuntimeServices.Coerce(skins[index],typeof(Texture)) as Texture);
	}
	
	public virtual void Update()
	{
		// Any health below 1 counts as dead.
		if(!(currentHealth >= 1))
		{
			Dead();
		}
		if (!(transform.position.y >= -1000))
		{
			Dead();
		}
	}
	
	public virtual void FixedUpdate()
	{
		if(isKnockdown)
		{
			return;
		}
		// isGrounded is set by OnCollisionStay and cleared after each driving step, so the zombie
		// moves only on steps that follow a fresh contact.
		if(!isGrounded)
		{
			rigidbody.AddForce(new Vector3(0, - 1, 0) * gravity);
		}
		else
		{
			Vector3 playerPos = player.transform.position - transform.position;
			if(!(playerPos.magnitude <= 100))
			{
				return;
			}
			// speedWave counts steps as degrees from 0 to 360. Taking |sin| makes the push peak
			// twice per cycle: full speed at 90 and 270, none at 0 and 180.
			speedWave += 1;
			if(!(speedWave <= 360))
			{
				speedWave = 0;
			}
			float calSpeedWave = Mathf.Deg2Rad * speedWave;
			rigidbody.AddRelativeForce(Vector3.forward * Mathf.Abs(Mathf.Sin(calSpeedWave)) * speed);
			angleWave += 1;
			if(!(angleWave <= 360))
			{
				angleWave = 0;
			}
			calSpeedWave = Mathf.Deg2Rad * angleWave;
			Vector3 lookDirection = transform.forward;
			// Both angles are measured from +z in the XZ plane. DeltaAngle gives their signed
			// difference in -180 to 180, and the torque uses its negative to turn toward the
			// player, scaled by |cos| of the second counter.
			float targetAngle = Mathf.Atan2(playerPos.x, playerPos.z) * Mathf.Rad2Deg;
			float lookAngle = Mathf.Atan2(lookDirection.x, lookDirection.z) * Mathf.Rad2Deg;
			float angleMoveInterval = Mathf.DeltaAngle(targetAngle, lookAngle);
			rigidbody.AddRelativeTorque(Vector3.up * Mathf.Abs(Mathf.Cos(calSpeedWave)) * anglerSpeed * -angleMoveInterval);
			isGrounded = false;
		}
	}
	
	public virtual void OnCollisionStay()
	{
		isGrounded = true;
	} // OnCollisionStay
	
	public virtual void OnCollisionEnter(Collision collision)
	{
		foreach(ContactPoint contact in collision.contacts)
		{
			if(contact.otherCollider.name == "Chainsaw")
			{
				hitWithChainsaw(1);
				break;
			}
		}
	} // OnCollisionEnter
	
	public virtual void OnTriggerEnter(Collider other)
	{
		if(other.name == "Chainsaw")
		{
			// On entering the trigger, the damage equals the player's speed. While the zombie
			// stays inside, it takes a third of that on every call.
			hitWithChainsaw(player.rigidbody.velocity.magnitude);
			Debug.Log(player.rigidbody.velocity.magnitude);
		}
	} // OnTriggerEnter
	
	public virtual void OnTriggerStay(Collider other)
	{
		if(other.name == "Chainsaw")
		{
			hitWithChainsaw(player.rigidbody.velocity.magnitude / 3);
		}
	} // OnTriggerStay
	
	public virtual void hitWithChainsaw(float damage)
	{
		float knockForce = 0.3F;
		currentHealth -= damage;
		// The particle count is damage²/10+1, so damage 10 gives 11. The checked cast throws on
		// values too large for an int.
		particleEmitter.Emit((checked((int)(damage * damage / 10 + 1))));
		// Jitters the position by -0.15 to 0.15 on each axis.
		rigidbody.MovePosition(rigidbody.position + new Vector3(UnityEngine.Random.value * knockForce - knockForce / 2, UnityEngine.Random.value * knockForce - knockForce / 2, UnityEngine.Random.value * knockForce - knockForce / 2));
	} // hitWithChainsaw
	
	public virtual void Dead()
	{
		Restart();
	} // Dead
	
	public virtual void Restart()
	{
		currentHealth = health;
		// Respawns with x and z in -300 to 300 at height 3, the same area the minimap shows.
		transform.position = new Vector3(UnityEngine.Random.value * 600 - 300, 3, UnityEngine.Random.value * 600 - 300);
	} // Restart
}
