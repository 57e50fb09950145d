/// <summary>
/// Drives a full-screen tutorial overlay over a 640x960 layout. Four dimming bands leave one
/// rectangle uncovered, a pointer icon marks it, and a message box sits above it, below it, or
/// centred. Each tutorial_ method is a page-by-page state machine that the caller runs once per
/// frame with its own phase counter passed by ref. Even phases lay out a page and step to the next
/// odd phase, odd phases wait for a tap on the full-screen button, and the last odd phase returns
/// true. create comes first, then init, before any page method, because every page reads the
/// objects init builds.
/// </summary>
public class TutorialWindow : BaseSprite
{
   /// <summary>
   /// Seconds that phase 1 of every page method except tutorial_menu_title and tutorial_menu_first
   /// lets pass before polling the button. The time is accumulated from UnityEngine.Time.deltaTime
   /// into waitTime. Until then the method returns early, so no tap is read during that half
   /// second.
   /// </summary>
   private const float WAIT_TIME_MAX = 0.5f;

   /// <summary>
   /// Root of the overlay, sized like the 640x960 layout that all page coordinates assume. The
   /// masks, the pointer, the message box, the tap button and hanyouSprite are all added under it.
   /// Its size supplies the screen width and height used by setMaskRect and setMessage.
   /// </summary>
   public GameWindow back;

   /// <summary>
   /// Message box spanning back's full width and 122 units high, which setMessage moves only
   /// vertically. waitSprite, waitLabel and selectMessage are added to it rather than to back, so
   /// their positions are relative to it.
   /// </summary>
   public GameWindow waitWindow;

   /// <summary>
   /// Small animated sprite at the left of the message box. init registers a looping six-frame
   /// 'run' animation and a one-frame 'error' animation, and starts 'run'.
   /// </summary>
   public GameSprite waitSprite;

   /// <summary>
   /// Text line of the message box, anchored MiddleLeft and placed at the box's vertical middle.
   /// setMessage writes every page's text here.
   /// </summary>
   public GameLabel waitLabel;

   /// <summary>
   /// Pointer that pages place next to the uncovered rectangle, mirrored with setFlipX(true) when
   /// it sits to the right of its target. setAllVisible(true) shows it together with everything
   /// else, so pages without a target hide it again after that call.
   /// </summary>
   public GameSprite selectIcon;

   /// <summary>
   /// Full-screen button that fires on release (ACTION_TYPE.UP). Its isButtonAction is the tap
   /// every page waits for, apart from the two-way choice in tutorial_menu_first.
   /// </summary>
   public GameButton btn;

   /// <summary>
   /// Horizontal choice list hung under the message box. It is filled and cleared through
   /// setSelectMessage and read only by tutorial_menu_first.
   /// </summary>
   public SelectMessage selectMessage;

   /// <summary>
   /// At most one extra picture on a page, null when there is none. addHanyouSprite replaces it and
   /// removeHanyouSprite detaches it from back.
   /// </summary>
   public GameSprite hanyouSprite;

   /// <summary>
   /// The four dimming bands, filled in index order by init. In setMaskRect, 0 lies above the hole,
   /// 1 to its left, 2 to its right and 3 below it. setMaskRect and setMessage index the list
   /// directly, so it must hold exactly four entries whenever they run.
   /// </summary>
   public System.Collections.Generic.List<GameSprite> masks = new System.Collections.Generic.List<GameSprite>();

   /// <summary>
   /// Last rectangle passed to setMaskRect. setMessage only checks whether its width and height are
   /// both zero, in which case it centres the message box instead of placing it next to the hole.
   /// </summary>
   private UnityEngine.Rect maskRect = new UnityEngine.Rect(0f, 0f, 0f, 0f);

   /// <summary>
   /// Seconds spent so far in phase 1. setAllVisible zeroes it, so the delay restarts every time a
   /// page is laid out or the overlay is hidden.
   /// </summary>
   private float waitTime;

   /// <summary>
   /// Builds the whole overlay once and leaves it hidden: a transparent back, four zero-sized
   /// masks, the pointer, the message box with its sprite and label, the full-screen button and the
   /// choice list. It finishes with updateAllForced, the same call that follows every layout change
   /// in this class. Calling it again clears the masks list but adds a second set of children.
   /// </summary>
   public void init()
   {
      // Its colour is set fully transparent, so any dimming on screen comes from the masks alone;
      // back only serves as parent and as the source of the screen size.
      back = GameWindow.create(new UnityEngine.Vector2(640f, 960f));
      back.name = "TutorialWindowBack";
      back.setScale(1f, 1f);
      back.setPosition(0f, 0f, -10f);
      back.setColor(0f, 0f, 0f, 0f);
      back.setVisible(false);
      addChild(back);

      // Clearing first keeps the list at four entries when init runs again after delete.
      masks.Clear();
      for (int i = 0; i < 4; i++)
      {
         // Each band is the same box sprite, turned into a band of the right size later by
         // setMaskRect through setScale. That is why it starts at scale 0 and hidden.
         GameSprite mask = GameSprite.create("system/box_1");
         mask.name = "TutorialWindowMask_" + i;
         mask.setScale(0f, 0f);
         mask.setPosition(0f, 0f, -10f);
         mask.setColor(ColorUtil.colorRGB255(0, 0, 0, 0.7f));
         mask.setVisible(false);
         back.addChild(mask);
         masks.Add(mask);
      }

      selectIcon = GameSprite.create("system/select_te");
      selectIcon.name = "TutorialWindowSelectIcon";
      // The pointer loops frames 0,1,2,1, returning through frame 1 before the cycle restarts at
      // 0. Its z of -50 here is overwritten with -100 by every page that positions it.
      selectIcon.addAnime("wait").setAnimeParam(true, 12, "0,1,2,1", new char[] { ',' });
      selectIcon.useAnime("wait");
      selectIcon.setPosition(0f, 0f, -50f);
      selectIcon.setScale(2f, 2f);
      selectIcon.setVisible(false);
      back.addChild(selectIcon);

      // Width comes from back (640) and height is fixed at 122. setMessage uses half of that 122
      // to centre the box and the full 122 to place it above a hole.
      waitWindow = GameWindow.create(new UnityEngine.Vector2(back.getSize().x, 122f), "system/window_set_4");
      waitWindow.setColor(0f, 0f, 0f, 1f);
      waitWindow.setPosition(0f, 0f, -10f);
      back.addChild(waitWindow);

      waitSprite = GameSprite.create("system/tutorialwait");
      // With the box 122 high, the sprite lands at y = -61 + 32 = -29, which is 32 above the box's
      // middle and 16 in from its left edge.
      waitSprite.setPosition(16f, -waitWindow.getSize().y / 2f + 32f, -10f);
      waitSprite.addAnime("run").setAnimeParam(true, 8, "0,1,2,3,4,5", new char[] { ',' });
      waitSprite.addAnime("error").setAnimeParam(true, 8, "0", new char[] { ',' });
      waitSprite.useAnime("run");
      waitWindow.addChild(waitSprite);

      waitLabel = GameLabel.create("font/PixelMplus12-Regular", 24, false, string.Empty);
      // The label starts at x 90, right of the sprite, at y -61, the box's vertical middle.
      // Because it is anchored MiddleLeft, text grows to the right from that point.
      waitLabel.setPosition(90f, -waitWindow.getSize().y / 2f, -10f);
      waitLabel.setColor(1f, 1f, 1f, 1f);
      waitLabel.setAnchor(UnityEngine.TextAnchor.MiddleLeft);
      waitWindow.addChild(waitLabel);

      // GameObject.Find returns null when no active object is named exactly "Main Camera", and
      // GetComponent on that null throws. init must therefore run once the scene's camera exists.
      UnityEngine.Camera mainCamera = UnityEngine.GameObject.Find("Main Camera").GetComponent<UnityEngine.Camera>();
      // The button covers the same 640x960 area as back and is tied to the main camera found
      // above. It is set hidden here and never shown by this class, yet every page method polls
      // isButtonAction on it.
      btn = GameButton.create(mainCamera, new UnityEngine.Vector2(640f, 960f));
      btn.setPosition(0f, 0f, 0f);
      btn.setActionType(GameButton.ACTION_TYPE.UP);
      btn.setVisible(false);
      back.addChild(btn);

      selectMessage = SelectMessage.create();
      // The list is centred horizontally on the box (640 / 2 = 320) and placed 40 below the box's
      // bottom edge (-122 - 40 = -162), so it moves with the box when setMessage repositions it.
      selectMessage.setPosition(waitWindow.getSize().x / 2f, -waitWindow.getSize().y - 40f, -40f);
      selectMessage.setHorizon(true);
      selectMessage.setAnchor(new UnityEngine.Vector2(0.5f, 0f));
      waitWindow.addChild(selectMessage);

      // Starts with no extra picture; removeHanyouSprite treats null as nothing to detach.
      hanyouSprite = null;
      // Applies the freshly built hierarchy in one go, the same call the page methods make after
      // changing layout.
      updateAllForced();
   }

   /// <summary>
   /// Replaces the choice list's contents. It always clears the old choices first, then fills in
   /// text only when useflag is true. Passing false, as tutorial_menu_first does once a choice is
   /// made, just empties the list, and the text argument is then ignored. Before init has created
   /// selectMessage the call does nothing.
   /// </summary>
   public void setSelectMessage(bool useflag, params string[] text)
   {
      if (selectMessage == null)
      {
         return;
      }
      // Clearing first means repeated calls never stack old choices under new ones.
      selectMessage.delete();
      if (useflag)
      {
         selectMessage.init(text);
      }
   }

