/*
 * Shows an event's choice row and writes the chosen index to game data under
 * system/select/selectID, where getSelectID reads it. init resets the stored value to −1 and
 * builds the buttons; the owner polls update until it returns true.
 */
using UnityEngine;

/// <summary>
/// 選択肢レイヤー
/// イベントで使用する
/// </summary>
public class SelectLayer : BaseLayer
{
    public EventExcute eventExecute;
    protected SelectMessage selectMessage;

    public SelectLayer() { }

    public static SelectLayer create(EventExcute eventexecute)
    {
        var gameObject = new GameObject("SelectLayer");
        var obj = gameObject.AddComponent<SelectLayer>();
        obj.setObjectType(obj.GetType());
        obj.eventExecute = eventexecute;
        return obj;
    }

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        baseStart();
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        baseUpdate();

    }

    public void init(params string[] textList)
    {
        // −1 marks that no choice has been made yet.
        this.setSelectID(-1);
        selectMessage = SelectMessage.create();
        selectMessage.setPosition(320, 260, -10);
        selectMessage.setHorizon(true);
        selectMessage.setReturn(true);
        selectMessage.setAnchor(new Vector2(0.5f, 1));
        this.addChild(selectMessage);

        this.selectMessage.init(textList);
    }

    public bool update()
    {
        int id = selectMessage.updateSelectBtn();
        if (id != -1)
        {
            // Stored before returning true, so the caller can read the choice right away.
            this.setSelectID(id);
            return true;
        }

        return false;
    }

    public void setSelectID(int id)
    {
        this.eventExecute.setGameData("system", "select", "selectID", "int", string.Empty + id);
    }

    public int getSelectID()
    {
        return this.eventExecute.getGameData("system", "select", "selectID", "int").getValueInt();
    }

    public void delete()
    {
        // The null check lets delete run even if init never did.
        if (this.selectMessage != null)
        {
            this.selectMessage.delete();
        }
        this.removeChildAll();
    }
}
