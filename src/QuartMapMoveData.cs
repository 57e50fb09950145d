/*
 * Holds one planned step for a map event: the event, the map cell it starts from, the cell it
 * moves to, and a time value given to create.
 */
using UnityEngine;

public class QuartMapMoveData : BaseData {
    public QuartMapEventData eventData;
    public Vector3 nowMapPos = new Vector3( 0, 0, 0 );
    public Vector3 targetMapPos = new Vector3( 0, 0, 0 );
    public int time;

    public static QuartMapMoveData create ( QuartMapEventData ed, Vector3 nowMapPos, Vector3 targetMapPos, int time ) {

        //パラメータの初期化処理.
        QuartMapMoveData qmm = new QuartMapMoveData();
        qmm.eventData = ed;
        qmm.nowMapPos = nowMapPos;
        qmm.targetMapPos = targetMapPos;
        qmm.time = time;

        //クラス参照を返す.
        return qmm;
    }
}
