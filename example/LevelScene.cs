// The start's level scene: one small floor plan shared by the six levels, built in code with the
// objects, tags, layers, inspector fields and prefabs (inactive templates) that the level's scripts
// look for. Seen from above (x east, z north, one unit about a metre, the floor top at y = 0):
//
//   z=5  +------------+------------+------------+
//        | class room | principal  |  fitness   |   a lamp in every room and in the corridor,
//        |            |  office    |   room     |   its switch by the doorway; doorways between
//        |            |  (phone)   |  (sensor)  |   the rooms at z = 2 and into each room at
//   z=-2 +----    ----+----    ----+----door----+   x = -6, 0, 6 (the last one with a door)
//        | corridor      GhostFace (power line) |
//   z=-5 +------------+------------+------------+
//       x=-9        x=-3          x=3          x=9
using System.Reflection;
using UnityEngine;

public static class LevelScene
{
	const float WallHeight = 2.5f;
	const float WallThickness = 0.2f;
	const float DoorWidth = 1.6f;
	static readonly Vector3 GhostFaceStart = new Vector3(0f, 0f, -3.5f);
	static readonly Vector3 TemplatePlace = new Vector3(50f, 0f, 50f);	// prefabs wait off the floor, at floor height

	static int Layer(string name) { return LayerMask.NameToLayer(name); }

