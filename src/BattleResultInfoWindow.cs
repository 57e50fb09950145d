/*
 * Builds the summary panel shown after a battle. It holds a result caption (WIN, LOSE or DRAW),
 * the character on a stage, the current rank icon and rank points, the change in rank points, and
 * the experience gained. init computes the rank-point change once from the battle result, the rank
 * gap to the opponent and several event-status flags, then multiplies it by the date rate. The
 * owning layer passes in the total experience through setSumExp and the animation length through
 * initTimeCount. update then counts points and experience up each frame, and endDraw writes the
 * final figures. getAddRankPoint and isWinFlag expose the change and the win state to the caller
 * that applies them.
 */
using UnityEngine;

public class BattleResultInfoWindow : BaseSprite
{
    private EventExcute eventExecute;

    private UserData userData;
    private CharaData charaData;

    // ウィンドウ
    public GameWindow back;

    // 台
    public GameSprite baseStage;

    public GameSprite charaSprite;

    public GameSprite rankicon;

    public GameLabel rankLabel;
    public GameLabel addrankvalLabel;
    public GameLabel rankvalLabel;

    public GameLabel expLabel;
    public GameLabel expvalLabel;

    public GameLabel nameLabel;

    private int cellVal;

    private float drawTime = 0.0f;
    private float drawTimeMax = 0.4f;

    /// <summary>
    /// nowExp is the experience shown so far and sumExp the total it counts up to. sumExp is
    /// supplied later through setSumExp.
    /// </summary>
    private int nowExp;
    private int sumExp;

    /// <summary>
    /// nowPoint holds the character's rank points before the battle; addPoint holds the signed
    /// change computed in init, after the date-rate multiplication.
    /// </summary>
    private int nowPoint;
    private int addPoint;

    /// <summary>
    /// True when event status 6 is at least 1. It replaces the point formulas with fixed values,
    /// and on a win it lets the rank icon advance once points reach 100.
    /// </summary>
    private bool isUpgrade = false;

    private bool isWin;

    private string cellName = string.Empty;

    //
    // Unity組み込み関数
    //
    public static BattleResultInfoWindow create(EventExcute eventExecute,UserData ud , CharaData cd)
    {
        // オブジェクト生成
        GameObject gameObject = new GameObject("BattleResultInfoWindow");
        BattleResultInfoWindow sprite = gameObject.AddComponent<BattleResultInfoWindow>();
        sprite.setObjectType(sprite.GetType());

        // The three references must be set before init runs, because init reads all of them.
        sprite.eventExecute = eventExecute;
        sprite.userData = ud;
        sprite.charaData = cd;

        // 初期化
        sprite.init();

        return sprite;
    }

    void Start()
    {
        baseStart();
    }

    void Update()
    {
        baseUpdate();
    }

