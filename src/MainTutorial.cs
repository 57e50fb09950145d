/*
 * Runs the main-menu tutorials one after another from a queue of tutorial ids. create copies the
 * id list into the queue. init adds the tutorial window to the layer and records, for each queued
 * id, the on-screen rectangle of the matching button in the layer's first select menu. update is
 * called repeatedly: it runs the step for the current phase, records completion and takes the next
 * id. Once the queue is empty it saves system data and returns true.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainTutorial
{
  /// <summary>
  /// Current tutorial id from 0 to 8, or -1 for the introductory menu-title step. littlePhase is
  /// the step counter inside that phase; it is passed by reference to the window and reset to 0 for
  /// each new phase.
  /// </summary>
  public int phase;
  public int littlePhase;
  public bool isActive;
  public MainLayer layer;
  public bool isTutorialSkip;
  public TutorialWindow tutorialWindow;
  /// <summary>
  /// Set when a queued id among 0 to 4 or 8 finds its button, which makes the menu-title step run
  /// first; ids 5 to 7 record a rectangle without setting it.
  /// </summary>
  private bool isTutorialDraw;
  public Queue<int> tutorialQueue;
  public Dictionary<string, Rect> selectMessageRectMap;

  public MainTutorial()
  {
    this.tutorialQueue = new Queue<int>();
    this.selectMessageRectMap = new Dictionary<string, Rect>();
  }

  public static MainTutorial create(MainLayer layer, List<int> tutorialList)
  {
    MainTutorial mainTutorial = new MainTutorial();
    mainTutorial.layer = layer;
    mainTutorial.tutorialQueue = new Queue<int>((IEnumerable<int>) tutorialList);
    mainTutorial.init();
    return mainTutorial;
  }

  private void init()
  {
    this.isTutorialSkip = false;
    this.isTutorialDraw = false;
    this.tutorialWindow = TutorialWindow.create();
    this.tutorialWindow.setPosition(0.0f, 960f, -9440f);
    this.tutorialWindow.init();
    this.layer.addChild(this.tutorialWindow);
    this.selectMessageRectMap.Clear();
    // Iterates over a copy so the queue is not consumed, and checks every button of the first
    // select menu against every queued id. A key reached twice, such as from a duplicated id,
    // makes Dictionary.Add throw.
    foreach (int num in this.tutorialQueue.ToArray())
    {
      for (int index = 0; index < this.layer.selectMessages[0].getSelectCount(); ++index)
      {
        string textByIndex = this.layer.selectMessages[0].getTextByIndex(index);
        // The rectangle starts at the button's parent position offset by (10, -112) and takes the
        // button's size.
        Vector2 add = this.layer.selectMessages[0].getButtonList()[index].getParent().getPosition() + new Vector2(10f, -112f);
        Vector2 size = this.layer.selectMessages[0].getButtonList()[index].getSize();
        Rect rect = new Rect(add.x, add.y, size.x, size.y);
        if (num == 0 && textByIndex.Contains("同ランク対戦"))
        {
          this.selectMessageRectMap.Add("同ランク対戦", rect);
          this.isTutorialDraw = true;
        }
        else if (num == 1 && textByIndex.Contains("酒場"))
        {
          this.selectMessageRectMap.Add("酒場", rect);
          this.isTutorialDraw = true;
        }
        else if (num == 2 && textByIndex.Contains("フリーランク対戦"))
        {
          this.selectMessageRectMap.Add("フリーランク対戦", rect);
          this.isTutorialDraw = true;
        }
        else if (num == 3 && textByIndex.Contains("オンライン対戦"))
        {
          this.selectMessageRectMap.Add("オンライン対戦", rect);
          this.isTutorialDraw = true;
        }
        else if (num == 4 && textByIndex.Contains("昇格戦"))
        {
          this.selectMessageRectMap.Add("昇格戦", rect);
          this.isTutorialDraw = true;
        }
        else if (num == 5 && textByIndex.Contains("レジェンド対戦"))
          this.selectMessageRectMap.Add("レジェンド対戦", rect);
        else if (num == 6 && textByIndex.Contains("イベント対戦"))
          this.selectMessageRectMap.Add("イベント対戦", rect);
        else if (num == 7 && textByIndex.Contains("大会"))
          this.selectMessageRectMap.Add("大会", rect);
        else if (num == 8 && textByIndex.Contains("チュートリアル"))
        {
          this.selectMessageRectMap.Add("チュートリアル", rect);
          this.isTutorialDraw = true;
        }
      }
    }
    if (this.isTutorialDraw)
    {
      // The queue is left intact here, so the first queued id runs after the title step completes.
      this.phase = -1;
      this.littlePhase = 0;
    }
    else
    {
      // With no button to point at, the first id starts at once; an empty list makes Dequeue throw
      // InvalidOperationException.
      this.phase = this.tutorialQueue.Dequeue();
      this.littlePhase = 0;
    }
  }

  public bool update()
  {
    bool flag = false;
    if (this.phase == -1)
    {
      // Each window step returns true only when that tutorial has finished, and the completed
      // title step records no status.
      if (this.tutorialWindow.tutorial_menu_title(ref this.littlePhase, this.selectMessageRectMap))
        flag = true;
    }
    else if (this.phase == 8)
    {
      if (this.tutorialWindow.tutorial_menu_first(ref this.littlePhase, this.selectMessageRectMap, ref this.layer.eventExecute))
      {
        // Ids 7 and 8 are recorded through dao's local status call, and ids 0 to 6 through sdao.
        this.layer.eventExecute.dao.setLocalTutorialStatusById(8, 1);
        // Skip is checked only after id 8 and only sets isTutorialSkip, so the queue still
        // continues.
        if (this.layer.eventExecute.dao.isSkipTutorial())
          this.isTutorialSkip = true;
        flag = true;
      }
    }
    else if (this.phase == 0)
    {
      if (this.tutorialWindow.tutorial_menu_rankbattle(ref this.littlePhase, this.selectMessageRectMap))
      {
        this.layer.eventExecute.sdao.setTutorialStatusById(0, 1);
        flag = true;
      }
    }
    else if (this.phase == 1)
    {
      if (this.tutorialWindow.tutorial_menu_bar(ref this.littlePhase, this.selectMessageRectMap))
      {
        this.layer.eventExecute.sdao.setTutorialStatusById(1, 1);
        flag = true;
      }
    }
    else if (this.phase == 2)
    {
      if (this.tutorialWindow.tutorial_menu_freebattle(ref this.littlePhase, this.selectMessageRectMap))
      {
        this.layer.eventExecute.sdao.setTutorialStatusById(2, 1);
        flag = true;
      }
    }
    else if (this.phase == 3)
    {
      if (this.tutorialWindow.tutorial_menu_onlinebattle(ref this.littlePhase, this.selectMessageRectMap))
      {
        this.layer.eventExecute.sdao.setTutorialStatusById(3, 1);
        flag = true;
      }
    }
    else if (this.phase == 4)
    {
      if (this.tutorialWindow.tutorial_menu_rankupbattle(ref this.littlePhase, this.selectMessageRectMap))
      {
        this.layer.eventExecute.sdao.setTutorialStatusById(4, 1);
        flag = true;
      }
    }
    else if (this.phase == 5)
    {
      if (this.tutorialWindow.tutorial_menu_legendbattle(ref this.littlePhase, this.selectMessageRectMap))
      {
        this.layer.eventExecute.sdao.setTutorialStatusById(5, 1);
        flag = true;
      }
    }
    else if (this.phase == 6)
    {
      if (this.tutorialWindow.tutorial_menu_eventbattle(ref this.littlePhase, this.selectMessageRectMap))
      {
        this.layer.eventExecute.sdao.setTutorialStatusById(6, 1);
        flag = true;
      }
    }
    else if (this.phase == 7 && this.tutorialWindow.tutorial_menu_tournament(ref this.littlePhase, this.selectMessageRectMap))
    {
      this.layer.eventExecute.dao.setLocalTutorialStatusById(7, 1);
      flag = true;
    }
    // A phase value with no matching branch never completes, so update keeps returning false.
    if (flag)
    {
      if (this.tutorialQueue.Count > 0)
      {
        this.phase = this.tutorialQueue.Dequeue();
        this.littlePhase = 0;
      }
      else
      {
        // True is returned only on the call that finishes the last queued tutorial, right after
        // saving.
        this.layer.eventExecute.saveSystem();
        return true;
      }
    }
    return false;
  }
}
