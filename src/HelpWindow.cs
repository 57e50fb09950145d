/*
 * Shows a message in a 640-wide black strip. When the text is estimated to be wider than the
 * strip, it scrolls left and back in a loop. setText measures the text and either queues a move
 * sequence on the label or removes all of its named moves. Update calls update every frame, which
 * queues the sequence again whenever the label reports that its moves have ended, so the loop runs
 * only while m_isMove is set.
 */
using UnityEngine;

public class HelpWindow : BaseSprite
{
  public GameSprite back;
  public GameLabel title;
  public GameLabel label;
  protected bool m_isMove;
  protected float m_moveMAX;
  private const float MOVE_SPEED = 1f;
  protected float m_moveX;
  protected int m_count;

  public HelpWindow()
  {
  }

  public static HelpWindow create()
  {
    GameObject gameObject = new GameObject("HelpWindow");
    HelpWindow helpWindow = gameObject.AddComponent<HelpWindow>();
    helpWindow.setObjectType(helpWindow.GetType());
    helpWindow.init();
    return helpWindow;
  }

  private void Start()
  {
    this.baseStart();
  }

  private void Update()
  {
    this.update();
    this.baseUpdate();
  }

  /// <summary>
  /// Builds the backing strip with a fixed header label at its top left. The label field ends up
  /// holding the second, lower-left label, and that is the one setText and setTextColor change.
  /// </summary>
  protected void init()
  {
    this.back = GameSprite.create("system/box_1");
    this.back.setScale(640f, 60f);
    this.back.setColor(0.0f, 0.0f, 0.0f, 1f);
    this.back.setPosition(0.0f, 0.0f, -10f);
    this.addChild(this.back);
    this.label = GameLabel.create("font/PixelMplus12-Regular", 24, false, "Help");
    this.label.setParentCopyScale(false);
    this.label.setParentCopyColor(false);
    this.label.setAnchor(TextAnchor.UpperLeft);
    this.label.setPosition(4f, -2f, -10f);
    this.label.setColor(ComColor.TEXT_WHITE);
    this.back.addChild(this.label);
    this.label = GameLabel.create("font/PixelMplus12-Regular", 24, false, string.Empty);
    this.label.setParentCopyScale(false);
    this.label.setParentCopyColor(false);
    this.label.setAnchor(TextAnchor.LowerLeft);
    this.label.setPosition(4f, -58f, -10f);
    this.label.setColor(ComColor.TEXT_WHITE);
    this.back.addChild(this.label);
  }

  public new void setText(string text)
  {
    // Width is estimated as character count times text size. For example, 30 characters at size 24
    // give 720, which is 80 over 640, so m_moveMAX becomes 80.
    float num = (float) StringUtil.getStringLength(text) * this.label.getTextSize();
    if ((double) num > 640.0)
    {
      this.m_isMove = true;
      this.m_moveMAX = num - 640f;
      this.initLabelMove(this.m_moveMAX);
    }
    else
    {
      // Short text has to clear every named move left over from an earlier long text, or the label
      // would keep scrolling.
      this.m_isMove = false;
      this.m_moveMAX = 0.0f;
      this.label.allStopMove();
      this.label.clearNextMove();
      this.label.removeMove("move");
      this.label.removeMove("move_back");
      this.label.removeMove("wait");
      this.label.removeMove("wait_moved");
    }
    this.label.setText(text);
    // Resetting the position after setText returns the label to its start point, even if it was
    // partway through a scroll.
    this.label.setPosition(4f, -58f, -10f);
  }

  public void setTextColor(Color col)
  {
    this.label.setColor(col);
  }

  /// <summary>
  /// Queues wait, move, wait_moved and move_back in that order. move gets moveX as its count and a
  /// leftward unit vector; move_back gets a zero count and a rightward vector scaled by moveX.
  /// </summary>
  private void initLabelMove(float moveX)
  {
    this.label.addMove("move").setMoveParam((int) moveX, new Vector3(-1f, 0.0f, 0.0f), SpriteMove.MOVE_NONE, SpriteMove.MOVE_NONE);
    this.label.addMove("move_back").setMoveParam(0, new Vector3(1f * moveX, 0.0f, 0.0f), SpriteMove.MOVE_NONE, SpriteMove.MOVE_NONE);
    this.label.addMove("wait").setMoveParam(120, new Vector3(0.0f, 0.0f, 0.0f), SpriteMove.MOVE_NONE, SpriteMove.MOVE_NONE);
    this.label.addMove("wait_moved").setMoveParam(120, new Vector3(0.0f, 0.0f, 0.0f), SpriteMove.MOVE_NONE, SpriteMove.MOVE_NONE);
    this.label.clearNextMove();
    this.label.addNextMove("wait");
    this.label.addNextMove("move");
    this.label.addNextMove("wait_moved");
    this.label.addNextMove("move_back");
  }

  public void update()
  {
    // Rebuilds the sequence only once the label's isEndMove reports true, and only for text that
    // needed scrolling.
    if (!this.m_isMove || !this.label.isEndMove())
      return;
    this.initLabelMove(this.m_moveMAX);
  }
}