    //
    // 初期化
    //
    void init()
    {

        nowExp = 0;

        isUpgrade = eventExecute.dao.getEventStatusById(6) >= 1;

        // Multiplier applied to the final rank-point change, after any of the event flags have
        // zeroed it.
        int dateRate = eventExecute.dao.getDateRate();
        Debug.Log("date rate:" + dateRate);

        int battleResult = eventExecute.dao.getBattleResult();
        // ウィンドウ
        back = GameWindow.create(new Vector2(620,252), "system/window_set");
        back.setPosition(0, 0);
        addChild(back);

        charaSprite = createChara(charaData.FilePath_Chara, charaData.ID);
        back.addChild(charaSprite);

        // The stage holder is a fully transparent box at the same point (160, -200) as the
        // character's base; createCharaStage adds the visible stage graphic inside it.
        baseStage = GameSprite.create("system/box_1");
        baseStage.setPosition(160, -200, -10);
        baseStage.setColor(0, 0, 0, 0);
        back.addChild(baseStage);
        createCharaStage(baseStage, charaData.FilePath_Chara);

        // A stored result of 1 shows WIN, -1 shows LOSE, and any other value shows DRAW.
        nameLabel = GameLabel.create("font/PixelMplus12-Regular", 52, true, battleResult == 1 ? "WIN！" : battleResult == -1 ? "LOSE..." : "DRAW");
        nameLabel.setPosition(back.getSize().x / 2, -6, -30);
        nameLabel.setColor(ComColor.TEXT_DEFULT);
        nameLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        nameLabel.setAnchor(TextAnchor.UpperCenter);
        back.addChild(nameLabel);

        rankLabel = GameLabel.create("font/PixelMplus12-Regular", 28, true, "ﾎﾟｲﾝﾄ増減");
        rankLabel.setPosition(320, -146, -10);
        rankLabel.setColor(ComColor.TEXT_DEFULT);
        rankLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        rankLabel.setAnchor(TextAnchor.UpperLeft);
        back.addChild(rankLabel);

        int battleResult2 = eventExecute.dao.getBattleResult();
        int nowRank = charaData.Rank;
        int enemyRank = eventExecute.dao.getResultCharaRank();

        // Positive when the opponent's rank is higher than the character's. Example: character
        // rank 2 against opponent rank 4 gives 2.
        int rank = enemyRank - nowRank;

        int addRank = 0;
        if (battleResult2 == 0) { addRank = 0; }
        else if (battleResult2 == 1)
        {
            // Win base points are 12, lowered to 10 at rank 4 and to 8 at rank 5.
            int basePoint = 12;

            if (nowRank == 5) { basePoint = 8; }else if(nowRank == 4) { basePoint = 10; }

            if (rank >= 0)
            { addRank = (rank + 1) * basePoint; }
            else {
                // Against a lower opponent the gain falls by 3 per step. Example: basePoint 12 and
                // rank = -2 gives 12 + (-3*3) = 3. The floor keeps the gain at least 1.
                addRank = basePoint + ((rank - 1) * 3);
                addRank = addRank >= 1 ? addRank : 1;
            }

            // A character at rank 0 gets 8 more points on every win that gets this far; the
            // upgrade case below replaces the whole result.
            if(nowRank == 0) { addRank +=8 ; }

            if(isUpgrade) { addRank = 12; }
            isWin = true;
        } 
        else if (battleResult2 == -1)
        {
            if (rank >= 0)
            {
                // Losing to an equal or higher opponent costs less the bigger the gap. rank 0
                // gives 12 - 6 = 6, so -6. rank 2 gives 12 - 12 = 0, raised to 1, so -1.
                addRank = 12 - ((rank + 2) * 3);
                addRank = addRank >= 1 ? addRank : 1;
                addRank *= -1;
            }
            else
            {
                // Losing to a lower opponent costs 6 more per step. Example: rank = -1 gives -6 +
                // (-6) = -12.
                addRank = -6 + (rank * 6);
            }
            // With the upgrade flag a loss costs a fixed 36 points, or 20 at rank 0.
            if (isUpgrade) { addRank = nowRank != 0 ? -36 : -20; }
            isWin = false;
        }

        // If any of event statuses 1, 8, 3 or 5 equals 1, the change is cancelled. Status 3 also
        // hides the character sprite.
        if (eventExecute.dao.getEventStatusById(1) == 1)
        {
            addRank = 0;
        }

        if (eventExecute.dao.getEventStatusById(8) == 1)
        {
            addRank = 0;
        }

        if(eventExecute.dao.getEventStatusById(3) == 1)
        {
            charaSprite.setVisible(false);
            addRank = 0;
        }

        if (eventExecute.dao.getEventStatusById(5) == 1)
        {
            addRank = 0;
        }

        // Example: a change of +24 with a date rate of 2 becomes +48. A change that is already
        // zero stays zero.
        addRank *= dateRate;

        // Zero and positive values get an explicit plus, such as "(+0)" or "(+36)". Negative
        // values carry their own minus sign, such as "(-12)".
        addrankvalLabel = GameLabel.create("font/PixelMplus12-Regular", 28, true, "(" + (addRank < 0 ? string.Empty : "+") + addRank + ")");
        addrankvalLabel.setPosition(610, -146, -10);
        addrankvalLabel.setColor(ComColor.TEXT_DEFULT);
        addrankvalLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        addrankvalLabel.setAnchor(TextAnchor.UpperRight);
        back.addChild(addrankvalLabel);

        rankicon = GameSprite.create("system/rankicon");
        rankicon.setScale(2, 2);
        rankicon.setPosition(320, -88, -10);
        // The rank icon's frame index is the character's Rank before this battle.
        rankicon.setPattern(charaData.Rank);
        back.addChild(rankicon);

        addPoint = addRank;
        nowPoint = charaData.RankPoint;

        rankvalLabel = GameLabel.create("font/PixelMplus12-Regular", 32, true, string.Empty + nowPoint + " P");
        rankvalLabel.setPosition(380, -102, -10);
        rankvalLabel.setColor(ComColor.TEXT_DEFULT);
        rankvalLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        rankvalLabel.setAnchor(TextAnchor.UpperLeft);
        back.addChild(rankvalLabel);

        expLabel = GameLabel.create("font/PixelMplus12-Regular", 32, true, "取得EXP");
        expLabel.setPosition(320, -206, -10);
        expLabel.setColor(ComColor.TEXT_DEFULT);
        expLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        expLabel.setAnchor(TextAnchor.UpperLeft);
        back.addChild(expLabel);

        // Starts at "0" and is counted up by update toward sumExp.
        expvalLabel = GameLabel.create("font/PixelMplus12-Regular", 32, true, "0");
        expvalLabel.setPosition(610, -206, -10);
        expvalLabel.setColor(ComColor.TEXT_DEFULT);
        expvalLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        expvalLabel.setAnchor(TextAnchor.UpperRight);
        back.addChild(expvalLabel);

    }