   /// <summary>
   /// Shows or hides back, the pointer, the message box and all four masks together, and zeroes
   /// waitTime. btn and hanyouSprite are not touched, so an extra picture stays on screen through a
   /// hide unless removeHanyouSprite is called.
   /// </summary>
   public void setAllVisible(bool flag)
   {
      back.setVisible(flag);
      selectIcon.setVisible(flag);
      waitWindow.setVisible(flag);
      foreach (GameSprite mask in masks)
      {
         mask.setVisible(flag);
      }
      // Zeroing here on every show and hide gives each page's phase 1 a full WAIT_TIME_MAX
      // starting from the frame the page was laid out.
      waitTime = 0f;
   }

   /// <summary>
   /// Writes the page text and moves the message box vertically, keeping x at 0 and setting z to
   /// -20. It reads maskRect and the positions of masks[1] and masks[3]. setMaskRect must therefore
   /// already have been called for the current page, which is why every page calls it before
   /// setMessage. It ends with updateAllForced.
   /// </summary>
   public void setMessage(string text, UnityEngine.TextAnchor anc, bool upper)
   {
      waitLabel.setText(text);
      float posY;
      // Zero width and height mean there is no target, so the box is centred. Its top goes to
      // -960/2 + 122/2 = -419, which puts its middle at -419 - 61 = -480, the middle of the
      // screen.
      if (maskRect.width == 0f && maskRect.height == 0f)
      {
         posY = -back.getSize().y / 2f + waitWindow.getSize().y / 2f;
      }
      else if (upper)
      {
         // upper puts the box just above the hole. masks[1] sits at the hole's top y, so the box
         // top becomes y + 122 + 10 and its bottom edge ends 10 above the hole. Example: a hole
         // top of -614 gives a box top of -482 and a bottom of -604.
         posY = masks[1].getPositionVector3().y + waitWindow.getSize().y + 10f;
      }
      else
      {
         // Otherwise the box goes below the hole. masks[3] sits at y - h, so the box top is 10
         // lower than that. Example: the hole (62,-60,508,68) ends at -128, giving a box top of
         // -138.
         posY = masks[3].getPositionVector3().y - 10f;
      }
      // The anc argument has no effect on placement; only text, maskRect and upper decide the
      // result.
      waitWindow.setPosition(0f, posY, -20f);
      updateAllForced();
   }

   /// <summary>
   /// Cuts a rectangular hole in the dim layer by sizing the four masks into bands around it, in
   /// back's 640x960 units. (x, y) is the hole's top-left corner with y at or below zero going
   /// downward, and w and h are its size. Each mask's position is a band's top-left corner and its
   /// scale is used as the band's width and height. It only stores and lays out; the caller
   /// triggers updateAllForced through setMessage.
   /// </summary>
   public void setMaskRect(float x, float y, float w, float h)
   {
      maskRect = new UnityEngine.Rect(x, y, w, h);
      float screenW = back.getSize().x;
      float screenH = back.getSize().y;
      // Band above the hole: full width, from the top of the screen down to y. Example
      // (10,-614,620,214): 640 by 614.
      masks[0].setPosition(0f, 0f, -10f);
      masks[0].setScale(screenW, -y);
      // Band left of the hole, as tall as the hole. In the example it is 10 by 214 at (0,-614).
      masks[1].setPosition(0f, y, -10f);
      masks[1].setScale(x, h);
      // Band right of the hole, starting at x + w. In the example it starts at 630 and is 640 - 10
      // - 620 = 10 wide.
      masks[2].setPosition(x + w, y, -10f);
      masks[2].setScale(screenW - x - w, h);
      // Band below the hole, from y - h to the bottom. In the example it starts at -828 and is 960
      // - (614 + 214) = 132 high, so 614 + 214 + 132 add up to the full 960. With an all-zero rect
      // this band alone is 640 by 960 and covers the whole screen, while the other three collapse
      // to zero size.
      masks[3].setPosition(0f, y - h, -10f);
      masks[3].setScale(screenW, screenH - (-y + h));
   }

   /// <summary>
   /// Shows one extra picture loaded from filePath at pos and scale, added under back, then calls
   /// updateAllForced. Pages that pass a y computed from waitWindow's position call this after
   /// setMessage, so the picture is placed relative to where the box ended up.
   /// </summary>
   public void addHanyouSprite(string filePath, UnityEngine.Vector3 pos, UnityEngine.Vector2 scale)
   {
      // Removing first guarantees at most one extra picture exists, even when a page adds one
      // without removing the previous.
      removeHanyouSprite();
      hanyouSprite = GameSprite.create(filePath);
      hanyouSprite.setPosition(pos);
      hanyouSprite.setScale(scale);
      hanyouSprite.setVisible(true);
      // Added under back, like the masks and pointer, rather than under the message box.
      back.addChild(hanyouSprite);
      updateAllForced();
   }

   /// <summary>
   /// Detaches the current extra picture from back when there is one, then clears the field. With
   /// no picture it only resets the field to null.
   /// </summary>
   public void removeHanyouSprite()
   {
      if (hanyouSprite != null)
      {
         back.removeChild(hanyouSprite);
      }
      hanyouSprite = null;
   }

   /// <summary>
   /// A bare check of the full-screen button, with none of the page methods' phase stepping, enter
   /// sound or WAIT_TIME_MAX delay.
   /// </summary>
   public bool update()
   {
      return btn.isButtonAction();
   }

   /// <summary>
   /// Empties the masks list and removes every child. After this the list is empty, so setMaskRect
   /// and setMessage, which index masks[0] to masks[3], need init to run again first.
   /// </summary>
   public void delete()
   {
      masks.Clear();
      // Clearing the list before removing the children leaves no reference to the removed bands in
      // masks.
      removeChildAll();
   }