	public static void Build(int level)
	{
		// First, as in the menus: the objects update in this order, and GhostFace reads this frame's touch from it
		new GameObject("InputManager").AddComponent<InputManager>();

		// The floor plan
		Box("Floor", "floor", "floor", new Vector3(0f, -0.5f, 0f), new Vector3(18f, 1f, 10f), false);
		Room("class room", -6f, -2f, 6f, 7f);
		Room("principal office", 0f, -2f, 6f, 7f);
		Room("fitness room", 6f, -2f, 6f, 7f);
		Room("corridor", 0f, -5f, 18f, 3f);

		WallX(-5f, -9f, 9f);						// south
		WallX(5f, -9f, 9f);							// north
		WallZ(-9f, -5f, 5f);						// west
		WallZ(9f, -5f, 5f);							// east
		WallX(-2f, -9f, 9f, -6f, 0f, 6f);			// rooms / corridor, a doorway into each room
		WallZ(-3f, -2f, 5f, 2f);					// class room / principal office
		WallZ(3f, -2f, 5f, 2f);						// principal office / fitness room

		Lamp("Lamp class room", new Vector3(-6f, 2.4f, 1.5f), new Vector3(6f, 4f, 7f), new Vector3(-4.5f, 1.2f, -1.55f));
		Lamp("Lamp principal office", new Vector3(0f, 2.4f, 1.5f), new Vector3(6f, 4f, 7f), new Vector3(1.5f, 1.2f, -1.55f));
		Lamp("Lamp fitness room", new Vector3(6f, 2.4f, 1.5f), new Vector3(6f, 4f, 7f), new Vector3(7.5f, 1.2f, -1.55f));
		Lamp("Lamp corridor", new Vector3(0f, 2.4f, -3.5f), new Vector3(18f, 4f, 3f), new Vector3(-1.5f, 1.2f, -4.55f));

		GameObject phone = Box("Phone", "phone", "Default", new Vector3(0f, 0.9f, 4.4f), new Vector3(0.4f, 0.3f, 0.4f), false);
		phone.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));	// faces into the office: victims answer it from z = 4
		phone.AddComponent<Phone>();
		phone.AddComponent<AudioSource>();

		GameObject powerLine = Box("PowerLine", "power line", "Default", new Vector3(1f, 1.2f, -4.6f), new Vector3(0.8f, 0.6f, 0.3f), false);
		powerLine.AddComponent<PowerLine>();
		powerLine.AddComponent<MeshRenderer>();

		GameObject sensor = new GameObject("MotionSensor");
		sensor.transform.position = new Vector3(6f, 2.2f, 4.7f);
		sensor.AddComponent<MotionSensor>();
		AddSwitch(sensor.transform, new Vector3(4.5f, 1.2f, 4.55f));

		GameObject door = Box("Door fitness room", "Untagged", "Ignore Raycast", new Vector3(6f, 1.1f, -2f), new Vector3(DoorWidth, 2.2f, WallThickness), true);
		GameObject doorLock = new GameObject("DoorLock");
		doorLock.transform.parent = door.transform;
		doorLock.transform.position = door.transform.position;
		doorLock.AddComponent<DoorLock>();

		// Three spawn points a room (levels have up to eight victims), facing away from the corridor
		// so that nobody sees GhostFace through a doorway the moment the level starts
		float[] roomX = { -6f, 0f, 6f };
		for (int r = 0; r < roomX.Length; r++)
		{
			SpawnPoint(new Vector3(roomX[r] - 1.5f, 0f, 3.5f), 45f);
			SpawnPoint(new Vector3(roomX[r] + 1.5f, 0f, 1.5f), 315f);
			SpawnPoint(new Vector3(roomX[r] + 2f, 0f, -0.5f), 0f);
		}

		new GameObject("AstarPath").AddComponent<AstarPath>();

		GameObject ghostFace = BuildGhostFace();

		GameObject camera = Scenes.AddCamera("Camera");
		camera.GetComponent<Camera>().fieldOfView = 45f;
		// Where CameraBehaviour keeps it: GhostFace + (0, 0, 1) - (2.5, -4.3, 4.8), looking down at him
		camera.transform.position = GhostFaceStart + new Vector3(-2.5f, 4.3f, -3.8f);
		camera.transform.rotation = new Quaternion(0.3f, 0.2f, -0.1f, 0.9f);
		camera.AddComponent<CameraBehaviour>().followTarget = ghostFace.transform;

		// The level's rules: Score first, GameStateManager reads it
		GameObject runner = new GameObject("LevelRunner");
		runner.AddComponent<Score>();
		GameStateManager game = runner.AddComponent<GameStateManager>();
		game.Level = level;
		game.isTesting = false;
		game.VictimSlashQTE = Template("VictimSlashQTE").AddComponent<SlashVictimQTE>().transform;
		runner.AddComponent<Sound>();
		runner.AddComponent<RoomQueries>();
		VictimSpawner spawner = runner.AddComponent<VictimSpawner>();
		spawner.victimTypesToSpawn = Constants.LevelVictims[level - 1].victimList.ToArray();
		spawner.jockPrefab = VictimTemplate(Victim.VictimType.Jock);
		spawner.maleArtStudentPrefab = VictimTemplate(Victim.VictimType.MaleArtStudent);
		spawner.maleNerdPrefab = VictimTemplate(Victim.VictimType.MaleNerd);
		spawner.filmBuffPrefab = VictimTemplate(Victim.VictimType.FilmBuff);
		spawner.stonerPrefab = VictimTemplate(Victim.VictimType.Stoner);
		spawner.copPrefab = VictimTemplate(Victim.VictimType.Cop);
		spawner.cheerleaderPrefab = VictimTemplate(Victim.VictimType.Cheerleader);
		spawner.slutPrefab = VictimTemplate(Victim.VictimType.Slut);
		spawner.nerdGirlPrefab = VictimTemplate(Victim.VictimType.FemaleNerd);
		spawner.femaleArtStudentPrefab = VictimTemplate(Victim.VictimType.FemaleArtStudent);
		spawner.gothPrefab = VictimTemplate(Victim.VictimType.Goth);
		spawner.preppyGirlPrefab = VictimTemplate(Victim.VictimType.PreppyGirl);
	}

	static GameObject BuildGhostFace()
	{
		GameObject gf = new GameObject("GhostFace");
		gf.tag = "Player";
		gf.layer = Layer("player");
		gf.transform.position = GhostFaceStart;
		Character(gf);
		gf.AddComponent<Animation>();
		gf.AddComponent<GhostFaceAnim>();
		gf.AddComponent<AudioSource>();
		gf.AddComponent<MeshRenderer>();
		gf.AddComponent<Seeker>();
		AIFollow follow = gf.AddComponent<AIFollow>();
		follow.speed = 1.2f;					// GhostFace's walk speed
		follow.pickNextWaypointDistance = 0.5f;	// follow the grid path closely: nothing stops a walker at a wall
		Visibility visibility = gf.AddComponent<Visibility>();
		visibility.rayCastLayerMask = (1 << Layer("walls")) | (1 << Layer("player"));
		GhostFace ghostFace = gf.AddComponent<GhostFace>();
		ghostFace.mask = (1 << Layer("floor")) | (1 << Layer("victims")) | (1 << Layer("Default"));
		ghostFace.target = Ring("GhostFaceMoveTarget", Color.white).transform;
		GameObject statusRing = Template("GhostFaceStatusRing");
		statusRing.transform.position = TemplatePlace + new Vector3(0f, 0.03f, 0f);
		statusRing.AddComponent<MeshRenderer>();
		GhostFaceStatusRing status = statusRing.AddComponent<GhostFaceStatusRing>();
		status.litColor = Color.white;
		status.unlitColor = new Color(0.4f, 0.4f, 0.4f, 1f);
		ghostFace.statusRingPrefab = statusRing.transform;
		GameObject blood = Template("BloodParticles");
		blood.AddComponent<ParticleEmitter>();
		// a [SerializeField] private field, set as the scene file sets it
		typeof(GhostFace).GetField("bloodParticles", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ghostFace, blood.transform);
		return gf;
	}

	/// <summary>An inactive victim prefab of the given type, with what Victim and its parts look up.</summary>
	static Transform VictimTemplate(Victim.VictimType type)
	{
		GameObject v = Template(type.ToString());
		v.tag = "victim";
		v.layer = Layer("victims");
		Character(v);
		v.AddComponent<Animation>();
		v.AddComponent<MaleVictimAnim>();
		v.AddComponent<AudioSource>();
		v.AddComponent<MeshRenderer>();
		v.AddComponent<Seeker>();
		AIFollow follow = v.AddComponent<AIFollow>();
		follow.speed = 1.0f;					// Victim.walkSpeed
		follow.pickNextWaypointDistance = 0.5f;
		v.AddComponent<Fear>();
		v.AddComponent<Vision>();
		v.AddComponent<Hearing>();
		v.AddComponent<Memory>();
		Victim victim = type == Victim.VictimType.Cop ? v.AddComponent<Cop>() : v.AddComponent<Victim>();
		victim.victimType = type;
		victim.fearRingPrefab = Ring("FearRing " + type, Color.green).transform;
		victim.targetIndicatorPrefab = Template("TargetIndicator " + type).AddComponent<TargetIndicator>().transform;

		GameObject tap = Child(v.transform, "Tap", Vector3.zero);
		tap.tag = "victim tap";
		tap.layer = Layer("victims");
		BoxCollider tapBox = tap.AddComponent<BoxCollider>();
		tapBox.center = new Vector3(0f, 0.9f, 0f);
		tapBox.size = new Vector3(1.2f, 1.8f, 1.2f);
		tapBox.isTrigger = true;

		if (type == Victim.VictimType.Cop)
		{
			// The bones Cop.Awake walks down to the left hand, and the gun with its muzzle light
			Transform bone = v.transform;
			foreach (string name in "Cop/Root/Waist/Chest/ShoulderBone/Left_Keybone/Left_Shoulder/Left_Elbow/Left_Hand".Split('/'))
				bone = Child(bone, name, v.transform.position + new Vector3(0.3f, 1.0f, 0.2f) - bone.position).transform;
			GameObject gun = Child(v.transform, "Gun", new Vector3(0.3f, 1.0f, 0.4f));
			gun.AddComponent<Light>();
			Child(gun.transform, "cop_gun", Vector3.zero).AddComponent<MeshRenderer>();
		}
		return v.transform;
	}

	/// <summary>Capsule and character controller, a character's size (feet at the object's position).</summary>
	static void Character(GameObject go)
	{
		CharacterController controller = go.AddComponent<CharacterController>();
		controller.radius = 0.35f;
		controller.height = 1.8f;
		controller.center = new Vector3(0f, 0.9f, 0f);
		CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
		capsule.radius = 0.5f;
		capsule.height = 1.8f;
		capsule.center = new Vector3(0f, 0.9f, 0f);
	}

	/// <summary>An inactive ring prefab drawn on the floor (FearRing: victims' fear, GhostFace's move target).</summary>
	static GameObject Ring(string name, Color normal)
	{
		GameObject ring = Template(name);
		ring.transform.position = TemplatePlace + new Vector3(0f, 0.02f, 0f);
		ring.AddComponent<MeshRenderer>();
		FearRing fearRing = ring.AddComponent<FearRing>();
		fearRing.normalColor = normal;
		fearRing.rattledColor = new Color(1f, 1f, 0f, 1f);
		fearRing.scaredColor = new Color(1f, 0.5f, 0f, 1f);
		fearRing.terrifiedColor = Color.red;
		fearRing.copColor = Color.blue;
		return ring;
	}

	static GameObject Template(string name)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		go.transform.position = TemplatePlace;
		return go;
	}

	/// <summary>A child object at a world position; children of a template are inactive too.</summary>
	static GameObject Child(Transform parent, string name, Vector3 offset)
	{
		GameObject go = new GameObject(name);
		if (!parent.gameObject.active)
			go.active = false;
		go.transform.parent = parent;
		go.transform.position = parent.position + offset;
		return go;
	}

	static GameObject Box(string name, string tag, string layer, Vector3 center, Vector3 size, bool trigger)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.layer = Layer(layer);
		go.transform.position = center;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	/// <summary>A room: a trigger over its floor area (x centre, z of its south side, width, depth).</summary>
	static void Room(string name, float x, float zSouth, float width, float depth)
	{
		GameObject room = Box("Room " + name, "room", "Ignore Raycast", new Vector3(x, 1.5f, zSouth + depth / 2f), new Vector3(width, 4f, depth), true);
		room.AddComponent<Room>().roomName = name;
	}

	/// <summary>A wall along x at the given z, from x0 to x1, with doorways centred at the given x.</summary>
	static void WallX(float z, float x0, float x1, params float[] doorways)
	{
		float start = x0;
		foreach (float d in doorways)
		{
			WallPiece(new Vector3((start + d - DoorWidth / 2f) / 2f, 0f, z), new Vector3(d - DoorWidth / 2f - start, 0f, WallThickness));
			start = d + DoorWidth / 2f;
		}
		WallPiece(new Vector3((start + x1) / 2f, 0f, z), new Vector3(x1 - start, 0f, WallThickness));
	}

	/// <summary>A wall along z at the given x, from z0 to z1, with doorways centred at the given z.</summary>
	static void WallZ(float x, float z0, float z1, params float[] doorways)
	{
		float start = z0;
		foreach (float d in doorways)
		{
			WallPiece(new Vector3(x, 0f, (start + d - DoorWidth / 2f) / 2f), new Vector3(WallThickness, 0f, d - DoorWidth / 2f - start));
			start = d + DoorWidth / 2f;
		}
		WallPiece(new Vector3(x, 0f, (start + z1) / 2f), new Vector3(WallThickness, 0f, z1 - start));
	}

	static void WallPiece(Vector3 footCenter, Vector3 size)
	{
		GameObject wall = Box("Wall", "Untagged", "walls", footCenter + new Vector3(0f, WallHeight / 2f, 0f),
			new Vector3(size.x, WallHeight, size.z), false);
		wall.AddComponent<MeshRenderer>();
		wall.AddComponent<WallBehaviour>();
	}

	/// <summary>A lamp whose collider is the area it lights, with its light and a switch to tap.</summary>
	static void Lamp(string name, Vector3 position, Vector3 litArea, Vector3 switchPosition)
	{
		GameObject lamp = new GameObject(name);
		lamp.tag = "lamp";
		lamp.layer = Layer("Ignore Raycast");
		lamp.transform.position = position;
		BoxCollider area = lamp.AddComponent<BoxCollider>();
		area.center = new Vector3(0f, -0.9f, 0f);
		area.size = litArea;
		area.isTrigger = true;
		lamp.AddComponent<Light>();
		lamp.AddComponent<LampState>();
		AddSwitch(lamp.transform, switchPosition);
	}

	/// <summary>A switch to tap, a child of what it turns on and off, a little off the wall so that one can reach it.</summary>
	static void AddSwitch(Transform attachedTo, Vector3 position)
	{
		GameObject s = Child(attachedTo, "Switch", position - attachedTo.position);
		s.tag = "switch";
		s.layer = Layer("Default");
		BoxCollider box = s.AddComponent<BoxCollider>();
		box.size = new Vector3(0.5f, 0.5f, 0.5f);
		box.isTrigger = true;	// taps and looks find it; it does not stop a character who comes to reach it
		s.AddComponent<MeshRenderer>();
		s.AddComponent<Switch>();
	}

	static void SpawnPoint(Vector3 position, float yaw)
	{
		GameObject point = new GameObject("SpawnPoint");
		point.tag = "SpawnPoint";
		point.transform.position = position;
		point.transform.rotation = Quaternion.Euler(new Vector3(0f, yaw, 0f));
	}
}
