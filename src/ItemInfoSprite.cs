/*
 * Shows one item's icon, name and help text in a window. create stores the item, then init builds
 * the icon and nine text labels and fills them. changeItemData swaps the item and refreshes both
 * the icon and the text through the same private update.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemInfoSprite : BaseSprite
{
  public GameWindow back;
  public ItemData itemData;
  public ItemIconSprite itemIcon;
  public List<GameLabel> nameLabelList;

  public ItemInfoSprite()
  {
    this.nameLabelList = new List<GameLabel>();
  }

  public static ItemInfoSprite create(ItemData sd)
  {
    GameObject gameObject = new GameObject("ItemInfoSprite");
    ItemInfoSprite itemInfoSprite = gameObject.AddComponent<ItemInfoSprite>();
    itemInfoSprite.itemData = sd;
    itemInfoSprite.setObjectType(itemInfoSprite.GetType());
    itemInfoSprite.init();
    return itemInfoSprite;
  }

  private void Start()
  {
    this.baseStart();
  }

  private void Update()
  {
    this.baseUpdate();
  }

  protected void init()
  {
    this.back = GameWindow.create(new Vector2(620f, 292f));
    this.back.name = "skill_info_back";
    this.back.setScale(1f, 1f);
    this.back.setPosition(0.0f, 0.0f, -10f);
    this.addChild(this.back);
    this.itemIcon = ItemIconSprite.create(this.itemData);
    this.itemIcon.setPosition(10f, -56f, -20f);
    this.back.addChild(this.itemIcon);
    this.itemIcon.drawInitValue();
    this.nameLabelList.Clear();
    float x = 170f;
    float y = -30f;
    // Places the nine labels at 0 (170, -30) and 1 (170, -70), then 2 to 4 at x 170 from y -150
    // down to -210. Labels 5 and 6 go at x 310 on -180 and -210, and 7 and 8 at x 450 on -180 and
    // -210.
    for (int index = 0; index < 9; ++index)
    {
      GameLabel gameLabel = GameLabel.create("font/PixelMplus12-Regular", 28, true, string.Empty);
      gameLabel.name = "info_name";
      gameLabel.setAnchor(TextAnchor.UpperLeft);
      gameLabel.setColor(ComColor.TEXT_DEFULT);
      gameLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
      gameLabel.setPosition(x, y, -20f);
      gameLabel.setParentCopyColor(false);
      this.back.addChild(gameLabel);
      this.nameLabelList.Add(gameLabel);
      if (index == 0)
        y -= 10f;
      if (index == 1)
        y -= 50f;
      if (index == 4 || index == 6)
      {
        y += 30f;
        x += 140f;
      }
      else if (index == 8)
      {
        x = 170f;
        y -= 30f;
      }
      else
        y -= 30f;
    }
    this.update();
  }

  public void changeItemData(ItemData sd)
  {
    this.itemData = sd;
    this.itemIcon.changeItemData(sd);
    this.itemIcon.drawInitValue();
    this.update();
  }

  public ItemData getItemData()
  {
    return this.itemData;
  }

  private void update()
  {
    // Only the first two labels are filled, with name and help text, and a null item blanks them;
    // the other seven are not touched here.
    string[] strArray;
    if (this.itemData == null)
      strArray = new string[2]
      {
        string.Empty,
        string.Empty
      };
    else
      strArray = new string[2]
      {
        this.itemData.Name,
        this.itemData.HELP
      };
    for (int index = 0; index < strArray.Length; ++index)
    {
      string text = strArray[index];
      this.nameLabelList[index].setText(text);
    }
  }

  /// <summary>
  /// Builds a stat line from the name left-aligned in four characters followed by the signed value,
  /// or '-' for zero. For example, ("ATK", 5) gives "ATK +5", ("ATK", -3) gives "ATK -3" and
  /// ("ATK", 0) gives "ATK -".
  /// </summary>
  private string getParam(string paramName, int val)
  {
    string sign = val != 0 ? (val >= 0 ? "+" : string.Empty) : string.Empty;
    return string.Format("{0, -4}", paramName) + (val != 0 ? string.Format("{0}", sign + val) : string.Format("{0}", "-"));
  }
}
