/*
 * Shows the world map background and runs a one-off background change driven by a phase counter.
 * create does not call init; init picks the image from event status 10, where a value of 1 selects
 * world_image2. initChangeBack adds a transparent world_image3 layer and a particle manager;
 * updateChangeBack is then called each frame and returns true once finished. Phase 0 crossfades
 * for 3 s, phases 1–4 each play one firework for 1 s, and phase 5 fades the system layer to black
 * for 3 s. delete destroys the particles and all children.
 */
using UnityEngine;

public class WorldBackLayer : BaseLayer
{
	public EventExcute eventExecute;
	public GameSprite worldBack;
	public GameSprite worldBack2;

	private float time = 0;
	private int phase = 0;
	/// <summary>
	/// Records whether the sound for the current firework has played; initHanabiEffect clears it.
	/// </summary>
	private bool seend = false;

	private ParticleManager par_mger;
	public static WorldBackLayer create(EventExcute eventexecute)
	{
		GameObject obj = new GameObject("WorldBackLayer");
		WorldBackLayer ret = obj.AddComponent<WorldBackLayer>();
		ret.setObjectType(ret.GetType());
		ret.eventExecute = eventexecute;
		return ret;
	}

	// Use this for initialization
	void Start()
	{
		baseStart();
	}
	
	// Update is called once per frame
	void Update()
	{
		baseUpdate();
	}

	public void init()
	{
		if (eventExecute.dao.getEventStatusById(10) == 1)
		{
			worldBack = GameSprite.create("worldmap/world_image2");
		}
		else
		{
			worldBack = GameSprite.create("worldmap/world_image");
		}
		worldBack.name = "worldBack";

		worldBack.setPosition(320, 480, -9);
		addChild(worldBack);

	}

	public void update()
	{
		
	}

	public void initChangeBack()
	{
		worldBack2 = GameSprite.create("worldmap/world_image3");
		worldBack2.name = "worldBack2";
		worldBack2.setPosition(320, 480, -10);
		worldBack2.setColor(1, 1, 1, 0);
		addChild(worldBack2);
		time = 0f;
		phase = 0;
		par_mger = ParticleManager.create();
		
		par_mger.preLoad("hanabi");

	}

	public bool updateChangeBack()
	{
		if (phase == 0)
		{
			updateChangeBackColor();
		}
		else if (phase == 1)
		{
			updateHanabiEffect();
		}
		else if (phase == 2)
		{
			updateHanabiEffect();
		}
		else if (phase == 3)
		{
			updateHanabiEffect();
		}
		else if (phase == 4)
		{
			updateHanabiEffect();
		}else if (phase == 5)
		{
			updateFadeOut();
		}
		else
		{
			return true;
		}
		return false;
	}

	private void updateChangeBackColor()
	{
		time += Time.deltaTime;
		// Opacity rises linearly over 3 s; at time 1.5, worldBack2 and worldBack are both at 0.5.
		float op = time / 3f;
		op = op < 0 ? 0 : op;
		op = op > 1 ? 1 : op;
		worldBack2.setOpacity(op);
		worldBack.setOpacity(1 - op);

		if (time >= 3f)
		{
			time = 0;
			worldBack2.setOpacity(1);
			worldBack.setOpacity(0);
			phase++;
			// The first firework starts on the same frame that phase becomes 1.
			initHanabiEffect();
			time = 0;
		}
	}

	public void initHanabiEffect()
	{
		string resPath = "hanabi";
		Vector3 pos = new Vector3(0, 0, 0);
		// Phases 1–4 map to hanabi, hanabi2, hanabi3 and hanabi4. Any other phase keeps "hanabi"
		// at the origin.
		if (phase == 1)
		{
			resPath = "hanabi";
			pos = new Vector3(320, 620, -100);
		}
		if (phase == 2)
		{
			resPath = "hanabi2";
			pos = new Vector3(160, 720, -100);
		}
		if (phase == 3)
		{
			resPath = "hanabi3";
			pos = new Vector3(480, 520, -100);
		}
		if (phase == 4)
		{
			resPath = "hanabi4";
			pos = new Vector3(320, 620, -100);
		}

		GameParticle evPar = par_mger.addParticle(resPath);
		addChild(evPar);
		evPar.setLoop(false);
		evPar.setLayer(getLayer());
		if (evPar.getParticleShake() != null)
		{
			evPar.getParticleShake().setTarget(this);
		}
		evPar.clear();

		evPar.setPosition(pos);
		evPar.updateAllForced();
		evPar.play();
		
		seend = false;
	}

	public void updateHanabiEffect()
	{
		time += Time.deltaTime;
		if (time >= 0.5f && !seend)
		{
			seend = true;
			SoundUtil.playSE("hanabi");
		}
		// When phase 4 ends, phase 5 starts no particle, and updateChangeBack moves on to the
		// fade.
		if (time >= 1f)
		{
			time = 0;
			phase++;
			if (phase < 5)
			{
				initHanabiEffect();
			}
		}

	}
	public void updateFadeOut()
	{
		time += Time.deltaTime;
		float op = time / 3f;
		op = op < 0 ? 0 : op;
		op = op > 1 ? 1 : op;

		eventExecute.systemLayer.frontColor(new Color(0, 0, 0, op));
		if (time >= 3f)
		{
			time = 0;
			// Once phase reaches 6, updateChangeBack returns true, and the black front color stays
			// set.
			eventExecute.systemLayer.frontColor(new Color(0, 0, 0, op));
			phase++;
			time = 0;
		}
	}


	public void delete()
	{
		if (par_mger != null)
		{
			par_mger.destoryAll();
			par_mger = null;
		}
		removeChildAll();
	}
}
