// The fighting parts of the level's prefabs, as Unity's prefab files would hold them: weapons, shots, bombs, fire, shields, obstacles and effects, with blank art.
using UnityEngine;
using Ixrito.CellEngine;

public static class FightPrefabs
{
	/// <summary>Raw layers the fighting code tests: what zombies go for, the zombie sword that breaks things, and what lets pirates strike.</summary>
	public const int TARGET_LAYER = 9;
	public const int ZOMBIE_SWORD_LAYER = 13;
	public const int UNBLOCK_LAYER = 26;

	public static void Register()
	{
		Engine.RegisterPrefab("Prefabs/ZombiesVsPirates/Bullet", Bullet);
		Engine.RegisterPrefab("Prefabs/ZombiesVsPirates/Bomb", Bomb);
		Engine.RegisterPrefab("Prefabs/Fire", Fire);
		foreach (string effect in new string[] { "Prefabs/Coins", "Prefabs/ZombieDeath", "Prefabs/ZombiesVsPirates/RockHit",
			"Prefabs/ZombiesVsPirates/WoodHit", "Prefabs/ZombiesVsPirates/ShieldDestroyed" })
			Engine.RegisterPrefab(effect, () => Art(effect.Substring(effect.LastIndexOf('/') + 1)));
	}

	/// <summary>An object with a blank sprite.</summary>
	public static GameObject Art(string name, GameObject parent = null, float x = 0f, float y = 0f)
	{
		GameObject go = Build.Obj(name, parent, x, y);
		Build.Add<SpriteRenderer>(go).sprite = Prefabs.Blank(name);
		return go;
	}

	/// <summary>
	/// A cell shape's weapons. A zombie's look is its claw and takes blades and blasts (3D); its sword, out on the strike's
	/// event frame, breaks obstacles and shields. A pirate's sword is out while it strikes; guns shoot; the bomber's beat
	/// throws its bombs.
	/// </summary>
	public static void Arm(GameObject shape, string name)
	{
		if (name.StartsWith("Zombie"))
		{
			shape.layer = SETTINGS.BAIT_ARM_LAYER;
			Build.Add<SphereCollider>(shape, "_isTrigger", true);
			Blade(shape, "Sword", -0.7f, ZOMBIE_SWORD_LAYER).tag = "ZOMBIE_SWORD";
		}
		else if (name.EndsWith("Sword"))
		{
			Build.Add<AttackMode>(shape).Mode = AttackMode.MODE.SWORD;
			Blade(shape, "Blade", 0.7f, SETTINGS.WEAPON_CLAW_LAYER);
		}
		else if (name == "Pirate3" || name == "Pirate6")
			Build.Add<AttackMode>(shape).Mode = AttackMode.MODE.GUN;
		else if (name == "Pirate5")
			Build.Add<AttackMode>(shape).Mode = AttackMode.MODE.NONE;
	}

	static GameObject Blade(GameObject shape, string name, float x, int layer)
	{
		GameObject blade = Build.Obj(name, shape, x, 0f);
		blade.layer = layer;
		Build.Add<BoxCollider>(blade, "_isTrigger", true, "_enabled", false);
		return blade;
	}

	/// <summary>A pirate's shield: a body of its own, broken through its DestructableObject (health set by the spawn point).</summary>
	public static void Shield(GameObject container)
	{
		GameObject shield = Art("Shield", container, 0.5f, 0f);
		Build.Add<Rigidbody2D>(shield).gravityScale = 0f;
		Destructable(shield, EffectManager.EFFECT.SHIELD_DESTROYED);
	}

	/// <summary>A rock or barrel on a piece: zombies go for it, and their swords break it.</summary>
	public static void Obstacle(GameObject piece, string name, float x, float y, EffectManager.EFFECT effect)
	{
		GameObject go = Art(name, piece, x, y);
		go.layer = TARGET_LAYER;
		Build.Add<BoxCollider2D>(go, "_isTrigger", true);
		Destructable(go, effect)._health = 5f;
	}

	/// <summary>The part that takes the hits, under what it destroys, which is under what holds the effect.</summary>
	static DestructableObject Destructable(GameObject parent, EffectManager.EFFECT effect)
	{
		GameObject go = Build.Obj("Destructable", parent);
		Build.Add<BoxCollider>(go, "_isTrigger", true);
		return Build.Add<DestructableObject>(go, "_animation", Build.Add<Animation>(go, "_length", 0.3f), "DestroyEffect", effect);
	}

	/// <summary>A gun pirate's shot, flying at the herd; a zombie it hits takes it.</summary>
	static GameObject Bullet()
	{
		GameObject go = Art("Bullet");
		go.layer = SETTINGS.WEAPON_SHOT_LAYER;
		Build.Add<CircleCollider2D>(go, "_isTrigger", true, "_radius", 0.2f);
		Build.Add<Bullet>(go, "_speed", new Vector3(4f, 0f, 0f));
		return go;
	}

	/// <summary>A thrown bomb: its blast (a shot that stays) and its push start small and grow to their ranges.</summary>
	static GameObject Bomb()
	{
		GameObject go = Build.Obj("Bomb");
		GameObject sprite = Art("Sprite", go);
		GameObject push = Build.Obj("Push", go);
		CircleCollider2D pushCollider = Build.Add<CircleCollider2D>(push, "_radius", 0.1f);
		push.SetActive(false);
		GameObject damage = Build.Obj("Damage", go);
		damage.layer = SETTINGS.WEAPON_SHOT_LAYER;
		damage.tag = SETTINGS.BOMB_TAG;
		SphereCollider damageCollider = Build.Add<SphereCollider>(damage, "_isTrigger", true, "_radius", 0.1f);
		damage.SetActive(false);
		Build.Add<Bomb>(go, "_push", pushCollider, "_damage", damageCollider, "_sprite", sprite, "_explosionPrefab", Art("Explosion"));
		return go;
	}

	/// <summary>A campfire: the fire shape, on the layer that sets zombies burning.</summary>
	static GameObject Fire()
	{
		GameObject go = Prefabs.Shape("Fire");
		go.layer = SETTINGS.PIRANHA_SPIT_LAYER;
		return go;
	}
}