    /// <summary>
    /// Each call adds the frame time and shows a straight-line step toward the target. Example:
    /// nowPoint 50, addPoint 24, halfway through gives 50 + 12 = 62. Once the time reaches
    /// drawTimeMax it hands off to endDraw. It returns false on every path.
    /// </summary>
    public bool update()
    {
        drawTime += Time.deltaTime;

        if (drawTime >= drawTimeMax)
        {
            endDraw();
            return false;
        }

        int nextPoint = nowPoint + (int)(addPoint * (drawTime / drawTimeMax));

        // Points are shown capped at 100. The one exception is a win under the upgrade flag below
        // rank 5: the icon then switches to the next rank and 12 is shown. A value below zero is
        // shown as 0.
        if (nextPoint >= 100)
        {
            if (charaData.Rank + 1 > 5)
            {
                nextPoint = 100;
            }
            else
            {
                if (isUpgrade && isWin) {
                    rankicon.setPattern(charaData.Rank + 1);
                    nextPoint = 12;
                }
                else
                {
                    nextPoint = 100;
                }
            }
        }
        else if (nextPoint < 0)
        {
            if (charaData.Rank - 1 < 0) {
                nextPoint = 0;
            } else {
                nextPoint = 0;
            }
        }

        rankvalLabel.setText(string.Empty + nextPoint + " P");

        // Experience uses the same time fraction as the points, so both counters finish together.
        nowExp = (int)(this.sumExp * (drawTime / drawTimeMax));

        expvalLabel.setText(string.Empty + nowExp);
        
        return false;
    }

    public int getAddRankPoint()
    {
        return addPoint;
    }

    public bool isWinFlag()
    {
        return isWin;
    }

    public void setSumExp(int exp)
    {
        sumExp = exp;
    }

    public void initTimeCount(int cellCnt)
    {
        // The count-up lasts 0.5 seconds per result cell plus 0.1. Example: 4 cells give 2.1
        // seconds.
        drawTime = 0.0f;
        drawTimeMax = cellCnt * 0.5f + 0.1f;
    }


    /// <summary>
    /// Applies the same display caps to the full change and shows the full experience. Setting
    /// drawTime to the maximum sends any later update straight back here. Only labels and the icon
    /// change; charaData is left as it is.
    /// </summary>
    public void endDraw()
    {
        int nextPoint = nowPoint + addPoint;

        if (nextPoint >= 100)
        {
            if (charaData.Rank + 1 > 5)
            {
                nextPoint = 100;
            }
            else
            {
                if (isUpgrade && isWin) {
                    rankicon.setPattern(charaData.Rank + 1);
                    nextPoint = 12;
                }
                else
                {
                    nextPoint = 100;
                }
            }
        }
        else if (nextPoint < 0)
        {
            if (charaData.Rank - 1 < 0) {
                nextPoint = 0;
            } else {
                nextPoint = 0;
            }
        }

        rankvalLabel.setText(string.Empty + nextPoint + " P");

        nowExp = this.sumExp ;
        drawTime = drawTimeMax;

        expvalLabel.setText(string.Empty + nowExp);
        
        return;
    }

    private GameSprite createChara(string spriteName, int charaId)
    {
        // The scale is 0.75, or 0.5 for sprite data with ID 100 or more. Half of the scaled height
        // is added to y so the sprite's bottom sits on the stage line at -200. Example: SizeH 200,
        // ScaleY 1, scale 0.75 gives 150 pixels, so y = -125.
        SpriteData spriteData = userData.getSpriteDataByName(spriteName);

        GameSprite parentSprite = GameSprite.create("chara/" + spriteData.FileName);
        float scale = 0.75f;
        if (spriteData.ID >= 100)
        {
            scale = 0.5f;
        }
        float ysize = spriteData.SizeH * spriteData.ScaleY * scale;
        parentSprite.setPosition(160, -200 + ysize / 2, -20);
        parentSprite.setScale(spriteData.ScaleX * scale, spriteData.ScaleY * scale);
        parentSprite.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        // "nomove" holds frame "0". "wait" loops the sprite data's frame list and timing and is
        // the animation started here.
        parentSprite.addAnime("nomove").setAnimeParam(true, 1, "0", new char[] { ':' });
        parentSprite.addAnime("wait").setAnimeParam(true, spriteData.PutternTime, spriteData.Puttern, new char[] { ':' });
        parentSprite.useAnime("wait");
        parentSprite.setVisible(true);
        return parentSprite;
    }

    private GameSprite createCharaStage(BaseSprite parent, string spriteName)
    {
        SpriteData spriteData = userData.getSpriteDataByName(spriteName);

        float scale = 0.75f;
        if (spriteData.ID >= 100)
        {
            scale = 0.5f;
        }

        // The stage frame is chosen by scaled width. Below 120 gives frame 0, below 180 frame 1,
        // below 240 frame 2, and anything else frame 3. Example: SizeW 200, ScaleX 1, scale 0.75
        // gives 150, which is frame 1.
        float size = spriteData.SizeW * spriteData.ScaleX * scale;

        int pat = 0;

        if (size < 120)
        {
            pat = 0;
        }
        else if (size < 180)
        {
            pat = 1;
        }
        else if (size < 240)
        {
            pat = 2;
        }
        else
        {
            pat = 3;
        }

        GameSprite gameSprite = GameSprite.create("chara/stage");
        gameSprite.setPattern(pat);
        gameSprite.setPosition(0, 0, -1);
        gameSprite.setScale(2.5f, 2.5f);
        parent.addChild(gameSprite);
        return gameSprite;
    }
}
