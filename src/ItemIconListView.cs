/*
 * Shows a character's obtained items as a horizontally scrolling strip of icons inside a window,
 * lets the player pick one, and can reorder the underlying item list. init builds the window,
 * scroll area and pointer sprite, filters out equipped items, and creates at most six icon sprites
 * that are reused as the strip scrolls. updateItemIconBtn reports a pressed icon slot; when
 * nothing is pressed, it lets updateScroll reload the six icons for the current scroll offset.
 * sort and addSortFirstIconNum change the order through sortFirstIconNum and write it back to the
 * character data.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemIconListView : BaseSprite
{
  public List<ItemIconSprite> itemIconList = new List<ItemIconSprite>();
  /// <summary>
  /// Item ids actually shown: the character's obtained list in its order, minus one entry for each
  /// equipped item that resolves to item data.
  /// </summary>
  private List<int> drawItemList = new List<int>();
  private const int SPRITE_DRAW_MAX = 6;
  /// <summary>
  /// Slot of the selected icon within itemIconList, or -1 when nothing is selected. It is a visible
  /// slot, not an index into drawItemList.
  /// </summary>
  protected int selectIndex;
  public UserData userData;
  public CharaData charaData;
  public GameWindow back;
  public MessageWindow titleLabel;
  public GameScrollArea scrollArea;
  public GameSprite haneSprite;
  public ItemData selectItemData;
  public int sortIndex;
  /// <summary>
  /// Icon number that sort mode 1 places first; icons numbered below it go to the end.
  /// </summary>
  protected int sortFirstIconNum;
  /// <summary>
  /// Index of the first item shown, derived from the scroll offset at 150 units per item.
  /// oldScrollIndex holds the value from the last refresh.
  /// </summary>
  private int nowScrollIndex;
  private int oldScrollIndex;

  public ItemIconListView()
  {
  }

  public static ItemIconListView create(UserData ud, CharaData cd)
  {
    GameObject gameObject = new GameObject("ItemIconList");
    ItemIconListView itemIconListView = gameObject.AddComponent<ItemIconListView>();
    itemIconListView.setObjectType(itemIconListView.GetType());
    itemIconListView.userData = ud;
    itemIconListView.charaData = cd;
    itemIconListView.sortFirstIconNum = 0;
    return itemIconListView;
  }

  private void Start()
  {
    this.baseStart();
  }

  private void Update()
  {
    this.baseUpdate();
  }

  public void init()
  {
    // Clearing first lets init run again without stacking a second window and icon set.
    this.delete();
    this.selectItemData = (ItemData) null;
    this.sortIndex = 0;
    this.nowScrollIndex = 0;
    this.oldScrollIndex = 0;
    Camera component = GameObject.Find("Main Camera").GetComponent<Camera>();
    this.back = GameWindow.create(new Vector2(648f, 328f), "system/window_set");
    this.back.setPosition(-4f, 0.0f, 0.0f);
    this.addChild(this.back);
    this.titleLabel = MessageWindow.create(new Vector2(152f, 56f), "system/window_set");
    this.titleLabel.setText("【一覧】");
    this.titleLabel.getLabel().setAnchor(TextAnchor.UpperLeft);
    this.titleLabel.getLabel().setColor(ComColor.TEXT_DEFULT);
    this.titleLabel.getLabel().setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
    this.titleLabel.setPosition(24f, 28f, -50f);
    this.back.addChild(this.titleLabel);
    this.selectIndex = -1;
    this.scrollArea = GameScrollArea.create(component, new Vector2(0.0f, 0.0f));
    this.scrollArea.setColor(0.0f, 0.0f, 0.0f, 0.0f);
    this.scrollArea.setPosition(0.0f, 0.0f, -10f);
    this.scrollArea.setFlickFlag(true);
    this.addChild(this.scrollArea);
    this.haneSprite = GameSprite.create("system/select_te");
    this.haneSprite.name = "select_te";
    this.haneSprite.addAnime("wait").setAnimeParam(true, 12, "0,1,2,1", new char[1]
    {
      ','
    });
    this.haneSprite.useAnime("wait");
    this.haneSprite.setPosition(0.0f, 0.0f, -50f);
    this.haneSprite.setScale(2f, 2f);
    this.haneSprite.setVisible(false);
    this.scrollArea.addChild(this.haneSprite);
    this.drawItemList.Clear();
    for (int index = 0; index < this.charaData.GET_ITEM_LIST.Count; ++index)
    {
      int getItem = this.charaData.GET_ITEM_LIST[index];
      this.drawItemList.Add(getItem);
    }
    // Removes only the first matching occurrence per equipped id, so an id obtained twice but
    // equipped once still shows once. Equipped ids with no item data are left in the list.
    for (int index1 = 0; index1 < this.charaData.ITEM_LIST.Count; ++index1)
    {
      int equippedItemId = this.charaData.ITEM_LIST[index1];
      if (this.userData.getItemDataById(equippedItemId) != null)
      {
        for (int index2 = 0; index2 < this.drawItemList.Count; ++index2)
        {
          if (this.drawItemList[index2] == equippedItemId)
          {
            this.drawItemList.RemoveAt(index2);
            break;
          }
        }
      }
    }
    float x = 10f;
    float y = -80f;
    this.itemIconList.Clear();
    // x still advances for items past the sixth, so it ends as the full strip width: 10 plus
    // 150 per item.
    for (int index = 0; index < this.drawItemList.Count; ++index)
    {
      // Only the first six items get sprites; updateScroll later refills these six with other
      // items.
      if (index < 6)
      {
        int drawItem = this.drawItemList[index];
        ItemIconSprite itemIconSprite = ItemIconSprite.create(this.userData.getItemDataById(drawItem));
        itemIconSprite.setPosition(x, y, -10f);
        itemIconSprite.name = "ItemIcon_" + index;
        itemIconSprite.setButtonActionType(GameButton.ACTION_TYPE.UP);
        this.scrollArea.addChild(itemIconSprite);
        this.itemIconList.Add(itemIconSprite);
      }
      x += 150f;
    }
    // The strip can scroll left by its width minus the 640 view. For example, 10 items give x =
    // 1510 and a minimum scroll of -870, while three items give x = 460, which is clamped to no
    // scrolling.
    float maxScroll = x - 640f;
    if (maxScroll < 0.0f)
      maxScroll = 0.0f;
    this.scrollArea.setSize(x, this.back.getSize().y);
    this.scrollArea.setMinScroll(new Vector2(-maxScroll, 0.0f));
  }

  public void updateScroll()
  {
    float scrollX = Mathf.Abs(this.scrollArea.getScroll().x);
    // The float is truncated before the integer division. For example, a scroll of -320 gives
    // index 2, so the icons are placed from x = 310 and show items 2 to 7.
    this.nowScrollIndex = (int) scrollX / 150;
    // Icons are refilled only when the index changes; sort forces a refill by setting
    // oldScrollIndex to -1.
    if (this.oldScrollIndex != this.nowScrollIndex)
    {
      float x = (float) (10 + 150 * this.nowScrollIndex);
      for (int index = 0; index < this.itemIconList.Count; ++index)
      {
        this.itemIconList[index].setPosition(x, this.itemIconList[index].getPositionVector3().y, this.itemIconList[index].getPositionVector3().z);
        x += 150f;
        // Slots past the end of drawItemList are hidden, as are slots whose id has no item data.
        if (index + this.nowScrollIndex >= this.drawItemList.Count)
        {
          this.itemIconList[index].setActive(false);
        }
        else
        {
          ItemData itemDataById = this.userData.getItemDataById(this.drawItemList[index + this.nowScrollIndex]);
          this.itemIconList[index].changeItemData(itemDataById);
          this.itemIconList[index].drawInitValue();
          if (itemDataById == null)
            this.itemIconList[index].setActive(false);
          else
            this.itemIconList[index].setActive(true);
        }
      }
      this.updateAllForced();
    }
    this.oldScrollIndex = this.nowScrollIndex;
  }

  public int updateItemIconBtn()
  {
    for (int index = 0; index < this.itemIconList.Count; ++index)
    {
      ItemIconSprite itemIcon = this.itemIconList[index];
      // Returns the first pressed slot, and the scroll refresh is skipped on a frame that has a
      // press.
      if (itemIcon.btn.isButtonAction())
      {
        SoundUtil.playSE("enter");
        this.selectIndex = index;
        this.selectItemData = itemIcon.itemData;
        // The pointer sits 8 to the left of and 18 below the icon's position.
        this.haneSprite.setPosition(itemIcon.getPosition().x - 8f, itemIcon.getPosition().y - 18f, this.haneSprite.getPositionZ());
        this.haneSprite.setVisible(true);
        return index;
      }
    }
    this.updateScroll();
    return -1;
  }

  public ItemData getSelectItemData()
  {
    return this.selectItemData;
  }

  public int getSelectIndex()
  {
    return this.selectIndex;
  }

  /// <summary>
  /// Any index above -1 must be a valid slot in itemIconList; every other value hides the pointer.
  /// selectItemData is not changed here.
  /// </summary>
  public void setSelectIndex(int index)
  {
    this.selectIndex = index;
    if (index > -1)
    {
      ItemIconSprite itemIcon = this.itemIconList[index];
      this.haneSprite.setPosition(itemIcon.getPosition().x - 8f, itemIcon.getPosition().y - 18f, this.haneSprite.getPositionZ());
      this.haneSprite.setVisible(true);
    }
    else
      this.haneSprite.setVisible(false);
  }

  public void sort(int sort)
  {
    this.sortIndex = sort;
    // Bubble sort in place on the character's obtained list. Only sort mode 1 ever swaps, so other
    // modes keep the current order but still rebuild the list and refresh.
    for (int index1 = 0; index1 < this.charaData.GET_ITEM_LIST.Count - 1; ++index1)
    {
      for (int index2 = this.charaData.GET_ITEM_LIST.Count - 1; index2 > index1; --index2)
      {
        int getItem1 = this.charaData.GET_ITEM_LIST[index2 - 1];
        int getItem2 = this.charaData.GET_ITEM_LIST[index2];
        ItemData itemDataById1 = this.userData.getItemDataById(getItem1);
        ItemData itemDataById2 = this.userData.getItemDataById(getItem2);
        bool swap = false;
        if (this.sortIndex == 1)
        {
          // Icons at or after sortFirstIconNum get keys from 0 upward, while earlier icons get
          // 1000 plus the icon so they come after. For example, with sortFirstIconNum 5, icon 7
          // gets key 2 and icon 3 gets key 1003; equal keys fall back to ascending ID.
          int sortKey1 = this.sortFirstIconNum <= itemDataById1.Icon ? itemDataById1.Icon - this.sortFirstIconNum : 1000 + itemDataById1.Icon;
          int sortKey2 = this.sortFirstIconNum <= itemDataById2.Icon ? itemDataById2.Icon - this.sortFirstIconNum : 1000 + itemDataById2.Icon;
          if (sortKey1 > sortKey2)
            swap = true;
          else if (sortKey1 == sortKey2 && itemDataById1.ID > itemDataById2.ID)
            swap = true;
        }
        if (swap)
        {
          this.charaData.GET_ITEM_LIST[index2 - 1] = getItem2;
          this.charaData.GET_ITEM_LIST[index2] = getItem1;
        }
      }
    }
    // The reordered list is written back to the character's string form, joined with ':'.
    this.charaData.GET_ITEM_LIST_STRING = StringUtil.toListString(this.charaData.GET_ITEM_LIST, ":");
    this.drawItemList.Clear();
    for (int index = 0; index < this.charaData.GET_ITEM_LIST.Count; ++index)
    {
      int getItem = this.charaData.GET_ITEM_LIST[index];
      this.drawItemList.Add(getItem);
    }
    for (int index1 = 0; index1 < this.charaData.ITEM_LIST.Count; ++index1)
    {
      int equippedItemId = this.charaData.ITEM_LIST[index1];
      if (this.userData.getItemDataById(equippedItemId) != null)
      {
        for (int index2 = 0; index2 < this.drawItemList.Count; ++index2)
        {
          if (this.drawItemList[index2] == equippedItemId)
          {
            this.drawItemList.RemoveAt(index2);
            break;
          }
        }
      }
    }
    this.nowScrollIndex = 0;
    // A value of -1 can never equal a computed index, so it forces updateScroll to refill all six
    // icons. The index itself is recomputed from the scroll area's current offset, not from the 0
    // set here.
    this.oldScrollIndex = -1;
    this.updateScroll();
    this.updateAllForced();
  }

  public void setSortFirstIconNum(int num)
  {
    this.sortFirstIconNum = num;
  }

  public int getSortFirstIconNum()
  {
    return this.sortFirstIconNum;
  }

  public void addSortFirstIconNum()
  {
    this.sortFirstIconNum = this.getNextIconNumber(this.sortFirstIconNum);
  }

  /// <summary>
  /// Finds the next icon number after nowIcon that some obtained item uses, wrapping to 0 past the
  /// largest, and returns 0 if no item has a non-negative icon. For example, with icons {2, 5} and
  /// nowIcon 5: 6 misses, the next step exceeds 5 and wraps to 0, then 0 and 1 miss and 2 is
  /// returned.
  /// </summary>
  private int getNextIconNumber(int nowIcon)
  {
    int maxIcon = 0;
    HashSet<int> iconNumbers = new HashSet<int>();
    foreach (int getItem in this.charaData.GET_ITEM_LIST)
    {
      if (getItem >= 0)
      {
        ItemData itemDataById = this.userData.getItemDataById(getItem);
        if (maxIcon < itemDataById.Icon)
          maxIcon = itemDataById.Icon;
        if (itemDataById.Icon >= 0)
          iconNumbers.Add(itemDataById.Icon);
      }
    }
    if (iconNumbers.Count < 1)
      return 0;
    int nextIcon = nowIcon + 1;
    while (!iconNumbers.Contains(nextIcon))
    {
      ++nextIcon;
      if (maxIcon < nextIcon)
        nextIcon = 0;
    }
    return nextIcon;
  }

  public void delete()
  {
    this.itemIconList.Clear();
    this.drawItemList.Clear();
    this.removeChildAll();
  }
}
