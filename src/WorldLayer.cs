/*
 * Runs the world-map screen. `init` builds the world system, message window, touch buttons and
 * controller, and `update` is then polled every frame as a small phase machine. While in INIT it
 * waits until `wsys` has a `worldPlain`. It then places the player (a ship in opening mode), the
 * arena, extra scenery and the events whose date window covers the current date. In MAIN it either
 * steps the camera through OpeningData keyframes or slowly circles the arena, and it shows a
 * message while the player's `hitEventId` is set. `delete` tears down `wsys` and unloads the data
 * `init` loaded, so calls go create, init, update, delete.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class WorldLayer : BaseLayer
{
    /// <summary>
    /// Only INIT, MAIN and END are handled by update, and END is the only phase in which update
    /// returns true.
    /// </summary>
    public enum Phase
    {
        INIT,
        MAIN,
        BATTLE_SELECT,
        BATTLE_RESULT,
        EVENT_CHECK,
        END,
    }

    public EventExcute eventExecute;
    public WorldSystem wsys;
    /// <summary>
    /// Turns a touch start point and a current point into a drag vector, an angle and one of eight
    /// way numbers; in auto mode it generates the current point itself.
    /// </summary>
    public class Controller
    {
        public bool isStart;

        public Vector2 startPos = new Vector2(0, 0);
        public Vector2 nowPos = new Vector2(0, 0);

        public bool isAutoMode = true;
        Vector2 autoTouchPosition = new Vector2(0, 0);
        float autoMaxTime;
        float autoTimeCnt;

        public Controller()
        {
        }

        /// <summary>
        /// Resets both positions to the origin and re-enables auto mode; autoTimeCnt and
        /// autoMaxTime keep their values.
        /// </summary>
        public void init()
        {
            startPos = new Vector2(0, 0);
            nowPos = new Vector2(0, 0);

            isStart = false;
            isAutoMode = true;

        }

        public void start(Vector2 pos)
        {
            isStart = true;
            startPos = pos;
        }

        public void touch(Vector2 pos)
        {
            nowPos = pos;
        }

        public void end()
        {
            isStart = false;
        }

        /// <summary>
        /// The first call in auto mode only marks the drag as started at the origin. Later calls
        /// add frame time to autoTimeCnt, and because autoMaxTime starts at 0 the next call already
        /// passes the check. That call restarts the count, sets a 10 second period and puts nowPos
        /// at r·(cos 2π, sin 2π), about (100, 0).
        /// </summary>
        public void updateAuto()
        {
            if (!isAutoMode) return;

            if (!isStart)
            {
                isStart = true;
                startPos = new Vector2(0, 0);
            }
            else
            {
                float maxTime = 10;
                float rateTime = Time.deltaTime / maxTime * 360;

                autoTimeCnt += Time.deltaTime;
                if (autoTimeCnt > autoMaxTime)
                {
                    autoTimeCnt = 0;
                    autoMaxTime = 10;

                    {
                        float rad = 2 * Mathf.PI;
                        float r = 100;
                        float x = r * Mathf.Cos(rad);
                        float y = r * Mathf.Sin(rad);
                        nowPos = new Vector2(x, y);
                    }

                }
            }
        }

        public Vector2 getDiffPos()
        {
            Vector2 pos = nowPos - startPos;
            return pos;
        }

        /// <summary>
        /// As the angle grows from 0 in 45° sectors centred on multiples of 45, the result runs 6,
        /// 9, 8, 7, 4, 1, 2, 3, the outer ring of a numeric keypad; e.g. 100° falls in 67.5–112.5
        /// and gives 8, and 350° gives 6.
        /// </summary>
        public int getDiffWay()
        {
            float diffDeg = getDegree();

            int way = 0;
            // Ranges share their edges and each later line overwrites earlier ones, so a boundary
            // goes to the later test: 67.5 yields 8 rather than 9, and 22.5 yields 6 from the
            // final line.
            way = (diffDeg >= 22.5f && diffDeg <= 67.5f) ? 9 : way;
            way = (diffDeg >= 67.5f && diffDeg <= 112.5f) ? 8 : way;
            way = (diffDeg >= 112.5f && diffDeg <= 157.5f) ? 7 : way;
            way = (diffDeg >= 157.5f && diffDeg <= 202.5f) ? 4 : way;
            way = (diffDeg >= 202.5f && diffDeg <= 247.5f) ? 1 : way;
            way = (diffDeg >= 247.5f && diffDeg <= 292.5f) ? 2 : way;
            way = (diffDeg >= 292.5f && diffDeg <= 337.5f) ? 3 : way;
            way = (diffDeg >= 337.5f && diffDeg <= 360) ? 6 : way;
            way = (diffDeg >= 0 && diffDeg <= 22.5f) ? 6 : way;

            return way;
        }

        /// <summary>
        /// Shifts the angle from MathUtil by −90° and folds it into 0–360 for getDiffWay.
        /// </summary>
        public float getDegree()
        {


            float diffDeg = MathUtil.getDegree(startPos, nowPos);

            diffDeg -= 90.0f;
            // C# % keeps the sign of the left operand, so 720 is added first to keep the result
            // non-negative; e.g. 45 becomes −45, then 675, then 315.
            diffDeg += 360 * 2;
            diffDeg = diffDeg % 360;

            return diffDeg;
        }



    }

    //プレーヤーオブジェクト
    GameButton btn;
    GameButton doublebtn;

    /// <summary>
    /// Marked isPlayer: the character in normal mode, the ship in opening mode; updateEventMessage
    /// reads its hitEventId and updateOpening sets its facing.
    /// </summary>
    WorldEventObject player;

    WorldMessage worldMessage;

    private string nowAnime = string.Empty;

    private int nowEventId = -1;

    /// <summary>
    /// init switches this to INIT, and update uses wsys and player, which only init and the INIT
    /// step create, so init must run before update.
    /// </summary>
    private Phase phase = Phase.MAIN;

    private bool isOpening = false;

    Controller controller;

    /// <summary>
    /// Seconds counted by updateRotaArena (wrapped every 180 s) or, in opening mode, the time spent
    /// in the current keyframe.
    /// </summary>
    float time;

    /// <summary>
    /// Id of the OpeningData keyframe being approached; updateOpening stops moving the camera once
    /// this passes 19.
    /// </summary>
    int openingPhase;


    //------------------------------
    // 静的作成系
    //------------------------------
    public static WorldLayer create(EventExcute eventexecute)
    {
        return create(eventexecute, false);
    }

    //------------------------------
    // 静的作成系
    //------------------------------
    public static WorldLayer create(EventExcute eventexecute, bool isOpening)
    {
        // Only builds the GameObject and stores the arguments; nothing is loaded until init is
        // called.
        var gb = new GameObject("WorldLayer");
        WorldLayer layer = gb.AddComponent<WorldLayer>();

        layer.setObjectType(layer.GetType());
        layer.eventExecute = eventexecute;
        layer.isOpening = isOpening;

        return layer;
    }

    void Start()
    {
        baseStart();
    }

    void Update()
    {
        baseUpdate();
    }

    //初期化
    public void init()
    {
        // Loaded first because initEventObject iterates WorldEventDataList; delete removes the
        // same key.
        eventExecute.userData.loadData("WorldEventData");

        var world_camera = GameObject.Find("Main Camera").GetComponent<Camera>();

        this.phase = Phase.INIT;
        wsys = WorldSystem.create();
        nowEventId = -1;

        //-----------------------------
        // ワールドメッセージ
        //-----------------------------
        worldMessage = WorldMessage.create();
        worldMessage.setPosition(0, 310, -500);
        worldMessage.setActive(false);
        addChild(worldMessage);

        //-----------------------------
        // ボタン
        //-----------------------------
        btn = GameButton.create(world_camera, new Vector2(640, 780));
        btn.setPosition(0, 880, -20);
        btn.setActionType(GameButton.ACTION_TYPE.DOWN);
        btn.setNormalColor(ColorUtil.colorRGB255(0, 255, 0, 0));
        btn.setTouchColor(ColorUtil.colorRGB255(0, 255, 0, 0));
        addChild(btn);

        // Same size and position as btn but reacting to a double tap, so one screen region carries
        // both gestures.
        doublebtn = GameButton.create(world_camera, new Vector2(640, 780));
        doublebtn.setPosition(0, 880, -20);
        doublebtn.setActionType(GameButton.ACTION_TYPE.DOUBLE_TAP);
        doublebtn.setNormalColor(ColorUtil.colorRGB255(0, 255, 0, 0));
        doublebtn.setTouchColor(ColorUtil.colorRGB255(0, 255, 0, 0));
        addChild(doublebtn);

        //コントローラー
        controller = new Controller();
        controller.init();
        controller.isAutoMode = true;

        //既存の画面を黒にしておく
        eventExecute.systemLayer.frontColor(0, 0, 0, 1f, 0, 0);
        // Blacks out the screen at once; the normal path clears it in the INIT step of update once
        // the world is built, while opening mode does not clear it there.
        eventExecute.systemLayer.updateAllForced();

        if (isOpening)
        {
            // Only updateOpening reads these keyframes; delete unloads them under the same flag.
            eventExecute.userData.loadData("OpeningData");
        }

        updateAllForced();
    }

    private void updateWorldColor()
    {
        // Takes the date from dao and writes sky and ground colors onto wsys.worldPlain, so it is
        // called only after the INIT step has found the plane.
        int date = eventExecute.dao.getDate();
        float rate = (100 - date) * 0.01f;

        if (date > 10)
        {
            rate = 0;
        }
        else if (date <= 10)
        {
            rate = ((10 - date) * 0.05f) + 0.5f;
        }

        rate = 0;
        Color colorSky = ColorUtil.colorRGB255(255, 34, 24, 0.7f * rate);
        Color colorGround = ColorUtil.colorRGB255(255, 0, 0, 0.16f * rate);

        wsys.worldPlain.setSkyColor(colorSky);
        wsys.worldPlain.setGroundColor(colorGround);
    }

    private void initEventObject()
    {
        // Sprites are made for the World Camera, while the buttons in init use the Main Camera.
        var camera = GameObject.Find("World Camera").GetComponent<Camera>();

        //プレーヤーオブジェクトを作る
        if (!isOpening)
        {
            player = createPlayerObject(camera);
        }
        else
        {
            player = createShip(camera);
        }

        // The player goes in first, then the arena, the extra scenery and the dated events.
        wsys.addEventObject(player);

        wsys.addEventObject(createArina(camera));
        wsys.addEventObject(createAddWorld(camera));

        int date = eventExecute.dao.getDate();

        foreach (WorldEventData data in eventExecute.userData.WorldEventDataList)
        {
            // An event is added while date lies between EndDate and StartDate inclusive, with
            // StartDate as the upper bound; e.g. StartDate 30 and EndDate 10 admit dates 10
            // through 30.
            if (date <= data.StartDate && date >= data.EndDate)
            {
                wsys.addEventObject(createEventObject(camera, data));
            }
        }


    }

    private WorldEventObject createPlayerObject(Camera camera)
    {
        WorldEventObject eventObj = null;
        eventObj = WorldEventObject.create(wsys);
        eventObj.isPlayer = true;
        // Placed at y −2 like the other world objects; the shadow below is pinned at world y −1.9,
        // just above that height.
        eventObj.setPosition(0, -2, 0);
        eventObj.setScale(1f, 1f, 1f);

        WorldSprite worldSprite = WorldSprite.create(camera, eventObj.gameObject, "chara/world_chara_000");
        worldSprite.setPosition(0, 0, 0);
        worldSprite.setScale(0.075f, 0.075f, 0.1f);
        worldSprite.setAutoWayModeFlag(false);

        // The sprite starts fully transparent (Unity Color alpha 0), and the shadow also gets a
        // zero last color component.
        worldSprite.m_spriteRenderer.color = new Color(1f, 1f, 1f, 0f);

        worldSprite.setWay(2);

        // Eleven entries indexed 0–10: slots 1–9 hold frame lists and 0, 5 and 10 stay empty, the
        // same 1–9 range as the way numbers from getDiffWay.
        List<string> wait = new List<string>();
        wait.Add(string.Empty);
        wait.Add("9,10,11,10");
        wait.Add("9,10,11,10");
        wait.Add("9,10,11,10");
        wait.Add("3,4,5,4");
        wait.Add(string.Empty);
        wait.Add("3,4,5,4");
        wait.Add("0,1,2,1");
        wait.Add("0,1,2,1");
        wait.Add("0,1,2,1");
        wait.Add(string.Empty);

        worldSprite.addAnime("wait", wait);

        WorldShadow shadow = WorldShadow.create(eventObj, "chara/chara_shadow_3d");
        shadow.setPosition(0, 0, 0);
        shadow.setBaseScale(0.02f);

        // Rotated 90° about x so the shadow lies flat.
        shadow.transform.eulerAngles = new Vector3(90, 0, 0);

        Vector3 vec = shadow.getWorldPosition();

        // Keeps the shadow's x and z but fixes its world height.
        shadow.setWorldPosition(vec.x, -1.9f, vec.z);
        shadow.setColor(1, 1, 1, 0);

        eventObj.setWorldSprite(worldSprite);
        eventObj.setWorldShadow(shadow);

        return eventObj;
    }

    private WorldEventObject createEventObject(Camera camera, WorldEventData data)
    {
        WorldEventObject eventObj = null;
        eventObj = WorldEventObject.create(wsys);
        // The Y from the data is added to the common −2 base height.
        eventObj.setPosition(data.X, -2 + data.Y, data.Z);
        eventObj.setScale(1f, 1f, 1f);
        eventObj.eventId = data.ID;
        // eventId and the object name both carry data.ID; updateEventMessage later looks records
        // up by the player's hitEventId.
        eventObj.createCollider(10);
        eventObj.name = "WorldEventObject=" + data.ID;

        WorldSprite worldSprite = WorldSprite.create(camera, eventObj.gameObject, "chara/world_kao");
        worldSprite.setPosition(0, 0, 0);
        worldSprite.setScale(0.2f, 0.2f, 0.2f);
        // The same SpriteNum selects the face that WorldMessage shows for this event.
        worldSprite.setPuttern(data.SpriteNum);

        eventObj.setWorldSprite(worldSprite);
        return eventObj;
    }

    private WorldEventObject createShip(Camera camera)
    {
        WorldEventObject eventObj = null;
        eventObj = WorldEventObject.create(wsys);
        eventObj.isPlayer = true;
        // Opening mode starts the ship at a fixed spot facing way 8, with an eleven-slot animation
        // list laid out like the player's.
        eventObj.setPosition(24, -2, 168);
        eventObj.setScale(1f, 1f, 1f);

        WorldSprite worldSprite = WorldSprite.create(camera, eventObj.gameObject, "chara/world_ship");
        worldSprite.setPosition(0, 0, 0);
        worldSprite.setScale(0.075f, 0.075f, 0.1f);
        worldSprite.setAutoWayModeFlag(false);
        worldSprite.setWay(8);

        List<string> wait = new List<string>();
        wait.Add(string.Empty);
        wait.Add("9,10");
        wait.Add("0,1");
        wait.Add("9,10");
        wait.Add("3,4");
        wait.Add(string.Empty);
        wait.Add("3,4");
        wait.Add("6,7");
        wait.Add("21,22");
        wait.Add("6,7");
        wait.Add(string.Empty);

        worldSprite.addAnime("wait", wait);

        eventObj.setWorldSprite(worldSprite);
        return eventObj;
    }

    private WorldEventObject createArina(Camera camera)
    {
        WorldEventObject eventObj = null;
        eventObj = WorldEventObject.create(wsys);
        eventObj.isPlayer = false;
        eventObj.setPosition(50, -2, -50);
        eventObj.setScale(1f, 1f, 1f);

        // Reparents an existing scene object under the new event object instead of creating one,
        // so later transforms of the event object carry it along.
        var gb = GameObject.Find("Arena_Full");
        gb.gameObject.transform.SetParent(eventObj.gameObject.transform);

        return eventObj;
    }

    private WorldEventObject createAddWorld(Camera camera)
    {
        WorldEventObject eventObj = null;
        eventObj = WorldEventObject.create(wsys);
        eventObj.isPlayer = false;
        eventObj.setPosition(0, -2, 0);
        eventObj.setScale(1f, 1f, 1f);

        // Same reparenting for the extra scenery, under an object at (0, −2, 0).
        var gb = GameObject.Find("World_Add_Object");
        gb.gameObject.transform.SetParent(eventObj.gameObject.transform);

        return eventObj;
    }
    //更新
    /// <returns>true=終了</returns>
    public bool update()
    {
        // INIT is checked every frame until wsys has a worldPlain; all setup that touches the
        // plane waits for it, and the phase becomes MAIN in the same call.
        if (this.phase == Phase.INIT)
        {
            //ワールドプレーンが生成されているか
            if (wsys.worldPlain != null)
            {
                wsys.setMaxSpeed(0.5f);
                wsys.worldPlain.setInitScrollSpeed(-0.054f);
                wsys.updateCameraHeightType(0, 0);

                initEventObject();

                updateWorldColor();

                if (isOpening)
                {
                    time = 0f;
                    openingPhase = 0;
                    // Opening mode begins from a fixed eye offset and camera angle, which keyframe
                    // 0 then takes over.
                    wsys.worldPlain.setOffset(new Vector2(0.04344942f, 0.3389196f));
                    wsys.worldPlain.setWorldCameraBaseRota(25.883f);
                }

                if (!isOpening)
                {
                    time = 0f;
                    // Normal mode removes the black overlay set in init now that the world is
                    // built.
                    eventExecute.systemLayer.frontColor(0, 0, 0, 0f, 0, 0);
                    eventExecute.systemLayer.updateAllForced();
                }

                wsys.update();
                this.phase = Phase.MAIN;
            }
        }
        else if (this.phase == Phase.MAIN)
        {
            // MAIN moves the camera and checks messages in both modes and always returns false.
            if (isOpening)
            {
                updateOpening();

            }
            else
            {
                updateRotaArena();
            }

            updateEventMessage();

            return false;
        }
        else if (this.phase == Phase.END)
        {
            return true;
        }

        return false;
    }

    private void updateMain()
    {
        if (doublebtn.isButtonAction())
        {
            if (!wsys.isMoveCamera())
            {
                wsys.updateCameraHeightType(wsys.nextCameraHeightType(), 0.5f);
            }
        }
        else if (btn.isButtonAction() || controller.isAutoMode)
        {
            if (!controller.isStart && !controller.isAutoMode)
            {
                //今の位置を最初の位置とする
                controller.start(btn.getTouchPos());
            }
            else
            {
                //現在のタッチ位置を更新

                if (controller.isAutoMode)
                {
                    controller.updateAuto();
                }
                else
                {
                    controller.touch(btn.getTouchPos());
                }

                //最初の位置と今の位置のベクター差
                Vector2 pos = controller.getDiffPos();

                if (Mathf.Abs(pos.magnitude) >= 8f)
                {
                    //ベクトルの長さで速度を調整する
                    float diffSpeed = 0;
                    diffSpeed = pos.magnitude / 80f;
                    diffSpeed = diffSpeed > 1f ? 1 : diffSpeed < 0 ? 0 : diffSpeed;

                    //degreeによって方向を決める
                    int diffWay = controller.getDiffWay();

                    string wayType = nowAnime;

                    if (diffWay == 4)
                    {
                        wayType = "left";
                    }

                    if (diffWay == 6)
                    {
                        wayType = "right";
                    }

                    if (diffWay == 8 || diffWay == 7 || diffWay == 9)
                    {
                        wayType = "back";
                    }

                    if (diffWay == 2 || diffWay == 1 || diffWay == 3)
                    {
                        wayType = "front";
                    }

                    nowAnime = wayType;

                    player.worldSprite.setWay(diffWay);

                    wsys.updateMove(pos, diffSpeed);
                }
            }
        }
        else
        {
            if (controller.isStart)
            {
                controller.end();
            }
        }

        wsys.update();
    }

    //アリーナ
    private void updateRotaArena()
    {
        // Circles the camera around the arena once every 180 seconds; time is wrapped back by 180
        // so timeRate stays in 0–1.
        time += Time.deltaTime;

        float tm = 180;

        Vector2 eyePos = new Vector2(0, 0);
        float ang = 0;

        Vector2 srcEye = new Vector2(0, 0);
        Vector2 dstEye = new Vector2(0, 0);
        Vector2 offset = new Vector2(0.9f, 0.1f);

        float srcAng = 0;
        float dstAng = 0;

        if (time >= tm)
        {
            time -= tm;
        }

        float timeRate = time / tm;
        srcEye = wsys.worldPlain.getOffset();
        srcAng = wsys.worldPlain.getWorldCameraRota().y;
        // The angle runs from 0 down to −360 over the period; e.g. time 45 gives timeRate 0.25 and
        // dstAng −90.
        dstAng = -360 * timeRate;

        // The eye target moves on a circle of radius 0.07 around offset (0.9, 0.1); at dstAng 0 it
        // is (0.97, 0.1).
        float arounddeg = Mathf.Deg2Rad * dstAng;
        float radius = 0.070f;
        float vecX = radius * Mathf.Cos(arounddeg);
        float vecY = radius * Mathf.Sin(arounddeg);

        // Repeat folds negative values into 0–1, so the sum can exceed 1; at dstAng −180, vecX
        // −0.07 becomes 0.93 and dstEye.x 1.83, which the wrap below turns into 0.83.
        vecX = Mathf.Repeat(vecX, 1);
        vecY = Mathf.Repeat(vecY, 1);

        dstEye = new Vector2(vecX, vecY) + offset;

        // With appeRate 1 the blend lands on dstEye taken modulo 1, whatever srcEye is.
        float appeRate = 1.0f;
        {
            // The plane offset wraps at 1, so each axis takes the short way round: a gap over 0.5
            // is lowered by 1 and one under −0.5 raised by 1; e.g. src 0.9 and dst 0.1 give x1 0.2
            // instead of −0.8.
            float x1 = dstEye.x - srcEye.x;
            float y1 = dstEye.y - srcEye.y;

            if (dstEye.x - srcEye.x > 0.5f)
            {
                x1 = -1 + dstEye.x - srcEye.x;
            }

            if (dstEye.x - srcEye.x < -0.5f)
            {
                x1 = 1 + dstEye.x - srcEye.x;
            }


            if (dstEye.y - srcEye.y > 0.5f)
            {
                y1 = -1 + dstEye.y - srcEye.y;
            }

            if (dstEye.y - srcEye.y < -0.5f)
            {
                y1 = 1 + dstEye.y - srcEye.y;
            }




            float x = Mathf.Repeat(srcEye.x + x1 * appeRate, 1);
            float y = Mathf.Repeat(srcEye.y + y1 * appeRate, 1);
            eyePos = new Vector2(x, y);
        }

        // With appeRate 1, ang equals dstAng; flipping it and adding 90 gives a base rotation of
        // 90 at time 0 and 180 at time 45.
        ang = srcAng + (dstAng - srcAng) * appeRate;

        ang = -ang + 90;

        wsys.worldPlain.setOffset(eyePos);
        wsys.worldPlain.setWorldCameraBaseRota(ang);

        wsys.update();
    }

    private void updateOpening()
    {
        // Past keyframe 19 the camera stays where it is and only wsys keeps updating.
        if (openingPhase > 19)
        {
            wsys.update();
            return;
        }

        time += Time.deltaTime;

        // Defaults used when the current keyframe is missing: way 9, eye (0, 0), angle 0.
        int way = 9;

        Vector2 eyePos = new Vector2(0, 0);
        float ang = 0;

        Vector2 srcEye = new Vector2(0, 0);
        Vector2 dstEye = new Vector2(0, 0);

        float srcAng = 0;
        float dstAng = 0;

        // The previous keyframe gives the start point and the current one the target, both looked
        // up by id.
        OpeningData beforeData = eventExecute.userData.getOpeningDataById(openingPhase - 1);

        if (beforeData != null)
        {
            srcEye = new Vector2(beforeData.X, beforeData.Y);
            srcAng = beforeData.Rota;
        }

        OpeningData openingData = eventExecute.userData.getOpeningDataById(openingPhase);
        if (openingData != null)
        {
            dstEye = new Vector2(openingData.X, openingData.Y);
            way = openingData.Way;
            dstAng = openingData.Rota;
        }

        // If either keyframe is missing, or the current keyframe's Time has elapsed, the camera
        // snaps to the target and moves to the next id with time reset.
        if (beforeData == null || openingData == null || time >= openingData.Time)
        {
            eyePos = dstEye;
            ang = dstAng;

            time = 0;
            openingPhase++;
        }
        else
        {
            // Linear progress through the step; e.g. Time 4 with 1 second elapsed gives 0.25, so
            // an angle going from 10 to 50 reads 20.
            float appeRate = time / openingData.Time;

            {
                // Same short-way wrap as in updateRotaArena, but scaled by appeRate so the eye
                // moves gradually.
                float x1 = dstEye.x - srcEye.x;
                float y1 = dstEye.y - srcEye.y;

                if (dstEye.x - srcEye.x > 0.5f)
                {
                    x1 = -1 + dstEye.x - srcEye.x;
                }

                if (dstEye.x - srcEye.x < -0.5f)
                {
                    x1 = 1 + dstEye.x - srcEye.x;
                }


                if (dstEye.y - srcEye.y > 0.5f)
                {
                    y1 = -1 + dstEye.y - srcEye.y;
                }

                if (dstEye.y - srcEye.y < -0.5f)
                {
                    y1 = 1 + dstEye.y - srcEye.y;
                }




                float x = Mathf.Repeat(srcEye.x + x1 * appeRate, 1);
                float y = Mathf.Repeat(srcEye.y + y1 * appeRate, 1);
                eyePos = new Vector2(x, y);
            }
            ang = srcAng + (dstAng - srcAng) * appeRate;
        }

        // The player object faces the keyframe's Way, or 9 when the keyframe is missing.
        player.worldSprite.setWay(way);

        wsys.worldPlain.setOffset(eyePos);
        wsys.worldPlain.setWorldCameraBaseRota(ang);

        wsys.update();
    }

    private void updateEventMessage()
    {
        // player is created only in the INIT step, so nothing happens before the world is ready.
        if (player == null) return;

        // While hitEventId is set, draw is called every frame; WorldMessage only restarts its
        // timer for the record it already shows, so the window stays up until two seconds after
        // the hit ends.
        if (player.hitEventId != -1)
        {
            WorldEventData eventData = eventExecute.userData.getWorldEventDataById(player.hitEventId);
            worldMessage.draw(eventData);
        }

        // Advances the message's hide timer every frame, even without a hit.
        worldMessage.update();



    }


    //削除
    public void delete()
    {
        if (wsys != null)
        {
            // Children are removed before the wsys GameObject is destroyed, and the field is
            // nulled so a second delete skips this block.
            wsys.removeChildAll();
            UnityEngine.Object.Destroy(wsys.gameObject);
            wsys = null;
        }

        removeChildAll();

        // Unloads the keys that init loaded, with OpeningData removed only under the same
        // isOpening flag.
        eventExecute.userData.removeData("WorldEventData");

        if (isOpening)
        {
            eventExecute.userData.removeData("OpeningData");
        }
    }
}