   /// <summary>
   /// Skill tutorial. Page 0 is an unmasked title, phase 1 waits half a second and then for a tap,
   /// and pages 2 to 12 uncover the skill area, one small icon and the SP gauge, each followed by a
   /// tap phase. Phase 13 returns true on tap but first re-shows back and the pointer at (26,-644),
   /// so both stay on screen after the method finishes. Phases above 13 return false without
   /// changing anything.
   /// </summary>
   public bool tutorial_battle_Skill(ref int phase)
   {
      switch (phase)
      {
         case 0:
            // A zero rect leaves masks[3] dimming the whole screen and makes setMessage centre the
            // box. The pointer is hidden because setAllVisible(true) had just shown it.
            setAllVisible(true);
            setMaskRect(0f, 0f, 0f, 0f);
            selectIcon.setVisible(false);
            selectIcon.setFlipX(false);
            setMessage("\n戦闘のチュートリアル", UnityEngine.TextAnchor.UpperCenter, true);
            phase++;
            break;
         case 1:
            // Until WAIT_TIME_MAX seconds have passed since setAllVisible zeroed waitTime, the
            // method returns before polling the button and before the updateAllForced at the end.
            if (waitTime < WAIT_TIME_MAX)
            {
               waitTime += UnityEngine.Time.deltaTime;
               return false;
            }
            // The enter sound plays and phase moves to 2. Because phase is then even,
            // updateAllForced runs at the end of this call, and page 2 is laid out on the next
            // one.
            if (btn.isButtonAction())
            {
               SoundUtil.playSE("enter");
               phase++;
            }
            break;
         case 2:
            setAllVisible(true);
            // Hole over the skill area, the 620x214 band from the example in setMaskRect. The
            // pointer goes 16 right of and 30 below its top-left corner (26 - 10, -644 + 614).
            setMaskRect(10f, -614f, 620f, 214f);
            selectIcon.setPosition(26f, -644f, -100f);
            selectIcon.setFlipX(false);
            setMessage("スキルアイコンをタップすることで\nスキル発動することができます。", UnityEngine.TextAnchor.UpperLeft, true);
            phase++;
            break;
         case 4:
            setAllVisible(true);
            // A 50x50 hole. The pointer sits 48 left and 24 below its corner (110 - 62, -650 +
            // 674), outside the hole.
            setMaskRect(110f, -650f, 50f, 50f);
            selectIcon.setPosition(62f, -674f, -100f);
            selectIcon.setFlipX(false);
            setMessage("スキルアイコンの右上に\n表示されている数値が\nスキル発動に必要なSPの値です。", UnityEngine.TextAnchor.UpperLeft, true);
            phase++;
            break;
         case 6:
            setAllVisible(true);
            // A 510x34 strip with the pointer 48 left and 24 below its corner. Upper true puts the
            // box bottom 10 above -568.
            setMaskRect(118f, -568f, 510f, 34f);
            selectIcon.setPosition(70f, -592f, -100f);
            selectIcon.setFlipX(false);
            setMessage("現在、使用可能なSP量は\nSPゲージに表示されています。", UnityEngine.TextAnchor.UpperLeft, true);
            phase++;
            break;
         case 8:
            setAllVisible(true);
            // Same hole and pointer as page 6; only the text changes.
            setMaskRect(118f, -568f, 510f, 34f);
            selectIcon.setPosition(70f, -592f, -100f);
            selectIcon.setFlipX(false);
            setMessage("SPの値が多いほど\nスキルの威力や命中率(HIT)、\nｸﾘﾃｨｶﾙ率(CRI)等が上昇します。", UnityEngine.TextAnchor.UpperLeft, true);
            phase++;
            break;
         case 10:
            setAllVisible(true);
            setMaskRect(10f, -614f, 620f, 214f);
            selectIcon.setPosition(26f, -644f, -100f);
            // The pointer is positioned and then hidden, because setAllVisible(true) had just
            // shown it. Pages 10 and 12 keep the skill-area hole with no pointer.
            selectIcon.setVisible(false);
            selectIcon.setFlipX(false);
            setMessage("スキルが使用可能になると\nアイコンが明るく表示されます。", UnityEngine.TextAnchor.UpperLeft, true);
            phase++;
            break;
         case 12:
            setAllVisible(true);
            setMaskRect(10f, -614f, 620f, 214f);
            selectIcon.setPosition(26f, -644f, -100f);
            selectIcon.setVisible(false);
            selectIcon.setFlipX(false);
            setMessage("さっそくアイコンをタップして\nスキルを発動してみましょう！", UnityEngine.TextAnchor.UpperLeft, true);
            phase++;
            break;
         case 13:
            // Final tap: everything is hidden, which also zeroes waitTime, and then only back and
            // the pointer are shown again at the skill-area position. The masks and box stay
            // hidden while true is returned.
            if (btn.isButtonAction())
            {
               SoundUtil.playSE("enter");
               setAllVisible(false);
               back.setVisible(true);
               selectIcon.setVisible(true);
               selectIcon.setPosition(26f, -644f, -100f);
               selectIcon.setFlipX(false);
               return true;
            }
            break;
         // Tap phases between pages. Each tap plays the enter sound and steps to the next even
         // page, which is laid out on the following call.
         case 3:
         case 5:
         case 7:
         case 9:
         case 11:
            if (btn.isButtonAction())
            {
               SoundUtil.playSE("enter");
               phase++;
            }
            break;
      }
      // This runs only when phase is even at this point: right after a tap has advanced to the
      // next page, or for an unhandled even value. Set-up phases have already stepped to an odd
      // value and rely on the updateAllForced inside setMessage instead.
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// Follow-up after the player's first skill, on the same even/odd scheme as
   /// tutorial_battle_Skill. Page 0 is unmasked, pages 2 to 12 uncover bars near the top, a block
   /// near the right edge and a strip in the middle, and page 14 is unmasked again. Pages that call
   /// setMessage with upper false put the box below the hole instead of above it. Phase 15 hides
   /// the whole overlay, back and pointer included, before returning true.
   /// </summary>
   public bool tutorial_battle_Skill_Act(ref int phase)
   {
      switch (phase)
      {
         case 0:
            setAllVisible(true);
            setMaskRect(0f, 0f, 0f, 0f);
            selectIcon.setVisible(false);
            selectIcon.setFlipX(false);
            setMessage("素晴らしい！\nよくできました！", UnityEngine.TextAnchor.UpperCenter, true);
            phase++;
            break;
         case 1:
            if (waitTime < WAIT_TIME_MAX)
            {
               waitTime += UnityEngine.Time.deltaTime;
               return false;
            }
            if (btn.isButtonAction())
            {
               SoundUtil.playSE("enter");
               phase++;
            }
            break;
         case 2:
            setAllVisible(true);
            // 508x68 hole near the top. With upper false, setMessage places the box top at -60 -
            // 68 - 10 = -138.
            setMaskRect(62f, -60f, 508f, 68f);
            selectIcon.setPosition(38f, -94f, -100f);
            selectIcon.setFlipX(false);
            setMessage("攻撃スキルが当たると\n敵のHPとSPにダメージを\n与えることができます。", UnityEngine.TextAnchor.UpperLeft, false);
            phase++;
            break;
         case 4:
            setAllVisible(true);
            // Same left and top as page 2 but half as tall (34). The pointer moves from -94 to -84
            // to stay 24 below the hole's top.
            setMaskRect(62f, -60f, 508f, 34f);
            selectIcon.setPosition(38f, -84f, -100f);
            selectIcon.setFlipX(false);
            setMessage("戦闘が終了する条件は\n敵のHPが0になるか...", UnityEngine.TextAnchor.UpperLeft, false);
            phase++;
            break;
         case 6:
            setAllVisible(true);
            // Hole near the right edge: 488 + 148 = 636 leaves a right band 4 units wide. The
            // pointer sits 48 left of the hole at x 440.
            setMaskRect(488f, -434f, 148f, 60f);
            selectIcon.setPosition(440f, -458f, -100f);
            selectIcon.setFlipX(false);
            setMessage("残り時間を表す数値が0になったとき...", UnityEngine.TextAnchor.UpperLeft, true);
            phase++;
            break;
         case 8:
            setAllVisible(true);
            // Same 510x34 strip shape as tutorial_battle_Skill's SP pages, but 32 units higher
            // (-536 instead of -568).
            setMaskRect(118f, -536f, 510f, 34f);
            selectIcon.setPosition(70f, -560f, -100f);
            selectIcon.setFlipX(false);
            setMessage("もしくは、自分のHPが0になったときに\n戦闘は終了します。", UnityEngine.TextAnchor.UpperLeft, true);
            phase++;
            break;
         case 10:
            setAllVisible(true);
            setMaskRect(62f, -60f, 508f, 34f);
            selectIcon.setPosition(38f, -84f, -100f);
            selectIcon.setFlipX(false);
            setMessage("戦闘の勝利条件は、\n敵のHPを0にするか...", UnityEngine.TextAnchor.UpperLeft, false);
            phase++;
            break;
         case 12:
            setAllVisible(true);
            setMaskRect(118f, -536f, 510f, 34f);
            selectIcon.setPosition(70f, -560f, -100f);
            selectIcon.setFlipX(false);
            setMessage("時間切れになったときに\n残りHPの割合が自分の方が高ければ\n勝利となります。", UnityEngine.TextAnchor.UpperLeft, true);
            phase++;
            break;
         case 14:
            setAllVisible(true);
            // Unmasked closing page. The pointer is moved to the origin and then hidden.
            setMaskRect(0f, 0f, 0f, 0f);
            selectIcon.setPosition(0f, 0f, -100f);
            selectIcon.setVisible(false);
            selectIcon.setFlipX(false);
            setMessage("\nそれでは、戦闘を続けてみましょう！", UnityEngine.TextAnchor.UpperLeft, true);
            phase++;
            break;
         // Unlike tutorial_battle_Skill, this final tap hides back and the pointer too, so nothing
         // of the overlay stays visible after true is returned.
         case 15:
            if (btn.isButtonAction())
            {
               SoundUtil.playSE("enter");
               setAllVisible(false);
               return true;
            }
            break;
         case 3:
         case 5:
         case 7:
         case 9:
         case 11:
         case 13:
            if (btn.isButtonAction())
            {
               SoundUtil.playSE("enter");
               phase++;
            }
            break;
      }
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// Guard tutorial on the same even/odd scheme. Page 0 already uncovers a 320x320 square with the
   /// pointer 24 left and below its corner and the box beneath it. Pages 6 and 8 move to a 328x88
   /// hole near the bottom, and page 10 is unmasked. Phase 11's tap hides everything, then re-shows
   /// back and the pointer at (144,-860) before returning true.
   /// </summary>
   public bool tutorial_battle_Diffence(ref int phase)
   {
      switch (phase)
      {
         case 0:
            setAllVisible(true);
            // The square's bottom edge is -160 - 320 = -480, the screen's middle. Upper false puts
            // the box top at -490.
            setMaskRect(160f, -160f, 320f, 320f);
            selectIcon.setPosition(136f, -184f, -100f);
            selectIcon.setFlipX(false);
            setMessage("むむっ！\n今度は敵が攻撃を\n仕掛けてくるようです。", UnityEngine.TextAnchor.UpperCenter, false);
            phase++;
            break;
         case 1:
            if (waitTime < WAIT_TIME_MAX)
            {
               waitTime += UnityEngine.Time.deltaTime;
               return false;
            }
            if (btn.isButtonAction())
            {
               SoundUtil.playSE("enter");
               phase++;
            }
            break;
         case 2:
            setAllVisible(true);
            setMaskRect(160f, -160f, 320f, 320f);
            selectIcon.setPosition(136f, -184f, -100f);
            selectIcon.setFlipX(false);
            setMessage("敵の体の色が赤くなっていますね。", UnityEngine.TextAnchor.UpperLeft, false);
            phase++;
            break;
         case 4:
            setAllVisible(true);
            setMaskRect(160f, -160f, 320f, 320f);
            selectIcon.setPosition(136f, -184f, -100f);
            selectIcon.setFlipX(false);
            setMessage("敵の体が赤くなったら、\n攻撃が来るサインです。\n攻撃に備えましょう。", UnityEngine.TextAnchor.UpperLeft, false);
            phase++;
            break;
         case 6:
            setAllVisible(true);
            // Hole near the bottom: -836 - 88 = -924, which leaves a 36-unit band below it. Upper
            // true puts the box bottom 10 above -836.
            setMaskRect(156f, -836f, 328f, 88f);
            selectIcon.setPosition(132f, -860f, -100f);
            selectIcon.setFlipX(false);
            setMessage("GUARD(防御)ボタンを\nタッチし続けることで\n防御することができます。", UnityEngine.TextAnchor.UpperLeft, true);
            phase++;
            break;
         case 8:
            setAllVisible(true);
            setMaskRect(156f, -836f, 328f, 88f);
            selectIcon.setPosition(132f, -860f, -100f);
            selectIcon.setFlipX(false);
            setMessage("相手の体の色が赤色になったら\nGUARD(防御)ボタンを\n押し続けて防御してみましょう。", UnityEngine.TextAnchor.UpperLeft, true);
            phase++;
            break;
         // Unmasked instruction page; the pointer is reset to the origin and hidden.
         case 10:
            setAllVisible(true);
            setMaskRect(0f, 0f, 0f, 0f);
            selectIcon.setPosition(0f, 0f, -100f);
            selectIcon.setVisible(false);
            selectIcon.setFlipX(false);
            setMessage("それでは\nやってみましょう！", UnityEngine.TextAnchor.UpperLeft, true);
            phase++;
            break;
         // The pointer is re-shown at (144,-860), 12 right of where pages 6 and 8 had it, together
         // with back only. The masks and the box stay hidden after true is returned.
         case 11:
            if (btn.isButtonAction())
            {
               SoundUtil.playSE("enter");
               setAllVisible(false);
               back.setVisible(true);
               selectIcon.setVisible(true);
               selectIcon.setPosition(144f, -860f, -100f);
               selectIcon.setFlipX(false);
               return true;
            }
            break;
         // Tap phases 3 to 9 only step to the next even page; phase 1 is the only one with the
         // half-second delay.
         case 3:
         case 5:
         case 7:
         case 9:
            if (btn.isButtonAction())
            {
               SoundUtil.playSE("enter");
               phase++;
            }
            break;
      }
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// Result after a successful guard: pages 0, 2, 4 and 6 with no visible pointer, phase 1 with
   /// its half-second delay, tap phases 3 and 5, and phase 7, which hides everything on tap and
   /// returns true.
   /// </summary>
   public bool tutorial_battle_Diffence_Act(ref int phase)
   {
      switch (phase)
      {
         case 0:
            setAllVisible(true);
            setMaskRect(0f, 0f, 0f, 0f);
            selectIcon.setVisible(false);
            selectIcon.setFlipX(false);
            setMessage("\nグレイトッ！！", UnityEngine.TextAnchor.UpperCenter, true);
            phase++;
            break;
         case 1:
            if (waitTime < WAIT_TIME_MAX)
            {
               waitTime += UnityEngine.Time.deltaTime;
               return false;
            }
            if (btn.isButtonAction())
            {
               SoundUtil.playSE("enter");
               phase++;
            }
            break;
         case 2:
            setAllVisible(true);
            setMaskRect(0f, 0f, 0f, 0f);
            selectIcon.setVisible(false);
            selectIcon.setFlipX(false);
            setMessage("上手く防御できたようですね！", UnityEngine.TextAnchor.UpperLeft, false);
            phase++;
            break;
         case 4:
            setAllVisible(true);
            // Almost full-width band from 2 to 638, 190 units high. The pointer is hidden, so only
            // the dimming frames the area, and the box goes below it at -424 - 190 - 10 = -624.
            setMaskRect(2f, -424f, 636f, 190f);
            selectIcon.setVisible(false);
            selectIcon.setFlipX(false);
            setMessage("防御に成功すると\nダメージとSPﾀﾞｳﾝ量が少なくなるので\n戦闘を有利に進めることができます。", UnityEngine.TextAnchor.UpperLeft, false);
            phase++;
            break;
         case 6:
            setAllVisible(true);
            setMaskRect(0f, 0f, 0f, 0f);
            selectIcon.setPosition(0f, 0f, -100f);
            selectIcon.setVisible(false);
            selectIcon.setFlipX(false);
            setMessage("それでは\n戦闘を続けてみましょう！", UnityEngine.TextAnchor.UpperLeft, true);
            phase++;
            break;
         // The final tap hides back and pointer as well, leaving no overlay behind.
         case 7:
            if (btn.isButtonAction())
            {
               SoundUtil.playSE("enter");
               setAllVisible(false);
               return true;
            }
            break;
         case 3:
         case 5:
            if (btn.isButtonAction())
            {
               SoundUtil.playSE("enter");
               phase++;
            }
            break;
      }
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// Feint tutorial, laid out like tutorial_battle_Diffence. Pages 0 to 6 keep the 320x320 square,
   /// page 8 moves to the 328x88 hole near the bottom, and page 10 is unmasked. Phase 11's tap
   /// hides everything, then re-shows back and the pointer at (144,-860) before returning true.
   /// Values above 11 return false without changing anything.
   /// </summary>
   public bool tutorial_battle_Feint(ref int phase)
   {
      switch (phase)
      {
         case 0:
            setAllVisible(true);
            setMaskRect(160f, -160f, 320f, 320f);
            selectIcon.setPosition(136f, -184f, -100f);
            selectIcon.setFlipX(false);
            setMessage("むむむっ！\n今度も敵が攻撃を\n仕掛けてくるようですが...", UnityEngine.TextAnchor.UpperCenter, false);
            phase++;
            break;
         case 1:
            if (waitTime < WAIT_TIME_MAX)
            {
               waitTime += UnityEngine.Time.deltaTime;
               return false;
            }
            if (btn.isButtonAction())
            {
               SoundUtil.playSE("enter");
               phase++;
            }
            break;
         case 2:
            setAllVisible(true);
            setMaskRect(160f, -160f, 320f, 320f);
            selectIcon.setPosition(136f, -184f, -100f);
            selectIcon.setFlipX(false);
            setMessage("何やら様子が違うようです。", UnityEngine.TextAnchor.UpperLeft, false);
            phase++;
            break;
         case 4:
            setAllVisible(true);
            setMaskRect(160f, -160f, 320f, 320f);
            selectIcon.setPosition(136f, -184f, -100f);
            selectIcon.setFlipX(false);
            setMessage("今度は敵の体が青くなっていますね。", UnityEngine.TextAnchor.UpperLeft, false);
            phase++;
            break;
         case 6:
            setAllVisible(true);
            setMaskRect(160f, -160f, 320f, 320f);
            selectIcon.setPosition(136f, -184f, -100f);
            selectIcon.setFlipX(false);
            setMessage("敵の体が青くなったら、\nフェイントです。\nむやみに動いてはいけません！が...", UnityEngine.TextAnchor.UpperLeft, false);
            phase++;
            break;
         case 8:
            setAllVisible(true);
            // Same lower hole and pointer as the guard tutorial's pages 6 and 8, with the box
            // above it.
            setMaskRect(156f, -836f, 328f, 88f);
            selectIcon.setPosition(132f, -860f, -100f);
            selectIcon.setFlipX(false);
            setMessage("試しに通常の防御と同じように\nGUARDボタンを押してみましょう。", UnityEngine.TextAnchor.UpperLeft, true);
            phase++;
            break;
         case 10:
            setAllVisible(true);
            setMaskRect(0f, 0f, 0f, 0f);
            selectIcon.setPosition(0f, 0f, -100f);
            selectIcon.setVisible(false);
            selectIcon.setFlipX(false);
            setMessage("それでは\nやってみましょう！", UnityEngine.TextAnchor.UpperLeft, true);
            phase++;
            break;
         // Same ending as tutorial_battle_Diffence: back and the pointer stay visible after true
         // is returned.
         case 11:
            if (btn.isButtonAction())
            {
               SoundUtil.playSE("enter");
               setAllVisible(false);
               back.setVisible(true);
               selectIcon.setVisible(true);
               selectIcon.setPosition(144f, -860f, -100f);
               selectIcon.setFlipX(false);
               return true;
            }
            break;
         case 3:
         case 5:
         case 7:
         case 9:
            if (btn.isButtonAction())
            {
               SoundUtil.playSE("enter");
               phase++;
            }
            break;
      }
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// Pages after the player was hit by the feint, written as an if chain rather than a switch.
   /// Even values 0 to 24 lay out pages and 25 returns true on tap. Every other value reaches the
   /// final else, which waits for a tap and applies the half-second delay only when phase is 1.
   /// Values past 25 also reach that else and only count up on taps, never returning true.
   /// </summary>
   public bool tutorial_battle_Feint_Hit(ref int phase)
   {
      // Unmasked opening page with the pointer hidden and the box centred.
      if (phase == 0)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("\nあちゃー", UnityEngine.TextAnchor.UpperCenter, true);
         phase++;
      }
      else if (phase == 2)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("フェイントに\n引っかかってしまいましたね！", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 4)
      {
         setAllVisible(true);
         // The same wide 636x190 band as tutorial_battle_Diffence_Act page 4, kept for pages 4 to
         // 8 while only the text changes.
         setMaskRect(2f, -424f, 636f, 190f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("フェイントスキルに対して\nGUARD(防御)を実行すると\n必ず攻撃が命中してしまいます。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 6)
      {
         setAllVisible(true);
         setMaskRect(2f, -424f, 636f, 190f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("今実行された\n「フェイント」というスキルは...", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 8)
      {
         setAllVisible(true);
         setMaskRect(2f, -424f, 636f, 190f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("命中すると「スタン」という\n状態異常にすることが\nできるスキルです。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 10)
      {
         setAllVisible(true);
         // A 30x40 hole. The pointer goes 18 beyond its right edge (156 + 30 + 18 = 204) and 24
         // below its top, and is mirrored. Pages 10 to 20 all reuse this spot.
         setMaskRect(156f, -500f, 30f, 40f);
         selectIcon.setPosition(204f, -524f, -100f);
         selectIcon.setFlipX(true);
         setMessage("!マークのアイコンが\n表示されていますね。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 12)
      {
         setAllVisible(true);
         setMaskRect(156f, -500f, 30f, 40f);
         selectIcon.setPosition(204f, -524f, -100f);
         selectIcon.setFlipX(true);
         setMessage("これは「スタン」の状態異常を\n受けていることを表します。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 14)
      {
         setAllVisible(true);
         setMaskRect(156f, -500f, 30f, 40f);
         selectIcon.setPosition(204f, -524f, -100f);
         selectIcon.setFlipX(true);
         setMessage("「スタン」状態のときは\n一定時間スキルを\n実行することができなくなり...", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 16)
      {
         setAllVisible(true);
         setMaskRect(156f, -500f, 30f, 40f);
         selectIcon.setPosition(204f, -524f, -100f);
         selectIcon.setFlipX(true);
         setMessage("さらに回避率が下がってしまいます。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 18)
      {
         setAllVisible(true);
         setMaskRect(156f, -500f, 30f, 40f);
         selectIcon.setPosition(204f, -524f, -100f);
         selectIcon.setFlipX(true);
         setMessage("状態異常には他にも\nパラメータを下げるものや\n逆にパラメータを上げるものもあります", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 20)
      {
         setAllVisible(true);
         setMaskRect(156f, -500f, 30f, 40f);
         selectIcon.setPosition(204f, -524f, -100f);
         selectIcon.setFlipX(true);
         setMessage("詳しくはメイン画面で\nOPTION→ヘルプを選択すると\n確認することができます。", UnityEngine.TextAnchor.UpperLeft, false);
         // Added after setMessage so that waitWindow's new y is read. The picture is placed at x
         // 0, 60 units above the box's top.
         addHanyouSprite("tips/tips_icon_option", new UnityEngine.Vector3(0f, waitWindow.getPositionVector3().y + 60f, -20f), new UnityEngine.Vector2(1f, 1f));
         phase++;
      }
      else if (phase == 22)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setPosition(0f, 0f, -100f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         // Unmasked page; the pointer is reset and hidden, and the box is centred.
         setMessage("それでは\n今度はフェイントに対して\n何もしないでみましょう！", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 24)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setPosition(0f, 0f, -100f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("敵が青くなったら\n何もしない！ですよ。", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 25)
      {
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            setAllVisible(false);
            return true;
         }
      }
      else
      {
         // Covers the odd tap phases other than 25. Only phase 1 is held back by WAIT_TIME_MAX.
         if (phase == 1 && waitTime < WAIT_TIME_MAX)
         {
            waitTime += UnityEngine.Time.deltaTime;
            return false;
         }
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            // Every tap removes the extra picture before the next page. Only page 20 adds one, so
            // it disappears with the tap on phase 21.
            removeHanyouSprite();
            phase++;
         }
      }
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// Closing pages after the player let a feint pass. Even pages 0 to 8 are laid out, phase 9
   /// hides everything on tap and returns true, and the else branch serves the odd tap phases, with
   /// the half-second delay only on phase 1. Values past 9 fall into that else and keep counting up
   /// on taps.
   /// </summary>
   public bool tutorial_battle_Feint_Act(ref int phase)
   {
      if (phase == 0)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("\nさすがですね！", UnityEngine.TextAnchor.UpperCenter, true);
         phase++;
      }
      else if (phase == 2)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("フェイントスキルは\n通常のスキルとは違い\n何もしなければ必ず当たりません。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 4)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("しかし、命中した場合の\nダメージは絶大なものが多いので\n十分注意してください。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 6)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setPosition(0f, 0f, -100f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("さてフェイントやら何やらで\nずいぶんお疲れでしょう。", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 8)
      {
         setAllVisible(true);
         // Uncovers the skill area with the pointer positioned but hidden, as on
         // tutorial_battle_Skill's later pages.
         setMaskRect(10f, -614f, 620f, 214f);
         selectIcon.setPosition(26f, -644f, -100f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("次は今までやられた分\nこちらの攻撃で\nお返ししてやりましょう！", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 9)
      {
         // The final tap hides the whole overlay, back included.
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            setAllVisible(false);
            return true;
         }
      }
      else
      {
         if (phase == 1 && waitTime < WAIT_TIME_MAX)
         {
            waitTime += UnityEngine.Time.deltaTime;
            return false;
         }
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            // back is set visible on each tap; setAllVisible(true) on the next page shows it again
            // anyway.
            back.setVisible(true);
            phase++;
         }
      }
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// Explains a newly learnt skill. newIconPos is the caller's screen position for the new skill's
   /// icon. Pages 2 and 4 use it as the top-left of a 154x214 hole, with the pointer 24 left and 24
   /// below. Later pages use the fixed skill-area hole, the two 144x72 side buttons, or no mask.
   /// Phase 27 returns true on tap, and the else branch serves the odd tap phases, removing the
   /// picture that page 20 adds.
   /// </summary>
   public bool tutorial_battle_Hirameki(ref int phase, UnityEngine.Vector3 newIconPos)
   {
      if (phase == 0)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("おぉ！\n今、あなたの体が光りましたね！", UnityEngine.TextAnchor.UpperCenter, true);
         phase++;
      }
      else if (phase == 2)
      {
         setAllVisible(true);
         // Example: newIconPos (100,-620) gives a hole from y -620 down to -834 and the pointer at
         // (76,-644).
         setMaskRect(newIconPos.x, newIconPos.y, 154f, 214f);
         selectIcon.setPosition(newIconPos.x - 24f, newIconPos.y - 24f, -100f);
         selectIcon.setFlipX(false);
         setMessage("戦闘中にスキルを使用していると\nまれに新しいスキルを\n覚えることがあります。", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 4)
      {
         setAllVisible(true);
         setMaskRect(newIconPos.x, newIconPos.y, 154f, 214f);
         selectIcon.setPosition(newIconPos.x - 24f, newIconPos.y - 24f, -100f);
         selectIcon.setFlipX(false);
         setMessage("新しく覚えたスキルは\n自動で装備され\n使用することができます。", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 6)
      {
         setAllVisible(true);
         // Back to the fixed skill-area hole with the pointer hidden, as on
         // tutorial_battle_Skill's later pages.
         setMaskRect(10f, -614f, 620f, 214f);
         selectIcon.setPosition(26f, -644f, -100f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("装備できるスキルの数は\n最大12個です。", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 8)
      {
         setAllVisible(true);
         // Left side button: the hole spans x 8 to 152. The pointer sits 24 past its right edge
         // (152 + 24 = 176) and is mirrored.
         setMaskRect(8f, -844f, 144f, 72f);
         selectIcon.setPosition(176f, -868f, -100f);
         selectIcon.setFlipX(true);
         setMessage("5つ以上のスキルを装備している際は\n左右のボタンから\n切り替えが可能です。", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 10)
      {
         setAllVisible(true);
         // Right side button, the mirror image of page 8. The hole spans 488 to 632 and the
         // pointer sits 24 left of it, unmirrored. The text is the same as on page 8.
         setMaskRect(488f, -844f, 144f, 72f);
         selectIcon.setPosition(464f, -868f, -100f);
         selectIcon.setFlipX(false);
         setMessage("5つ以上のスキルを装備している際は\n左右のボタンから\n切り替えが可能です。", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 12)
      {
         setAllVisible(true);
         setMaskRect(10f, -614f, 620f, 214f);
         selectIcon.setPosition(26f, -644f, -100f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("また、装備できるスキルの数は\n最大12個ですが...", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 14)
      {
         setAllVisible(true);
         setMaskRect(10f, -614f, 620f, 214f);
         selectIcon.setPosition(26f, -644f, -100f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("すでに12個スキルを装備していても\n戦闘中には新しいスキルを\n覚えることができます。", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 16)
      {
         setAllVisible(true);
         setMaskRect(10f, -614f, 620f, 214f);
         selectIcon.setPosition(26f, -644f, -100f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("ただし戦闘終了時に\n12個より多くのスキルを\n装備していた場合...", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 18)
      {
         setAllVisible(true);
         setMaskRect(10f, -614f, 620f, 214f);
         selectIcon.setPosition(26f, -644f, -100f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("覚えたスキルは\n装備から自動で外されるので\n注意してください。", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 20)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setPosition(0f, 0f, -100f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("スキルの装備は\nメイン画面のEQUIP(装備)から\n行うことができます。", UnityEngine.TextAnchor.UpperLeft, true);
         // Placed 10 units above the box top, read after setMessage has moved the box.
         addHanyouSprite("tips/tips_icon_equip", new UnityEngine.Vector3(0f, waitWindow.getPositionVector3().y + 10f, -20f), new UnityEngine.Vector2(1f, 1f));
         phase++;
      }
      else if (phase == 22)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setPosition(0f, 0f, -100f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("より強いスキルを覚えるには\n強い敵と戦うことで\n覚える可能性が高くなるので...", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 24)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setPosition(0f, 0f, -100f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("ときには\n勝てそうにない相手に\n挑むのも良いかもしれません。", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 26)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setPosition(0f, 0f, -100f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("さあ、そろそろ\n思う存分戦ってみましょうか！", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 27)
      {
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            setAllVisible(false);
            return true;
         }
      }
      else
      {
         // Only phase 1 waits the half-second; later odd phases react to the first tap.
         if (phase == 1 && waitTime < WAIT_TIME_MAX)
         {
            waitTime += UnityEngine.Time.deltaTime;
            return false;
         }
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            // Removes the picture from page 20 on the tap that leaves phase 21, and does nothing
            // on other taps.
            removeHanyouSprite();
            phase++;
         }
      }
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// Explains an enemy ability banner. isEnemyWin selects both the hole and parts of the text. The
   /// 250x40 hole at x 390 sits at y -242 when it is true and at -208 when it is false, 34 apart.
   /// Every page from 0 to 14 keeps that hole, with the pointer 24 left and below its corner. Phase
   /// 15 hides everything and removes the picture before returning true, because this method's else
   /// branch never removes it.
   /// </summary>
   public bool tutorial_battle_Ability(ref int phase, bool isEnemyWin)
   {
      // Recomputed on every call, so the hole follows whatever isEnemyWin the current call passes.
      UnityEngine.Rect target = isEnemyWin
         ? new UnityEngine.Rect(390f, -242f, 250f, 40f)
         : new UnityEngine.Rect(390f, -208f, 250f, 40f);

      if (phase == 0)
      {
         setAllVisible(true);
         setMaskRect(target.x, target.y, target.width, target.height);
         selectIcon.setPosition(target.x - 24f, target.y - 24f, -100f);
         selectIcon.setFlipX(false);
         setMessage("むむっ！\n横から何か伸びてきましたね", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 2)
      {
         setAllVisible(true);
         setMaskRect(target.x, target.y, target.width, target.height);
         selectIcon.setPosition(target.x - 24f, target.y - 24f, -100f);
         selectIcon.setFlipX(false);
         setMessage("これは敵が「アビリティ」を\n発動させたことを示しています。", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 4)
      {
         setAllVisible(true);
         setMaskRect(target.x, target.y, target.width, target.height);
         selectIcon.setPosition(target.x - 24f, target.y - 24f, -100f);
         selectIcon.setFlipX(false);
         setMessage("「アビリティ」は、\n発動すると様々な効果を発揮します。", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 6)
      {
         setAllVisible(true);
         setMaskRect(target.x, target.y, target.width, target.height);
         selectIcon.setPosition(target.x - 24f, target.y - 24f, -100f);
         selectIcon.setFlipX(false);
         // The hole and pointer match the earlier pages; only the text depends on isEnemyWin from
         // here on.
         if (isEnemyWin)
         {
            setMessage("例えば敵が発動させた\n「余裕」のアビリティは...", UnityEngine.TextAnchor.UpperLeft, true);
         }
         else
         {
            setMessage("例えば敵が発動させた\n「焦り」のアビリティは...", UnityEngine.TextAnchor.UpperLeft, true);
         }
         phase++;
      }
      else if (phase == 8)
      {
         setAllVisible(true);
         setMaskRect(target.x, target.y, target.width, target.height);
         selectIcon.setPosition(target.x - 24f, target.y - 24f, -100f);
         selectIcon.setFlipX(false);
         if (isEnemyWin)
         {
            setMessage("戦闘終盤に有利な状況だった\n場合に発動し...", UnityEngine.TextAnchor.UpperLeft, true);
         }
         else
         {
            setMessage("戦闘終盤に不利な状況だった\n場合に発動し...", UnityEngine.TextAnchor.UpperLeft, true);
         }
         phase++;
      }
      else if (phase == 10)
      {
         setAllVisible(true);
         setMaskRect(target.x, target.y, target.width, target.height);
         selectIcon.setPosition(target.x - 24f, target.y - 24f, -100f);
         selectIcon.setFlipX(false);
         if (isEnemyWin)
         {
            setMessage("自分の防御力が下がるかわりに\n命中率・回避率を上昇させます。", UnityEngine.TextAnchor.UpperLeft, true);
         }
         else
         {
            setMessage("自分の命中率が下がるかわりに\nSPの回復速度を上昇させます。", UnityEngine.TextAnchor.UpperLeft, true);
         }
         phase++;
      }
      else if (phase == 12)
      {
         setAllVisible(true);
         setMaskRect(target.x, target.y, target.width, target.height);
         selectIcon.setPosition(target.x - 24f, target.y - 24f, -100f);
         selectIcon.setFlipX(false);
         setMessage("アビリティは、\n戦闘終了後にランダムで習得でき...", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 14)
      {
         setAllVisible(true);
         setMaskRect(target.x, target.y, target.width, target.height);
         selectIcon.setPosition(target.x - 24f, target.y - 24f, -100f);
         selectIcon.setFlipX(false);
         setMessage("スキル同様に\nEQIP（装備）から\nセットすることができます。", UnityEngine.TextAnchor.UpperLeft, true);
         // Unlike other pages, this one places its picture 300 below the box top, read after
         // setMessage has placed the box above the hole.
         addHanyouSprite("tips/tips_icon_equip", new UnityEngine.Vector3(0f, waitWindow.getPositionVector3().y - 300f, -20f), new UnityEngine.Vector2(1f, 1f));
         phase++;
      }
      else if (phase == 15)
      {
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            setAllVisible(false);
            removeHanyouSprite();
            return true;
         }
      }
      else
      {
         // The picture added on page 14 stays through phase 15, because this branch does not
         // remove it.
         if (phase == 1 && waitTime < WAIT_TIME_MAX)
         {
            waitTime += UnityEngine.Time.deltaTime;
            return false;
         }
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            phase++;
         }
      }
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// Single-page title. Phase 0 shows its text with the whole screen dimmed and the box centred,
   /// and phase 1 hides everything on tap and returns true. There is no half-second delay, and any
   /// other phase only counts up on taps. rectMap is not read.
   /// </summary>
   public bool tutorial_menu_title(ref int phase, System.Collections.Generic.Dictionary<string, UnityEngine.Rect> rectMap)
   {
      if (phase == 0)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("チュートリアル", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 1)
      {
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            setAllVisible(false);
            return true;
         }
      }
      else if (btn.isButtonAction())
      {
         // Reached only for values other than 0 and 1. Each tap just steps phase on without laying
         // out anything.
         SoundUtil.playSE("enter");
         phase++;
      }
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// First menu tutorial, with a branch. Page 0 asks a question and fills the choice list with two
   /// entries, and phase 1 polls that list every frame. Choice 0 stores false through
   /// eventExecute.dao.setSkipTutorial and jumps to page 4, which runs pages 4 to 14 and a final
   /// tap at 15. Choice 1 stores true and goes to page 2, a single notice whose final tap is phase
   /// 3. Neither tap phase has the half-second delay.
   /// </summary>
   public bool tutorial_menu_first(ref int phase, System.Collections.Generic.Dictionary<string, UnityEngine.Rect> rectMap, ref EventExcute eventExecute)
   {
      if (phase == 0)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         removeHanyouSprite();
         // Any extra picture left from earlier is removed before the question is shown.
         setMessage("はじめのチュートリアルをスキップしますか？\n※チュートリアル中にはスキルが習得できます。", UnityEngine.TextAnchor.UpperLeft, false);
         // The two strings become the choice list's entries in order; their positions 0 and 1 are
         // the values that phase 1 tests.
         setSelectMessage(true, "スキップしない", "スキップする");
         phase++;
      }
      else if (phase == 1)
      {
         // -1 means nothing was chosen this frame, and phase stays at 1.
         int selected = selectMessage.updateSelectBtn();
         if (selected != -1)
         {
            setSelectMessage(false, string.Empty);
            // The overlay stays hidden for the frame between the choice and the next page, which
            // shows it again. Since phase is then 2 or 4, both even, updateAllForced runs at the
            // end of this call.
            setAllVisible(false);
            // Both checks run in turn. A value other than 0 or 1 leaves phase at 1 with the
            // choices cleared and the overlay hidden.
            if (selected == 0)
            {
               eventExecute.dao.setSkipTutorial(false);
               phase = 4;
            }
            if (selected == 1)
            {
               eventExecute.dao.setSkipTutorial(true);
               phase++;
            }
         }
      }
      else if (phase == 2)
      {
         setAllVisible(true);
         // A 128x96 hole in the bottom-right corner (512 + 128 = 640, -864 - 96 = -960). The
         // pointer sits 48 left and 48 below its corner.
         setMaskRect(512f, -864f, 128f, 96f);
         selectIcon.setPosition(464f, -912f, -100f);
         selectIcon.setFlipX(false);
         removeHanyouSprite();
         setMessage("チュートリアルをスキップします。\nゲームの説明は\nOPTION→ヘルプより確認できます。", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 3)
      {
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            setAllVisible(false);
            return true;
         }
      }
      else if (phase == 4)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         removeHanyouSprite();
         setMessage("100日後に武術大会が行われます。", UnityEngine.TextAnchor.UpperLeft, false);
         // The picture is placed at x 320, 200 above the box top. Pages 4 to 10 each remove and
         // re-add it, so every page ends with exactly one fresh picture.
         addHanyouSprite("tips/tips_mokuteki2", new UnityEngine.Vector3(320f, waitWindow.getPositionVector3().y + 200f, -20f), new UnityEngine.Vector2(1f, 1f));
         phase++;
      }
      else if (phase == 6)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         removeHanyouSprite();
         setMessage("キャラクターを育成し、\n100日後に行われる武術大会に\n参加し優勝を目指しましょう。", UnityEngine.TextAnchor.UpperLeft, false);
         addHanyouSprite("tips/tips_mokuteki2", new UnityEngine.Vector3(320f, waitWindow.getPositionVector3().y + 200f, -20f), new UnityEngine.Vector2(1f, 1f));
         phase++;
      }
      else if (phase == 8)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         removeHanyouSprite();
         setMessage("大会が開催されるまでは\n予選期間となり、1日1回対戦ができます。", UnityEngine.TextAnchor.UpperLeft, false);
         addHanyouSprite("tips/tips_mokuteki2", new UnityEngine.Vector3(320f, waitWindow.getPositionVector3().y + 200f, -20f), new UnityEngine.Vector2(1f, 1f));
         phase++;
      }
      else if (phase == 10)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         removeHanyouSprite();
         setMessage("対戦を行うことでEXPや賞金が手に入ります。\n取得したEXPや賞金を使用して\nキャラクターを成長させましょう。", UnityEngine.TextAnchor.UpperLeft, false);
         addHanyouSprite("tips/tips_mokuteki2", new UnityEngine.Vector3(320f, waitWindow.getPositionVector3().y + 200f, -20f), new UnityEngine.Vector2(1f, 1f));
         phase++;
      }
      else if (phase == 12)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         // Page 12 removes the picture and adds none.
         removeHanyouSprite();
         setMessage("対戦は時間制限付きの\n1VS1の勝負になります。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 14)
      {
         setAllVisible(true);
         // The Dictionary indexer throws KeyNotFoundException for a missing key, so the caller's
         // rectMap must hold this entry. The pointer goes 24 past the rect's right edge and 24
         // below its top, mirrored. Example: rect (100,-300,200,80) puts it at (324,-324).
         UnityEngine.Rect rect = rectMap["チュートリアル"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         removeHanyouSprite();
         setMessage("まずはこちらをタップして\n対戦を行ってみましょう。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 15)
      {
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            setAllVisible(false);
            return true;
         }
      }
      else if (btn.isButtonAction())
      {
         // Odd tap phases 5 to 13 reach here, along with any value past 15.
         SoundUtil.playSE("enter");
         phase++;
      }
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// Same-rank battle tutorial. Page 0 uncovers rectMap's entry for that button, and pages 2 to 10
   /// uncover fixed spots in the header and the status window. Pages 12 to 24 are unmasked, each
   /// showing the same picture at 1.25 scale. Page 26 uncovers a 70x70 button and removes the
   /// picture, and phase 27 hides everything on tap and returns true.
   /// </summary>
   public bool tutorial_menu_rankbattle(ref int phase, System.Collections.Generic.Dictionary<string, UnityEngine.Rect> rectMap)
   {
      if (phase == 0)
      {
         setAllVisible(true);
         // Throws if rectMap lacks this key; the pointer is placed and mirrored just as in
         // tutorial_menu_first page 14.
         UnityEngine.Rect rect = rectMap["同ランク対戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("同ランク対戦を選択すると\n自分と同じランクの相手と\n対戦することができます。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 2)
      {
         setAllVisible(true);
         // Header hole from x 336 to 630 and y -10 to -74. Upper false places the box under it at
         // -84.
         setMaskRect(336f, -10f, 294f, 64f);
         selectIcon.setPosition(312f, -34f, -100f);
         selectIcon.setFlipX(false);
         setMessage("対戦を行うごとに\n残り日数が減っていきます。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 4)
      {
         setAllVisible(true);
         setMaskRect(518f, -656f, 44f, 44f);
         selectIcon.setPosition(494f, -680f, -100f);
         selectIcon.setFlipX(false);
         setMessage("自分のランクはステータスウィンドウに\n表示されています。", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 6)
      {
         setAllVisible(true);
         // 66x44 hole beside page 4's 44x44 one, overlapping it by 4 units (518 + 44 = 562). It is
         // kept for pages 6 to 10.
         setMaskRect(558f, -656f, 66f, 44f);
         selectIcon.setPosition(534f, -680f, -100f);
         selectIcon.setFlipX(false);
         setMessage("ランクの横にある数字が\nランクポイントです。", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 8)
      {
         setAllVisible(true);
         setMaskRect(558f, -656f, 66f, 44f);
         selectIcon.setPosition(534f, -680f, -100f);
         selectIcon.setFlipX(false);
         setMessage("戦闘に勝利するとポイントが増え\n負けるとポイントが減ります。", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 10)
      {
         setAllVisible(true);
         setMaskRect(558f, -656f, 66f, 44f);
         selectIcon.setPosition(534f, -680f, -100f);
         selectIcon.setFlipX(false);
         setMessage("ポイントを100P集めると\n次ランクに上がるための昇格戦を\n行えるようになります。", UnityEngine.TextAnchor.UpperLeft, true);
         phase++;
      }
      else if (phase == 12)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("ランクはE,D,C,B,A,Sの6つのランクがあり、\nBランクまで昇格すると\n武術大会に参加することができます。", UnityEngine.TextAnchor.UpperLeft, true);
         removeHanyouSprite();
         // addHanyouSprite also removes the previous picture first, so each page from 12 to 24
         // ends with a single picture at x 320, 200 above the centred box top, scaled 1.25.
         addHanyouSprite("tips/tips_mokuteki", new UnityEngine.Vector3(320f, waitWindow.getPositionVector3().y + 200f, -20f), new UnityEngine.Vector2(1.25f, 1.25f));
         phase++;
      }
      else if (phase == 14)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("さらにSランクまで昇格すると\nシード権が与えられ、2回戦から\n大会に参加できるようになります。", UnityEngine.TextAnchor.UpperLeft, true);
         removeHanyouSprite();
         addHanyouSprite("tips/tips_mokuteki", new UnityEngine.Vector3(320f, waitWindow.getPositionVector3().y + 200f, -20f), new UnityEngine.Vector2(1.25f, 1.25f));
         phase++;
      }
      else if (phase == 16)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("まずは大会出場の条件となる\nBランク昇格を目指し...", UnityEngine.TextAnchor.UpperLeft, true);
         removeHanyouSprite();
         addHanyouSprite("tips/tips_mokuteki", new UnityEngine.Vector3(320f, waitWindow.getPositionVector3().y + 200f, -20f), new UnityEngine.Vector2(1.25f, 1.25f));
         phase++;
      }
      else if (phase == 18)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("残り日数がある場合は\n更に高ランクを目指しましょう！", UnityEngine.TextAnchor.UpperLeft, true);
         removeHanyouSprite();
         addHanyouSprite("tips/tips_mokuteki", new UnityEngine.Vector3(320f, waitWindow.getPositionVector3().y + 200f, -20f), new UnityEngine.Vector2(1.25f, 1.25f));
         phase++;
      }
      else if (phase == 20)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("また大会予選、大会本戦で\n好成績を収めた選手は...", UnityEngine.TextAnchor.UpperLeft, true);
         removeHanyouSprite();
         addHanyouSprite("tips/tips_mokuteki", new UnityEngine.Vector3(320f, waitWindow.getPositionVector3().y + 200f, -20f), new UnityEngine.Vector2(1.25f, 1.25f));
         phase++;
      }
      else if (phase == 22)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("後世に名を残すべき人物として殿堂入りを\n果たしている選手と\n戦う権利が与えられます。", UnityEngine.TextAnchor.UpperLeft, true);
         removeHanyouSprite();
         addHanyouSprite("tips/tips_mokuteki", new UnityEngine.Vector3(320f, waitWindow.getPositionVector3().y + 200f, -20f), new UnityEngine.Vector2(1.25f, 1.25f));
         phase++;
      }
      else if (phase == 24)
      {
         setAllVisible(true);
         setMaskRect(0f, 0f, 0f, 0f);
         selectIcon.setVisible(false);
         selectIcon.setFlipX(false);
         setMessage("この戦いに勝てば\n殿堂入りとなります。", UnityEngine.TextAnchor.UpperLeft, true);
         removeHanyouSprite();
         addHanyouSprite("tips/tips_mokuteki", new UnityEngine.Vector3(320f, waitWindow.getPositionVector3().y + 200f, -20f), new UnityEngine.Vector2(1.25f, 1.25f));
         phase++;
      }
      else if (phase == 26)
      {
         setAllVisible(true);
         // A 70x70 hole near the right edge with the pointer 24 left and below. The picture from
         // page 24 is removed here, after setMessage.
         setMaskRect(560f, -570f, 70f, 70f);
         selectIcon.setPosition(536f, -594f, -100f);
         selectIcon.setFlipX(false);
         setMessage("殿堂入りを果たすと\nこちらの殿堂入り選手名鑑に記載されます。", UnityEngine.TextAnchor.UpperLeft, true);
         removeHanyouSprite();
         phase++;
      }
      else if (phase == 27)
      {
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            setAllVisible(false);
            return true;
         }
      }
      else
      {
         // Serves the odd tap phases; only phase 1 waits the half-second.
         if (phase == 1 && waitTime < WAIT_TIME_MAX)
         {
            waitTime += UnityEngine.Time.deltaTime;
            return false;
         }
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            phase++;
         }
      }
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// Bar tutorial: pages 0, 2 and 4 all uncover rectMap's entry for that key, with the pointer
   /// mirrored 24 past its right edge. Phase 5 hides everything on tap and returns true. Odd phases
   /// 1 and 3 wait for taps, phase 1 after the half-second delay.
   /// </summary>
   public bool tutorial_menu_bar(ref int phase, System.Collections.Generic.Dictionary<string, UnityEngine.Rect> rectMap)
   {
      if (phase == 0)
      {
         setAllVisible(true);
         // Looked up again on every page, so the hole follows the entry's current value each time
         // a page is laid out.
         UnityEngine.Rect rect = rectMap["酒場"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("酒場を選択すると\n酒場に移動することができます。\n※日数は消費しません。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 2)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["酒場"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setFlipX(true);
         setMessage("酒場では\n所持金を使用して飲食をすることができます。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 4)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["酒場"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setFlipX(true);
         setMessage("強いキャラを育てるために必要となるので\n活用してみてください。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 5)
      {
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            setAllVisible(false);
            return true;
         }
      }
      else
      {
         // Values past 5 also land here and only count up on taps.
         if (phase == 1 && waitTime < WAIT_TIME_MAX)
         {
            waitTime += UnityEngine.Time.deltaTime;
            return false;
         }
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            phase++;
         }
      }
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// Free-rank battle tutorial: four pages (0, 2, 4, 6) on rectMap's entry for that key, with the
   /// same mirrored pointer placement, and phase 7 hides everything on tap and returns true.
   /// </summary>
   public bool tutorial_menu_freebattle(ref int phase, System.Collections.Generic.Dictionary<string, UnityEngine.Rect> rectMap)
   {
      if (phase == 0)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["フリーランク対戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("フリーランク対戦を選択すると\nフリー対戦チケットを使用して\nフリーランク対戦を行うことができます。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 2)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["フリーランク対戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("フリーランク対戦では\n自分と違うランクの相手と\n対戦することができます。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 4)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["フリーランク対戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("自分より上のランクの相手と対戦し\n勝利することで通常より多くのEXPと\nランクポイントを得られます。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 6)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["フリーランク対戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("場合によっては負けてでも\nより強い相手と戦っておいたほうが\n成長する場合もあります。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 7)
      {
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            setAllVisible(false);
            return true;
         }
      }
      else
      {
         // Odd phases 1, 3 and 5 wait for taps; only phase 1 has the half-second delay.
         if (phase == 1 && waitTime < WAIT_TIME_MAX)
         {
            waitTime += UnityEngine.Time.deltaTime;
            return false;
         }
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            phase++;
         }
      }
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// Online battle tutorial: three pages on rectMap's entry for that key and a final tap at phase
   /// 5, on the same pattern as tutorial_menu_bar.
   /// </summary>
   public bool tutorial_menu_onlinebattle(ref int phase, System.Collections.Generic.Dictionary<string, UnityEngine.Rect> rectMap)
   {
      if (phase == 0)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["オンライン対戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("オンライン対戦を選択すると\nオンライン対戦チケットを使用して\nオンライン対戦を行うことができます。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 2)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["オンライン対戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("オンライン対戦では\n他のユーザとオンライン対戦を\n行うことができます。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 4)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["オンライン対戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("また、オンライン対戦では\n通常より多くのEXPを取得することができます。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 5)
      {
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            setAllVisible(false);
            return true;
         }
      }
      else
      {
         // Phase 1 waits the half-second before polling; phase 3 reacts to the first tap.
         if (phase == 1 && waitTime < WAIT_TIME_MAX)
         {
            waitTime += UnityEngine.Time.deltaTime;
            return false;
         }
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            phase++;
         }
      }
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// Rank-up battle tutorial: three pages on rectMap's entry for that key and a final tap at phase
   /// 5, on the same pattern as tutorial_menu_bar.
   /// </summary>
   public bool tutorial_menu_rankupbattle(ref int phase, System.Collections.Generic.Dictionary<string, UnityEngine.Rect> rectMap)
   {
      if (phase == 0)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["昇格戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("ランクポイントが100P溜まると\n昇格戦を行うことができます。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 2)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["昇格戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("昇格戦で勝利すると\n次のランクへと昇格することができます。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 4)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["昇格戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("ただし負けた場合は\n通常より多くのランクポイントを\n失うことになるので注意してください。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 5)
      {
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            setAllVisible(false);
            return true;
         }
      }
      else
      {
         // The half-second delay applies only to phase 1.
         if (phase == 1 && waitTime < WAIT_TIME_MAX)
         {
            waitTime += UnityEngine.Time.deltaTime;
            return false;
         }
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            phase++;
         }
      }
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// Legend battle tutorial: three pages on rectMap's entry for that key and a final tap at phase
   /// 5, on the same pattern as tutorial_menu_bar.
   /// </summary>
   public bool tutorial_menu_legendbattle(ref int phase, System.Collections.Generic.Dictionary<string, UnityEngine.Rect> rectMap)
   {
      if (phase == 0)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["レジェンド対戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("レジェンド挑戦権を得ると\n殿堂入りを果たしている相手と\n対戦することができます。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 2)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["レジェンド対戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("レジェンド対戦で勝利すると\n殿堂入りすることができます。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 4)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["レジェンド対戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("さあ！夢の殿堂入り目前です！\n健闘を祈ります！", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 5)
      {
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            setAllVisible(false);
            return true;
         }
      }
      else
      {
         // Only phase 1 is delayed by WAIT_TIME_MAX; later values step on the first tap.
         if (phase == 1 && waitTime < WAIT_TIME_MAX)
         {
            waitTime += UnityEngine.Time.deltaTime;
            return false;
         }
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            phase++;
         }
      }
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// Event battle tutorial: five pages (0 to 8) on rectMap's entry for that key, with the pointer
   /// mirrored 24 past its right edge. Phase 9 hides everything on tap and returns true.
   /// </summary>
   public bool tutorial_menu_eventbattle(ref int phase, System.Collections.Generic.Dictionary<string, UnityEngine.Rect> rectMap)
   {
      if (phase == 0)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["イベント対戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("条件を満たすと特別な戦闘を行うことができます。\nそれがイベント対戦です。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 2)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["イベント対戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("イベント対戦ではランクポイントの変動はありません。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 4)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["イベント対戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("挑戦回数や日数制限がありますが、\n勝利することで特別な報酬を得られる場合があります。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 6)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["イベント対戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("ただし挑戦できる最大の数敗北してしまうと\nデメリットが発生する\n場合もあるので注意してください。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 8)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["イベント対戦"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("危険な戦闘は避けることも可能ですので\nよく考えて挑戦してください。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 9)
      {
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            setAllVisible(false);
            return true;
         }
      }
      else
      {
         // Odd phases 1 to 7 wait for taps here; phase 1 first waits the half-second.
         if (phase == 1 && waitTime < WAIT_TIME_MAX)
         {
            waitTime += UnityEngine.Time.deltaTime;
            return false;
         }
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            phase++;
         }
      }
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// Tournament tutorial: eight pages (0 to 14) on rectMap's entry for that key, with the same
   /// mirrored pointer placement. Phase 15 hides everything on tap and returns true.
   /// </summary>
   public bool tutorial_menu_tournament(ref int phase, System.Collections.Generic.Dictionary<string, UnityEngine.Rect> rectMap)
   {
      if (phase == 0)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["大会"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("いよいよ大会の当日となりました！", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 2)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["大会"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("大会では、\nBからSランクの強者が優勝を目指して戦います。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 4)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["大会"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("対戦方式はトーナメント制となっており\n試合に負けると\nその後の試合は行えません。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 6)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["大会"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("ただし大会では、今までのランク戦とは違い\n1試合2本先取したほうが勝利となります。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 8)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["大会"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("相手に1本取られた場合は、\nスキルやアビリティの装備を見直すことで\n勝つ可能性を見出すことができるかもしれません。", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 10)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["大会"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("さあ！\n準備はいいですか？", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 12)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["大会"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("勝っても負けても悔いが残らないように\n全力で挑んでくださいね！", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 14)
      {
         setAllVisible(true);
         UnityEngine.Rect rect = rectMap["大会"];
         setMaskRect(rect.x, rect.y, rect.width, rect.height);
         selectIcon.setPosition(rect.x + rect.width + 24f, rect.y - 24f, -100f);
         selectIcon.setVisible(true);
         selectIcon.setFlipX(true);
         setMessage("それでは、健闘を祈ります！", UnityEngine.TextAnchor.UpperLeft, false);
         phase++;
      }
      else if (phase == 15)
      {
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            setAllVisible(false);
            return true;
         }
      }
      else
      {
         // Odd phases 1 to 13 wait for taps here; only phase 1 is delayed.
         if (phase == 1 && waitTime < WAIT_TIME_MAX)
         {
            waitTime += UnityEngine.Time.deltaTime;
            return false;
         }
         if (btn.isButtonAction())
         {
            SoundUtil.playSE("enter");
            phase++;
         }
      }
      if (phase % 2 == 0)
      {
         updateAllForced();
      }
      return false;
   }

   /// <summary>
   /// Creates a new GameObject named TutorialWindow, adds this component to it and registers the
   /// component's runtime type through setObjectType. It builds no children, so init must be called
   /// on the result before any page method or setMaskRect.
   /// </summary>
   public static TutorialWindow create()
   {
      UnityEngine.GameObject obj = new UnityEngine.GameObject("TutorialWindow");
      TutorialWindow window = obj.AddComponent<TutorialWindow>();
      window.setObjectType(window.GetType());
      return window;
   }

   /// <summary>
   /// Unity calls Start once before the component's first Update; this only forwards to baseStart.
   /// </summary>
   private void Start()
   {
      baseStart();
   }

   /// <summary>
   /// Unity calls Update every frame; this only forwards to baseUpdate. No page method runs from
   /// here, so the owner must call the chosen tutorial_ method each frame with its phase counter.
   /// </summary>
   private void Update()
   {
      baseUpdate();
   }
}
